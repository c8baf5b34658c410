// Stand-in for Unity IAP's enums ProductType, PurchaseProcessingResult, PurchaseFailureReason, InitializationFailureReason.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        DuplicateTransaction
    }

    public enum InitializationFailureReason
    {
    }
}
