using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The talks of Data/talk: each talk's lines, "type|text", in order.
/// </summary>
public class talkInfos
{
    private static Dictionary<int, ArrayList> talks;

    public static ArrayList getTalkList(int talkID)
    {
        if (talks == null)
        {
            talks = read("Data/talk", "type");
        }
        return talks[talkID];
    }

    /// <summary>
    /// Reads rows of ID and info once, as readTipData reads Data/config, into a list per ID of
    /// "key|info", or info alone when key is null.
    /// </summary>
    public static Dictionary<int, ArrayList> read(string path, string key)
    {
        var lists = new Dictionary<int, ArrayList>();
        JsonData rows = JsonMapper.ToObject((Resources.Load(path) as TextAsset).text);
        for (int i = 0; i < rows.Count; i++)
        {
            int id = (int)rows[i]["ID"];
            if (!lists.ContainsKey(id))
            {
                lists.Add(id, new ArrayList());
            }
            lists[id].Add(key == null ? rows[i]["info"].ToString() : rows[i][key] + "|" + rows[i]["info"]);
        }
        return lists;
    }
}
