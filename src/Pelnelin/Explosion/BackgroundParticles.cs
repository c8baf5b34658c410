using Pelnelin;
using UnityEngine;

// The particles behind the scenes, kept under the camera; the prefab's particle system emits them.
[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "BackgroundParticles")]
public class BackgroundParticles : UnitySingleton<BackgroundParticles>
{
    public void UpdatePos(Vector3 pos)
    {
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
    }
}
