/*
 * A shop window that sells one player ability and, once paid, equips it into slot 0 of the
 * player's ability array. getAbility maps the window's Ability value to the matching component on
 * PlayerController.Main, and setAbility and setDescription both read it. The selected particle
 * effect plays while the window is active and stops when the window is paid for or deactivated.
 */
using UnityEngine;

public class AbilityWindow : PurchaseWindow
{
    public Ability ability;
    public UnityEngine.ParticleSystem glowPS;
    public UnityEngine.ParticleSystem selectedPS;


    void Start() {
        setCost(cost);
    }

    /// <summary>
    /// Any Ability value without a case returns null, and setAbility and setDescription dereference
    /// the result without checking it.
    /// </summary>
    public PlayerAbility getAbility() {
        switch (ability) {
            case Ability.ROPE:
                return PlayerController.Main.ropeController;
            case Ability.DASH:
                return PlayerController.Main.airdash;
            case Ability.SLICE:
                return PlayerController.Main.slicer;
            case Ability.ROCKET:
                return PlayerController.Main.rocket;
            case Ability.WINGS:
                return PlayerController.Main.wings;
            case Ability.STONE:
                return PlayerController.Main.stoneToss;
            case Ability.GUN:
                return PlayerController.Main.gun;
            case Ability.RICOCHET:
                return PlayerController.Main.ricochetTeleport;
            case Ability.BURSTGUN:
                return PlayerController.Main.burstGun;
            default:
                return null;
        }
    }

    /// <summary>
    /// A used window returns at once. Otherwise it heals the player, swaps the glow for a burst
    /// showing the ability's sprite, and disables the window before writing the ability into the
    /// given slot and refreshing the ability icons.
    /// </summary>
    public void setAbility(int slot) {
        if (used)
            return;
        // Heals 3 plus 2 for each ParticipationTrophy held, so two trophies heal 7.
        Crumb.Main.stats.healDamage(3 + PlayerKnowledge.Main.getQuantity(Knowledge.Name.ParticipationTrophy) * 2);
        glowPS.Stop();
        setGlowBurst(getAbility().sprite.texture);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("PurchaseWindow", 1);
        disable();
        PlayerController.Main.abilities[slot] = getAbility();
        PlayerController.Main.hasHadAnAbility = true;
        AbilitiesGUI.Main.refreshImages();
    }

    protected override void activated() {
        base.activated();
        selectedPS.Play();
    }
    /// <summary>
    /// Payment always equips into slot 0.
    /// </summary>
    protected override void paid() {
        setAbility(0);
        selectedPS.Stop();
        DarkTonic.MasterAudio.MasterAudio.PlaySound("SelectWindow", 1);
    }

    protected override void deactivated() {
        base.deactivated();
        selectedPS.Stop();
    }

    protected override void setDescription() {
        DescriptionController.Main.set(transform.position + new Vector3(0, -192), getAbility().abilityName, getAbility().abilityDescription);
    }
}
