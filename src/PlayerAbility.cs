using UnityEngine;

/// <summary>
/// Base of the player's abilities. valueRange holds the current value in min and its cap in max;
/// range is the distance the ability reaches (0 if none), from which PointerArrow draws its marks.
/// </summary>
public class PlayerAbility : MonoBehaviour
{
    public Sprite sprite;
    public string abilityName;
    [TextArea]
    public string abilityDescription;

    public FloatRangeVariable valueRange;
    public float range;

    public bool active;
    public bool activatedThisFrame;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void LateUpdate()
    {
        // Cleared after every Update has run, so it marks only the frame the ability acted in.
        activatedThisFrame = false;
    }
}
