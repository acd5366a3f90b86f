/*
 * Mirrors the player's health and stamina onto rows of tick images every frame. A tick is shown
 * for each point of the maximum and coloured red or white for each current point. A particle burst
 * spawns when a tick turns coloured. The row ends move with the maximum, and a marker shows while
 * the player is grounded or on a wall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    public List<Image> healthTicks = new List<Image>();
    public List<Image> staminaTicks = new List<Image>();
    public UnityEngine.SpriteRenderer grounded;

    public UnityEngine.Transform healthCrossEnd;
    public UnityEngine.Transform staminaCrossEnd;

    // Update is called once per frame
    void Update()
    {
        // Ends sit 14 units per point, with a minimum of 6 points, so max 8 puts the health end at
        // -112.
        healthCrossEnd.transform.localPosition = new Vector3(-Mathf.Max(6, Crumb.Main.stats.health.max) * 14, 0, 0);
        staminaCrossEnd.transform.localPosition = new Vector3(Mathf.Max(6, Crumb.Main.stats.stamina.max) * 14, 0, 0);
        for (int i = 0; i < healthTicks.Count; i++) {
            // A tick that was black and active before this frame and turns red bursts. For
            // example, health rising from 3 to 4 bursts tick index 3.
            bool previouslyNotActive = healthTicks[i].color == Color.black && healthTicks[i].gameObject.activeSelf;
            healthTicks[i].gameObject.SetActive(i < Crumb.Main.stats.health.max);
            healthTicks[i].color = i < Crumb.Main.stats.health.min ? Color.red : Color.black;
            if (previouslyNotActive && healthTicks[i].gameObject.activeSelf && healthTicks[i].color == Color.red) {
                Instantiate(EffectPrefabs.Main.healthUpGUIPS, healthTicks[i].transform.position, transform.rotation, transform);
            }
        }
        for (int i = 0; i < staminaTicks.Count; i++) {
            // Only the colour is checked here, so a black tick being reactivated can also burst.
            bool previouslyNotActive = staminaTicks[i].color == Color.black;
            staminaTicks[i].gameObject.SetActive(i < Crumb.Main.stats.stamina.max);
            staminaTicks[i].color = i < Crumb.Main.stats.stamina.min ? Color.white : Color.black;
            if (previouslyNotActive && staminaTicks[i].gameObject.activeSelf && staminaTicks[i].color == Color.white) {
                Instantiate(EffectPrefabs.Main.staminaUpGUIPS, staminaTicks[i].transform.position, transform.rotation, transform);
            }
        }

        grounded.enabled = Crumb.Main.grounded || Crumb.Main.onWall;
    }
}
