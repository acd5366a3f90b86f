/*
 * Fires the animator's landing squash trigger when called.
 */
using UnityEngine;

public class PlayerStretchAndSquash : MonoBehaviour
{
    public Animator anim;

    public void landingSquash()
    {
        anim.SetTrigger("LandingSquash");
    }
}
