/*
 * Sizes two line renderers from the number of level buttons and the last reached level. The
 * unlocked line gets one point per reached level, capped at the button count, and the locked line
 * gets one point more than the remaining levels.
 */
using UnityEngine;

public class LevelMenuLines : MonoBehaviour
{
    public LineRenderer lockedLevelLines;
    public LineRenderer unlockedLevelLines;
    
	private void Awake()
	{
        UpdateLines();
	}

    public void UpdateLines()
    {
        LevelButton[] buttons = FindObjectsOfType<LevelButton>();
        int numberOfButtons = buttons.Length;
        int lastLevel = DataManager.Data.lastLevel;
        int numberOfLockedLevels = numberOfButtons - lastLevel;

        unlockedLevelLines.positionCount = Mathf.Min(lastLevel, numberOfButtons);
        lockedLevelLines.positionCount = numberOfLockedLevels + 1;
    }
}
