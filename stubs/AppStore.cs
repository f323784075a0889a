// Stand-in for the app store's in-app purchase. Every purchase answers unpaid; only a test may
// set testAnswersPaid to see the paid path. It is not a store.
using System;

public static class AppStore
{
    public static bool testAnswersPaid;

    /// <summary>Asks for a product; onPaid runs only when the store answers paid.</summary>
    public static void Purchase(string productId, Action onPaid)
    {
        Console.WriteLine("[store] " + productId + (testAnswersPaid ? ": paid" : ": unpaid"));
        if (testAnswersPaid)
            onPaid();
    }
}
