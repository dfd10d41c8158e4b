using UnityEngine;

/// <summary>
/// Reads the input of each frame. One finger, or the left mouse button while no finger is down:
/// where it begins, the object that a ray from inputCamera hits gets OnTouchDown; where it ends over
/// the same object, having moved only a few pixels, that object gets OnTouchTap. Two fingers make a
/// multi-touch gesture, read through DeltaCenter and DeltaPinch.
/// </summary>
[System.Serializable]
public class TouchManager : MonoBehaviour {

    public Camera inputCamera;

    // A touch that moves farther than this many pixels is no tap.
    const float TAP_MOVE = 10;

    GameObject touchedObject;
    Vector2 touchStart;

    bool multiTouch;
    Vector2 center;
    Vector2 lastCenter;
    float distance;
    float lastDistance;

    public virtual void Update()
    {
        multiTouch = Input.touchCount == 2;
        if (multiTouch)
        {
            Touch a = Input.GetTouch(0);
            Touch b = Input.GetTouch(1);
            lastCenter = center;
            lastDistance = distance;
            center = (a.position + b.position) * 0.5f;
            distance = (a.position - b.position).magnitude;
            // A new gesture has no movement yet.
            if (a.phase == TouchPhase.Began || b.phase == TouchPhase.Began)
            {
                lastCenter = center;
                lastDistance = distance;
            }
            touchedObject = null;
        }
        else if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            track(touch.position, touch.phase == TouchPhase.Began,
                  touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
        }
        else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            track(Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
        }
    }

    void track(Vector2 point, bool begins, bool ends)
    {
        if (begins)
        {
            touchStart = point;
            touchedObject = objectAt(point);
            if (touchedObject)
                touchedObject.SendMessage("OnTouchDown");
        }
        if (ends)
        {
            if (touchedObject && touchedObject == objectAt(point) && (point - touchStart).magnitude <= TAP_MOVE)
                touchedObject.SendMessage("OnTouchTap");
            touchedObject = null;
        }
    }

    GameObject objectAt(Vector2 point)
    {
        RaycastHit hit;
        if (inputCamera && Physics.Raycast(inputCamera.ScreenPointToRay(point), out hit))
            return hit.collider.gameObject;
        return null;
    }

    public virtual bool IsMultiTouchGesture()
    {
        return multiTouch;
    }

    /// <summary>
    /// This frame's move, in pixels, of the point between the two fingers.
    /// </summary>
    public virtual Vector2 DeltaCenter()
    {
        return multiTouch ? center - lastCenter : Vector2.zero;
    }

    /// <summary>
    /// The previous distance between the two fingers less the current one: spreading them gives a
    /// negative value.
    /// </summary>
    public virtual float DeltaPinch()
    {
        return multiTouch ? lastDistance - distance : 0;
    }
}
