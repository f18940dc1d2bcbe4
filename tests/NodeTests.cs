/*
 * Tests NodeController, the hub for clicks and completion, together with the actions built on it.
 * These cover a sliding-block puzzle, a delayed pass click, click checks and groups, completion
 * rules with child controllers, and set-ups tied to start, enable and disable. A click on a node
 * passes the controller's checks into its ClickAction. While that action runs, Acting is true and
 * further clicks are dropped. Once the action ends, the completion checks run and may call
 * CompleteAction or pause the controller. The tests poll Acting and IsComplete to follow this.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NodeTests
{
    [Fact]
    public void SlidingBlocksMoveByTheirFreeWaysUntilTheAnswerCompletesTheGame()
    {
        // The board is built inactive so its components start up only after every field is set.
        GameObject board = Scene.Make("board", null, false);
        GameObject a = Scene.Make("A", board.transform);
        GameObject b = Scene.Make("B", board.transform);
        GameObject arrows = Scene.Make("Arrows", board.transform);
        List<GameObject> arrow = Enumerable.Range(0, 4).Select(i => Scene.Make("arrow" + i, arrows.transform)).ToList();
        int[] opened = Scene.CountClicks(Scene.Make("door", board.transform));
        HuaRongDaoClickAction action = board.AddComponent<HuaRongDaoClickAction>();
        // No NodeController is added here, because adding HuaRongDaoClickAction has already put
        // one on the board.
        NodeController controller = board.GetComponent<NodeController>();
        controller.NodeHasClickEvent = true;
        controller.Nodes.AddRange(new[] { a, b }.Concat(arrow));
        action.row = 2;
        action.col = 3;
        action.MovingDistance = 100;
        action.MovingDuration = 100;
        action.Arrows = arrows.transform;
        // A covers cells 0 and 1, B cell 2.
        action.GameMap.AddRange(new[] { a, a, b, null, null, null });
        // Completion needs A in cells 3 and 4, the bottom-left pair.
        board.AddComponent<HuaRongDaoCheck>().AnwserIndex = new[] { new HuaRongDaoCheck.NodeIndex { go = a, index = 3 }, new HuaRongDaoCheck.NodeIndex { go = a, index = 4 } };
        // On completion the door is clicked, which opened counts.
        board.AddComponent<PassClickAction>().ClickGo = board.transform.Find("door").gameObject;
        board.SetActive(true);
        Engine.Run(0);
        // The arrows stay hidden until a block with more than one free way is clicked.
        Assert.False(arrows.activeSelf);

        // B's one free way is down: it moves at once.
        Scene.Click(b);
        // B moves from cell 2 to cell 5; the map changes at once, while the slide plays out over
        // time.
        Assert.Equal(new[] { a, a, null, null, null, b }, action.GameMap);
        Assert.True(Engine.RunUntil(() => !controller.Acting));
        // MovingDistance is 100, so one row down ends at y = -100.
        Assert.Equal(-100, b.transform.localPosition.y, 2);

        // A may go right or down: the arrows show those two.
        Scene.Click(a);
        // With cell 2 free, A could go right or down, so arrows 1 and 2 show and nothing moves
        // yet.
        Assert.Equal(new[] { false, true, true, false }, arrow.Select(x => x.activeSelf));
        Assert.Equal(new[] { a, a, null, null, null, b }, action.GameMap);
        Assert.False(controller.IsComplete);

        // Arrow 2 takes A down into cells 3 and 4, which matches the answer and opens the door.
        Scene.Click(arrow[2]);
        Assert.Equal(new[] { null, null, null, a, a, b }, action.GameMap);
        Assert.True(Engine.RunUntil(() => opened[0] == 1));
        Assert.True(controller.IsComplete);
        Assert.Equal(-100, a.transform.localPosition.y, 2);
        GameObject.Destroy(board);
    }

    [Fact]
    public void CompleteActionClicksItsTargetAfterItsDelay()
    {
        GameObject game = Scene.Make("game", null, false);
        GameObject door = Scene.Make("door", game.transform);
        int[] opened = Scene.CountClicks(door);
        PassClickAction pass = game.AddComponent<PassClickAction>();
        pass.ClickGo = door;
        // With StartDelay 300 the door has not been clicked after 0.15 s but is clicked soon
        // after.
        pass.StartDelay = 300;
        NodeController controller = game.GetComponent<NodeController>();
        // IsSelfNode makes the game object itself the clickable node, and SkipCompleteCheck lets
        // that click complete it.
        controller.IsSelfNode = true;
        controller.NodeHasClickEvent = true;
        controller.SkipCompleteCheck = true;
        game.SetActive(true);

        Scene.Click(game);
        Engine.Run(0.15f);
        Assert.Equal(0, opened[0]);
        Assert.True(Engine.RunUntil(() => opened[0] == 1));
        Assert.True(Engine.RunUntil(() => !controller.Acting));
        GameObject.Destroy(game);
    }

    [Fact]
    public void ClicksAreCheckedGroupedAndDroppedWhileActingPausedOrAParallelActs()
    {
        GameObject game = Scene.Make("game", null, false);
        GameObject first = Scene.Make("first", game.transform);
        GameObject second = Scene.Make("second", game.transform);
        GameObject third = Scene.Make("third", game.transform);
        NodeController controller = game.AddComponent<NodeController>();
        controller.NodeHasClickEvent = true;
        controller.Nodes.AddRange(new[] { first, second, third });
        // A click on first also clicks third, in that order.
        controller.ClickGroups.Add(new NodeController.ClickGroup { ClickGO = first, GroupGOs = new[] { third } });
        NodeController parallel = Scene.Make("parallel").AddComponent<NodeController>();
        controller.ParallelControllers = new[] { parallel };
        game.SetActive(true);
        var clicked = new List<string>();
        // Each click handler takes 100 ms, so the controller stays Acting long enough for later
        // clicks to be dropped.
        controller.ClickAction += async go =>
        {
            clicked.Add(go.name);
            await Task.Delay(100);
        };

        // A click check that returns false drops the click before ClickAction runs.
        controller.NodeClickChecks.Add(go => go != second);
        Scene.Click(second);
        Assert.Empty(clicked);
        // The group's objects are clicked with the main one.
        Scene.Click(first);
        Assert.Equal(new[] { "first", "third" }, clicked);
        // third is clicked while first's action is still running, so the click is dropped.
        Scene.Click(third);
        Assert.Equal(2, clicked.Count);
        Assert.True(Engine.RunUntil(() => !controller.Acting));

        // While any parallel controller is acting, this controller takes no clicks.
        parallel.Acting = true;
        Scene.Click(third);
        Assert.Equal(2, clicked.Count);
        parallel.Acting = false;

        // With a completion check that always passes and PauseOnComplete set, the next click
        // completes the controller and pauses it. While paused it drops clicks until UnPause.
        controller.PauseOnComplete = true;
        controller.NodeCompletionChecks.Add(c => true);
        Scene.Click(third);
        Assert.True(Engine.RunUntil(() => !controller.Acting));
        Assert.True(controller.Pause);
        Scene.Click(third);
        Assert.Equal(3, clicked.Count);
        controller.UnPause();
        Scene.Click(third);
        Assert.Equal(4, clicked.Count);
        Engine.RunUntil(() => !controller.Acting);
        GameObject.Destroy(game);
        GameObject.Destroy(parallel.gameObject);
    }

    [Fact]
    public void CompletionNeedsAnyOrAllChecksAndChecksChildrenAsTheirFlagsSay()
    {
        // With no checks and no skip, a controller is not complete.
        NodeController controller = Scene.Make("game").AddComponent<NodeController>();
        Assert.False(controller.IsComplete);
        controller.SkipCompleteCheck = true;
        Assert.True(controller.IsComplete);
        controller.SkipCompleteCheck = false;
        controller.NodeCompletionChecks.Add(c => true);
        controller.NodeCompletionChecks.Add(c => false);
        // By default one passing check is enough, while NeedAllComplete requires every check to
        // pass.
        Assert.True(controller.IsComplete);
        controller.NeedAllComplete = true;
        Assert.False(controller.IsComplete);

        var completed = new List<string>();
        foreach (var (name, onComplete, onIncomplete, active) in new[] { ("onComplete", true, false, true), ("onIncomplete", false, true, true), ("inactive", true, true, false) })
        {
            // Each child skips its own check, so when the parent checks it the child counts as
            // complete and its CompleteAction records its name.
            NodeController child = Scene.Make(name, controller.transform, active).AddComponent<NodeController>();
            child.SkipCompleteCheck = true;
            child.CompleteAction += () =>
            {
                completed.Add(name);
                return Task.CompletedTask;
            };
            controller.ChildControllers.Add(new NodeController.ChildController { Controller = child, CheckOnComplete = onComplete, CheckOnIncomplete = onIncomplete });
        }
        // The parent is incomplete because one check fails, so only the active child flagged
        // CheckOnIncomplete runs; the inactive child never runs.
        Assert.True(controller.CheckCompletion().IsCompleted);
        Assert.Equal(new[] { "onIncomplete" }, completed);
        controller.NeedAllComplete = false;
        // Now the parent is complete and the CheckOnComplete child runs. The returned tasks are
        // already finished because every CompleteAction here returns a completed task.
        Assert.True(controller.CheckCompletion().IsCompleted);
        Assert.Equal(new[] { "onIncomplete", "onComplete" }, completed);
        GameObject.Destroy(controller.gameObject);
    }

    [Fact]
    public void SetUpRunsAtStartOnEnableOrOnDisableAsItsTypeSays()
    {
        // Whether the set-up ran at Start, on disable, on a later enable.
        var expected = new Dictionary<NodeSetUp.Type, bool[]>
        {
            { NodeSetUp.Type.OnStart, new[] { true, false, false } },
            { NodeSetUp.Type.OnDisable, new[] { false, true, false } },
            { NodeSetUp.Type.OnEnable, new[] { false, false, true } },
            { NodeSetUp.Type.OnStartAndOnEnable, new[] { true, false, true } },
        };
        foreach (var type in expected.Keys)
        {
            GameObject target = Scene.Make("target", null, false);
            GameObject game = Scene.Make("game", null, false);
            // The set-up turns target on, and each phase first makes sure target is off, so an
            // active target means that phase ran the set-up.
            NodeActiveSetUp setUp = game.AddComponent<NodeActiveSetUp>();
            setUp.SetUpType = type;
            setUp.Objects.Add(target);
            setUp.Active = true;
            var ran = new List<bool>();
            game.SetActive(true);
            Engine.Run(0);
            ran.Add(target.activeSelf);
            // target is switched off before the game is disabled and again before it is
            // re-enabled.
            target.SetActive(false);
            game.SetActive(false);
            ran.Add(target.activeSelf);
            target.SetActive(false);
            game.SetActive(true);
            ran.Add(target.activeSelf);
            Assert.Equal(expected[type], ran);
            GameObject.Destroy(game);
            GameObject.Destroy(target);
        }
    }
}
