/*
 * Makes a GUITexture act as a button that returns to the menu scene. Each frame it hit-tests new
 * touches and left mouse presses against the texture, and a hit calls pressed.
 */
using System;

[Serializable]
public class GUIButton : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        for (var i = 0; i < UnityEngine.Input.touchCount; i++)
        {
            var touch = UnityEngine.Input.GetTouch(i);
            
            // Only the Began phase counts, so a finger held on the button fires once, not every
            // frame.
            if (touch.phase == UnityEngine.TouchPhase.Began)
            {
                if (((UnityEngine.GUIElement)this.GetComponent(typeof(UnityEngine.GUITexture))).HitTest(touch.position))
                {
                    pressed();
                }
            }
        }

        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            if (((UnityEngine.GUIElement)this.GetComponent(typeof(UnityEngine.GUITexture))).HitTest
                                    (UnityEngine.Input.mousePosition))
            {
                pressed();
            }
        }
    }
    
    public virtual void pressed()
    {
        UnityEngine.Debug.Log("Button touched");
        UnityEngine.Application.LoadLevel("mahjongMenu");
    }

    public virtual void Main()
    {

    }
}
