/*
 * Holds a container placed one canvas width off to the chosen side. Its slide helpers move the
 * container by whole canvas widths using DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TransitionCanvas : MonoBehaviour
{
	public enum Side
	{
		Left,
		Right
	}

	public Side side;

	public RectTransform containerTransform;

	public RectTransform canvasTransform;
	
	private void Awake()
	{
		// Awake expects a Canvas on the same object. Start then takes the RectTransform from this
		// object's own transform.
		canvasTransform = GetComponent<Canvas>().transform as RectTransform;
	}

	private void Start()
	{
		float sideSign = 1f;
		if (side == Side.Left) sideSign = -1f;

		canvasTransform = transform as RectTransform;
		// Setting both offsets by the same amount shifts the container without resizing it. A
		// width of 1080 on the Left side gives offsets of -1080.
		containerTransform.offsetMin = sideSign * canvasTransform.rect.width * Vector2.right;
		containerTransform.offsetMax = sideSign * canvasTransform.rect.width * Vector2.right;
	}

	IEnumerator DoSlide(float startVal, float endVal, float duration)
	{
		Tween t = DOTween.To(() => startVal, x => startVal = x, endVal, duration);
		while (t.IsPlaying())
		{
			UpdateSlider(startVal);
			yield return null;
		}
		UpdateSlider(startVal);
	}

	IEnumerator DoRightSlide(float duration)
	{
		yield return DoSlide(0f, 1f, duration);
	}

	IEnumerator DoFromRightSlide(float duration)
	{
		yield return DoSlide(1f, 0f, duration);
	}

	IEnumerator DoLeftSlide(float duration)
	{
		yield return DoSlide(0f, -1f, duration);
	}

	IEnumerator DoFromLeftSlide(float duration)
	{
		yield return DoSlide(-1f, 0f, duration);
	}

	void UpdateSlider(float slide)
	{
		containerTransform.localPosition = slide * canvasTransform.rect.width * Vector2.right;
	}
}
