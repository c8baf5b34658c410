/*
 * Buttons are handed out by 1-based level number and released back to this object. Since each
 * level owns one fixed button, a level can be shown in only one place at a time.
 */
using Pelnelin;
using UnityEngine;

/// <summary>
/// This class simply instantiates a certain number of level buttons. Gives a free one when
/// demanded.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "LevelButtonPool")]
public class LevelButtonPool : UnitySingleton<LevelButtonPool>
{
    public GameObject levelButtonPrefab;
    GameObject[] levelButtons;

    protected override void OnAwake()
    {
        // Indexed by level number minus one, with one button per level in the level list.
        levelButtons = new GameObject[CustomSceneManager.LevelList.NumberOfLevels];
        for (int i = 0; i < CustomSceneManager.LevelList.NumberOfLevels; i++)
        {
            levelButtons[i] = Instantiate(levelButtonPrefab, this.transform);
            levelButtons[i].SetActive(false);
        }
    }

    public GameObject GetLevelButton(int levelNo)
	{
        // Logs the level count and the last chapter's last level to help trace a mismatch; the
        // array access below still runs.
        if(levelNo - 1 >= levelButtons.Length)
        {
            Debug.LogError("Level Button Pool: " + CustomSceneManager.LevelList.NumberOfLevels + "," + CustomSceneManager.ChapterList.GetChapterWithChapterIdx(CustomSceneManager.ChapterList.NumberOfChapters - 1).lastLevel);
        }

        // Level 1 maps to index 0, and repeated calls return the same object.
        levelButtons[levelNo-1].SetActive(true);
        return levelButtons[levelNo-1];
	}

	public void ReleaseLevelButton(GameObject levelButton)
	{
        levelButton.SetActive(false);
        // Passing false keeps the button's local transform values.
        levelButton.transform.SetParent(this.transform, false);
	}
}
