/*
 * Stores the active pack id and sets a purchased flag; an offer counts as active whenever that id
 * is neither null nor empty.
 */
using UnityEngine;

public static class BoosterPackUtils
{
    public static void ActivatePack(string id)
    {
        Contexts.sharedInstance.game.boosterPacks.activePack = id;
        Contexts.sharedInstance.game.boosterPacksEntity.isPurchased = true;
    }
    
    public static bool IsOfferActive()
    {
        return !string.IsNullOrEmpty(Contexts.sharedInstance.game.boosterPacks.activePack);
    }
}
