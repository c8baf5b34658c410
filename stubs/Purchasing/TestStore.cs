// Test switches for the Unity IAP stand-in store (no counterpart in Unity IAP); only a test's own call sets them.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    // Each switch applies to the next InitiatePurchase and is then cleared (NextFailure wins over PayNextPurchase);
    // AcceptReceipts stays until Reset. Host.Reset calls Reset.
    public static class TestStore
    {
        public static bool PayNextPurchase;
        public static bool AcceptReceipts;
        public static PurchaseFailureReason? NextFailure;

        // Receipts the stand-in store issued, by receipt text.
        internal static readonly Dictionary<string, StoreReceipt> Issued = new Dictionary<string, StoreReceipt>();
        private static int transactionCount;

        static TestStore()
        {
            Host.OnReset += Reset;
        }

        public static void Reset()
        {
            PayNextPurchase = false;
            AcceptReceipts = false;
            NextFailure = null;
            Issued.Clear();
            transactionCount = 0;
        }

        internal static string IssueReceipt(string productId)
        {
            transactionCount++;
            string transactionId = "test-" + transactionCount;
            string receipt = "{\"Store\":\"TestStore\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"" + productId + "\"}";
            Issued[receipt] = new StoreReceipt(productId, DateTime.UtcNow, transactionId);
            return receipt;
        }
    }
}
