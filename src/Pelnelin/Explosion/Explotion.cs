/*
 * Runs one explosion: it grows a radius over time and shares its state with the particle system
 * through an ExplosionInfo record. Setup gets the record from ParticleController, spawns a growing
 * circle shape for Generator fires, and starts StartExpanding. Each physics step, StartExpanding
 * reads the curve, writes the radius into the record and checks the distance to the nearest line
 * of the shape group. On contact it lights that line and runs RemoveWithContact, marking the
 * record as merging. Otherwise, when time runs out, it runs Remove, marking the record as
 * absorbed. Both end paths count remainingNormalizedTime down to 0 and then destroy the object.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;

/// <summary>
/// State shared by one Explotion, which writes radius, the merge and absorbed flags and
/// remainingNormalizedTime, and ParticleController, which reads them in LateUpdate to place that
/// explosion's particles.
/// </summary>
public class ExplosionInfo
{
    /// <summary>
    /// Equals the record's index in ParticleController.explosionInfos when it is created, and is
    /// stored in each particle's custom data so the record can be found again.
    /// </summary>
    public readonly int id;

    public Vector2 center;
    public float radius = 0f;
    public FireType fireType;
    /// <summary>
    /// Set by ParticleController once the burst for this record has been emitted, so each record
    /// emits only once.
    /// </summary>
    public bool emitted = false;
    /// <summary>
    /// Falls from 1 to 0 while the explosion is removed; the controller uses it both as particle
    /// lifetime and as the lerp factor.
    /// </summary>
    public float remainingNormalizedTime = 1f;
    /// <summary>
    /// Targets for merging particles; each particle picks one by its stored angle modulo the array
    /// length.
    /// </summary>
    public Vector2[] mergePos = null;
    public bool merge = false;
    public bool absorbed = false;

    public ExplosionInfo(int id, Vector2 center, FireType type)
    {
        this.center = center;
        this.fireType = type;
        this.id = id;
    }
}

public class Explotion : MonoBehaviour
{
    /// <summary>
    /// Peak radius, reached when the curve evaluates to 1.
    /// </summary>
    private const float MaxRange = 1.05f;
    private const float GeneratedShapeRadius = 1.075f;
    private const float Duration = 0.5f;

    /// <summary>
    /// Incremented in OnEnable and decremented in OnDisable, so it counts live explosions; Level
    /// waits for it to reach 0.
    /// </summary>
    public static int NumberOfExplotion { get; private set; } = 0;

    private ExplosionInfo explosionInfo = null;

    public AnimationCurve explosionCurve;

    private float radius = 0f;

    private float halfLineWidth;
    private ShapeGroup shapeGroup;

    /// <summary>
    /// The record is fetched before the coroutine starts because StartExpanding writes
    /// explosionInfo.radius from its first step.
    /// </summary>
    public void Setup(FireType fireType, ShapeGroup shapeGroup)
    {
        this.shapeGroup = shapeGroup;
        // Half the theme line width is added to the radius for contact checks and for the
        // generated shape's size, so a line counts as touched at its outer edge.
        halfLineWidth = GameThemeManager.Theme.lineWidth / 2;
        if (fireType == FireType.Generator)
        {
            GenerateShape();
        }

        if (DataManager.Data.soundOn)
        {
            SoundEffectController.ExpStartSound(transform.position);
        }

        explosionInfo = ParticleController.Instance.EmitExplosionParticles(transform.position, fireType);

        StartCoroutine(StartExpanding(Duration));
    }

    private void GenerateShape()
    {
        var shapeObject = new GameObject("GeneratedShape");
        shapeObject.SetActive(false);
        shapeObject.transform.position = transform.position;

        var shapeBehaviour = shapeObject.AddComponent<ShapeBehaviour>();
        shapeBehaviour.shape = ShapeGeneration.CreateCircle(30);

        var start = new Vector3(0.01f, 0.01f, 1f);
        // For a line width of 0.05 the final scale is 1.075 + 0.025 = 1.1 on x and y.
        var end = new Vector3(GeneratedShapeRadius + halfLineWidth, GeneratedShapeRadius + halfLineWidth, 1f);

        var scaler = shapeObject.AddComponent<OneTimeScaleMovement>();
        scaler.Setup(start, end, explosionCurve, 0.25f);

        shapeObject.SetActive(true);
    }

    private IEnumerator StartExpanding(float duration)
    {
        var wait = new WaitForFixedUpdate();
        yield return wait;

        var timer = 0f;
        radius = 0f;

        bool remove = true;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            // The clamp holds the last step at the curve's end. For example, timer 0.25 of 0.5
            // evaluates the curve at 0.5, and a curve value of 0.5 gives radius 0.525.
            var normalizedTime = explosionCurve.Evaluate(Mathf.Clamp01(timer / duration));
            radius = Mathf.Lerp(0f, MaxRange, normalizedTime);
            explosionInfo.radius = radius;

            if (CheckContact(out LinePoint closestPoint))
            {
                // Breaking and clearing remove ensures that only one of the two removal coroutines
                // runs.
                StartCoroutine(RemoveWithContact(closestPoint));
                remove = false;
                break;
            }

            yield return wait;
        }

        if (remove)
        {
            StartCoroutine(Remove());
        }
    }

    /// <summary>
    /// Returns true when the nearest line point lies within radius plus half the line width; with
    /// no lines the point is null and the result is false.
    /// </summary>
    private bool CheckContact(out LinePoint point)
    {
        point = shapeGroup.GetClosestLine(transform.position, false);
        if (point != null)
        {
            var distance = ((Vector2)transform.position - point.pos).magnitude;
            if (radius + halfLineWidth >= distance)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator RemoveWithContact(LinePoint point)
    {
        SoundEffectController.ExpMergeSound(point.pos);
        point.StartFire();

        explosionInfo.merge = true;
        explosionInfo.mergePos = new Vector2[] { point.pos };

        var timer = 0f;
        // The merge lasts in proportion to the radius reached: 0.525 gives 0.25 s, and the full
        // 1.05 gives 0.5 s.
        var duration = (radius / MaxRange) * 0.5f;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            explosionInfo.remainingNormalizedTime = 1f - timer / duration;
            yield return null;
        }

        // Forced to exactly 0 because the last loop step can leave the value above or below it.
        explosionInfo.remainingNormalizedTime = 0f;
        Destroy(gameObject);
    }

    private IEnumerator Remove()
    {
        SoundEffectController.ExpEndSound(transform.position);

        explosionInfo.absorbed = true;

        var timer = 0f;
        var duration = Duration;
        while (timer < duration)
        {
            explosionInfo.remainingNormalizedTime = 1f - timer / duration;
            timer += Time.deltaTime;
            yield return null;
        }
        explosionInfo.remainingNormalizedTime = 0f;
        Destroy(gameObject);
    }

    /// <summary>
    /// Destroying the object disables it, so OnDisable balances this count.
    /// </summary>
    private void OnEnable()
    {
        NumberOfExplotion += 1;
    }

    private void OnDisable()
    {
        NumberOfExplotion -= 1;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
