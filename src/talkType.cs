/// <summary>
/// 说话人：the talk data's type numbers of the other speakers.
/// </summary>
public enum talkType
{
    God = 1,
    bader,
    Boni,
    KE,
    HL,
    JB,
    FEM,
    LDN,
    XN,
    DD,
    LDLR,
    ZH,
    GLT,
}
