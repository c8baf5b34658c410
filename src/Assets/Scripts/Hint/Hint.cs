/*
 * A circular hint marker that appears when the hint event fires, but only once every shape hint
 * has finished. It can also depend on another hint being done, plus an optional delay, and on a
 * window of the level's movement timer. FixedUpdate then switches it between full display and a
 * border-only state. A fire started inside radius marks it Done, disables it and shrinks it away.
 */
using UnityEngine;
using Pelnelin;
using DG.Tweening;
using System.Collections;

public class Hint : MonoBehaviour
{
    public class EventShow : DalEvent<EventShow> { }

    [Header("Wait until player clicks the condition hint")]
    public Hint condition;
    
    /// <summary>
    /// Set only in OnFireStarted, when a fire lands inside radius.
    /// </summary>
    public bool Done { get; private set; }
    public bool Active { get; private set; }

    public float radius = 0.5f;
    /// <summary>
    /// Seconds counted down after condition becomes Done. At -1 the condition passes on the first
    /// step after that.
    /// </summary>
    public float waitingDuration = -1;
    public float startTime = -1;
    public float endTime = -1;
    /// <summary>
    /// The time window applies only when both bounds are set above -1.
    /// </summary>
    private bool HasTime { get { return startTime > -1 && endTime > -1; } }
    private bool HasCondition { get { return condition != null; } }

    private Coroutine rotationEffect;
    public bool fixScale;
    public GameObject hint;
    public GameObject hintBorder;
    public GameObject hintCenter;

    private bool updateState;

    /// <summary>
    /// Returns true when there is no condition. Otherwise it spends waitingDuration only once
    /// condition is Done, so 0.5 with a 0.02 fixed step passes after about 25 steps.
    /// </summary>
    private bool CheckCondition(float deltaTime)
    {
        if (!HasCondition)
            return true;

        if (condition.Done)
        {
            waitingDuration -= deltaTime;
            return waitingDuration <= 0;
        }

        return false;
    }

    void Awake()
    {
        Done = false;
    }
    
    void Start()
    {
        hint.transform.localScale = new Vector3(radius, radius, 1);

        if (fixScale)
            UpdateFixedScale();
    }

    IEnumerator OnShowEvent()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        // Waits until every ShapeTransformControllerHint has been disabled.
        while (ShapeTransformControllerHint.NumberOfInCompleteHint != 0)
        {
            // The hint may be destroyed while it waits.
            if (this == null)
                yield break;

            yield return wait;
        }

        Show();

        // Conditioned or timed hints start with only the border showing and leave the decision to
        // FixedUpdate.
        if (condition != null || HasTime)
        {
            updateState = true;
            HideCenter();
        }
    }

    private void UpdateFixedScale()
    {
        // Divides out the world x scale so the hint keeps the same world size whatever its
        // parents' scale.
        float inverseScale = 1 / this.transform.lossyScale.x;
        this.transform.localScale = inverseScale * this.transform.localScale;
    }

    void FixedUpdate()
    {
        if (!updateState)
            return;

        if (fixScale)
            UpdateFixedScale();

        // The delay is counted in fixed steps here, and only while updateState is set.
        if (!CheckCondition(Time.fixedDeltaTime))
            return;

        if(HasTime)
        {
            float timer = MovementsPeriodController.Instance.timer;
            // Both ends of the window are exclusive.
            if (timer > startTime && timer < endTime)
                Show();
            else
                HideCenter();
        }
        else
        {
            Show();
        }
    }

    void OnFireStarted(Vector2 firePos)
    {
        if (!this.enabled)
            return;

        // Fires are ignored until condition is Done; the waiting delay is not checked here.
        if (condition != null && !condition.Done)
            return;

        // The distance is taken in 2D, so z is ignored.
        float distanceToFire = ((Vector2)this.transform.position - firePos).magnitude;
        if (distanceToFire < radius)
        {
            this.enabled = false;
            Done = true;

            Hide();
        }
    }

    public void Show()
    {
        Active = true;
        hint.SetActive(true);
        hintCenter.SetActive(true);

        // Stops the old rotation before starting a new one, so a repeated Show never runs two
        // rotations at once.
        if (rotationEffect != null)
        {
            StopCoroutine(rotationEffect);
            rotationEffect = null;
        }

        rotationEffect = StartCoroutine(Rotate());
    }

    void HideCenter()
    {
        Active = false;
        hint.SetActive(true);
        hintCenter.SetActive(false);

        if (rotationEffect != null)
        {
            StopCoroutine(rotationEffect);
            rotationEffect = null;
        }
    }

    IEnumerator Rotate()
    {
        // Ends once the hint is disabled or destroyed, for example after it is Done.
        while (this != null && this.enabled)
        {
            float angle = hintBorder.transform.localRotation.eulerAngles.z;
            // Turns the border 15 degrees per second.
            angle += 15 * Time.deltaTime;
            hintBorder.transform.localRotation = Quaternion.Euler(0, 0, angle);
            yield return null;
        }
    }

    void Hide()
    {
        Active = false;
        // Only the scale animates to zero over 0.3 seconds; the object stays active.
        hint.transform.DOScale(Vector3.zero, 0.3f);
        updateState = false;
    }

    void OnEnable()
    {
        // Registration follows enabled state, so a completed (disabled) hint stops receiving the
        // show and fire events.
        DalEvent<EventShow>.RegisterCoroutine(OnShowEvent);
        DalEvent<FireManager.EventFireStarted, Vector2>.Register(OnFireStarted);
    }

    void OnDisable()
    {
        DalEvent<EventShow>.UnregisterCoroutine(OnShowEvent);
        DalEvent<FireManager.EventFireStarted, Vector2>.Unregister(OnFireStarted);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
