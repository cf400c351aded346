// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): the validator refuses every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public enum GooglePurchaseState { Purchased, Cancelled, Refunded }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; }
        public string productID { get; }
        public DateTime purchaseDate { get; }
        public GooglePurchaseState purchaseState { get; }
        public string purchaseToken { get; }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys, certificate and bundle id are ignored, while Unity IAP's validator checks
        /// receipts against them.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt refused: no store can confirm it.");
        }
    }

    // The store keys the real project generates; there are none here.
    public static class GooglePlayTangle { public static byte[] Data() => Array.Empty<byte>(); }
    public static class AppleTangle { public static byte[] Data() => Array.Empty<byte>(); }
    public static class UnityChannelTangle { public static byte[] Data() => Array.Empty<byte>(); }
}
