/*
 * Relays animation events to the linked Angel, in order: shoot after the cross spin, then
 * endShoot.
 */
using UnityEngine;

public class EnemyAnimHelper : MonoBehaviour
{
    public Angel angel;

    public void crossSpinDone()
    {
        if (angel)
            angel.shoot();
    }

    public void diamondBurstDone()
    {
        if (angel)
            angel.endShoot();
    }
}
