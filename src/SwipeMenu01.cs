using UnityEngine;

/// <summary>
/// The panel that holds the level buttons. Each frame it stands at minus the swipe's smoothed value
/// times pageWidth along x, so one step of the swipe scrolls one page.
/// </summary>
[System.Serializable]
public class SwipeMenu01 : MonoBehaviour {

    public SwipeControlXY swipeControl;
    public float pageWidth = 20;

    public virtual void enableSwipe()
    {
        swipeControl.controlEnabled = true;
    }

    public virtual void disableSwipe()
    {
        swipeControl.controlEnabled = false;
    }

    public virtual void Update()
    {
        Vector3 position = transform.position;
        position.x = -swipeControl.smoothValue.x * pageWidth;
        transform.position = position;
    }
}
