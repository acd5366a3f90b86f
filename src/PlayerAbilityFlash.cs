using System.Collections;
using UnityEngine;

/// <summary>
/// The short flash shown when an ability fires.
/// </summary>
public class PlayerAbilityFlash : MonoBehaviour
{
    public static PlayerAbilityFlash Main;

    public SpriteRenderer sR;
    public float flashTime = 0.1f;

    IEnumerator flashRoutine;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Awake()
    {
        Main = this;
    }

    void Start()
    {
        sR.enabled = false;
    }

    public void playFlash()
    {
        // A new flash restarts the running one.
        if (flashRoutine != null)
            StopCoroutine(flashRoutine);

        StartCoroutine(flashRoutine = runFlash());
    }

    IEnumerator runFlash()
    {
        sR.enabled = true;
        // Real time, so a slowed or frozen time scale does not hold the flash.
        yield return new WaitForSecondsRealtime(flashTime);
        sR.enabled = false;
    }
}
