using Pelnelin;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "BackgroundParticles")]
public class BackgroundParticles : UnitySingleton<BackgroundParticles>
{
    public ParticleSystem particles;
    // Particles emitted per second around the camera.
    public float emissionRate = 2f;

    private float emissionCounter = 0f;

    protected override void OnAwake()
    {
        if (Camera.main != null)
        {
            UpdatePos(Camera.main.transform.position);
        }
    }

    private void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;
        OnThemeChanged();
    }

    private void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    private void Update()
    {
        emissionCounter += emissionRate * Time.deltaTime;
        if (emissionCounter >= 1f)
        {
            int count = (int)emissionCounter;
            emissionCounter -= count;
            particles.Emit(count);
        }
    }

    public void UpdatePos(Vector3 pos)
    {
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
    }

    private void OnThemeChanged()
    {
        var main = particles.main;
        main.startColor = GameThemeManager.Theme.backgroundParticleColor;
    }
}
