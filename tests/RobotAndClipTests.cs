/*
 * Tests RobotController walking between waypoints and cleaning, and the playable made by
 * SpineSkeletonFlipClip. The robot gets waypoints a, b and c under the street, a hidden slide-show
 * sibling, and heart, shadow and face children whose sprites show its state.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class RobotAndClipTests
{
    [Fact]
    public void RobotWalksTheWaypointsStandsThenMovesOnOrCleans()
    {
        GameObject root = Scene.Make("street");
        Transform waypoints = Scene.Make("waypoints", root.transform).transform;
        Scene.Make("a", waypoints).transform.localPosition = new Vector3(0, 0, 0);
        Scene.Make("b", waypoints).transform.localPosition = new Vector3(1000, 0, 0);
        Scene.Make("c", waypoints).transform.localPosition = new Vector3(1000, 1000, 0);
        GameObject robotGO = Scene.Make("robot", root.transform, false);
        GameObject slideShow = Scene.Make("slideShow", root.transform);
        Scene.Make("heart", robotGO.transform);
        Image shadow = Scene.Make("shadow", robotGO.transform).AddComponent<Image>();
        Image face = Scene.Make("face", robotGO.transform).AddComponent<Image>();
        RobotController robot = robotGO.AddComponent<RobotController>();
        // MaxIdelTime 0.2 is how long the robot stands at a waypoint before it moves on or cleans.
        robot.MovementSpeed = 5;
        robot.CleanMovementSpeed = 400;
        robot.MaxIdelTime = 0.2f;
        robot.DownFaceSprite = new Sprite();
        robot.DownShadowSprite = new Sprite();
        robot.UpFaceSprite = new Sprite();
        robot.UpShadowSprite = new Sprite();
        robot.HappyFaceSprite = new Sprite();
        robot.HappyShadowSprite = new Sprite();
        robotGO.SetActive(true);

        Engine.Run(0);
        // The first frame places the robot at waypoint a, with the heart (child 0) and the slide
        // show hidden.
        Assert.InRange(Vector2.Distance(robotGO.transform.localPosition, new Vector2(0, 0)), 0, 5);
        Assert.False(slideShow.activeSelf);
        Assert.False(robotGO.transform.GetChild(0).gameObject.activeSelf);

        // It moves toward b and stands there, facing away.
        Assert.True(Engine.RunUntil(() => face.sprite == robot.DownFaceSprite));
        Assert.Same(robot.DownShadowSprite, shadow.sprite);
        float distance = Vector2.Distance(robotGO.transform.localPosition, new Vector2(1000, 0));
        // The Down sprites show that the robot is standing; it must be past halfway to b and
        // within 230 of it.
        Assert.InRange(distance, 0, 230);
        Assert.True(robotGO.transform.localPosition.x > 500);

        // After MaxIdelTime it moves on (toward c, far above: the Up sprites) or cleans.
        Assert.True(Engine.RunUntil(() => face.sprite == robot.UpFaceSprite || slideShow.activeSelf, 2));

        // Cleaning goes left and right with the slide show shown, then the robot moves on.
        robot.StartClean();
        Assert.True(slideShow.activeSelf);
        float minX = float.MaxValue, maxX = float.MinValue;
        // During cleaning the robot swings left and right until the slide show hides, and its x
        // range must span between 30 and 200.
        Assert.True(Engine.RunUntil(() =>
        {
            minX = Math.Min(minX, robotGO.transform.localPosition.x);
            maxX = Math.Max(maxX, robotGO.transform.localPosition.x);
            return !slideShow.activeSelf;
        }, 15));
        Assert.InRange(maxX - minX, 30, 200);
        GameObject.Destroy(root);
    }

    [Fact]
    public void ClipCreatesAPlayableWithACopyOfItsTemplate()
    {
        SpineSkeletonFlipClip clip = new SpineSkeletonFlipClip();
        clip.template.flipX = true;

        // A default PlayableGraph is enough here; the clip's playable is cast to a ScriptPlayable
        // of the behaviour.
        Playable playable = clip.CreatePlayable(new PlayableGraph(), null);
        SpineSkeletonFlipBehaviour behaviour = ((ScriptPlayable<SpineSkeletonFlipBehaviour>)playable).GetBehaviour();

        // The behaviour is a separate object from template but carries its flags: flipX is set,
        // and flipY keeps its default of false.
        Assert.NotSame(clip.template, behaviour);
        Assert.True(behaviour.flipX);
        Assert.False(behaviour.flipY);
    }
}
