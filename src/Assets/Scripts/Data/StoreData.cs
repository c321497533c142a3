/*
 * Holds the coin currency item ID; GetVersion always returns zero.
 */
using Assets.Game.Util;

public class StoreData
{
    public const string COIN_CURRENCY_ITEM_ID = "currency_coin";

    public int GetVersion()
    {
        return 0;
    }
}
