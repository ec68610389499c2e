// Stand-in for the Alipay billing service the app pays through. No payment is taken here: an order is
// answered unpaid (its callback is not called) unless a test has set paid itself.
using UnityEngine;

public class EkStoreManager
{
    public delegate void PayDelegate(string message);

    static EkStoreManager instance;

    public static EkStoreManager Instance { get { if (instance == null) instance = new EkStoreManager(); return instance; } }

    /// <summary>Set only by a test's own call: the orders that follow are paid.</summary>
    public bool paid;

    /// <summary>Asks to pay amount for title; paidDone gets the payment's message once it is paid.</summary>
    public void AlipayProduct(string title, string amount, PayDelegate paidDone)
    {
        Debug.Log("Alipay " + title + " " + amount + (paid ? ": paid" : ": unpaid"));
        if (paid && paidDone != null) paidDone("paid " + amount);
    }
}
