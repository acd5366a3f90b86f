/*
 * Keeps per-scene lists of the knowledge on offer and the KnowledgeObject instances offering it.
 * While this component is enabled, it clears both lists on every scene load through its
 * sceneLoaded subscription. KnowledgeObject.set fills both lists, and RandomKnowledge counts
 * knowledgeInScene when choosing offers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaKnowledge : MonoBehaviour
{
    public static AreaKnowledge Main;
    public List<Knowledge> knowledgeInScene = new List<Knowledge>();
    public List<KnowledgeObject> knowledgeObjectsInScene = new List<KnowledgeObject>();

    private void Awake() {
        Main = this;
    }

    private void OnEnable() {
        SceneManager.sceneLoaded += newAreaLoaded;
    }
    private void OnDisable() {
        SceneManager.sceneLoaded -= newAreaLoaded;
    }

    void newAreaLoaded(Scene scene, LoadSceneMode mode) {
        knowledgeInScene.Clear();
        knowledgeObjectsInScene.Clear();
    }

    /// <summary>
    /// Changes every offer in the area by amt, floored at 0 as setCost does.
    /// </summary>
    public void adjustPrices(int amt) {
        foreach (KnowledgeObject ko in knowledgeObjectsInScene) {
            ko.cost = Mathf.Max(0, ko.cost + amt);
        }
    }
}
