/*
 * Plays a single scale animation from a start scale to an end scale over a set duration, shaped by
 * a curve and advanced once per physics step. Setup has to run before Start's first frame, because
 * Start reads the fields that Setup sets.
 */
using System.Collections;
using UnityEngine;

public class OneTimeScaleMovement : MonoBehaviour
{
	Vector3 startScale;
	Vector3 endScale;
	float duration;
	AnimationCurve curve;

	public void Setup(Vector3 startScale, Vector3 endScale, AnimationCurve curve, float duration)
	{
		this.startScale = startScale;
		this.endScale = endScale;
		this.duration = duration;
		this.curve = curve;
		transform.localScale = startScale;
	}

	IEnumerator Start()
	{
		var wait = new WaitForFixedUpdate();

		float timer = 0;
		while (timer < duration)
		{
			timer += Time.fixedDeltaTime;
			float nTime = timer / duration;
			var t = curve.Evaluate(nTime);
			transform.localScale = Vector3.Lerp(startScale, endScale, t);

			yield return wait;
		}

		// Snaps to the exact end scale, because the last step can overshoot the duration.
		transform.localScale = endScale;
	}
}
