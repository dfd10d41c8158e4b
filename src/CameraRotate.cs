/*
 * Orbits the camera around a target using two-finger gestures from a TouchManager. The gesture's
 * center drag builds a per-axis turning speed that decays each frame. The pinch changes the field
 * of view. Start disables the component if either reference is missing, aims the camera at the
 * target, and derives a pixel-to-fraction factor from the larger screen side. Update decays the
 * speed, adds new gesture input, limits the vertical step so pitch stays between minAngle and
 * maxAngle, then rotates around the target.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Camera))]
public class CameraRotate : MonoBehaviour {

    public TouchManager touchManager;
    public Transform target;
    public float minFOV = 20;
    public float maxFOV = 90;
    public float minAngle = 15;
	public float maxAngle= 80;
    public float degreesPerScreen = 180;
    public float FovPerScreen = 50;
    public float maxRotationSpeed = 5;

    float ScreenToGame;
    float ScreenToGameDistance;
    Vector2 centerSpeed = Vector2.zero;

    public virtual void Start()
    {
        if (!touchManager)
        {
            Debug.LogWarning("No TouchManager connected.", gameObject);
            enabled = false;
        }
        else if (!target)
        {
            Debug.LogWarning("No target set.", gameObject);
            enabled = false;
        }

        else
        {
            transform.LookAt(target);

            float maxResolution = Mathf.Max(Screen.width, Screen.height);
            // On a 1920x1080 screen this is 1/1920, so a full-width drag maps to 1 and, times
            // degreesPerScreen 180, adds 180 degrees.
            ScreenToGame = 1 / maxResolution;
            // Equals ScreenToGame times the square root of two; it scales pinch distance changes.
            ScreenToGameDistance = Mathf.Sqrt(2*ScreenToGame*ScreenToGame);
        }
    }

    public virtual void Update()
    {
        // Speed falls toward zero by maxRotationSpeed*15 per second (75 with the defaults). Below
        // one step it snaps to zero, so the sign cannot flip back and forth.
        if (Mathf.Abs(centerSpeed.x) > Time.deltaTime * maxRotationSpeed * 15)
            centerSpeed.x -= Mathf.Sign(centerSpeed.x) * Time.deltaTime * maxRotationSpeed * 15;
        else
            centerSpeed.x = 0;
        if (Mathf.Abs(centerSpeed.y) > Time.deltaTime * maxRotationSpeed * 15)
            centerSpeed.y -= Mathf.Sign(centerSpeed.y) * Time.deltaTime * maxRotationSpeed * 15;
        else
            centerSpeed.y = 0;
        
        if (touchManager.IsMultiTouchGesture())
        {
            Vector2 centerDelta = touchManager.DeltaCenter() * ScreenToGame * degreesPerScreen;
            // Speeds are degrees per frame, capped at ±maxRotationSpeed per axis.
            centerSpeed.x = Mathf.Clamp(centerSpeed.x + centerDelta.x, -maxRotationSpeed, maxRotationSpeed);
            centerSpeed.y = Mathf.Clamp(centerSpeed.y + centerDelta.y, -maxRotationSpeed, maxRotationSpeed);

            GetComponent<Camera>().fieldOfView += touchManager.DeltaPinch() * ScreenToGameDistance * FovPerScreen;
            GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView, minFOV, maxFOV);

        }

        // Rotating by a around the negative right axis lowers pitch by a. Limiting a to
        // [pitch−maxAngle, pitch−minAngle] keeps the new pitch within [minAngle, maxAngle]. For
        // example, pitch 30 with the defaults allows −50 to 15. centerSpeed.y itself is left as it
        // is.
        float clampedCenterY =  Mathf.Clamp(centerSpeed.y,Mathf.DeltaAngle(maxAngle, transform.localRotation.eulerAngles.x),Mathf.DeltaAngle(minAngle, transform.localRotation.eulerAngles.x));

        // Yaw turns around the world up axis through the target, so the distance to the target is
        // kept.
        transform.RotateAround(target.position, Vector3.up, centerSpeed.x);
        transform.RotateAround(target.position, -1 * transform.right, clampedCenterY);

    }
}
