// Stand-in for the store behind Unity IAP's IStoreController/IExtensionProvider (no billing service here).
using System;

namespace UnityEngine.Purchasing
{
    // A purchase answers unpaid (PaymentDeclined) unless TestStore says otherwise. Like the real store, the
    // answer comes after InitiatePurchase returns: at the end of the frame (callers register handlers meanwhile).
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private static Action answers;

        static StandInStore()
        {
            Host.OnLateFrame += () =>
            {
                Action due = answers;
                answers = null;
                due?.Invoke();
            };
            Host.OnReset += () => answers = null;
        }

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            PurchaseFailureReason? failure = TestStore.NextFailure;
            bool pay = TestStore.PayNextPurchase;
            TestStore.NextFailure = null;
            TestStore.PayNextPurchase = false;
            answers += () => Answer(product, failure, pay);
        }

        private void Answer(Product product, PurchaseFailureReason? failure, bool pay)
        {
            string id = product.definition.id;
            if (failure.HasValue)
            {
                // A duplicate transaction means the player owns it already: the product carries the old receipt.
                if (failure.Value == PurchaseFailureReason.DuplicateTransaction && !product.hasReceipt)
                {
                    product.receipt = TestStore.IssueReceipt(id);
                }
                Host.Log.WriteLine("Purchasing InitiatePurchase: " + id + " failed: " + failure.Value);
                listener.OnPurchaseFailed(product, failure.Value);
            }
            else if (pay)
            {
                product.receipt = TestStore.IssueReceipt(id);
                Host.Log.WriteLine("Purchasing InitiatePurchase: " + id + " paid");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Host.Log.WriteLine("Purchasing InitiatePurchase: " + id + " unpaid: " + PurchaseFailureReason.PaymentDeclined);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>()
        {
            if (this is T extension)
            {
                return extension;
            }
            return default(T);
        }

        // Nothing to restore: purchases are only replayed by the real stores.
        public void RestoreTransactions(Action<bool> callback)
        {
            Host.Log.WriteLine("Purchasing RestoreTransactions: nothing to restore");
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
