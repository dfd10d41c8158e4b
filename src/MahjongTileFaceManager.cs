/*
 * Builds resource paths for tile faces and voices. A tile's pair id selects an entry of the
 * current level's assignment list, and foreignLanguage chooses between the source and target
 * language strings given to the constructor. The game state manager is found by object name, and
 * its actualLevel must already be set when paths are requested.
 */
using System;

[Serializable]
public class MahjongTileFaceManager
{
    public string sourceLanguage;
    public string targetLanguage;

    string[] stringsAssigned;
    int[] numbersAssigned;

    GameStateManager gameStateManager;

    public MahjongTileFaceManager(string sourceLanguage, string targetLanguage, string levelName)
    {
        this.sourceLanguage = sourceLanguage;
        this.targetLanguage = targetLanguage;

        var gameStateManagerObj = UnityEngine.GameObject.Find("gameStateManager");

        if (null != gameStateManagerObj)
        {
            gameStateManager = (GameStateManager)
                gameStateManagerObj.GetComponent(typeof(GameStateManager));
        }
    }

    /// <summary>
    /// Ids are 1-based, so id 1 reads assignment[0]; with nr 7 and target language "chmn" the path
    /// ends in "/chmn/007", because nr is padded to three digits.
    /// </summary>
    public virtual string getFaceUrl(int id, int foreignLanguage)
    {
        if (0 == foreignLanguage)
        {
            return "_mahjong/" + 
                gameStateManager.actualLevel.assignment[id-1].dir + "/" + 
                sourceLanguage + "/" + 
                gameStateManager.actualLevel.assignment[id-1].nr.ToString("000");
        }
        else
        {
             return "_mahjong/" + 
                gameStateManager.actualLevel.assignment[id-1].dir + "/" + 
                targetLanguage + "/" + 
                gameStateManager.actualLevel.assignment[id-1].nr.ToString("000");
        }
    }

    /// <summary>
    /// Same layout as the face path, except that "s" is appended to the language folder, so "chmn"
    /// becomes "chmns".
    /// </summary>
    public virtual string getVoiceUrl(int id, int foreignLanguage)
    {
        if (0 == foreignLanguage)
        {
            return "_mahjong/" + 
                gameStateManager.actualLevel.assignment[id-1].dir + "/" + 
                sourceLanguage + "s/" + 
                gameStateManager.actualLevel.assignment[id-1].nr.ToString("000");
        }
        else
        {
             return "_mahjong/" + 
                gameStateManager.actualLevel.assignment[id-1].dir + "/" + 
                targetLanguage + "s/" + 
                gameStateManager.actualLevel.assignment[id-1].nr.ToString("000");
        }
    }
}
