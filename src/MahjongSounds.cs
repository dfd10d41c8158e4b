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

    /// <summary>
    /// Plays tapSound at volume 0.1. The main camera must carry both a MahjongSounds and an
    /// AudioSource.
    /// </summary>
    public static void tap()
    {
        var obj = null as MahjongSounds;
        obj = (MahjongSounds) UnityEngine.Camera.main.gameObject.GetComponent(typeof(MahjongSounds));
    
        UnityEngine.Camera.main.GetComponent<UnityEngine.AudioSource>().PlayOneShot(obj.tapSound, ((float)0.1));
    }
    
    public virtual void Main()
    {

    }
}
