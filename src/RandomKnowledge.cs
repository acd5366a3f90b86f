/*
 * Spawns num knowledge offers side by side and picks a random item for each. An item is only
 * picked if the player's count plus copies already offered in the scene stays under maxCount, and
 * it must not repeat within this group. The offers subscribe to OnSet, so buying one disables the
 * whole group.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomKnowledge : MonoBehaviour
{
    public int overrideCost = -1;
    public int num;
    public List<KnowledgeObject> knowledges = new List<KnowledgeObject>();
    public float costMod = 1;
    void Start()
    {
        for (float i = -num/2f; i < num/2f; i++) {
            // Items sit 96 apart; the 48 shift centres every count (num 3 gives -96, 0, 96).
            KnowledgeObject k = Instantiate(ObjectPrefabs.Main.knowledgeGlass, transform.position + new Vector3(48 + i * 96, 0), Quaternion.identity);
            // Tries up to 1000 random picks. Counting knowledgeInScene includes items set by
            // earlier offers and other spawners in the scene.
            for (int j = 0; j < 1000; j++) {
                Knowledge.Name sN = Ju.RandomListElement(PlayerKnowledge.Main.knowledge).name;
                int count = PlayerKnowledge.Main.knowledgeDict[sN].quantity;
                foreach (Knowledge kn in AreaKnowledge.Main.knowledgeInScene) {
                    if (kn.name == sN)
                        count++;
                }
                if (count < PlayerKnowledge.Main.knowledgeDict[sN].knowledge.maxCount && !knowledgeAlreadyExists(sN)) {
                    k.set(sN, costMod);
                    break;
                }
            }
            // When no pick qualifies, the offer falls back to HeartPiece.
            if (!k.isSet)
                k.set(Knowledge.Name.HeartPiece, costMod);
            // The override still goes through setCost, so loop scaling and Coupons apply to it.
            if (overrideCost != -1)
                k.setCost(overrideCost);
            k.transform.SetParent(transform.parent);
            k.OnSet += knowledgeSelected;
            knowledges.Add(k);
        }
    }

    void knowledgeSelected(KnowledgeObject knowledgeObject) {
        foreach (KnowledgeObject k in knowledges) {
            k.disable();
        }
    }

    bool knowledgeAlreadyExists (Knowledge.Name knowledgeName) {
        foreach (KnowledgeObject k in knowledges) {
            if (k.knowledgeName == knowledgeName)
                return true;
        }
        return false;
    }
}
