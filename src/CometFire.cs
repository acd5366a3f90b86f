/*
 * Turns a 0–1 intensity into the emission rates of two particle systems. The inner system scales
 * smoothly and shows trails above zero. The outer one switches fully on only near the top of the
 * range. The two-value overload sets each system from its own value.
 */
using LanteRel;
using UnityEngine;
using static UnityEngine.ParticleSystem;

public class CometFire : MonoBehaviour
{
    public ParticleSystem innerPS;
    public ParticleSystem outerPS;

    public void set(float val)
    {
        if (innerPS)
        {
            EmissionModule innerEmission = innerPS.emission;
            // For example, a value of 0.5 gives 128 particles per second.
            innerEmission.rateOverTime = new MinMaxCurve(256 * val);

            TrailModule innerTrails = innerPS.trails;
            innerTrails.enabled = (val > 0);
        }

        if (outerPS)
        {
            EmissionModule outerEmission = outerPS.emission;
            // The outer burst is all or nothing: 512 at 0.9 or more, otherwise 0.
            outerEmission.rateOverTime = new MinMaxCurve((val >= .9f) ? 512 : 0);
        }
    }

    public void set(float innerVal, float outerVal)
    {
        EmissionModule innerEmission = innerPS.emission;
        EmissionModule outerEmission = outerPS.emission;

        TrailModule innerTrails = innerPS.trails;

        innerEmission.rateOverTime = new MinMaxCurve(256 * innerVal);
        outerEmission.rateOverTime = new MinMaxCurve((outerVal >= .9f) ? 512 : 0);

        innerTrails.enabled = (innerVal > 0);
    }
}
