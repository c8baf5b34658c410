// Stand-in for Unity IAP's interfaces IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// This stub lacks OnInitializeFailed, which Unity IAP's IStoreListener also requires.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
