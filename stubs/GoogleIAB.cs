// Stand-in for the store's billing plug-in (GoogleIAB): no store is reached. Every purchase is recorded
// and answered unpaid, so none completes, and no price is known.
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
    static GoogleIAB instance;
    public readonly List<string> Requests = new List<string>();

    public static GoogleIAB Instance()
    {
        if (instance == null)
            instance = new GoogleIAB();
        return instance;
    }

    public void Purchase(string sku)
    {
        Requests.Add(sku);
        MonoBehaviour.print("GoogleIAB: purchase of " + sku + " not paid");
    }

    public float GetItemPrice(string sku)
    {
        return 0;
    }
}
