/*
 * Launches the player along the board's up direction with its strength, after refilling extra
 * jumps.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SpringBoard : MonoBehaviour
{
    public Animator anim;
    public float strength;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        Crumb.Main.extraJumps.cap();
        // Vertical speed is zeroed first so an earlier fall does not weaken the bounce.
        Crumb.Main.rB.velocity = new Vector2(Crumb.Main.rB.velocity.x, 0);
        Crumb.Main.turbo(Ju.AngleToVector(transform.eulerAngles.z + 90), Crumb.Main.rB.velocity, strength);
        anim.SetTrigger("Spring");
        MasterAudio.PlaySound3DFollowTransformAndForget("Bounce", Crumb.Main.transform);
    }
}
