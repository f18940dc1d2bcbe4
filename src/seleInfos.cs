using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The choice sets of Data/sele: each choice "followUpTalkID|text" (0: no follow-up talk).
/// </summary>
public class seleInfos
{
    private static Dictionary<int, ArrayList> seles;

    public static ArrayList getTalkList(int talkID)
    {
        if (seles == null)
        {
            seles = talkInfos.read("Data/sele", "next");
        }
        return seles[talkID];
    }
}
