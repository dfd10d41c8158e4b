/*
 * Switches the menu between a start view and a swipe view. The first instance to wake becomes the
 * static manager that buttons reach through getManager, and setState swaps the active camera,
 * turns swiping on or off and points touch input at the camera now in use.
 */
using System;

[Serializable]
public class MenuStateManager : UnityEngine.MonoBehaviour
{
    [NonSerialized]
    private static MenuStateManager myMenuStateManager;
    
    public bool inited;
    
    [NonSerialized]
    public static int START_MENU = 1;

    [NonSerialized]
    public static int SWIPE_MENU = 2;

    public UnityEngine.Camera startCamera;
    public UnityEngine.Camera swipeCamera;

    public SwipeMenu01 mySwipeMenu01;
    public TouchManager myTouchManager;

    /// <summary>
    /// Only 1, the start menu, and 2, the swipe menu, change the cameras; any other value is stored
    /// without effect.
    /// </summary>
    int actualStatus = 1;

    public static MenuStateManager getManager()
    {
        return myMenuStateManager;
    }


    public virtual void setState(int status)
    {
        actualStatus = status;

        if (actualStatus == START_MENU)
        {
            swipeCamera.enabled = false;
            startCamera.enabled = true;
            mySwipeMenu01.disableSwipe();
            myTouchManager.inputCamera = startCamera;
        }
        else if (actualStatus == SWIPE_MENU)
        {
            swipeCamera.enabled = true;
            startCamera.enabled = false;
            mySwipeMenu01.enableSwipe();
            myTouchManager.inputCamera = swipeCamera;
        }
    }

    public virtual void Awake()
    {
        
        // getManager returns null until this Awake has run.
        if (null == myMenuStateManager)
        {
            myMenuStateManager = this;
        }
        else
        {
            // A second instance removes only this component, not its GameObject, so only the first
            // manager remains.
            UnityEngine.Object.Destroy(this);
        }
    }
	
    public virtual void Start()
    {
        // Always opens on the start menu, with the swipe view disabled.
        setState(START_MENU);
    }

    public virtual void Update()
    {

    }

    public virtual void Main()
    {

    }
}
