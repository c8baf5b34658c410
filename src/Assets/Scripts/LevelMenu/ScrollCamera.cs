/*
 * Scrolls the camera vertically by drag. On awake it centres on the object named after the last
 * reached level. While the button is held, it follows the pointer's offset from the press point.
 * After release, the smoothed drag speed keeps it moving and decays at a constant rate until it
 * reaches 0.1 or less. Every position is clamped so the view stays between the lower and upper
 * bounds.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

[UnitySingleton(UnitySingletonAttribute.Type.ExistsInScene, true, "")]
public class ScrollCamera : UnitySingleton<ScrollCamera>  {
    public float dragDuration
    {
        get;
        private set;
    }

    public float dragDistance
    {
        get;
        private set;
    }

    public float dragSpeed
    {
        get;
        private set;
    }

    float dragStartY;
    bool drag = false;
    float cameraStartY = 0;

    float dragSamplePosY;
    private float dragStopAcceleration = 20;

    public float lowerYBound;
    public float upperYBound = 20;
    private float cameraHalfHeight;

    protected override void OnAwake()
    {
        // Half the visible height of an orthographic camera, used so the view's edges stay inside
        // the bounds.
        cameraHalfHeight = Camera.main.orthographicSize;

        GameObject level = LevelMenuHelper.FindLevel(DataManager.Data.lastLevel);
        float y = level.transform.position.y;

        // Clamped position
        y = ClampY(y);
        transform.SetY(y);
    }
    
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            drag = true;
            dragStartY = GetMousePosInCameraSpace().y;
            cameraStartY = transform.position.y;
            dragSpeed = 0;
            dragDuration = 0;
            dragSamplePosY = dragStartY;
        }

        if (Input.GetMouseButtonUp(0))
        {
            drag = false;
            dragDuration = 0;
            dragStartY = 0;
        }

        if (drag)
        {
            dragDuration += Time.deltaTime;
            float dragDelta = GetMousePosInCameraSpace().y - dragStartY;
            dragDistance = Mathf.Abs(dragDelta);
            float newYPos = cameraStartY - dragDelta;
            
            // Clamped position
            transform.SetY(ClampY(newYPos));

            // Update drag speed
            float mousePosY = GetMousePosInCameraSpace().y;
            float dy = mousePosY - dragSamplePosY;
            // Adding 1 keeps the divisor near 1, so the sample is about 100 times the per-frame
            // movement. Example: dy 0.05 at 0.016 s gives 5 / 1.016, about 4.92.
            float time = (Time.deltaTime + 1);
            float currentDragSpeed = 100 * dy / time;
            dragSpeed = Mathf.Lerp(dragSpeed, currentDragSpeed, 0.8f);
            dragSamplePosY = mousePosY;
        }
        else if(Mathf.Abs(dragSpeed) > 0.1f)
        {
            // Apply drag stop
            float dragOffset = -dragSpeed * Time.deltaTime;
            // Slows by 20 units per second toward zero. Example: a speed of 5 stops in about a
            // quarter second.
            dragSpeed -= (Mathf.Sign(dragSpeed) * dragStopAcceleration) * Time.deltaTime;

            float newYPos = ClampY(transform.position.y + dragOffset);
            transform.SetY(newYPos);
        }
    }

    public float ClampY(float y)
    {
        // Shrinks the range by half a view height at each end, so the camera's edges rather than
        // its centre meet the bounds.
        return Mathf.Clamp(y, lowerYBound + cameraHalfHeight, upperYBound - cameraHalfHeight);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(new Vector3(0, upperYBound, 0), 0.2f);
        Gizmos.DrawSphere(new Vector3(0, lowerYBound, 0), 0.2f);
    }

    public static Vector2 GetMousePosInCameraSpace()
    {
        return Camera.main.worldToCameraMatrix.MultiplyPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }
}
