// Stand-in for Unity IAP's IAPSecurityException (Unity IAP security, not available here).
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }
}
