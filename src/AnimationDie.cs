/*
 * Ends an animated object: die stops its animator, then a coroutine keeps the object alive until
 * its particle system has no live particles, and only then destroys it.
 */
using DarkTonic.MasterAudio;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

public class AnimationDie : MonoBehaviour
{
    public Animator anim;
    public ParticleSystem pS;
    public void die()
    {
        if (anim)
        {
            anim.enabled = false;
        }
        StartCoroutine(waitingForPS());
    }
    IEnumerator waitingForPS()
    {
        if (!pS)
        {
            Destroy(gameObject);
            yield break;
        }
        // Polls once per frame, so particles already in flight finish before the object is
        // removed.
        while (pS.particleCount > 0)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
