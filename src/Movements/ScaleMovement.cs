/*
 * Pulses a uniform scale between the object's starting x scale and endScale, following the base
 * Movement's direction and phase.
 */
using UnityEngine;

public class ScaleMovement : Movement
{
	[Header("Scale Movement")]
	public float endScale = 1;
	float startScale = 1;

	void Awake()
	{
		startScale = transform.localScale.x;
	}

	public override void MovementUpdate()
	{
		float targetScale;
		if (reverse)
		{
			targetScale = Mathf.Lerp(endScale, startScale, NormalizedTime);
		}
		else
		{
			targetScale = Mathf.Lerp(startScale, endScale, NormalizedTime);
		}

		// Only x was read at start; y gets the same value and z is fixed at 1.
		transform.localScale = new Vector3(targetScale, targetScale, 1);
	}

}
