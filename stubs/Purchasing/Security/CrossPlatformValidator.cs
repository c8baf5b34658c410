// Stand-in for Unity IAP's receipt validator CrossPlatformValidator (Unity IAP security, not available here).
namespace UnityEngine.Purchasing.Security
{
    // Refuses every receipt, unless TestStore.AcceptReceipts and the stand-in store issued the receipt.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            StoreReceipt receipt;
            if (!TestStore.AcceptReceipts)
            {
                throw new IAPSecurityException("receipt refused: no billing service");
            }
            if (unityIAPReceipt == null || !TestStore.Issued.TryGetValue(unityIAPReceipt, out receipt))
            {
                throw new IAPSecurityException("receipt refused: not issued by the store");
            }
            return new IPurchaseReceipt[] { receipt };
        }
    }
}
