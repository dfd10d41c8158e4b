using System;

/// <summary>
/// The face of one pair: its folder under _mahjong and the number of its word there.
/// </summary>
[Serializable]
public class MahjongAssignment
{
    public string dir;
    public int nr;
}
