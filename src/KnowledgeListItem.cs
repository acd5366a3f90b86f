/*
 * Holds the count label and knowledge name that KnowledgeList reads for each listed entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnowledgeListItem : MonoBehaviour
{
    public Text numberText;
    public Knowledge.Name knowledgeName;
}
