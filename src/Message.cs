/*
 * Shows a short text popup. set places it, makes the text and background fully transparent, and
 * restarts a coroutine. The coroutine fades both in, holds them for stayTime, then fades them out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    public static Message Main;

    public float fadeSpeed = 1;
    public float stayTime = 1;

    public Text text;
    public Image back;

    void Awake(){
        Message.Main = this;
    }
    //Set texts and play animation
    public void set(string txt, Vector2 pos){
        // Stopping the earlier run lets a new message restart the fade from zero, so two
        // coroutines never change the alpha at once.
        StopAllCoroutines();
        this.transform.position = pos;
        this.text.text = txt;
        this.text.color = new Color(1, 1, 1, 0);
        back.color = new Color(0,0,0,0);
        StartCoroutine(this.run());
    }
    IEnumerator run(){
        // Alpha rises by deltaTime*fadeSpeed each frame. With fadeSpeed 1 the fade lasts about one
        // second of scaled time.
        while(this.back.color.a < 1){
            this.text.color = new Color(1, 1, 1, this.text.color.a + Time.deltaTime*fadeSpeed);
            this.back.color = new Color(0, 0, 0, this.back.color.a + Time.deltaTime*fadeSpeed);
            yield return null;
        }
        yield return new WaitForSeconds(stayTime);
        while(this.back.color.a > 0){
            this.text.color = new Color(1, 1, 1, this.text.color.a - Time.deltaTime*fadeSpeed);
            this.back.color = new Color(0, 0, 0, this.back.color.a - Time.deltaTime*fadeSpeed);
            yield return null;
        }
    }
}
