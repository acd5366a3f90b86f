/*
 * Tracks how many of each knowledge item the player holds. The serialized list seeds a name-keyed
 * dictionary of KnowledgeQuantity entries in Start, and every lookup goes through that dictionary.
 * addKnowledge ignores unknown names and names already at maxCount. Otherwise it increments the
 * count, applies that item's one-time pickUpEffect and moves the item to the front of
 * KnowledgeList. Other classes read counts through getQuantity to scale their own effects.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class PlayerKnowledge : SerializedMonoBehaviour
{
    public static PlayerKnowledge Main;
    public List<Knowledge> knowledge = new List<Knowledge>();
    public Dictionary<Knowledge.Name, KnowledgeQuantity> knowledgeDict = new Dictionary<Knowledge.Name, KnowledgeQuantity>();

    private void Awake() {
        Main = this;
    }

    private void Start() {
        foreach (Knowledge k in knowledge) {
            // Dictionary.Add throws on a repeated key, so each name must appear in the list once.
            knowledgeDict.Add(k.name, new KnowledgeQuantity(k));
        }
    }

    public void addKnowledge(Knowledge.Name knowledgeName) {
        if (!knowledgeDict.ContainsKey(knowledgeName))
            return;
        // Pickups at or above maxCount are dropped without running any effect.
        if (knowledgeDict[knowledgeName].quantity >= knowledgeDict[knowledgeName].knowledge.maxCount)
            return;
        knowledgeDict[knowledgeName].quantity++;
        pickUpEffect(knowledgeName);
        KnowledgeList.Main.sendToFront(knowledgeName);
    }

    public void pickUpEffect(Knowledge.Name knowledgeName) {
        switch (knowledgeName) {
            case Knowledge.Name.FriendlyCloud:
                Crumb.Main.extraJumps.max++;
                break;
            case Knowledge.Name.GoldenParachute:
                Crumb.Main.fallingAmount.max += 10000;
                break;
            case Knowledge.Name.Umbrella:
                Crumb.Main.defaultGravity -= 15;
                break;
            case Knowledge.Name.Clock:
                Crumb.Main.stats.health.max++;
                Crumb.Main.stats.healDamage(1);
                break;
            case Knowledge.Name.Coffee:
                Crumb.Main.moveSpeed += 500;
                break;
            case Knowledge.Name.Dinner:
                // Heals the gap between max and current health, so health 2 of 6 heals 4, back to
                // full.
                Crumb.Main.stats.healDamage(Crumb.Main.stats.health.max - Crumb.Main.stats.health.min);
                break;
            case Knowledge.Name.Barbell:
                Crumb.Main.stats.stamina.max++;
                Crumb.Main.stats.gainStamina(1);
                break;
            case Knowledge.Name.HeartPiece:
                Crumb.Main.stats.healDamage(1);
                break;
            case Knowledge.Name.Coupon:
                // Lowers offers already in the area by one. KnowledgeObject.setCost subtracts the
                // Coupon count for prices set later.
                AreaKnowledge.Main.adjustPrices(-1);
                break;
            case Knowledge.Name.HardHat:
            // These names, and any name without a case, have no immediate effect.
            case Knowledge.Name.Collar:
            case Knowledge.Name.BlackEye:
            case Knowledge.Name.Trash:
                break;
        }
    }
    public int getQuantity(Knowledge.Name knowledgeName) {
        // Names absent from the dictionary count as 0.
        if (!knowledgeDict.ContainsKey(knowledgeName))
            return 0;
        return knowledgeDict[knowledgeName].quantity;
    }

    public void Reset() {
        foreach (KeyValuePair<Knowledge.Name, KnowledgeQuantity> kq in knowledgeDict) {
            // Only the counts are zeroed here; the stat changes pickUpEffect made are not touched.
            kq.Value.quantity = 0;
        }
    }

    [System.Serializable]
    public class KnowledgeQuantity
    {
        public Knowledge knowledge;
        public int quantity;

        public KnowledgeQuantity(Knowledge k) {
            knowledge = k;
        }
    }
}
