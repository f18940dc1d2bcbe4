/// <summary>
/// 对话类型：玩家自己说的话。 The talk data's type number of the player's lines.
/// </summary>
public enum readType
{
    GameType = 0,
}
