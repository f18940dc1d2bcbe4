/*
 * Loads the Data/config JSON into the static langhuageDire, nested by game ID, then page, then a
 * region label. getInfo looks up text by game ID, page and the device language. Start loads only
 * when the table is empty, so the data stays across later instances. getInfo maps the Chinese
 * variants, Japanese and every other language to three labels. It prints a message and returns ""
 * when any level is missing.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public class readTipData : MonoBehaviour
{
    /// <summary>
    /// Three levels: game ID, then page, then region label, each holding the text.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> langhuageDire = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();//键为游戏id

    public static readTipData instance;
    // Use this for initialization
    void Start()
    {
        instance = this;
        if (langhuageDire.Count == 0)
        {
            newRead();
        }
    }

    /// <summary>
    /// Static, but it finds data only after a Start has filled the table; before that every call
    /// returns "".
    /// </summary>
    public static string getInfo(int gameID, int Page)
    {
        string lang = "";
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                lang = "中国";
                break;
            case SystemLanguage.Japanese:
                lang = "日本";
                break;
            default:
                lang = "美国";
                break;
        }

        string sysLanguage = lang;
        if (langhuageDire.ContainsKey(gameID.ToString()) == false)
        {
            print("当前EXCEl里没有该游戏提示，请添加GameID--" + gameID );
            return "";
        }
        if(langhuageDire[gameID.ToString()].ContainsKey(Page.ToString()) == false)
        {
            print("当前EXCEl里没有该页提示，请添加Page--" + Page);
            return "";
        }

        if (langhuageDire[gameID.ToString()][Page.ToString()].ContainsKey(sysLanguage) == false)
        {
            print("当前EXCEl里没有该国家提示，请添加Contury--" + sysLanguage);
            return "";
        }

        return langhuageDire[gameID.ToString()][Page.ToString()][sysLanguage];
    }
    /// <summary>
    /// Each JSON element supplies a region label, GameID, Page and info, all read as strings.
    /// </summary>
    private void newRead()
    {
        TextAsset textAsset = Resources.Load("Data/config") as TextAsset;
        string str = textAsset.text;
        JsonData obj = JsonMapper.ToObject(str);
        for (int i = 0; i < obj.Count; i++)
        {
            // Dictionaries built fresh for each row; they are stored only when the row's game or
            // page is new. Later rows for the same game add into the stored dictionary.
            Dictionary<string, string> LDic = new Dictionary<string, string>();//某个具体页面下的多国语言
            Dictionary<string, Dictionary<string, string>> PDic = new Dictionary<string, Dictionary<string, string>>();//具体游戏ID下的多页数据
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> GDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();//总游戏数据
            ArrayList AIF = new ArrayList();
            string Contury = obj[i]["国家"].ToString();
            string gameID = obj[i]["GameID"].ToString();
            string page = obj[i]["Page"].ToString();
            string info = obj[i]["info"].ToString();
            LDic.Add(Contury, info);
            PDic.Add(page, LDic);


            if (Contury == "")
            {
                // A row with an empty label stops the whole load. Rows after it are skipped, and
                // rows before it stay.
                return;
            }
            if (!langhuageDire.ContainsKey(gameID))
            {
                // Example: rows (1,1,A,x), (1,2,A,y) and (1,1,B,z) give {"1": {"1": {A: x, B: z},
                // "2": {A: y}}}.
                langhuageDire.Add(gameID, PDic);
            }
            else
            {
                if (!langhuageDire[gameID].ContainsKey(page))
                {
                    langhuageDire[gameID].Add(page, LDic);
                }
                else
                {
                    if (!langhuageDire[gameID][page].ContainsKey(Contury))
                    {
                        langhuageDire[gameID][page].Add(Contury, info);
                    }
                    else
                    {
                        // A repeated game, page and label triple keeps the text of the last row.
                        langhuageDire[gameID][page][Contury] = info;
                    }
                }


            }








        }

    }
}
