/*
 * Keeps a preview shape on screen. When its ShapeBehaviour is gone, a new one with the same shape
 * data is added after a delay. Optionally, a fire starts once, half a second after start, at the
 * group line nearest burnPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreviewShape : MonoBehaviour
{
	Shape shape;

	bool replacing = false;

	public bool burn = false;
	public Vector2 burnPos;
	const ShapeGroup.Id groupId = ShapeGroup.Id.Default;
	float delay = .6f;

	void Awake()
	{
		shape = GetComponent<ShapeBehaviour>().shape;
	}

	IEnumerator Start()
	{
		var group = ShapeGroup.GetShapeGroup(groupId);
		if (burn)
		{
			yield return new WaitForSeconds(.5f);
			var point = group.GetClosestLine(burnPos);
			GetComponent<ShapeBehaviour>().StartFire(point);
		}
	}

	void Update()
	{
		if (GetComponent<ShapeBehaviour>() == null && !replacing)
		{
			replacing = true;
			StartCoroutine(Replace());
		}
	}

	IEnumerator Replace()
	{
		yield return new WaitForSeconds(delay);
		// Adding the component while the object is inactive holds back the new component's Awake
		// and OnEnable until shape is assigned and the object is switched on again.
		gameObject.SetActive(false);
		var shapeBehaviour = gameObject.AddComponent<ShapeBehaviour>();
		shapeBehaviour.shape = shape;
		gameObject.SetActive(true);
		replacing = false;
	}

	void OnDrawGizmos()
	{
		if (burn)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(burnPos, .1f);
		}
	}

}
