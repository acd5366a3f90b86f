using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Something for sale (an ability window or a knowledge offer). It is selected while the cursor
/// is over it, not through a trigger, and bought by pressing "Interact" with enough silver.
/// </summary>
public abstract class PurchaseWindow : MonoBehaviour
{
    public int cost;
    public bool used;
    public SpriteRenderer sR;
    // Shows the cost in Roman numerals; hidden once used or free.
    public Text costPlate;
    public ParticleSystem glowBurst;
    // The cursor selects the window within this distance of its centre.
    public float selectRadius = 48;

    bool selected;
    // The window whose description shows: when the cursor moves straight from one window onto
    // the next, the old one's deselect must not hide the new one's description.
    static PurchaseWindow described;

    void Update()
    {
        costPlate.text = Ju.ToRoman(cost);

        if (used || Time.timeScale == 0)
            return;

        bool over = Vector2.Distance(PlayerCursor.Main.transform.position, transform.position) < selectRadius;
        if (over && !selected)
        {
            selected = true;
            activated();
        }
        else if (!over && selected)
            deselect();

        // pay plays the error sound and takes nothing when silver is short.
        if (selected && Input.GetButtonDown("Interact") && PlayerSilver.Main.pay(cost))
            paid();
    }

    void OnDisable()
    {
        deselect();
    }

    public virtual void setCost(int newCost)
    {
        cost = newCost;
        costPlate.text = Ju.ToRoman(cost);
    }

    public void disable()
    {
        used = true;
        costPlate.gameObject.SetActive(false);
        deselect();
    }

    /// <summary>
    /// Bursts the glow with the bought thing's picture.
    /// </summary>
    public void setGlowBurst(Texture2D texture)
    {
        glowBurst.GetComponent<ParticleSystemRenderer>().material.mainTexture = texture;
        glowBurst.Play();
    }

    void deselect()
    {
        if (!selected)
            return;
        selected = false;
        deactivated();
    }

    protected virtual void activated()
    {
        described = this;
        setDescription();
    }

    protected virtual void deactivated()
    {
        if (described == this)
            DescriptionController.Main.turnOff();
    }

    protected abstract void paid();

    protected abstract void setDescription();
}
