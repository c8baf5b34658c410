using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleTest : MonoBehaviour
{
    public Transform fakeInputPoint;
    public bool sendFakeInput = true;

    private void Awake()
    {
        StartCoroutine(FakeInput());

        BackgroundParticles.TouchInstance();
    }

    /// <summary>
    /// Sends a fake touch at fakeInputPoint every 0.5 s. The loop ends once the component is
    /// disabled.
    /// </summary>
    private IEnumerator FakeInput()
    {
        while (enabled)
        {
            if (sendFakeInput)
            {
                Debug.Log("FakeInput");
                var fireManager = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default, false).FireManager;
                // we have to do it this way as camera has rotation
                // otherwise we could have sent position directly
                fireManager.HandleTouch(Camera.main.WorldToScreenPoint(fakeInputPoint.position));
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    private void Update()
    {
      
    }
}
