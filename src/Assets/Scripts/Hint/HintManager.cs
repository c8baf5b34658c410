/*
 * Runs the in-level hint button, which opens the hint menu prefab. When the level starts, it fires
 * the show event at once if this level's hint is already unlocked, so the hint is not paid for
 * twice. Update keeps the count label in step with the saved data.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour
{
    public GameObject hintMenuPrefab;
    public Button showHintButton;
    public Text hintNumberText;

    int numberOfHints = -1;
    private void Awake()
    {
        showHintButton.onClick.AddListener(OnHintButtonPressed);
    }

    void Start()
    {
        if(DataManager.Data.WasHintUnlocked(CustomSceneManager.CurrentLevel))
        {
            DalEvent<Hint.EventShow>.Fire();
        }
    }

    private void OnHintButtonPressed()
    {
        // The analytics event is sent before the menu is created.
        AnalyticsWrapper.SendShowHintClicked();
        Instantiate(hintMenuPrefab);
    }

    void Update()
    {
        if(numberOfHints != DataManager.Data.numberOfHints)
        {
            hintNumberText.text = "" + DataManager.Data.numberOfHints;
        }
    }
}
