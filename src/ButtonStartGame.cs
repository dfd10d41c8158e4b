/*
 * On tap, stores targetLevelName in the game state manager, then loads the game scene, whose setup
 * reads that name to choose the level.
 */
using System;

[Serializable]
public class ButtonStartGame : UnityEngine.MonoBehaviour
{
    public string targetLevelName;
    
    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }
    
    public virtual void OnTouchTap()
    {
            GameStateManager.getManager().levelName = targetLevelName;
            UnityEngine.Application.LoadLevel("mahjongGame");
    }

    public virtual void Main()
    {

    }
}
