using LanteRel;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints side sprites by their angle from this object while display is on.
/// </summary>
public class WallSides : MonoBehaviour
{
    public List<SpriteRenderer> sides = new List<SpriteRenderer>();

    private bool display;
    private float angleBetween;


    void Start()
    {
        // Sides start hidden until setDisplay(true) is called.
        setDisplay(false);
    }

    void Update()
    {
        if (!display)
        {
            return;
        }

        foreach (SpriteRenderer s in sides)
        {
            angleBetween = Ju.AngleBetween(transform.position, s.transform.position);

            // Sides whose angle from this object falls between -10 and 190 degrees get the good
            // colour; all others get the bad colour.
            s.color = (angleBetween > -10 && angleBetween < 190) ? ColorPrefabs.Main.goodWallSide : ColorPrefabs.Main.badWallSide;
        }
    }

    public void setDisplay(bool on)
    {
        display = on;

        foreach (SpriteRenderer s in sides)
        {
            // Hiding also stops the per-frame tinting in Update.
            s.enabled = display;
        }
    }
}
