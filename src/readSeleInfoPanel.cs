/*
 * Shows up to four option buttons for an ID from seleInfos. showTalk stores the option count,
 * parses that many "id|text" entries into OverTalkID and ShowText, fills the button texts and
 * hides the unused buttons. A click records a 1-based SeleIndex and opens a follow-up talk through
 * GameManager when the option's id is not 0. close then passes SeleIndex to the callback and
 * destroys the panel.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class readSeleInfoPanel : MonoBehaviour
{

    private Transform talk;
    private Image talkImage;
    private Transform seleA;
    private Transform seleB;
    private Transform seleC;
    private Transform seleD;
    private Text talkText_A;
    private Text talkText_B;
    private Text talkText_C;
    private Text talkText_D;
    private Text nextText;
    private Text passText;
    private Text pbaiText;

    public static readSeleInfoPanel instance;

    private int taskIndex;

    private ArrayList talkList;

    private bool isAvatarTalk;
    private bool isOtherTalk;
    private bool isinit;
    /// <summary>
    /// Number of options shown, and also the number of talkList entries read.
    /// </summary>
    private int seleNUMB;
    void Awake()
    {
        init();
    }
    void init()
    {
        if (isinit)
        {
            return;
        }
        isinit = true;
        instance = this;

        talk = transform.Find("info");
        talkImage = transform.Find("info").gameObject.GetComponent<Image>();

        seleA = talk.Find("1");
        seleB = talk.Find("2");
        seleC = talk.Find("3");
        seleD = talk.Find("4");

        talkText_A = seleA.Find("Text").gameObject.GetComponent<Text>();
        talkText_B = seleB.Find("Text").gameObject.GetComponent<Text>();
        talkText_C = seleC.Find("Text").gameObject.GetComponent<Text>();
        talkText_D = seleD.Find("Text").gameObject.GetComponent<Text>();

        // Routes clicks on each option button to SeleClick along with the button's transform.
        NewEventInterface.AddOnEvent(seleA, this.SeleClick);
        NewEventInterface.AddOnEvent(seleB, this.SeleClick);
        NewEventInterface.AddOnEvent(seleC, this.SeleClick);
        NewEventInterface.AddOnEvent(seleD, this.SeleClick);
    }

    private void SeleClick(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (tr == seleA)
        {
            showSele(0);
        }
        else if (tr == seleB)
        {
            showSele(1);
        }
        else if (tr == seleC)
        {
            showSele(2);
        }
        else if (tr == seleD)
        {
            showSele(3);
        }

    }
    public delegate void seleOverCallback(int index);

    /// <summary>
    /// Parallel lists filled by showSeleData, where index i belongs to option i.
    /// </summary>
    private ArrayList OverTalkID = new ArrayList();
    private ArrayList ShowText = new ArrayList();
    public int SeleIndex;
    readSeleInfoPanel.seleOverCallback callB;
    private void showSele(int numb)
    {
        // 1-based, so clicking the third option gives 3.
        SeleIndex = numb + 1;
        int a = int.Parse(OverTalkID[numb].ToString());
        // An id of 0 means the option opens no follow-up talk.
        if (a != 0)
        {
            GameManager.GetInstance().showTalk(a, null, "Canvas_talk/Root");
        }
        close();
    }


    /// <summary>
    /// seleNumb must be 2, 3 or 4, because any other value still fills four texts. init runs before
    /// showSeleData, because that method writes to the button texts.
    /// </summary>
    public void showTalk(int talkID, readSeleInfoPanel.seleOverCallback CB = null, int seleNumb = 4)
    {
        seleNUMB = seleNumb;
        callB = CB;
        init();
        talkList = seleInfos.getTalkList(talkID);

        showSeleData();

        // Only the buttons beyond the count are hidden. The rest keep their active state from the
        // scene.
        if (seleNumb == 2)
        {
            seleC.gameObject.SetActive(false);
            seleD.gameObject.SetActive(false);
        }
        else if (seleNumb == 3)
        {
            seleD.gameObject.SetActive(false);
        }


    }




    /// <summary>
    /// Each of the first seleNUMB entries is split on '|', with the id before it and the button
    /// text after it.
    /// </summary>
    private void showSeleData()
    {
        for (int i = 0; i < seleNUMB; i++)
        {
            string[] val = ((string)talkList[i]).Split('|');
            OverTalkID.Add(val[0]);
            ShowText.Add(val[1]);
        }

        talkText_A.text = ShowText[0].ToString();
        if (seleNUMB == 2)
        {
            talkText_B.text = ShowText[1].ToString();
        }
        else if (seleNUMB==3)
        {
            talkText_B.text = ShowText[1].ToString();
            talkText_C.text = ShowText[2].ToString();
        }
        else
        {
            talkText_B.text = ShowText[1].ToString();
            talkText_C.text = ShowText[2].ToString();
            talkText_D.text = ShowText[3].ToString();
        }
    }


    /// <summary>
    /// The callback gets SeleIndex, which is still 0 if close runs before any option is clicked.
    /// </summary>
    public void close()
    {
        if (callB != null)
        {
            callB(SeleIndex);
        }
        DestroyObject(this.gameObject);
    }
}
