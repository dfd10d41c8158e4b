/*
 * Handles a tap on a menu button: plays a wood sound, then switches the shared menu state manager
 * to the state held in menuStatus.
 */
using System;

[Serializable]
public class ButtonChangeCamera : UnityEngine.MonoBehaviour
{
    public int menuStatus;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }
    
    public virtual void OnTouchTap()
    {
        MahjongAudio.Audio().playSound("softWood");
        
        // A menuStatus of zero counts as unset and falls back to the swipe menu.
        if (menuStatus == 0)
        {
            MenuStateManager.getManager().setState(MenuStateManager.SWIPE_MENU);
        }
        else
        {
            MenuStateManager.getManager().setState(menuStatus);
        }
    }

    public virtual void Main()
    {

    }
}
