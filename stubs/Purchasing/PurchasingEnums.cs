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
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
