/*
 * Wires the popup's four diamond-pack buttons to IAPManager purchases, passing the class name with
 * each purchase. Awake also fills each price label from IAPManager.GetProductPrice. This class
 * sets the labels only in Awake, so each one keeps the price that was returned when the menu woke.
 * RequireComponent makes Unity add a Popup to the object if one is missing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Popup))]
public class DiamondMenu : MonoBehaviour
{
    private const string ClassName = "DiamondMenu";

    public Button buy100Button;
    public Button buy300Button;
    public Button buy750Button;
    public Button buy1500Button;

    public Text price100Text;
    public Text price300Text;
    public Text price750Text;
    public Text price1500Text;

    private void Awake()
    {
        buy100Button.onClick.AddListener(() => IAPManager.Instance.Buy100Diamonds(ClassName));
        buy300Button.onClick.AddListener(() => IAPManager.Instance.Buy300Diamonds(ClassName));
        buy750Button.onClick.AddListener(() => IAPManager.Instance.Buy750Diamonds(ClassName));
        buy1500Button.onClick.AddListener(() => IAPManager.Instance.Buy1500Diamonds(ClassName));

        price100Text.text = IAPManager.Instance.GetProductPrice(IAPManager.PNDiamonds100);
        price300Text.text = IAPManager.Instance.GetProductPrice(IAPManager.PNDiamonds300);
        price750Text.text = IAPManager.Instance.GetProductPrice(IAPManager.PNDiamonds750);
        price1500Text.text = IAPManager.Instance.GetProductPrice(IAPManager.PNDiamonds1500);
    }
}
