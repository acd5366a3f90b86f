/*
 * Follows the player with a damped camera that leads ahead of the aim direction, the velocity and
 * the fall direction, clamped to the level's horizontal and vertical limits. It also flashes a
 * damage overlay at the player's position and shakes a child transform; starting a new shake stops
 * any shake already running. isInCameraRect tests a point against the orthographic view rectangle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController Main;

    public Camera mainCamera;
    public Transform player;
    Vector3 offset;
    public float dampingTime;
    public float maxX;
    public FloatRange minMaxY;
    public BoxCollider2D sizeBox;

    public float cursorOffset;
    public float velocityOffset;
    public float directionOffset;
    public float fallingOffset;

    public GameObject damageScreen;

    public Transform shakeTransform;
    public CameraAudio audio;

    Vector3 refVel = Vector3.zero;

    public List<FloatRangeVariable> abilityCharges = new List<FloatRangeVariable>();

    IEnumerator shakeRoutine;

    private void Awake()
    {
        Main = this;
    }

    private void Update()
    {
        offset = (Vector3)PlayerController.Main.getVectorDir() * cursorOffset;
        offset += (Vector3)Crumb.Main.rB.velocity * velocityOffset;
        // Leads upward in the Boss area or when not falling, and downward otherwise.
        offset += (AreaController.Main.currentArea.areaName == "Boss" || !LoopController.Main.falling ? Vector3.up : Vector3.down) * fallingOffset;
        // Uses the y of the unit velocity, between -1 and 1, so this term does not grow with
        // speed.
        offset += new Vector3(0, Crumb.Main.rB.velocity.normalized.y * directionOffset);
        float x = Mathf.Clamp(player.position.x + offset.x, -maxX, maxX);
        float y = Mathf.Clamp(player.position.y + offset.y, minMaxY.min, minMaxY.max);
        // A z of -10 keeps the camera in front of the 2D scene; refVel carries SmoothDamp's
        // velocity from frame to frame.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(x, y, -10), ref refVel, dampingTime);
    }
    public bool isInCameraRect(Vector2 pos)
    {
        // The view is 2 * orthographicSize high and that times aspect wide, e.g. a size of 180 at
        // 16:9 gives 640 by 360.
        Bounds cameraBounds = new Bounds((Vector2)transform.position, new Vector2(mainCamera.aspect * mainCamera.orthographicSize * 2, mainCamera.orthographicSize * 2));
        return cameraBounds.Contains(pos);
    }

    public void flashDamageScreen(float t = 0.1f)
    {
        StartCoroutine(flashDamageScreenRoutine(t));
    }
    IEnumerator flashDamageScreenRoutine(float t)
    {
        damageScreen.transform.position = PlayerController.Main.transform.position;
        damageScreen.SetActive(true);
        // A realtime wait, so the flash still ends when the time scale is zero or slowed.
        yield return new WaitForSecondsRealtime(t);
        damageScreen.SetActive(false);
    }
    public void shake(int amt)
    {
        if (shakeRoutine != null)
        {
            StopCoroutine(shakeRoutine);
        }
        shakeRoutine = runShake(amt);
        StartCoroutine(shakeRoutine);
    }

    IEnumerator runShake(int amt)
    {
        int dir = 1;
        // Offsets alternate sign and shrink by one unit per frame: amt 3 gives 3, -2, 1, 0, ending
        // centred.
        for (int i = amt; i > -1; i--)
        {
            shakeTransform.localPosition = new Vector3(0, i * dir);
            dir *= -1;
            yield return null;
        }
    }
}
