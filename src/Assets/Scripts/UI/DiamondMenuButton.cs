/*
 * Shows the player's diamond count and opens the diamond menu. The text is read from DataManager
 * in Awake and again every frame, so it follows any change to the balance. While enabled, it
 * listens for PunchDiamondButton and IAP diamond purchases, which give a short scale punch, and
 * for NotEnoughDiamondsEvent, which shakes it and opens the menu. OnDisable drops the same
 * handlers.
 */
using DG.Tweening;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class DiamondMenuButton : MonoBehaviour
{
    public class PunchDiamondButton : DalEvent<PunchDiamondButton> { }
    public class NotEnoughDiamondsEvent : DalEvent<NotEnoughDiamondsEvent> { }

    public Button button;
    public Text diamondNumberText;
    public RectTransform punchTransform;
    public GameObject diamondMenuPrefab;

    private Tween tween;

    private void Awake()
    {
        button.onClick.AddListener(OnClicked);
        UpdateText();
    }

    private void OnEnable()
    {
        PunchDiamondButton.Register(Punch);
        NotEnoughDiamondsEvent.Register(OnNotEnoughDiamonds);
        IAPManager.BuyDiamondsEvent += Punch;
    }

    private void OnDisable()
    {
        PunchDiamondButton.Unregister(Punch);
        NotEnoughDiamondsEvent.Unregister(OnNotEnoughDiamonds);
        IAPManager.BuyDiamondsEvent -= Punch;
    }

    private void Update()
    {
        UpdateText();
    }

    private void UpdateText()
    {
        diamondNumberText.text = DataManager.Data.numberOfDiamonds + string.Empty;
    }

    private void Punch()
    {
        // Completing the running tween first snaps punchTransform to its end state, so quick
        // repeated punches or shakes do not stack scale or offset.
        CompleteTween();
        tween = punchTransform.DOPunchScale(Vector3.one * 0.1f, 0.15f, 10, 1.0f);
    }

    private void OnNotEnoughDiamonds()
    {
        CompleteTween();
        tween = punchTransform.DOShakeAnchorPos(0.3f, 10, 10, 90, false, true);
        OpenDiamondMenu();
    }

    private void OnClicked()
    {
        AnalyticsWrapper.SendDiamondMenuButtonClicked();
        OpenDiamondMenu();
    }

    private void OpenDiamondMenu()
    {
        // No menu is made while any DiamondMenu exists, so clicks and events together open at most
        // one.
        if (FindObjectOfType<DiamondMenu>() == null)
        {
            Instantiate(diamondMenuPrefab);
        }
    }

    private void CompleteTween()
    {
        if (tween != null)
        {
            tween.Complete();
            tween = null;
        }
    }
}
