using System;

/// <summary>
/// Reads the game configuration, an XML text resource of MahjongGameConfig.
/// </summary>
[Serializable]
public class MahjongGameConfigLoader
{
    /// <summary>
    /// Returns null when there is no resource of that name.
    /// </summary>
    public static MahjongGameConfig load(string fileName)
    {
        var asset = UnityEngine.Resources.Load(fileName) as UnityEngine.TextAsset;
        if (null == asset)
        {
            return null;
        }

        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(MahjongGameConfig));
        return (MahjongGameConfig) serializer.Deserialize(new System.IO.StringReader(asset.text));
    }
}
