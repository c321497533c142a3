// Stand-in for the store billing service behind the game's IAPInterface: no network; every purchase is answered unpaid unless a test queued a paid answer.
using System.Collections.Generic;

namespace Billing
{
    public static class BillingService
    {
        private static readonly List<string> paidAnswers = new List<string>();

        // For tests only: the next purchase of productId is answered paid.
        public static void QueuePaid(string productId)
        {
            paidAnswers.Add(productId);
        }

        // True when the purchase was paid.
        public static bool Purchase(string productId)
        {
            return paidAnswers.Remove(productId);
        }
    }
}
