/*
 * Drives a falling hazard that appears only on falling runs. On each scene load it resets to
 * height 4096, shows or hides its container, fades its sound in or stops it, and starts a
 * three-second hold. Each physics step after that it moves down at a speed scaled by the loop
 * count and by its distance from the player. It knocks back the player or any enemy it collides
 * with.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FallingSky : MonoBehaviour
{
    public GameObject container;
    public ParticleSystem pS;
    public Rigidbody2D rB;
    public AudioSource aS;
    public float fallSpeed = 1f;

    private float initialDelay;

    void FixedUpdate()
    {
        // The hold counts down only while the player is above y 3800; once the player drops lower,
        // it starts falling even with time left.
        if (initialDelay > 0 && Crumb.Main.transform.position.y > 3800)
        {
            initialDelay -= Time.deltaTime;
            return;
        }
        // The distance factor is distance / 1000 clamped to 1..4, e.g. 2500 units away with loop 1
        // and fallSpeed 1 moves 2 * 2.5 = 5 units per step.
        rB.MovePosition(new Vector3(transform.position.x, transform.position.y - ((fallSpeed * (1 + LoopController.Main.loopCount)) * Mathf.Clamp(Mathf.Abs(Crumb.Main.transform.position.y - transform.position.y) / 1000, 1, 4))));
    }
    private void OnEnable()
    {
        SceneManager.sceneLoaded += init;
    }
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= init;
    }
    void init(Scene scene, LoadSceneMode mode)
    {
        container.SetActive(LoopController.Main.falling);
        if (LoopController.Main.falling)
        {
            StartCoroutine(fadeInSound());
            aS.Play();
        }
        else
        {
            aS.Stop();
        }
        transform.position = new Vector3(0, 4096);
        initialDelay = 3;
        pS.Play();
    }
    IEnumerator fadeInSound()
    {
        aS.volume = 0;
        while (aS.volume < 1)
        {
            // Reaches full volume in about two seconds.
            aS.volume += Time.deltaTime / 2;
            yield return null;
        }
        aS.volume = 1;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            Crumb.Main.takeHit(1, 500, Crumb.Main.transform.position + Vector3.up * 16);
            return;
        }
        if (collision.transform.CompareTag("Enemy"))
        {
            Enemy e = collision.transform.GetComponent<Enemy>();
            e.takeHit(1, 500, e.transform.position + Vector3.up * 16);
        }
    }
}
