/*
 * Each frame, shows one tick for each of Crumb's extraJumps.max extra jumps. The first
 * extraJumps.min ticks are yellow and the rest are black.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraJumpsGUI : MonoBehaviour
{
    public List<Image> jumpTicks = new List<Image>();

    void Update(){
        for(int i = 0; i < jumpTicks.Count; i++){
            jumpTicks[i].gameObject.SetActive(i < Crumb.Main.extraJumps.max);
            jumpTicks[i].color = i < Crumb.Main.extraJumps.min ? Color.yellow : Color.black;
        }
    }
}
