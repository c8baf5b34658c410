/*
 * A popup for spending hints. If the level is already unlocked it closes and shows the hint.
 * Otherwise, with hints left, it spends one, unlocks the level, saves and shows; with none left it
 * shakes the count label. It also refreshes the count when a hint is bought.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Pelnelin;

public class HintMenu : MonoBehaviour
{
    public TextMeshProUGUI numberOfHintText;
    public Button useHintButton;
    Tween noMoreHintShake;
    private void Awake()
    {
        useHintButton.onClick.AddListener(OnUseHintButtonClicked);
        UpdateHintNumber();
    }

    private void OnUseHintButtonClicked()
    {
        if (DataManager.Data.WasHintUnlocked(CustomSceneManager.CurrentLevel))
        {
            // The show event fires from the Remove callback, so the hints appear after the popup
            // is gone.
            GetComponent<Popup>().Remove(() => { DalEvent<Hint.EventShow>.Fire(); });
        }
        else if (DataManager.Data.numberOfHints > 0)
        {
            // The save follows both the spend and the unlock, so a reload keeps the lower count
            // together with the unlocked level.
            DataManager.Data.UseHint();
            DataManager.Data.UnlockHint(CustomSceneManager.CurrentLevel);
            DataManager.Save();
            AnalyticsWrapper.SendShowHintUsed();
            UpdateHintNumber();
            GetComponent<Popup>().Remove(() => { DalEvent<Hint.EventShow>.Fire(); });
        }
        else
        {
            // Completing the running shake first returns the label to its rest position, so
            // repeated taps do not add up offsets.
            if (noMoreHintShake != null) { noMoreHintShake.Complete(); }
            noMoreHintShake = numberOfHintText.rectTransform.DOShakeAnchorPos(0.3f, 10);
        }
    }

    private void UpdateHintNumber()
    {
        numberOfHintText.text = "" + DataManager.Data.numberOfHints;
    }

    void OnEnable()
    {
        DalEvent<BuyHintButton.BuyHintEvent, int>.Register(OnHintBought);
    }

    void OnDisable()
    {
        DalEvent<BuyHintButton.BuyHintEvent, int>.Unregister(OnHintBought);
    }
    void OnHintBought(int number)
    {
        UpdateHintNumber();
    }
}
