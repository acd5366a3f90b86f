using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen black image that hides loading and fades away.
/// </summary>
public class BlackScreen : MonoBehaviour
{
    public static BlackScreen Main;

    public Image image;
    public float fadeTime = 1;

    IEnumerator fader;

    void Awake()
    {
        Main = this;
    }

    public void blacken()
    {
        stopFade();
        setAlpha(1);
    }

    /// <summary>
    /// Fades from the current darkness to clear over fadeTime, in real time so a pause or a
    /// scene load does not hold it.
    /// </summary>
    public void fadeIn()
    {
        stopFade();
        StartCoroutine(fader = fadeInRoutine());
    }

    IEnumerator fadeInRoutine()
    {
        while (image.color.a > 0)
        {
            setAlpha(image.color.a - Time.unscaledDeltaTime / fadeTime);
            yield return null;
        }
    }

    void stopFade()
    {
        if (fader != null)
            StopCoroutine(fader);
    }

    void setAlpha(float a)
    {
        a = Mathf.Clamp01(a);
        image.color = new Color(0, 0, 0, a);
        // A clear screen is switched off so it never covers anything.
        image.enabled = a > 0;
    }
}
