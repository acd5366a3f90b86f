/*
 * Holds the player's silver in a static instance set in Awake. amount is the spendable balance,
 * while totalCollected only grows until reset. Collecting plays a sound and may heal one point;
 * pay refuses with an error sound when the balance is short.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class PlayerSilver : MonoBehaviour
{
    public static PlayerSilver Main;

    public int amount;
    public int totalCollected;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Awake()
    {
        Main = this;
    }

    public void addSilver(int amt)
    {
        amount += amt;
        totalCollected += amt;
        MasterAudio.PlaySound("CoinCollect");

        // The chance passed is 0.05 per PokerChip held, so three chips give 0.15.
        if (Ju.Chance(PlayerKnowledge.Main.getQuantity(Knowledge.Name.PokerChip) * 0.05f))
        {
            Crumb.Main.stats.healDamage(1);
        }
    }

    public void removeSilver(int amt)
    {
        amount -= amt;
    }

    public bool hasAtLeast(int amt)
    {
        return amount >= amt;
    }

    public bool pay(int amt)
    {
        if (!hasAtLeast(amt))
        {
            MasterAudio.PlaySound("Error");
            return false;
        }

        removeSilver(amt);
        return true;
    }

    public void reset()
    {
        amount = 0;
        totalCollected = 0;
    }
}
