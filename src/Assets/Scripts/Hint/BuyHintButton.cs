/*
 * Sells a pack of hints for diamonds. Awake fills the optional price and count labels and hooks
 * the button. A click that the balance covers deducts the price, adds the hints, saves, reports
 * the purchase and fires BuyHintEvent with the hint count; otherwise it fires
 * NotEnoughDiamondsEvent for the diamond button.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class BuyHintButton : MonoBehaviour
{
    public class BuyHintEvent : DalEvent<BuyHintEvent, int> { }

    public Button button;
    public int price;
    public int numberOfHints;
    public string packName;

    public Text priceText;
    public Text numberOfHintsText;

    private void Awake()
    {
        if (priceText != null)
        {
            priceText.text = price + string.Empty;
        }
        if (numberOfHintsText != null)
        {
            numberOfHintsText.text = numberOfHints + string.Empty;
        }
        button.onClick.AddListener(OnClicked);
    }

    private void OnClicked()
    {
        // An equal balance is enough: 5 diamonds buy a pack priced 5 and leave 0.
        if (DataManager.Data.numberOfDiamonds >= price)
        {
            DataManager.Data.numberOfDiamonds -= price;
            DataManager.Data.AddHint(numberOfHints);
            DataManager.Save();
            AnalyticsWrapper.SendHintBuyEvent(packName, price);
            BuyHintEvent.Fire(numberOfHints);
        }
        else
        {
            DiamondMenuButton.NotEnoughDiamondsEvent.Fire();
        }
    }
}
