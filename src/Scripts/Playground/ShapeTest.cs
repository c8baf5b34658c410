/*
 * Rebuilds the ShapeBehaviour with its original shape 0.6 seconds after that component disappears
 * from this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShapeTest : MonoBehaviour
{
    private Shape shape;
    /// <summary>
    /// Keeps Update from starting a second Replace while one is waiting.
    /// </summary>
    private bool replacing = false;
    private float delay = 0.6f;

    private void Awake()
    {
        shape = GetComponent<ShapeBehaviour>().shape;
    }

    private void Update()
    {
        if(GetComponent<ShapeBehaviour>() == null && !replacing)
        {
            replacing = true;
            StartCoroutine(Replace());
        }
    }

    private IEnumerator Replace()
    {
        yield return new WaitForSeconds(delay);
        // Deactivating first defers the new component's Awake until reactivation, so shape is
        // already assigned when it runs.
        gameObject.SetActive(false);
        ShapeBehaviour sb = gameObject.AddComponent<ShapeBehaviour>();
        sb.shape = shape;
        gameObject.SetActive(true);
        replacing = false;
    }
}
