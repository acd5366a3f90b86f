/*
 * Ends the game once the player has stood on the throne long enough. OnTriggerStay2D fills
 * progress by frame time toward 2 seconds. When it is full, the first frame plays effects, music
 * and achievements; every frame after that keeps the player controls, cursor and camera follow off
 * and pans the camera to panTarget. Within 64 units it shows the score panel and disables the
 * throne.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class VictoryThrone : MonoBehaviour
{
    public Transform panTarget;
    public ParticleSystem sitPS;
    public FloatRange progress = new FloatRange(0,2);

    Vector3 refVel = Vector2.zero;
    bool victoryStarted;

    private void Update()
    {
        if (progress.min >= progress.max)
        {
            if (!victoryStarted)
            {
                victoryStarted = true;
                sitPS.Play();
                MasterAudio.StartPlaylist("Victory");
                endGameAchievements();
            }
            LoopController.Main.reset();
            Crumb.Main.audioListener.enabled = false;
            CameraController.Main.enabled = false;
            PlayerController.Main.enabled = false;
            PlayerCursor.Main.gameObject.SetActive(false);
            PlayerController.Main.pointerArrow.gameObject.SetActive(false);
            Crumb.Main.stats.invincible = true;
            // A smoothTime of 10 makes the pan slow; refVel carries its velocity from frame to
            // frame.
            CameraController.Main.transform.position = Vector3.SmoothDamp(CameraController.Main.transform.position, panTarget.position, ref refVel, 10);
            if (Vector2.Distance(CameraController.Main.transform.position, panTarget.position) < 64)
            {
                ScorePanel.Main.display();
                gameObject.SetActive(false);
            }
        }
    }

    void endGameAchievements()
    {
        SteamStatsAndAchievements.Main.EndGame();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        // Progress grows only while the player is inside; leaving does not reset it.
        progress.adjust(Time.deltaTime);
    }
}
