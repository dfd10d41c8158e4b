/*
 * Plays the shared tap sound. The static tap finds the MahjongSounds component on the main camera
 * and plays its tapSound once at volume 0.1 through the camera's AudioSource.
 */
using System;

[Serializable]
public class MahjongSounds : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip tapSound;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public static void tap()
    {
        var sounds = (MahjongSounds) UnityEngine.Camera.main.gameObject.GetComponent(typeof(MahjongSounds));
    
        UnityEngine.Camera.main.GetComponent<UnityEngine.AudioSource>().PlayOneShot(sounds.tapSound, 0.1f);
    }
    
    public virtual void Main()
    {

    }
}
