/*
 * Walks a first-time player through hints in three stages: open the menu, use a hint, then a gift
 * stage. The gift stage appears after a fire starts and a short wait, and it pauses the game. The
 * thanks button unpauses, grants two hints, unlocks the current level, highlights the hint button,
 * marks the tutorial as shown and saves. When the tutorial was already shown, the object is
 * destroyed.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class HintTutorial : MonoBehaviour
{
    public Button showHintMenuButton;
    public Button useHintButton;
    public Button thanksforHintsButton;

    public Text hintNumberText;
    public TMPro.TextMeshProUGUI hintNumberText2;

    public GameObject showHintMenuStage;
    public GameObject useHintStage;
    public GameObject giveFreeHintStage;

    public Image hintMenuBackground;
    public Image[] dimBackgroundImages;

    public GameObject fingerTutorialPrefab;

    public float waitDurationBeforeGift = 2;

    private void Awake()
    {
        if(DataManager.Data.hintTutorialShowed)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs.
            Destroy(this.gameObject);
        }

        hintMenuBackground.color = GameThemeManager.Theme.backgroundColor;

        foreach (var item in dimBackgroundImages)
            item.color =  GameThemeManager.Theme.backgroundColor.ChangeAlpha(0.9f);

        hintNumberText.text = "" + DataManager.Data.numberOfHints;
        hintNumberText2.text = "" + DataManager.Data.numberOfHints;

        showHintMenuButton.onClick.AddListener(()=> 
        {
            showHintMenuStage.SetActive(false);
            useHintStage.SetActive(true);
        });

        useHintButton.onClick.AddListener(()=>
        {
            // The congratulation coroutine is started before the stage is hidden and waits for the
            // player's first fire.
            StartCoroutine(ShowCongrats());
            useHintStage.SetActive(false);
            Instantiate(fingerTutorialPrefab);
        });

        thanksforHintsButton.onClick.AddListener(()=>
        {
            // Undoes the pause taken in ShowCongrats.
            GameState.pauseCounter--;
            Destroy(this.gameObject);
            DataManager.Data.AddHint(2);
            DalEvent<HintHighlight.Highlight>.Fire();
            DataManager.Data.UnlockHint(CustomSceneManager.CurrentLevel);
            DataManager.Data.hintTutorialShowed = true;
            DataManager.Save();
        });
    }

    IEnumerator ShowCongrats()
    {
        // Nothing below runs until the next fire-started event.
        yield return new DalEvent<FireManager.EventFireStarted, Vector2>.WaitForEvent();
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float duration = waitDurationBeforeGift;
        // Counts down in fixed steps, so 2 seconds at a 0.02 step is about 100 steps.
        while (duration > 0)
        {
            duration -= Time.fixedDeltaTime;
            yield return wait;
        }

        // Stays paired with the decrement on the thanks button; Paused stays true until that
        // button is pressed.
        GameState.pauseCounter++;
        giveFreeHintStage.SetActive(true);
    }
}
