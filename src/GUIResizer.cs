using System;

/// <summary>
/// Rescales the GUITexture inset every frame against a 2048-pixel reference on the longer screen
/// side, so portrait and landscape scale alike.
/// </summary>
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
        // Example: a 1024 x 768 screen gives scale 0.5, so a 200-wide inset at x 40 becomes 100
        // wide at x 20.
        var scale = UnityEngine.Mathf.Max(UnityEngine.Screen.width, UnityEngine.Screen.height) / MAX_SCREEN_WIDTH;
        var newWidth = scale * originalInset.width;

        // Each value is computed from originalInset rather than the current inset, so repeated
        // frames do not compound the scaling.
        var pixelInset = this.GetComponent<UnityEngine.GUITexture>().pixelInset;
        pixelInset.width = newWidth;
        this.GetComponent<UnityEngine.GUITexture>().pixelInset = pixelInset;
        
        var newHeight = scale * originalInset.height;
        
        pixelInset = this.GetComponent<UnityEngine.GUITexture>().pixelInset;
        pixelInset.height = newHeight;
        this.GetComponent<UnityEngine.GUITexture>().pixelInset = pixelInset;
        
        var newX = scale * originalInset.x;
        
        pixelInset = this.GetComponent<UnityEngine.GUITexture>().pixelInset;
        pixelInset.x = newX;
        this.GetComponent<UnityEngine.GUITexture>().pixelInset = pixelInset;
        
        var newY = scale * originalInset.y;
        
        pixelInset = this.GetComponent<UnityEngine.GUITexture>().pixelInset;
        pixelInset.y = newY;
        this.GetComponent<UnityEngine.GUITexture>().pixelInset = pixelInset;
    }

    public virtual void Main()
    {

    }
}
