/*
 * A hazard type holding a RandomKnowledge reference; its destroy does only what Hazard's does.
 */
using LanteRel;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class GlassChunk : Hazard
{
    public RandomKnowledge randomKnowledge;

    public override void destroy()
    {

        base.destroy();

    }
}
