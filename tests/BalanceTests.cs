/*
 * Tests the balance puzzle and a spawner. The constructor builds the hierarchy BalanceController
 * walks: a beam whose left and right pans each hold seven hidden weights, and a tray of seven
 * selectable weights, each with a hidden mark. It also adds a hidden reward whose clicks are
 * counted, and a scene manager whose selected bag item is named "key". A weight is placed by
 * clicking it on the tray, calling PutWeight and waiting for the beam to turn. The tests then read
 * the beam angle, which copies are active and the reward count. By the sums noted in the tests,
 * tray weights 0, 1, 2, 3, 4 and 6 weigh 115, 60, 100, 25, 65 and 5, and each PutItem adds 35.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BalanceTests : System.IDisposable
{
    /// <summary>
    /// Created inactive so BalanceController starts up only when the constructor's last step
    /// activates it, after every field is filled.
    /// </summary>
    readonly GameObject root = Scene.Make("balance", null, false);
    readonly GameObject bagItem = Scene.Make("key");
    readonly Transform beam, tray, left, right;
    readonly BalanceController balance;
    readonly int[] rewarded;

    /// <summary>
    /// The beam (child 0) with its pans and their weights, the tray (child 1) with a weight per
    /// slot, the reward (child 2), and the bag holding the selected item.
    /// </summary>
    public BalanceTests()
    {
        beam = Scene.Make("beam", root.transform).transform;
        tray = Scene.Make("tray", root.transform).transform;
        GameObject reward = Scene.Make("reward", root.transform, false);
        // Index 0 of the returned array grows each time the reward (root child 2) is clicked,
        // which a win is expected to do.
        rewarded = Scene.CountClicks(reward);
        balance = root.AddComponent<BalanceController>();
        foreach (string pan in new[] { "left", "right" })
        {
            Transform panTransform = Scene.Make(pan, beam).transform;
            Scene.Make("shadow", panTransform);
            Transform weights = Scene.Make("weights", panTransform).transform;
            for (int i = 0; i < 7; i++)
            {
                Scene.Make("weight" + i, weights, false);
            }
        }
        for (int i = 0; i < 7; i++)
        {
            GameObject weight = Scene.Make("weight" + i, tray);
            weight.AddComponent<WeightScript>();
            Scene.Make("mark", weight.transform, false);
        }
        left = beam.Find("left/weights");
        right = beam.Find("right/weights");
        balance.PutItemName = "key";
        balance.weightsOnLeft = left;
        balance.weightsOnRight = right;
        // The item hangs on the left pan (beam child 0) at scale 0.2; PutItem shows it, and later
        // calls grow it.
        balance.item = Scene.Make("item", beam.GetChild(0), false);
        balance.item.transform.localScale = Vector3.one * 0.2f;
        balance.returnBtn = Scene.Make("return", root.transform);
        balance.addItemClick = Scene.Make("addItem", root.transform);
        // PutItem compares this selected bag object's name with PutItemName; the second test shows
        // that an item named "stone" is refused.
        Scene.Make("scene").AddComponent<gameSceneManager>().selectOBJ = bagItem;
        root.SetActive(true);
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so the puzzle and the scene manager are both
    /// destroyed and leave nothing for the next test.
    /// </summary>
    public void Dispose()
    {
        GameObject.Destroy(root);
        GameObject.Destroy(gameSceneManager.instance.gameObject);
    }

    /// <summary>
    /// Selects the tray's weight and puts it on a pan, then lets the beam turn.
    /// </summary>
    void Put(int index, bool onLeft)
    {
        Scene.Click(tray.GetChild(index).gameObject);
        balance.PutWeight(onLeft);
        // 0.8 s lets the beam finish turning; a PutWeight made during the turn places nothing.
        Engine.Run(0.8f);
    }

    [Fact]
    public void WeightsAndTheItemBalancedAt140WinThePuzzle()
    {
        Scene.Click(tray.GetChild(2).gameObject);
        // Selecting weight 6 after weight 2 moves the mark, so only one weight is selected at a
        // time; weight 2 is selected again before it is placed.
        Scene.Click(tray.GetChild(6).gameObject);
        Assert.False(tray.GetChild(2).GetChild(0).gameObject.activeSelf);
        Assert.True(tray.GetChild(6).GetChild(0).gameObject.activeSelf);
        Scene.Click(tray.GetChild(2).gameObject);
        balance.PutWeight(true);
        Assert.False(tray.GetChild(2).gameObject.activeSelf);
        Assert.True(left.GetChild(2).gameObject.activeSelf);
        // The return button stays hidden while the beam turns and comes back once the beam rests.
        Assert.False(balance.returnBtn.activeSelf);
        Engine.Run(0.8f);
        // 100 on the left against nothing tilts the beam to +10 degrees, while the left pan turns
        // -10 to stay level.
        Assert.Equal(10, beam.localEulerAngles.z, 2);
        Assert.Equal(-10, beam.GetChild(0).localEulerAngles.z, 2);
        Assert.True(balance.returnBtn.activeSelf);

        Put(6, true);
        Put(0, false);
        // The left holds 100 + 5 = 105 against 115 on the right, so the beam tilts the other way.
        Assert.Equal(-10, beam.localEulerAngles.z, 2);
        Assert.True(balance.returnBtn.activeSelf);
        Put(3, false);
        Assert.True(right.GetChild(3).gameObject.activeSelf);

        // Item 35 + 100 + 5 against 115 + 25.
        balance.PutItem();
        Assert.True(balance.item.activeSelf);
        // The winning put clicks the reward and then resets everything: the beam is level, every
        // weight is back on the tray, the item hides, and the bag item is destroyed and
        // deselected.
        Assert.True(Engine.RunUntil(() => rewarded[0] == 1));
        Assert.Equal(0, beam.localEulerAngles.z, 2);
        Assert.True(root.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Enumerable.Range(0, 7).All(i => tray.GetChild(i).gameObject.activeSelf && !left.GetChild(i).gameObject.activeSelf && !right.GetChild(i).gameObject.activeSelf));
        Assert.False(balance.item.activeSelf);
        // Unity's bool conversion of a GameObject gives false once the object is destroyed.
        Assert.False(bagItem);
        Assert.Null(gameSceneManager.instance.GetSelectOBJ());
        Assert.True(balance.returnBtn.activeSelf);
    }

    [Fact]
    public void NoWeightOnTheLeftAfterTheItemNoMoveWhileTurningAndNoWinElsewhere()
    {
        // A bag item with a different name adds no item.
        bagItem.name = "stone";
        balance.PutItem();
        Assert.False(balance.item.activeSelf);
        bagItem.name = "key";
        balance.PutItem();
        Assert.True(balance.item.activeSelf);
        // Nothing is placed while the beam turns.
        Scene.Click(tray.GetChild(0).gameObject);
        balance.PutWeight(false);
        Assert.False(right.GetChild(0).gameObject.activeSelf);
        Engine.Run(0.8f);
        // Once the item is on the left, that pan takes no weight, and the selected weight stays on
        // the tray.
        Put(1, true);
        Assert.False(left.GetChild(1).gameObject.activeSelf);
        Assert.True(tray.GetChild(1).gameObject.activeSelf);

        // The item grows by 35 at a time until its scale is 0.62: 35 + 7 × 35 = 280 on the left.
        for (int i = 0; i < 9; i++)
        {
            balance.PutItem();
        }
        // Seven of the nine calls grow the item; the last two show that the scale stops at 0.62.
        Assert.True(balance.item.transform.localScale == Vector3.one * 0.62f);
        Put(0, false);
        Put(2, false);
        Put(4, false);
        // 280 against 115 + 100 + 65 levels the beam, but the reward stays hidden because only the
        // balance at 140 wins.
        Assert.Equal(0, beam.localEulerAngles.z, 2);
        Assert.False(root.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(balance.returnBtn.activeSelf);

        // Removing the item also returns the right pan's weights to the tray and shows the
        // add-item button again.
        balance.RemoveItem();
        Assert.True(Enumerable.Range(0, 7).All(i => tray.GetChild(i).gameObject.activeSelf && !right.GetChild(i).gameObject.activeSelf));
        Assert.False(balance.item.activeSelf);
        Assert.True(balance.addItemClick.activeSelf);

        // Balanced without the item: 60 + 5 against 65.
        Put(1, true);
        Put(6, true);
        Put(4, false);
        Assert.Equal(0, beam.localEulerAngles.z, 2);
        Assert.False(root.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(0, rewarded[0]);
    }
}

/// <summary>
/// Checks the spawner component named test.
/// </summary>
public class SpawnTests
{
    [Fact]
    public void SpawnTestPlacesTenCopiesThatMoveToTheOrigin()
    {
        // The spawner is created inactive so test starts up only after pfb has been sized.
        GameObject spawner = Scene.Make("spawner", null, false);
        Transform pos = Scene.Make("pos", spawner.transform).transform;
        // pos is moved off the origin, so the final world-space check shows that the copies really
        // travel.
        pos.localPosition = new Vector3(50, 20, 0);
        GameObject pfb = Scene.Make("pfb", spawner.transform, false);
        ((RectTransform)pfb.transform).rect = new Rect { width = 100, height = 40 };
        spawner.AddComponent<test>();
        spawner.SetActive(true);
        Engine.Run(0.3f);
        Assert.Equal(10, pos.childCount);
        for (int i = 0; i < 10; i++)
        {
            Assert.True(pos.GetChild(i).gameObject.activeSelf);
            // The copies sit one prefab width (100) apart, so copy 3 starts at x = 300.
            Assert.True(pos.GetChild(i).localPosition == new Vector3(100 * i, 0, 0));
        }
        Engine.Run(2);
        Assert.True(Enumerable.Range(0, 10).All(i => Vector2.Distance(pos.GetChild(i).position, new Vector2(0, 0)) < 0.01f));
        GameObject.Destroy(spawner);
    }
}
