/*
 * Shows the run summary in three one-second steps with a sound each: silver, then elapsed time,
 * then score. It disables the player, stores the best score in HighScore and sends time, silver
 * and score to the Steam leaderboards. After a further second it waits for any key and then calls
 * PlayerController.Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScorePanel : MonoBehaviour
{
    public static ScorePanel Main;
    public GameObject silverContainer;
    public Text silverText;
    public GameObject timeContainer;
    public Text timeText;
    public GameObject scoreContainer;
    public Text scoreText;

    private void Awake() {
        Main = this;
    }

    public void display() {
        StartCoroutine(runDisplay());
    }

    IEnumerator runDisplay() {
        // Deactivates the player object first, so it stays off for the whole summary until Reset.
        PlayerController.Main.gameObject.SetActive(false);
        silverContainer.SetActive(true);
        silverText.text = PlayerSilver.Main.amount.ToString();
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UseSkill", 1);
        yield return new WaitForSeconds(1);
        TimeSpan ts = TimeSpan.FromSeconds(TimeController.Main.timeSinceStart);
        // Minutes count the hours in, so a run past an hour shows e.g. "61:05".
        string timeString = string.Format("{0:D2}:{1:D2}", (int)ts.TotalMinutes, ts.Seconds);
        timeContainer.SetActive(true);
        timeText.text = timeString;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UseSkill", 1);
        yield return new WaitForSeconds(1);
        // Silver per second times 10000, so 50 silver in 250 s scores 2000.
        float score = PlayerSilver.Main.amount * 10000 / TimeController.Main.timeSinceStart;
        scoreContainer.SetActive(true);
        scoreText.text = score.ToString("f0");
        // HighScore keeps only the higher of the stored value and this run's score, truncated.
        HighScore.score = (int)Mathf.Max(HighScore.score, score);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UseSkill", 1);
        print("Silver: " + PlayerSilver.Main.amount + ", Seconds: " + TimeController.Main.timeSinceStart + ", Score: " + score);
        SteamLeaderboards.main.updateLeaderboard("Time", (int)TimeController.Main.timeSinceStart);
        SteamLeaderboards.main.updateLeaderboard("Silver", PlayerSilver.Main.amount);
        SteamLeaderboards.main.updateLeaderboard("Score", (int)score);
        yield return new WaitForSeconds(1);
        // Presses during the last one-second wait are not counted; only a key down after it
        // continues.
        while (!Input.anyKeyDown) {
            yield return null;
        }
        PlayerController.Main.Reset();
    }
}
