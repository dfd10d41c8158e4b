// Stand-in for the iTween tweening library: Hash and MoveTo only. Not iTween: a plain component that
// moves its object to x, y, z over "time" seconds with its "easetype" (easeinquart, else linear),
// then sends "oncomplete" to "oncompletetarget". A new move on an object replaces its running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;
    string easeType, onComplete;
    GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (var i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        var position = target.transform.position;
        tween.from = position;
        tween.to = new Vector3(Value(args, "x", position.x), Value(args, "y", position.y), Value(args, "z", position.z));
        tween.time = Value(args, "time", 1);
        tween.elapsed = 0;
        tween.easeType = args["easetype"] as string;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        tween.enabled = true;
    }

    static float Value(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    public void Update()
    {
        elapsed += Time.deltaTime;
        var t = time > 0 ? Mathf.Clamp(elapsed / time, 0, 1) : 1;
        transform.position = Vector3.Lerp(from, to, easeType == "easeinquart" ? t * t * t * t : t);
        if (t < 1)
            return;
        enabled = false;
        if (onComplete != null)
            onCompleteTarget.SendMessage(onComplete);
    }
}
