/*
 * Draws the aim arrow from this object to the player cursor each frame. It stretches the rect to
 * the cursor distance, tiles the image to match, and dims the arrow when the player can't jump. It
 * also places teleport range marks along its length, rotates toward the cursor, and records the
 * resulting angle and direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PointerArrow : MonoBehaviour
{
    public RectTransform    rectTransform;
    public RawImage         image;
    public Image            tipImage;
    public ListOfImages     abilityMark = new ListOfImages();

    public float            angle;
    public Vector2          vectorAngle;

    float dist;

    [Serializable]
    public class ListOfImages : ListOf<Image>
    {

    }

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        dist = Vector2.Distance(transform.position, PlayerCursor.Main.transform.position);

        // The width is the distance plus 32, with a floor of 88, and the height is 16; a distance
        // of 100 gives a width of 132.
        rectTransform.sizeDelta = new Vector2(Mathf.Max(dist + 32, 88), 16);

        Rect imageRect = image.uvRect;
        // The UV width is the rect width over 16, so the texture repeats once every 16 units
        // instead of stretching.
        imageRect.size = new Vector2(rectTransform.sizeDelta.x / 16, 1);
        image.uvRect = imageRect;
        // Alpha is full when grounded or when an extra jump is left, and 0.25 otherwise; the tip
        // and the body share it.
        tipImage.color = image.color = new Color(image.color.r, image.color.g, image.color.b, Crumb.Main.grounded || Crumb.Main.extraJumps.min > 0 ? 1 : 0.25f);

        int i = 1;
        PlayerAbility ability = PlayerController.Main.abilities[(int)PlayerAbilityType.Teleport];
        foreach (Image m in abilityMark.list)
        {
            // Mark i shows only when the cursor is more than i teleport ranges away (minus 2),
            // and is put at i ranges along the arrow.
            m.gameObject.SetActive(ability && ability.range > 0 && dist - 2 > i * ability.range);
            if (ability && ability.range > 0)
            {
                // Marks take the arrow's alpha so they dim along with it.
                m.color = new Color(m.color.r, m.color.g, m.color.b, image.color.a);
                m.transform.localPosition = new Vector3(i * ability.range, m.transform.localPosition.y);
            }
            i++;
        }

        transform.eulerAngles = new Vector3(0, 0, Ju.AngleBetween(transform.position, PlayerCursor.Main.transform.position));
        // The tip sits 2 units past the arrow's end.
        tipImage.transform.localPosition = new Vector2(rectTransform.sizeDelta.x + 2, 0);

        angle = transform.eulerAngles.z;
        vectorAngle = Ju.AngleToVector(angle).normalized;
    }
}
