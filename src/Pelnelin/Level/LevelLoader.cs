/*
 * Reads the current level's entry in Awake: its fire count and extra prefabs, then builds the
 * level by deserializing it. An unassigned level keeps the inspector fire count. In every case it
 * then spawns the theme's particle controller and hands the fire count to the FireManager.
 */
using Pelnelin;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public FireManager fireManager;
    public int numberOfFires = 1;

    private void Awake()
    {
        if (CustomSceneManager.CurrentLevel != CustomSceneManager.UnassignedLevelNo)
        {
            var levelinfo = CustomSceneManager.LevelList.GetLevelInfo(CustomSceneManager.CurrentLevel);

            var levelData = levelinfo.LevelData;

            numberOfFires = levelData.numberOfFires;

            // A level without extra prefabs may leave the array null, so null is skipped.
            if (levelinfo.extraPrefabs != null)
            {
                for (int i = 0; i < levelinfo.extraPrefabs.Length; i++)
                {
                    Instantiate(levelinfo.extraPrefabs[i]);
                }
            }

            LevelDeserializer.DeserializeLevel(levelData);
        }
        else
        {
            Debug.LogWarning("TEST LEVEL");
        }

        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
        // Written last so the FireManager gets the level's count, or the inspector count for a
        // test level.
        fireManager.numberOfFires = numberOfFires;
    }
}
