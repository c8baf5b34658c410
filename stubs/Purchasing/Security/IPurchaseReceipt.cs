// Stand-in for Unity IAP's IPurchaseReceipt, with the stand-in store's receipt StoreReceipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }

        DateTime purchaseDate { get; }

        string transactionID { get; }
    }

    /// <summary>
    /// Unity IAP's receipts are store-specific types; this holds only the interface's fields.
    /// </summary>
    internal class StoreReceipt : IPurchaseReceipt
    {
        public StoreReceipt(string productID, DateTime purchaseDate, string transactionID)
        {
            this.productID = productID;
            this.purchaseDate = purchaseDate;
            this.transactionID = transactionID;
        }

        public string productID { get; private set; }

        public DateTime purchaseDate { get; private set; }

        public string transactionID { get; private set; }
    }
}
