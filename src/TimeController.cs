using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeController : MonoBehaviour
{
    public static TimeController Main;

    private IEnumerator timeScaleRoutine;
    public float timeSinceStart;

    void Awake(){
        TimeController.Main = this;
    }
    void Update(){
        // Skipping while paused keeps pauses and freezes out of the run time.
        if(Time.timeScale == 0){
               return; 
        }
        this.timeSinceStart = this.timeSinceStart+Time.deltaTime;
    }
    //Sets the time scale for a period of time
    public void setTimeScale(float amt, float t){
        // Only one scaled period runs at a time, and a new request replaces the old one.
        if(timeScaleRoutine != null){
            StopCoroutine(timeScaleRoutine);
        }
        this.timeScaleRoutine = this.timeScale(amt, t);
        StartCoroutine(this.timeScaleRoutine);
    }
    IEnumerator timeScale(float amt, float t){
        // Realtime waits are used so the timing still works while timeScale is 0 or slowed. The
        // short delay comes before the scale is applied.
        yield return new WaitForSecondsRealtime(0.025f);
        Time.timeScale = amt;
        yield return new WaitForSecondsRealtime(t);
        Time.timeScale = 1;
    }
    //Reset time scale
    public void resetTimeScale(){
        // This also stops any freezeTime coroutine, and time returns to normal speed.
        StopAllCoroutines();
        Time.timeScale = 1;
    }
    //Freeze the time for 't' time
    public void freezeTime(float t = 0.1f){
        // Freezes are not cancelled by a later setTimeScale call, and whichever one ends first
        // sets the scale back to 1.
        StartCoroutine(this.freezeTimeRoutine(t));
    }
    IEnumerator freezeTimeRoutine(float t){
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(t);
        Time.timeScale = 1;
    }
    //Displays the time
    public static string DisplayTime(float seconds){
        // For example, 125.4 seconds becomes "2:05"; the seconds part counts whole seconds.
        return string.Format("{0:0}:{1:00}", Mathf.Floor(seconds/60), Mathf.Floor(seconds%60));
    }
}
