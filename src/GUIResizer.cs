/*
 * Keeps a GUITexture's pixel inset in proportion to the screen. Start saves the inset as authored,
 * and each Update rewrites it as that saved inset times a factor taken from the current screen
 * size.
 */
using System;

[Serializable]
public class GUIResizer : UnityEngine.MonoBehaviour
{
    const float MAX_SCREEN_WIDTH = 2048;
    const float MAX_SCREEN_HEIGHT = 1536;

    public UnityEngine.Rect originalInset;

    public virtual void Start()
    {
        originalInset = ((UnityEngine.GUITexture)this.GetComponent(typeof(UnityEngine.GUITexture))).pixelInset;
    }

    public virtual void Update()
    {
        // The factor is the larger screen side over 2048: a 1024x768 screen gives 0.5, so a
        // 200-pixel-wide inset becomes 100.
        var scale = UnityEngine.Mathf.Max(UnityEngine.Screen.width, UnityEngine.Screen.height) / MAX_SCREEN_WIDTH;

        // Rect is a struct, so a copy is edited and then assigned back.
        var pixelInset = this.GetComponent<UnityEngine.GUITexture>().pixelInset;
        pixelInset.width = scale * originalInset.width;
        pixelInset.height = scale * originalInset.height;
        pixelInset.x = scale * originalInset.x;
        pixelInset.y = scale * originalInset.y;
        this.GetComponent<UnityEngine.GUITexture>().pixelInset = pixelInset;
    }

    public virtual void Main()
    {

    }
}
