using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace XQPlugins
{
    /// <summary>
    /// StoreKit bridge: the native side answers with UnitySendMessage("IOS_InAppPurchase",
    /// "UnlockProducts" or "FailedProducts", productId); elsewhere every purchase fails (unpaid).
    /// </summary>
    public static class IOS_InAppPurchaseManager
    {
        public static void init(List<string> productIds)
        {
#if UNITY_IPHONE
            _initStore(string.Join(",", productIds.ToArray()));
#endif
        }

        public static void buyItem(string productId)
        {
#if UNITY_IPHONE
            _buyItem(productId);
#else
            // No StoreKit off iOS: the purchase fails, answered as the native side would.
            IOS_InAppPurchase.instance.SendMessage("FailedProducts", productId);
#endif
        }

        [DllImport("__Internal", EntryPoint = "_initStore")]
        static extern void _initStore(string productIds);

        [DllImport("__Internal", EntryPoint = "_buyItem")]
        static extern void _buyItem(string productId);
    }
}
