using UnityEngine;

/// <summary>
/// The game's start: on waking it creates the ad manager and starts the ads.
/// </summary>
public class GameManager : MonoBehaviour
{
    public ADManager adm;

    public static GameManager GetInstance()
    {
        return ADManager.GetInstance<GameManager>.Instance();
    }

    void Awake()
    {
        adm = new ADManager();
        adm.Init();
    }

    /// <summary>
    /// Opens the talk panel under the object at parentPath and plays the talk.
    /// </summary>
    public void showTalk(int talkID, readMessagePanel_old.talkOverCallback CB, string parentPath)
    {
        GameObject panel = Instantiate(Resources.Load<GameObject>("UI/talkPanel"), GameObject.Find(parentPath).transform);
        PanelManager.GetInstance().openPanel(panel);
        panel.GetComponent<readMessagePanel_old>().showTalk(talkID, CB);
    }
}
