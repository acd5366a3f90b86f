/*
 * A shop offer for one knowledge item. set assigns the item, sprite and cost and registers the
 * object with AreaKnowledge. Paying grants the knowledge, heals, disables the window and raises
 * OnSet. The player touching the trigger instead grants the knowledge directly and destroys the
 * object. setPurchasable turns the trigger and the cost plate on or off together.
 */
using UnityEngine;

public class KnowledgeObject : PurchaseWindow
{
    public Knowledge.Name knowledgeName;
    public Collider2D trigger;
    public bool isSet;

    public event Set OnSet;
    public delegate void Set(KnowledgeObject knowledgeObject);

    public void set(Knowledge.Name newKnowledgeName, float costMod = 1) {
        knowledgeName = newKnowledgeName;
        sR.sprite = PlayerKnowledge.Main.knowledgeDict[knowledgeName].knowledge.sprite;
        // The scaled base cost is truncated toward zero, so silverCost 5 with costMod 1.5 passes
        // 7.
        setCost((int)(PlayerKnowledge.Main.knowledgeDict[knowledgeName].knowledge.silverCost * costMod));
        AreaKnowledge.Main.knowledgeInScene.Add(PlayerKnowledge.Main.knowledgeDict[knowledgeName].knowledge);
        AreaKnowledge.Main.knowledgeObjectsInScene.Add(this);
        isSet = true;
    }

    protected override void paid() {
        PlayerKnowledge.Main.addKnowledge(knowledgeName);
        setGlowBurst(PlayerKnowledge.Main.knowledgeDict[knowledgeName].knowledge.sprite.texture);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("PurchaseWindow", 1);
        // Heals one point for each ParticipationTrophy held, which is nothing when none is held.
        Crumb.Main.stats.healDamage(PlayerKnowledge.Main.getQuantity(Knowledge.Name.ParticipationTrophy));
        disable();
        // RandomKnowledge subscribes here to disable the rest of its group.
        if (OnSet != null)
            OnSet(this);
    }

    public void setPurchasable(bool purchasable) {
        trigger.enabled = purchasable;
        costPlate.gameObject.SetActive(purchasable);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (!collision.CompareTag("Player"))
            return;
        PlayerKnowledge.Main.addKnowledge(knowledgeName);
        Destroy(gameObject);
    }

    protected override void setDescription() {
        DescriptionController.Main.set(transform.position + new Vector3(0, -192), PlayerKnowledge.Main.knowledgeDict[knowledgeName].knowledge.knowledgeName, PlayerKnowledge.Main.knowledgeDict[knowledgeName].knowledge.knowledgeDescription);
    }

    public override void setCost(int newCost) {
        // Returns early when a zero cost is set to zero again, so the downward shift for a free
        // item is not applied twice.
        if (cost == 0 && newCost == 0)
            return;
        // Multiplies the cost by the loop count plus one, then takes off one per Coupon and floors
        // the result at 0. For example, newCost 3 on loop 1 with two Coupons gives 3*2-2 = 4.
        cost = Mathf.Max(0, (newCost) * (1 + LoopController.Main.loopCount) - PlayerKnowledge.Main.getQuantity(Knowledge.Name.Coupon));
        if (cost == 0) {
            costPlate.gameObject.SetActive(false);
            transform.position += new Vector3(0, -16);
        }
    }
}
