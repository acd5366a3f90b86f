/*
 * A beam area that lifts the player while they stay inside it. Trigger enter and exit set
 * playerInside, start or stop the particles and fade the beam sprites to a warm or white tint; a
 * new fade stops the one running. Each physics step the lift force grows toward a cap set by
 * Prosperity knowledge, and it drains while the player is away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

public class Sunbeam : MonoBehaviour
{
    public ParticleSystem pS;
    public List<SpriteRenderer> beams = new List<SpriteRenderer>();
    [Range(0f, 1f)]
    public float strength;
    public bool playerInside;

    IEnumerator colorLerpRoutine;
    /// <summary>
    /// min is the current lift force and max its cap, 500 per point of Prosperity; with zero
    /// Prosperity the force stays zero.
    /// </summary>
    FloatRange prosperityFloat = new FloatRange(0, 0);

    void Start()
    {
        foreach(SpriteRenderer sR in beams)
        {
            sR.color = new Color(sR.color.r, sR.color.g, sR.color.b, strength);
        }
    }
    void FixedUpdate()
    {
        if (playerInside)
        {
            prosperityFloat.max = (PlayerKnowledge.Main.getQuantity(Knowledge.Name.Prosperity) * 500);
            // Rises 100 per second: with Prosperity 1 the force reaches its 500 cap after 5
            // seconds inside.
            prosperityFloat.adjust(Time.deltaTime * 100);
            Crumb.Main.rB.AddForce(Vector2.up * prosperityFloat.min);
        }
        else
        {
            // Drains twice as fast as it fills, so re-entering soon keeps some lift.
            prosperityFloat.adjust(-Time.deltaTime * 200);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.transform.CompareTag("Player"))
        {
            return;
        }
        playerInside = true;
        pS.Play();
        if (colorLerpRoutine != null)
            StopCoroutine(colorLerpRoutine);
        colorLerpRoutine = lerpToColor(new Color(1, 1, .75f, strength));
        StartCoroutine(colorLerpRoutine);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.transform.CompareTag("Player"))
        {
            return;
        }
        playerInside = false;
        pS.Stop();
        if (colorLerpRoutine != null)
            StopCoroutine(colorLerpRoutine);
        colorLerpRoutine = lerpToColor(new Color(1, 1, 1, strength));
        StartCoroutine(colorLerpRoutine);
    }

    IEnumerator lerpToColor(Color newColor)
    {
        // Starts from the first beam's color, so an interrupted fade continues from where it
        // stopped.
        Color currentColor = beams[0].color;
        float t = 0;
        // t grows by frame time, so a fade lasts about one second; the loop after it sets the
        // exact target.
        while (t <= 1)
        {
            foreach (SpriteRenderer sR in beams)
            {
                sR.color = Color.Lerp(currentColor, newColor, t);
            }
            t += Time.deltaTime;
            yield return null;
        }
        foreach (SpriteRenderer sR in beams)
        {
            sR.color = newColor;
        }
    }
}
