/*
 * Scene singleton that emits burning particles along lines and drives one shared explosion
 * particle system from ExplosionInfo records. Explotion registers a record through
 * EmitExplosionParticles. LateUpdate then emits a burst for each new record and tags each
 * particle's Custom1 data with the record id and an angle. On every frame it places each live
 * particle according to its record: on a ring of the current radius, pulled toward a merge point,
 * or pulled back to the center. A theme change replaces the whole controller with the theme's
 * prefab.
 */
using Pelnelin;
using System.Collections.Generic;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.ExistsInScene, true, "")]
public class ParticleController : UnitySingleton<ParticleController>
{
    public ParticleSystem burningParticleSystem;
    public ParticleSystem generatorParticleSystem;

    private float burningParticleSystemRotationOffset = 0f;
    private float generatorParticleSystemRotationOffset = 0f;

    public ParticleSystem explotionParticleSystem;
    private ParticleSystem.Particle[] explosionParticles;

    public List<ExplosionInfo> explosionInfos = new List<ExplosionInfo>();

    public int burningParticleCount = 10;
    public int generatorParticleCount = 10;
    public int explotionParticleCount = 100;

    protected override void OnAwake()
    {
        // The buffer is sized to the system's maximum so GetParticles can return every live
        // particle.
        explosionParticles = new ParticleSystem.Particle[explotionParticleSystem.main.maxParticles];

        // Half the emitter's arc is subtracted from the rotation later; an arc of 90 gives an
        // offset of 45.
        burningParticleSystemRotationOffset = burningParticleSystem.shape.arc / 2;
        generatorParticleSystemRotationOffset = generatorParticleSystem.shape.arc / 2;
    }

    public void EmitBurningParticles(Vector2 pos, Vector2 dir, FireType fireType)
    {
        if (fireType == FireType.Normal)
        {
            burningParticleSystem.transform.position = pos;
            // For dir equal to Vector2.up the z rotation is -90 minus the offset.
            burningParticleSystem.transform.rotation = Quaternion.Euler(0f, 0f, Vector2.SignedAngle(Vector2.up, dir) - 90f - burningParticleSystemRotationOffset);
            burningParticleSystem.Emit(burningParticleCount);
        }
        else if (fireType == FireType.Generator)
        {
            generatorParticleSystem.transform.position = pos;
            generatorParticleSystem.transform.rotation = Quaternion.Euler(0f, 0f, Vector2.SignedAngle(Vector2.up, dir) - 90f - generatorParticleSystemRotationOffset);
            generatorParticleSystem.Emit(generatorParticleCount);
        }
        else
        {
            Debug.LogError("Undefined particle type");
        }
    }

    /// <summary>
    /// Same placement as the overload above, but emits the given count instead of the inspector
    /// count.
    /// </summary>
    public void EmitBurningParticles(Vector2 pos, Vector2 dir, FireType fireType, int count)
    {
        if (fireType == FireType.Normal)
        {
            burningParticleSystem.transform.position = pos;
            burningParticleSystem.transform.rotation = Quaternion.Euler(0f, 0f, Vector2.SignedAngle(Vector2.up, dir) - 90f - burningParticleSystemRotationOffset);
            burningParticleSystem.Emit(count);
        }
        else if (fireType == FireType.Generator)
        {
            generatorParticleSystem.transform.position = pos;
            generatorParticleSystem.transform.rotation = Quaternion.Euler(0f, 0f, Vector2.SignedAngle(Vector2.up, dir) - 90f - generatorParticleSystemRotationOffset);
            generatorParticleSystem.Emit(count);
        }
        else
        {
            Debug.LogError("Undefined particle type");
        }
    }

    public ExplosionInfo EmitExplosionParticles(Vector2 center, FireType fire)
    {
        // The id is the list count before the add, so it is this record's index; the list is never
        // cleared here, so earlier ids stay valid.
        var expInfo = new ExplosionInfo(explosionInfos.Count, center, fire);
        explosionInfos.Add(expInfo);

        return expInfo;
    }

