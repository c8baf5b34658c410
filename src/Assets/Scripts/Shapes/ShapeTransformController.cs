/*
 * Lets the player drag, rotate or scale a target shape through a touch icon, with the mode set by
 * type. A press within Radius of the icon sets control and increments the static
 * activeControllerNumber, and a release decrements it. The movement itself runs only in OnTick,
 * which MovementsPeriodController's tick event calls, and only while control is held. The icon's
 * idle animation pauses while it is held, and the whole controller is destroyed when a fire
 * starts.
 */
using System.Collections;
using Pelnelin;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShapeTransformController : MonoBehaviour
{
    public enum Type
    {
        Translate,
        Scale,
        Rotate
    }

    private const float Radius = 0.5f;
    private const float RotationSpeed = -30.0f;
    private const float ScaleRange = 2.0f;
    private const float ScaleSpeed = 0.5f;


    public Type type;
    public Transform shapeTransform;

    private bool control;
    public SpriteRenderer touchSpriteRenderer;
    public Sprite[] iconSprites;
    private Vector2 relativePosToShape;
    private float scaleMax;
    private float scaleMin;

    /// <summary>
    /// Counts controllers held across all instances. OnDisable also decrements it, so a controller
    /// destroyed mid-drag does not leave the count raised.
    /// </summary>
    public static int activeControllerNumber = 0;

    private float currentScale;

    public bool ScaleUp { get; private set; }

    private void Start()
    {
        ScaleUp = true;
        // The scale range starts from the initial x scale, so a shape starting at 1 oscillates
        // between 1 and 3.
        currentScale = shapeTransform.localScale.x;
        scaleMin = currentScale;
        scaleMax = scaleMin + ScaleRange;


        // This offset stays fixed while translating, so the shape follows the pointer without
        // jumping under it.
        relativePosToShape = (Vector2) (transform.position - shapeTransform.position);
        // The sprite is picked by enum order, so iconSprites needs an entry for each Type in
        // declaration order.
        touchSpriteRenderer.sprite = iconSprites[(int) type];


        switch (type)
        {
            case Type.Translate:
                StartCoroutine(TranslateTouchIndicatorEffect());
                break;
            case Type.Rotate:
                StartCoroutine(RotateTouchIndicatorEffect());
                break;
            case Type.Scale:
                StartCoroutine(ScaleTouchIndicatorEffect());
                break;
        }
    }

    IEnumerator ScaleTouchIndicatorEffect()
    {
        // Pulses the icon between 90% and 110% of its starting scale. timer advances only while
        // the icon is not held, so the pulse resumes where it paused.
        var scaleInterpolation = new DalInterpolationV2(
            (Vector2) (touchSpriteRenderer.transform.localScale * 0.9f),
            (Vector2) (touchSpriteRenderer.transform.localScale * 1.1f), DalEasing.SmoothStart2Stop2);

        float timer = 0.0f;
        yield return DalCoroutines.PlayUpdateLoop(this, () =>
        {
            if (!control)
            {
                touchSpriteRenderer.transform.localScale = scaleInterpolation.InterpolatePingPong(timer);
                timer += Time.deltaTime;
            }

            return true;
        });
    }

    IEnumerator TranslateTouchIndicatorEffect()
    {
        var localPos = (Vector2) touchSpriteRenderer.transform.localPosition;
        var tranlateInter = new DalInterpolationV2(localPos + Vector2.down * 0.05f, localPos + Vector2.up * 0.05f,
            DalEasing.SmoothStart2Stop2);

        float timer = 0.0f;
        yield return DalCoroutines.PlayUpdateLoop(this, () =>
        {
            if (!control)
            {
                touchSpriteRenderer.transform.localPosition = tranlateInter.InterpolatePingPong(timer);
                timer += Time.deltaTime;
            }

            return true;
        });
    }

    IEnumerator RotateTouchIndicatorEffect()
    {
        // Spins the icon through 360 degrees with easing every 1.5 seconds, writing the rotation
        // only while the icon is not held.
        var rotationInterpolation = new DalInterpolation(0.0f, 360.0f, DalEasing.SmoothStop2);

        float timer = 0.0f;
        yield return DalCoroutines.PlayAnimationLoopRepeat(1.5f, (nTime, counter) =>
        {
            if (!control)
            {
                touchSpriteRenderer.transform.rotation =
                    Quaternion.Euler(0, 0, rotationInterpolation.Interpolate(nTime));
                timer += Time.deltaTime;
            }

            return true;
        });
    }

    private void Update()
    {
        HandleInput();
    }

    private void HandleInput()
    {
        // Only a press starting within Radius of the icon takes control; releasing anywhere ends
        // it.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 pos = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dist = (pos - (Vector2) touchSpriteRenderer.transform.position).magnitude;
            if (dist < Radius)
            {
                control = true;
                activeControllerNumber++;
            }
        }

        if (Input.GetMouseButtonUp(0) && control)
        {
            control = false;
            activeControllerNumber--;
        }
    }

    private void OnTick(MovementsPeriodController.Tick tick)
    {
        if (!control)
            return;

        switch (type)
        {
            case Type.Translate:
                Move();
                break;
            case Type.Rotate:
                Rotate();
                break;
            case Type.Scale:
                Scale();
                break;
        }
    }

    private void Move()
    {
        Vector2 pos = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The pointer is clamped to the level bounds before the shape and icon are moved.
        pos.x = Mathf.Clamp(pos.x, Level.LevelBoundRect.min.x, Level.LevelBoundRect.max.x);
        pos.y = Mathf.Clamp(pos.y, Level.LevelBoundRect.min.y, Level.LevelBoundRect.max.y);

        shapeTransform.position = pos - relativePosToShape;
        transform.position = pos;
    }

    private void Rotate()
    {
        float angle = shapeTransform.rotation.eulerAngles.z;
        // Turns by RotationSpeed degrees per second of fixed time; the negative value turns
        // clockwise.
        shapeTransform.rotation = Quaternion.Euler(0, 0, (angle + Time.fixedDeltaTime * RotationSpeed));
    }

    private void Scale()
    {
        if (ScaleUp)
        {
            currentScale += Time.fixedDeltaTime * ScaleSpeed;
            if (currentScale > scaleMax)
            {
                // Any overshoot is reflected back. With a maximum of 3, a step reaching 3.02
                // becomes 2.98 and the direction flips; the minimum works the same way.
                currentScale = scaleMax - (currentScale - scaleMax);
                ScaleUp = false;
            }
        }
        else
        {
            currentScale -= Time.fixedDeltaTime * ScaleSpeed;
            if (currentScale < scaleMin)
            {
                currentScale = scaleMin + (scaleMin - currentScale);
                ScaleUp = true;
            }
        }

        // Scale stays uniform in x and y, which ShapeBehaviour expects since its burn speed uses
        // only the x scale.
        shapeTransform.localScale = new Vector3(currentScale, currentScale, 1.0f);
    }


    private void OnEnable()
    {
        FireManager.EventFireStarted.Register(OnFireStarted);
        UnitySingleton<MovementsPeriodController>.TouchInstance();
        MovementsPeriodController.TickEvent.Register(OnTick);
    }

    private void OnDisable()
    {
        FireManager.EventFireStarted.Unregister(OnFireStarted);
        if (control)
        {
            activeControllerNumber--;
        }

        MovementsPeriodController.TickEvent.Unregister(OnTick);
    }

    private void OnFireStarted(Vector2 pos)
    {
        // Any fire start ends player control. OnDisable then unregisters the handlers and corrects
        // activeControllerNumber.
        Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}
