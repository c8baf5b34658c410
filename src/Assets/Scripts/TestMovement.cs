/*
 * Moves this object along x with a DOTween sequence to −2, 0 and then 2, five seconds per leg,
 * repeated 100 times.
 */
using UnityEngine;
using DG.Tweening;

public class TestMovement : MonoBehaviour
{
    void Awake()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOMoveX(-2, 5));
        sequence.Append(transform.DOMoveX(0, 5));
        sequence.Append(transform.DOMoveX(2, 5));
        sequence.SetLoops(100);
    }
}
