using LanteRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies a delayed radial impulse to nearby rigidbodies and plays a particle burst.
/// </summary>
public class ExplosionForce : MonoBehaviour
{
    public ParticleSystem pS;

    public float delay;
    public float radius;
    public FloatRange power;
    public LayerMask layers;
    public bool distanceFalloff;

    private bool isSet;

    void Start()
    {
        // Without an earlier set call, the inspector values are applied through set so the
        // particle shape is sized too.
        if (!isSet)
        {
            set(delay, radius, power, layers, distanceFalloff);
        }

        StartCoroutine(runStart());
    }

    IEnumerator runStart()
    {
        yield return new WaitForSeconds(delay);

        explode(radius, power, layers, distanceFalloff);
    }

    public void set(float delay, float radius, FloatRange power, LayerMask layers, bool distanceFalloff)
    {
        var shape = pS.shape;
        // The particle shape takes half the force radius.
        shape.radius = radius / 2;

        this.delay = delay;
        this.radius = radius;
        this.power = power;
        this.layers = layers;
        this.distanceFalloff = distanceFalloff;

        isSet = true;
    }

    public void explode(float radius, FloatRange power, LayerMask layers, bool distanceFalloff)
    {
        pS.Play();

        foreach (Collider2D c in Physics2D.OverlapCircleAll(transform.position, radius, layers))
        {
            // Pushes each collider outward from the centre with a random power. With falloff, the
            // power scales by 1 minus distance over radius; for example, radius 100 and distance
            // 25 give a factor of 0.75, and the edge gets 0.
            c.attachedRigidbody.AddForce((c.bounds.center - transform.position).normalized * power.random() * (distanceFalloff ? (1 - Mathf.Clamp(Vector3.Distance(c.bounds.center, transform.position), 0, radius) / radius) : 1), ForceMode2D.Impulse);
        }

        // The object is destroyed 4 seconds after exploding, leaving time for the particles.
        Invoke("die", 4);
    }

    private void die()
    {
        Destroy(gameObject);
    }
}
