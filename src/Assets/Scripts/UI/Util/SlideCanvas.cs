/*
 * Slides a canvas's content container sideways by whole canvas widths, driven by the scene
 * manager's in and out transition events. A slide value of 0 is the resting spot, -1 is one width
 * to the left and +1 is one width to the right. Sliding is true while a slide runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;
using DG.Tweening;

public class SlideCanvas : MonoBehaviour
{
	public bool Sliding { get; private set; }

	public RectTransform containerTransform;
	private RectTransform canvasTransform;

	private void Awake()
	{
		canvasTransform = transform as RectTransform;

		// if container is not assigned, create it.
		if (containerTransform == null)
		{
			Debug.LogError("HOLOHOLO");
			GameObject go = new GameObject();
			go.name = "Container";
			containerTransform = go.AddComponent<RectTransform>();
			containerTransform.SetParent(transform, false);
			containerTransform.anchorMin = Vector2.zero;
			containerTransform.anchorMax = Vector2.one;
			containerTransform.offsetMin = Vector2.zero;
			containerTransform.offsetMax = Vector2.zero;

			// Walks the children from last to first, so moving one out does not shift the indices
			// still to visit. The new container, added last, is skipped.
			for (int i = transform.childCount-1; i >=0 ; i--)
			{
				var t = transform.GetChild(i) as RectTransform;
				if (t != null && t != containerTransform)
				{
					(transform.GetChild(i) as RectTransform).SetParent(containerTransform, false);
				}
			}
		}

	}

	private void OnEnable()
	{
		DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.RegisterCoroutine(OnTransitionIn);
		DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.RegisterCoroutine(OnTransitionOut);
	}

	private void OnDisable()
	{
		DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionIn);
		DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionOut);
	}

	private IEnumerator OnTransitionIn(TransitionInfo info)
	{
		// LeftToRight brings content in from the right (1 to 0), and RightToLeft brings it in from
		// the left. BottomToTop is not handled and ends at once.
		if (info.direction == TransitionInfo.Direction.LeftToRight)
		{
			yield return DoFromRightSlide(info.duration);
		}
		else if (info.direction == TransitionInfo.Direction.RightToLeft)
		{
			yield return DoFromLeftSlide(info.duration);
		}
	}

	private IEnumerator OnTransitionOut(TransitionInfo info)
	{
		if (info.direction == TransitionInfo.Direction.LeftToRight)
		{
			// LeftToRight sends content out to the left (0 to -1), and RightToLeft sends it out to
			// the right.
			yield return DoLeftSlide(info.duration);
		}
	 	else if (info.direction == TransitionInfo.Direction.RightToLeft)
		{
			yield return DoRightSlide(info.duration);
		}
	}

	IEnumerator DoSlide(float startVal, float endVal, float duration)
	{
		Sliding = true;
		Tween t = DOTween.To(() => startVal, x => startVal = x, endVal, duration);
		while (t.IsPlaying())
		{
			// Each frame applies the tweened value, and the call after the loop applies the final
			// one.
			UpdateSlider(startVal);
			yield return null;
		}
		UpdateSlider(startVal);
		Sliding = false;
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
		// Example: on a canvas 1080 wide, slide -1 places the container at x = -1080.
		containerTransform.localPosition = slide * canvasTransform.rect.width * Vector2.right;
	}
}
