/*
 * Pressing G gives every key of the curve a random value between 0 and 0.5.
 */
using UnityEngine;

public class PathTest : MonoBehaviour
{
	public AnimationCurve curve;

	Keyframe[] originalKeys;

	void Awake()
	{
		// keys returns a copy, so the times and tangents come from this snapshot.
		originalKeys = curve.keys;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			UpdateCurve();
		}
	}
	 
	void UpdateCurve()
	{
		for (int i = 0; i < originalKeys.Length; i++)
		{
			var key = originalKeys[i];
			key.value = Random.Range(0f, .5f);
			curve.MoveKey(i, key);
		}
	}

}
