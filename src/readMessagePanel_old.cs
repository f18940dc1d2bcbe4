/*
 * Plays a dialogue loaded from talkInfos. showTalk loads the lines for an ID and fades in the text
 * box, and the fade's OnKill types the line at taskIndex. Each line is "type|text"; the type
 * either slides the avatar in or shows a speaker label in pbj. The typing tween's OnKill shows the
 * next button, and Click then advances, skips, finishes the typing at once, or goes back through
 * PanelManager. After the last line or a skip, the box fades out and close runs the stored
 * callback and destroys the panel.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class readMessagePanel_old : MonoBehaviour
{

    private Transform return_btn;
    private Transform avatar;
    private Transform other;
    private Transform talk;
    private Transform nextBtn;
    private Transform passBtn;
    private Transform pbjRoot;
    private Transform quickOverTalkClick;
    private Image talkImage;
    private Text talkText;
    private Text nextText;
    private Text passText;
    private Text pbaiText;

    /// <summary>
    /// Set in init and cleared in OnDestroy. showNextButton checks it.
    /// </summary>
    public static readMessagePanel_old instance;

    /// <summary>
    /// Index of the line being shown. Only the next button advances it.
    /// </summary>
    private int taskIndex;

    private ArrayList talkList;

    /// <summary>
    /// Record which side is on screen, so the slide tweens start only when that changes.
    /// </summary>
    private bool isAvatarTalk;
    private bool isOtherTalk;


    /// <summary>
    /// Seconds of typing per character of line text.
    /// </summary>
    public float speed;
    /// <summary>
    /// The current typing tween. It is killed before a new line starts and completed by
    /// quickOverTalkClick.
    /// </summary>
    private Tweener ter;
    // The running step of the ">>>" blink, so it is started once and killed at destroy.
    private Tweener blink;
    private bool isinit;
    void Awake()
    {
        init();
    }
    /// <summary>
    /// Guarded by isinit, so both Awake and showTalk can call it. The references therefore exist
    /// even if showTalk runs before Awake.
    /// </summary>
    void init()
    {
        if (isinit)
        {
            return;
        }
        isinit = true;
        instance = this;
        
        quickOverTalkClick = transform.Find("quickOverTalkClick");
        

        return_btn = transform.Find("return");

        avatar = transform.Find("avatar");
        other = transform.Find("other");
        talk = transform.Find("info");
        pbjRoot = transform.Find("pbj");
        talkImage = transform.Find("info").gameObject.GetComponent<Image>();
        nextBtn = transform.Find("next");
        talkText = transform.Find("info/Text").gameObject.GetComponent<Text>();
        nextText = nextBtn.Find("Text").gameObject.GetComponent<Text>();
        passBtn = transform.Find("pass");
        passText = passBtn.Find("Text").gameObject.GetComponent<Text>();
        pbaiText = transform.Find("pbj").gameObject.GetComponent<Text>();
        // Initial text of the pbj label; showTalkText overwrites it on each non-game line through
        // the same Text component.
        pbaiText.text = otherInfo.getInfo(7);

        EventInterface.AddOnEvent(return_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(quickOverTalkClick.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(nextBtn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(passBtn.gameObject, gameObject, "Click", "onClick");
    }
    public delegate void talkOverCallback();
    readMessagePanel_old.talkOverCallback callB;
    /// <summary>
    /// The callback is stored before init. taskIndex is not reset here, so lines start at zero only
    /// on a fresh instance. The blink starts on the first call only.
    /// </summary>
    public void showTalk(int talkID, readMessagePanel_old.talkOverCallback CB = null)
    {
        callB = CB;
        init();
        talkList = talkInfos.getTalkList(talkID);
        if (blink == null)
        {
            showTextNext1();
        }

        showAvatar();
    }
    /// <summary>
    /// This method and showTextNext1 restart each other from OnKill. The "&gt;&gt;&gt;" hint
    /// therefore blinks in a 0.5 s loop that never ends by itself; OnDestroy ends it.
    /// </summary>
    void showTextNext()
    {
        blink = nextText.DOText("", 0.5f).OnKill(showTextNext1);
    }
    void showTextNext1()
    {
        blink = nextText.DOText(">>>", 0.5f).OnKill(showTextNext);
    }
    void changeImage(Transform tr, string index)
    {
        // Parsing and re-printing drops leading zeros, so "07" loads "avatar/avatar_7"; a
        // non-numeric index throws. If no sprite is found, the current one is kept.
        index = int.Parse(index) + "";
        Sprite sp = Resources.Load("avatar/avatar_" + index, typeof(Sprite)) as Sprite;
        if (sp == null)
        {
            print("没有找到资源");
            return;
        }
        tr.GetComponent<Image>().sprite = sp;
    }
    void showAvatar()
    {

        talk.gameObject.SetActive(true);
        // Fades the box to full alpha over 0.5 s, and the text starts only in OnKill, after the
        // box is visible.
        talkImage.DOColor(new Color(1, 1, 1, 1), 0.5f).SetEase(Ease.Linear).OnKill(showTalkText);
    }
    private void showTalkText()
    {

        // Every entry must contain '|'. val[0] is the line type and val[1] is the text to type.
        string[] val = ((string)talkList[taskIndex]).Split('|');

        if (int.Parse(val[0]) == (int)readType.GameType)
        {
            pbjRoot.gameObject.SetActive(false);

            if (!isAvatarTalk)
            {
                // The avatar slides to x = -430 only if it is not already shown, and the other
                // figure leaves to 1000 only if it is shown.
                avatar.DOLocalMoveX(-430, 0.5f);
            }
            if (isOtherTalk)
            {
                other.DOLocalMoveX(1000, 0.5f);
            }
            isAvatarTalk = true;
            isOtherTalk = false;
        }
        else
        {
            pbjRoot.gameObject.SetActive(false);
            string typeTalk = "";

            // Maps the talkType value to a speaker label. An unknown type leaves the label empty,
            // but pbj is still shown.
            switch (int.Parse(val[0]))
            {
                case (int)talkType.God:
                    typeTalk = "神秘人:";
                    break;
                case (int)talkType.bader:
                    typeTalk = "坏人:";
                    break;
                case (int)talkType.Boni:
                    typeTalk = "波尼:";
                    break;
                case (int)talkType.KE:
                    typeTalk = "科尔:";
                    break;
                case (int)talkType.HL:
                    typeTalk = "海伦:";
                    break;
                case (int)talkType.JB:
                    typeTalk = "酒保:";
                    break;
                case (int)talkType.FEM:
                    typeTalk = "法尔曼:";
                    break;
                case (int)talkType.LDN:
                    typeTalk = "罗德尼:";
                    break;
                case (int)talkType.XN:
                    typeTalk = "希诺:";
                    break;
                case (int)talkType.DD:
                    typeTalk = "赌徒:";
                    break;
                case (int)talkType.LDLR:
                    typeTalk = "兰德里:";
                    break;
                case (int)talkType.ZH:
                    typeTalk = "醉汉:";
                    break;
                case (int)talkType.GLT:
                    typeTalk = "怪老头:";
                    break;
                default:

                    break;

            }
            pbjRoot.gameObject.SetActive(true);
            pbjRoot.GetComponent<Text>().text = typeTalk;

        }
        int len = val[1].Length;
        // The typing time is shortened by 15 characters once when a color tag is present. Example:
        // 40 characters, a tag and speed 0.05 give 25 × 0.05 = 1.25 s.
        if (val[1].Contains("<color=#"))
        {
            len = len - 15;
        }
        float t = len * speed;


        talkText.text = "";

        nextBtn.gameObject.SetActive(false);

        if (ter != null)
        {
            ter.Kill(false);
        }

        // Types val[1] over t seconds. OnKill runs both when the typing ends and when it is
        // completed early.
        ter = talkText.DOText(val[1], t).OnKill(showNextButton);
    }
    private void showNextButton()
    {

        // Does nothing once OnDestroy has cleared instance.
        if (instance != null)
        {
            nextBtn.gameObject.SetActive(true);
        }


    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy()
    {
        instance = null;
        if (blink != null)
        {
            // Removes the blink's OnKill before killing it, so the kill does not start the next
            // blink step on a destroyed panel.
            blink.OnKill(null).Kill();
        }
    }
    /// <summary>
    /// Finds the button by comparing the clicked object's transform with the stored button
    /// transforms.
    /// </summary>
    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Transform btn = go.transform;
        if (btn == return_btn)
        {
            PanelManager.GetInstance().lastPanel(false, false);

        }
        else if (btn == nextBtn)
        {
            nextBtn.gameObject.SetActive(false);

            // taskIndex is increased before the check. With 3 lines, the click after the third
            // line makes it 3, which ends the talk.
            taskIndex++;
            talkText.text = "";
            if (taskIndex == talkList.Count)
            {
                avatar.DOLocalMoveX(-1000, 0.5f);
                other.DOLocalMoveX(1000, 0.5f);
                // With no line left, both figures slide off, the box fades out over 0.3 s, and its
                // OnKill calls close.
                talkImage.DOColor(new Color(1, 1, 1, 0), 0.3f).SetEase(Ease.Linear).OnKill(close);
                return;
            }
            showTalkText();


        }
        else if (btn == passBtn)
        {
            passBtn.gameObject.SetActive(false);
            avatar.DOLocalMoveX(-1000, 0.5f);
            other.DOLocalMoveX(1000, 0.5f);
            // Skips the remaining lines, whatever taskIndex is, with the same exit animation as
            // the end of the talk.
            talkImage.DOColor(new Color(1, 1, 1, 0), 0.3f).SetEase(Ease.Linear).OnKill(close);

        }
        else if (btn == quickOverTalkClick)
        {
            if (ter != null)
            {
                // Complete jumps to the full text, and the tween's OnKill then shows the next
                // button.
                ter.Complete();
            }

        }



    }



    /// <summary>
    /// The callback runs before the destroy, so it can still use this panel. It runs once, though
    /// next on the last line and skip may each start a fade that ends here.
    /// </summary>
    public void close()
    {
        if (callB != null)
        {
            callB();
            callB = null;
        }
        DestroyObject(this.gameObject);
    }







}
