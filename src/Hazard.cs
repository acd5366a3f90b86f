/*
 * Base for destructible hazards: destroy runs once, playing the subclass's effect, dropping silver
 * pieces, then removing the object. The destroyed flag blocks repeat calls from overlapping
 * triggers or timers.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Hazard : MonoBehaviour
{
    public SpriteRenderer sR;
    public virtual void destroy()
    {
        if (destroyed)
        {
            return;
        }
        destroyed = true;
        destroyEffect();
        releaseSilver();
        Destroy(gameObject);
    }
    protected virtual void destroyEffect()
    {

    }
    void releaseSilver()
    {
        // One piece per point of Trash knowledge; none when the quantity is zero.
        for (int i = 0; i < PlayerKnowledge.Main.getQuantity(Knowledge.Name.Trash); i++)
        {
            PieceOfSilver silver = Instantiate(ObjectPrefabs.Main.pieceOfSilver, transform.position, Quaternion.identity);
            silver.launch(new Vector2(Ju.Random(-.5f, .5f), Ju.Random(.25f, 1f)), Ju.Random(300, 800));
        }
    }

    bool destroyed;
}
