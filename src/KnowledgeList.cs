/*
 * Lists the player's knowledge entries. Child items are collected once at Start. Each frame, items
 * with a quantity of zero are hidden, and quantities above one get a Roman numeral label.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class KnowledgeList : SerializedMonoBehaviour
{
    public static KnowledgeList Main;

    public List<KnowledgeListItem> knowledgeListItems;
    
    void Awake(){
        KnowledgeList.Main = this;
    }
    void Start(){
        knowledgeListItems = new List<KnowledgeListItem>(GetComponentsInChildren<KnowledgeListItem>());
    }
    void Update(){
        foreach(KnowledgeListItem lI in knowledgeListItems){
            // Indexing throws if an item's knowledgeName has no entry in knowledgeDict.
            int num = PlayerKnowledge.Main.knowledgeDict[lI.knowledgeName].quantity;
            lI.gameObject.SetActive(num > 0);
            lI.numberText.text = num <= 1 ? "" : Ju.ToRoman(num);
        }
    }
    //Find item with name and send it to the front
    public void sendToFront(Knowledge.Name name){
        // Find returns null when no item has the name, so the transform access then throws.
        knowledgeListItems.Find(a => a.knowledgeName == name).transform.SetAsFirstSibling();
    }
}
