/*
 * Sells an in-app product for coins through one lazily created shared instance. Buy checks the
 * product against StorePop.IAPID, asks BillingService to charge it, and on success adds the
 * matching StorePop.IAPCOUNT amount to the player's coins, saves "PlayerData", then raises
 * OnPurchaseSuccessful; otherwise it raises OnPurchaseFailed.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Billing;

public class IAPInterface
{
    private static IAPInterface _init;

    public static IAPInterface Init
    {
        get
        {
            if (_init == null)
            {
                _init = new IAPInterface();
            }
            return _init;
        }
    }

    public event Action<string> OnPurchaseSuccessful;
    public event Action<string> OnPurchaseFailed;

    private IAPInterface()
    {
    }

    public void Buy(string productId)
    {
        int index = Array.IndexOf(StorePop.IAPID, productId);
        // The || short-circuits, so an id missing from StorePop.IAPID (index -1) is never sent to
        // billing.
        if (index < 0 || !BillingService.Purchase(productId))
        {
            if (OnPurchaseFailed != null)
            {
                OnPurchaseFailed(productId);
            }
            return;
        }
        // IAPID and IAPCOUNT are read as parallel arrays: the coin amount sits at the product's
        // index.
        PlayerData.Instance.Coins += StorePop.IAPCOUNT[index];
        GameRoot.Instance.DataSave("PlayerData");
        if (OnPurchaseSuccessful != null)
        {
            OnPurchaseSuccessful(productId);
        }
    }
}