    public void GetExpInfos(List<ExplosionInfo> expList)
    {
        // Appends to the caller's list without clearing it.
        expList.AddRange(explosionInfos);
    }

    private void LateUpdate()
    {
        // Entries for new particles are appended after the existing ones, so entry i in this list
        // pairs with particle i returned by GetParticles below.
        var shaderCustomValues = new List<Vector4>();
        explotionParticleSystem.GetCustomParticleData(shaderCustomValues, ParticleSystemCustomData.Custom1);

        for (int i = 0; i < explosionInfos.Count; i++)
        {
            var expInfo = explosionInfos[i];
            if (!expInfo.emitted)
            {
                expInfo.emitted = true;
                explotionParticleSystem.transform.position = expInfo.center;
                explotionParticleSystem.Emit(explotionParticleCount);

                float currentAngle = 0;
                // With 100 particles each step is 3.6 degrees, so particle j gets angle 3.6·j and
                // the burst circles the center evenly.
                var anglePart = 360 / (float) explotionParticleCount;

                for (int j = 0; j < explotionParticleCount; j++)
                {
                    // x holds the record id and y the angle in degrees; both are read back on
                    // later frames.
                    shaderCustomValues.Add(new Vector4(expInfo.id, currentAngle, 0, 0));
                    currentAngle += anglePart;
                }
            }
        }

        var numParticlesAlive = explotionParticleSystem.GetParticles(explosionParticles);
        for (int i = 0; i < numParticlesAlive; i++)
        {
            var val = shaderCustomValues[i];
            var id = (int)val.x;
            var expInfo = explosionInfos[id];

            // Absorbed is checked before merge. Lerping from the center by the remaining time
            // pulls particles inward as it falls to 0, while their lifetime shrinks with it.
            if (expInfo.absorbed)
            {
                var pos1 = expInfo.center;
                var pos2 = explosionParticles[i].position;
                var pos = (Vector2)Vector3.Lerp(pos1, pos2, expInfo.remainingNormalizedTime);
                explosionParticles[i].remainingLifetime = expInfo.remainingNormalizedTime;
                explosionParticles[i].position = pos;
            }
            else if (expInfo.merge)
            {
                // The float angle is truncated and wrapped; with one merge point every particle
                // uses index 0.
                int mergePosIndex = (int)val.y % expInfo.mergePos.Length;
                var mergePoint = expInfo.mergePos[mergePosIndex];
                explosionParticles[i].remainingLifetime = expInfo.remainingNormalizedTime;
                // LerpUnclamped from the merge point toward the current position by the remaining
                // time, so particles close on the point as it reaches 0.
                explosionParticles[i].position = Vector3.LerpUnclamped(mergePoint, explosionParticles[i].position, expInfo.remainingNormalizedTime);
            }
            else
            {
                // Unit direction from the stored angle; for example, 90 degrees gives (0, 1).
                Vector2 pos = new Vector2(Mathf.Cos(val.y * Mathf.Deg2Rad), Mathf.Sin(val.y * Mathf.Deg2Rad)).normalized;

                var size = explosionParticles[i].GetCurrentSize(explotionParticleSystem);

                // Half the particle's size is subtracted so its outer edge sits on the radius:
                // radius 1 and size 0.2 put its center 0.9 from the explosion.
                pos = expInfo.center + pos * (expInfo.radius - size / 2);

                explosionParticles[i].position = pos;
            }
        }

        // Writes back the extended custom data so the new particles keep their id and angle on the
        // next frame.
        explotionParticleSystem.SetCustomParticleData(shaderCustomValues, ParticleSystemCustomData.Custom1);
        explotionParticleSystem.SetParticles(explosionParticles, numParticlesAlive);
    }

    private void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    private void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    /// <summary>
    /// The new instance starts with an empty explosionInfos list.
    /// </summary>
    private void OnThemeChanged()
    {
        DestroyImmediate(gameObject);
        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
    }
}
