using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The other texts of Data/other, by id.
/// </summary>
public class otherInfo
{
    private static Dictionary<int, ArrayList> infos;

    public static string getInfo(int id)
    {
        if (infos == null)
        {
            infos = talkInfos.read("Data/other", null);
        }
        return (string)infos[id][0];
    }
}
