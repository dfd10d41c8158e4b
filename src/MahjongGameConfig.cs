using System;

[Serializable]
public class MahjongGameConfig
{
    /// <summary>
    /// The levels in order.
    /// </summary>
    public MahjongLevel[] levels;
}
