/*
 * Tests the talk panels that GameManager.showTalk opens under Canvas_talk/Root, and the choice
 * panel. Each call adds a panel as the root's last child. The panel types each line into info/Text
 * with the speaker in pbj, shows next once a line is done, and calls the callback once when the
 * talk ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TalkTests : System.IDisposable
{
    /// <summary>
    /// Root sits under a Canvas_talk object so the path passed to showTalk finds it; Dispose
    /// destroys the canvas along with every panel.
    /// </summary>
    readonly Transform root = Scene.Make("Root", Scene.Make("Canvas_talk").transform).transform;

    public void Dispose()
    {
        GameObject.Destroy(root.parent.gameObject);
    }

    Transform OpenTalk(int talkID, readMessagePanel_old.talkOverCallback callback)
    {
        GameManager.GetInstance().showTalk(talkID, callback, "Canvas_talk/Root");
        // The newest panel is the root's last child.
        return root.GetChild(root.childCount - 1);
    }

    [Fact]
    public void TalkTypesItsLinesOneAfterAnotherThenCallsBackOnce()
    {
        int over = 0;
        Transform panel = OpenTalk(1, () => over++);
        Text label = panel.Find("pbj").GetComponent<Text>();
        Text text = panel.Find("info/Text").GetComponent<Text>();
        GameObject next = panel.Find("next").gameObject;
        Assert.Equal("旁白", label.text);

        var lines = new List<string>();
        // Each pass waits until the line is fully shown or the talk is over, records the speaker
        // and text, and then clicks next.
        while (Engine.RunUntil(() => next.activeSelf || over > 0) && over == 0)
        {
            // The speaker label is hidden on lines without a speaker, so only a shown label's text
            // counts.
            lines.Add((label.gameObject.activeSelf ? label.text : "") + text.text);
            Scene.Click(next);
            Assert.False(next.activeSelf);
            // The next line types out over frames: the third takes longer than any one frame.
            if (lines.Count == 2)
            {
                Engine.RunUntil(() => text.text.Length > 0);
                Assert.False(next.activeSelf);
                // The full third line, tags included, is 31 characters long, so a shorter text
                // shows that it is still typing.
                Assert.True(text.text.Length < 31);
            }
        }
        Assert.Equal(new[] { "神秘人:你终于醒了。", "这是哪里？", "酒保:<color=#ff0000>酒馆</color>，喝一杯吧。", "好。" }, lines);
        Engine.Run(0.2f);
        Assert.Equal(1, over);
        // After the last line the callback runs once and the panel is destroyed.
        Assert.False(panel.gameObject);
    }

    [Fact]
    public void QuickClickFinishesTheLinePassEndsTheTalkReturnGoesBack()
    {
        int over = 0;
        Transform panel = OpenTalk(1, () => over++);
        Text text = panel.Find("info/Text").GetComponent<Text>();
        Assert.True(Engine.RunUntil(() => text.text.Length > 0));
        // The quick-over area shows the rest of the line at once and brings up next.
        Scene.Click(panel.Find("quickOverTalkClick").gameObject);
        Assert.Equal("你终于醒了。", text.text);
        Assert.True(panel.Find("next").gameObject.activeSelf);

        // Pass skips the remaining lines and ends the talk, calling back once.
        Scene.Click(panel.Find("pass").gameObject);
        Assert.True(Engine.RunUntil(() => over == 1));
        Engine.Run(0.1f);
        Assert.False(panel.gameObject);
        Assert.Equal(1, over);

        // Return closes the newest panel and shows the one opened before it.
        Transform first = OpenTalk(2, null);
        Transform second = OpenTalk(1, null);
        first.gameObject.SetActive(false);
        // first is hidden by hand here; return must close second and show first again.
        Scene.Click(second.Find("return").gameObject);
        Assert.False(second.gameObject.activeSelf);
        Assert.True(first.gameObject.activeSelf);
    }

    [Fact]
    public void ChoicesShowTheirSlotsReportThePickAndOpenTheFollowUpTalk()
    {
        GameObject prefab = Resources.Load<GameObject>("UI/selePanel");
        // Choice set, its number of choices, the slot picked, whether a follow-up talk opens.
        foreach (var (set, count, pick, followUp) in new[] { (1, 2, 1, true), (2, 3, 1, false), (3, 4, 3, true) })
        {
            readSeleInfoPanel panel = Object.Instantiate(prefab, root).GetComponent<readSeleInfoPanel>();
            int picked = 0;
            // count is how many of the four slots show; pick is 1-based and is the value the
            // callback receives.
            panel.showTalk(set, i => picked = i, count);
            Transform slots = panel.transform.Find("info");
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(i < count, slots.GetChild(i).gameObject.activeSelf);
            }
            // A slot's text is the second '|' field of that choice's entry.
            Assert.Equal(seleInfos.getTalkList(set)[count - 1].ToString().Split('|')[1], slots.GetChild(count - 1).Find("Text").GetComponent<Text>().text);

            int panels = root.childCount;
            Scene.Click(slots.GetChild(pick - 1).gameObject);
            Assert.Equal(pick, picked);
            Assert.False(panel.gameObject);
            // With a follow-up, a new talk panel replaces the closed choice panel, so the child
            // count stays the same.
            Assert.Equal(followUp ? panels : panels - 1, root.childCount);
            Assert.True(!followUp || root.GetChild(root.childCount - 1).GetComponent<readMessagePanel_old>() != null);
        }
    }
}
