/*
 * Ends the current area when the player enters this collider and is not disabled: it cleans
 * stains, plays the transition sound and starts loading the between-area.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class AreaEnd : MonoBehaviour {
    public Collider2D groundCollider;
    public bool triggerWhenFalling;

    void Start() {
        if (!groundCollider) groundCollider = GetComponent<Collider2D>();
    }

    void Update() {
        // Every frame, the collider is a trigger only while the falling state matches
        // triggerWhenFalling; otherwise it is solid ground.
        groundCollider.isTrigger = LoopController.Main.falling == triggerWhenFalling;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (!collision.CompareTag("Player")
             || PlayerController.Main.disabled) return;

        PlayerController.Main.transitioning();
        endArea();
    }

    public void endArea() {
        Crumb.Main.stainer.cleanStains();
        MasterAudio.PlaySound("Transition");
        StartCoroutine(AreaController.Main.loadInBetweenArea());
    }
}
