/*
 * Fills one chapter entry in the level list. Setup sets the icon and title, takes one pooled
 * button for each level in the chapter's range and writes a "completed/total" progress line. In
 * LateUpdate, the chapter hides its canvas when it is far outside the camera view; otherwise it
 * enables the canvas and activates its buttons.
 */
using Pelnelin;
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Chapter : MonoBehaviour
{
	public TextMeshProUGUI progressTextMesh;
	public Image chapterIcon;
	public TextMeshProUGUI title;

	Vector2 viewportPos;
	Canvas chapterCanvas;
    List<LevelButton> levelButtons = new List<LevelButton>();
	void Awake()
	{
		chapterCanvas = GetComponent<Canvas>();
	}

	public void Setup(ChapterList.Chapter chapter)
	{
		chapterIcon.sprite = chapter.chapterIcon;
		title.text = chapter.chapterName;
        // The range includes both ends, so firstLevel 3 and lastLevel 7 give five buttons.
        for (int i = chapter.firstLevel; i <= chapter.lastLevel; i++)
        {
            GameObject button = LevelButtonPool.Instance.GetLevelButton(i);
            // Passing false keeps the button's local layout values instead of its world position.
            button.transform.SetParent(this.transform, false);
            LevelButton levelButton = button.GetComponent<LevelButton>();
            levelButton.Setup(i);
            levelButtons.Add(levelButton);
        }
		progressTextMesh.text = chapter.GetNumberOfCompletedLevels(DataManager.Data.lastLevel) + "/" + (chapter.NumberOfLevels);
	}

	void LateUpdate()
	{
		viewportPos = Camera.main.ScreenToViewportPoint(transform.position);

		// On-screen viewport y runs from 0 to 1, and the half-screen margin on each side keeps
		// nearby chapters drawn. A y of 1.3 stays enabled, while 1.6 is hidden.
		if (viewportPos.y > 1.5f || viewportPos.y < -0.5f)
		{
			chapterCanvas.enabled = false;
		}
		else
		{
            chapterCanvas.enabled = true;
            // Activate is called on every button on every frame in which the chapter counts as
            // visible.
            foreach(LevelButton button in levelButtons)
            {
                button.Activate();
            }
		}
	}

	/// <summary>
	/// Reads chapterCanvas, which is only assigned in Awake.
	/// </summary>
	public bool Active { get { return chapterCanvas.enabled; } }
}
