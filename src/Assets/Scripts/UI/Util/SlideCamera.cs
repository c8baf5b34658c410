/*
 * Singleton camera that slides by one full view width or height and zooms, using DOTween and the
 * scene manager's transition events. The out phase moves the camera away from where it is. The in
 * phase jumps it one view away and tweens it back. Theme changes recolor its background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pelnelin;
using DG.Tweening;

[UnitySingletonAttribute(type = UnitySingletonAttribute.Type.ExistsInScene, createIfDontExist = true)]
public class SlideCamera : UnitySingleton<SlideCamera>
{
	Camera cam;

	/// <summary>
	/// View size in world units: orthographic size 5 and aspect 0.5 give a width of 5 × 0.5 × 2 = 5
	/// and a height of 10.
	/// </summary>
	public float CameraWidth => GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect * 2f;
	public float CameraHeight => GetComponent<Camera>().orthographicSize * 2f;

	private void Awake()
	{
		cam = GetComponent<Camera>();
		UpdateBackground();
	}

	IEnumerator SlideToLeft(float duration)
	{
		Vector3 destination = transform.position + Vector3.left * CameraWidth;
		yield return Move(destination, duration);
	}

	public IEnumerator SlideToRight(float duration)
	{
		Vector3 destination = transform.position + Vector3.right * CameraWidth;
		yield return Move(destination, duration);
	}

	public IEnumerator SlideFromLeft(float duration)
	{
		// The "From" variants save the current position as the goal, jump one view away and tween
		// back, so the scene seems to slide in from that side.
		Vector3 destination = transform.position;
		transform.position = transform.position + Vector3.left * CameraWidth;
		yield return Move(destination, duration);
	}

	public IEnumerator SlideFromRight(float duration)
	{
		Vector3 destination = transform.position;
		transform.position = transform.position + Vector3.right * CameraWidth;
		yield return Move(destination, duration);
	}

	public IEnumerator SlideToDown(float duration)
	{
		Vector3 destination = transform.position + Vector3.down * CameraHeight;
		yield return Move(destination, duration);
	}

	public IEnumerator SlideFromUp(float duration)
	{
		Vector3 destination = transform.position;
		transform.position = transform.position + Vector3.up * CameraHeight;
		yield return Move(destination, duration);
	}

	IEnumerator Move(Vector3 destination, float duration)
	{
		// Background particles get the camera position from before the move starts.
		BackgroundParticles.Instance.UpdatePos(transform.position);
		var t = transform.DOMove(destination, duration);
		// Polls the tween each frame, so callers can yield this coroutine until the move ends.
		while (t.IsPlaying())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Grows the orthographic size to 1.5 times over 80% of the duration, then shrinks it back over
	/// the last 20%. For example, size 4 over 1 s peaks at 6 after 0.8 s.
	/// </summary>
	public IEnumerator ZoomEffect(float duration)
	{
		float size = cam.orthographicSize;
		float midVal = size * 1.5f;
		float endVal = size;

		// The tween writes a local copy, so each frame copies it into the camera. The final
		// assignment sets the end value after the tween stops.
		Tween t = DOTween.To(() => size, x => size = x, midVal, duration * 0.8f);
		while (t.IsPlaying())
		{
			cam.orthographicSize = size;
			yield return null;
		}

		t = DOTween.To(() => size, x => size = x, endVal, duration * 0.2f);
		while (t.IsPlaying())
		{
			cam.orthographicSize = size;
			yield return null;
		}
		cam.orthographicSize = size;
	}

	private void OnEnable()
	{
		GameThemeManager.EventThemeChange += UpdateBackground;

		DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.RegisterCoroutine(OnTransitionIn);
		DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.RegisterCoroutine(OnTransitionOut);
	}

	private void OnDisable()
	{
		GameThemeManager.EventThemeChange -= UpdateBackground;

		DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionIn);
		DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionOut);
	}

	private IEnumerator OnTransitionOut(TransitionInfo info)
	{
		// For the out phase, LeftToRight moves the camera right, RightToLeft moves it left and
		// BottomToTop moves it down, each by one full view.
		if (info.direction == TransitionInfo.Direction.LeftToRight)
		{
			yield return SlideToRight(info.duration);
		}
		else if (info.direction == TransitionInfo.Direction.RightToLeft)
		{
			yield return SlideToLeft(info.duration);
		}
		else if (info.direction == TransitionInfo.Direction.BottomToTop)
		{
			yield return SlideToDown(info.duration);
		}
	}

	private IEnumerator OnTransitionIn(TransitionInfo info)
	{
		if (info.direction == TransitionInfo.Direction.LeftToRight)
		{
			yield return SlideFromLeft(info.duration);
		}
		else if (info.direction == TransitionInfo.Direction.RightToLeft)
		{
			yield return SlideFromRight(info.duration);
		}
		else if (info.direction == TransitionInfo.Direction.BottomToTop)
		{
			yield return SlideFromUp(info.duration);
		}
	}

	private void UpdateBackground()
	{
		cam.backgroundColor = GameThemeManager.Theme.backgroundColor;
	}
}
