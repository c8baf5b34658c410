/*
 * Shared popup behaviour. At Start the container is placed just off one edge of the canvas and
 * tweened to its laid-out position. Remove tweens it back out, destroys the popup and then runs an
 * optional callback. While enabled, each popup adds one to GameState.pauseCounter, and its
 * background colour follows theme changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Canvas))]
public class Popup : MonoBehaviour
{
	public enum Type
	{
		FromLeft,
		FromRight,
		FromBottom,
		FromTop,
	}

	public Image backgroundImage;
	public Button[] resumeButtons;

	public RectTransform container;

	Canvas canvas;

	public Type type;
	public int sortingOrder = 1;
	public float fadeDuration = .2f;
	public float buttonAnimationDuration = .2f;

	Vector2 containerOutPos, containerInPos;

	void Awake()
	{
		OnThemeChanged();

		for (int i = 0; i < resumeButtons.Length; i++)
		{
			resumeButtons[i].onClick.AddListener(OnResumeButtonClicked);
		}

		canvas = GetComponent<Canvas>();
		canvas.sortingOrder = sortingOrder;
	}

	void Start()
	{
		// Off-screen positions use the canvas size. For example, a 1080×1920 canvas with FromLeft
		// starts the container at x -1080 and keeps its y.
		var size = canvas.GetComponent<RectTransform>().sizeDelta;

		containerInPos = container.anchoredPosition;
		if (type == Type.FromLeft)
		{
			containerOutPos = new Vector2(-size.x, containerInPos.y);
		}
		else if (type == Type.FromRight)
		{
			containerOutPos = new Vector2(size.x, containerInPos.y);
		}
		else if (type == Type.FromTop)
		{
			containerOutPos = new Vector2(containerInPos.x, size.y);
		}
		else if (type == Type.FromBottom)
		{
			containerOutPos = new Vector2(containerInPos.x, -size.y);
		}

		container.anchoredPosition = containerOutPos;
		// Sliding in uses buttonAnimationDuration; sliding out uses fadeDuration.
		container.DOAnchorPos(containerInPos, buttonAnimationDuration);
	}

	void OnResumeButtonClicked()
	{
		Remove();
	}

	public void Remove(Action onFadeOut = null)
	{
		for (int i = 0; i < resumeButtons.Length; i++)
		{
			// Disabling the resume buttons stops further clicks from starting a second slide-out.
			resumeButtons[i].enabled = false;
		}

		FadeOut(() =>
		{
			// Destroy takes effect at the end of the frame, so the callback still runs after it.
			Destroy(gameObject);
			if (onFadeOut != null)
			{
				onFadeOut();
			}
		});
	}

	void FadeOut(Action onComplete)
	{
		container.DOAnchorPos(containerOutPos, fadeDuration).OnComplete(() =>
		{
			onComplete();
		});
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !CustomSceneManager.TransitionFlag)
		{
			Remove();
		}
	}

	void OnEnable()
	{
		GameThemeManager.EventThemeChange += OnThemeChanged;
		// The counter is decremented in OnDisable, which also runs when the popup is destroyed, so
		// the count matches the number of open popups.
		GameState.pauseCounter++;
	}

	void OnDisable()
	{
		GameThemeManager.EventThemeChange -= OnThemeChanged;
		GameState.pauseCounter--;
	}

	void OnThemeChanged()
	{
		if (backgroundImage != null)
		{
			backgroundImage.color = GameThemeManager.Theme.backgroundColor;
		}
	}

}
