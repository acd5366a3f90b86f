// Stand-in for 2dxFX (_2dxFX_Shiny_Reflect): a shader effect; it keeps its Light value and draws nothing.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
    // Position of the shine across the sprite.
    public float Light = 1;
}
