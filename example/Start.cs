using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the one scene object the start needs, starts the
/// game, opens talk 1 as a game script would, and clicks "next" whenever it shows.
/// </summary>
public static class Start
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        GameObject canvas = new GameObject("Canvas_talk");
        new GameObject("Root").transform.SetParent(canvas.transform, false);
        GameManager.GetInstance();

        bool over = false;
        GameManager.GetInstance().showTalk(1, () => over = true, "Canvas_talk/Root");
        Transform panel = GameObject.Find("Canvas_talk/Root").transform.GetChild(0);
        GameObject next = panel.Find("next").gameObject;
        GameObject speaker = panel.Find("pbj").gameObject;
        while (!over)
        {
            Engine.RunUntil(() => over || next.activeSelf);
            if (next.activeSelf)
            {
                string name = speaker.activeSelf ? speaker.GetComponent<Text>().text : "我:";
                Console.WriteLine(name + " " + panel.Find("info/Text").GetComponent<Text>().text);
                ExecuteEvents.Execute(next, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
        }
        Console.WriteLine("talk over");
    }
}
