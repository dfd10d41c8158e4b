using System;

/// <summary>
/// One level of the configuration: its name, the layout it is played on, the level that follows it
/// (empty for none) and the face of each pair: assignment[id-1] is the face of pair id.
/// </summary>
[Serializable]
public class MahjongLevel
{
    public string name;
    public string layout;
    public string nextLevel;
    public MahjongAssignment[] assignment;
}
