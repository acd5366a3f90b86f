/*
 * Draws and drives the grappling rope anchored at its own position while active. attach parents
 * the rope to the hit object, sets its angle and resets the swing state. Each frame Update
 * stretches the sprite toward the player, pulls the player back onto a circle of radius maxLength,
 * and detaches through the rope controller when the swing ends. FixedUpdate adds a growing pull
 * toward the anchor plus a push along the aim arrow.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public Transform sizeTransform;
    public SpriteRenderer sR;
    public Animator anim;

    public float maxLength;
    public float distToAttached;
    Vector2 attachedPrevVelocity;
    float drawSpeed;

    float startAngle;
    float swingTime;

    public bool active;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Start()
    {
        setActive(false);
    }

    void Update()
    {
        if (!active) return;

        distToAttached = Vector2.Distance(transform.position, PlayerController.Main.transform.position);
        setSizeAndAngle();

        if (distToAttached > maxLength)
        {
            // Averaging the velocity with its reflection about the rope's angle cancels the part
            // along that angle and keeps the rest; on a vertical rope, (3,4) becomes (3,0).
            Crumb.Main.rB.velocity = ((Crumb.Main.rB.velocity + Vector2.Reflect(Crumb.Main.rB.velocity, Ju.AngleToVector(transform.eulerAngles.z).normalized)) / 2);
            // The player is then snapped to exactly maxLength from the anchor along the rope's
            // angle.
            PlayerController.Main.transform.position = Ju.PolarOffset(transform.position, maxLength, transform.eulerAngles.z);
        }

        swingTime += Time.deltaTime;
        if (Mathf.Sign(Crumb.Main.rB.velocity.x) != Mathf.Sign(attachedPrevVelocity.x))
        {
            changeDirs(Crumb.Main.rB.velocity.x);
        }

        // Detaches when within 16 units of the anchor, or when speed drops under 10 after a
        // quarter second of swing, or once the rope has turned more than 150 degrees from its
        // start.
        if (distToAttached < 16 || (swingTime > 0.25f && Crumb.Main.rB.velocity.magnitude < 10 || Ju.AngleDifference(transform.eulerAngles.z, startAngle) > 150))
        {
            PlayerController.Main.ropeController.detachRope();
        }
    }

    void LateUpdate()
    {
        if (!active) return;

        // Velocity stored after the frame lets the next Update spot a change in horizontal
        // direction.
        attachedPrevVelocity = Crumb.Main.rB.velocity;
    }

    void FixedUpdate()
    {
        if (!active) return;

        // The pull starts at 500 from attach and rises by 10 each physics step, up to 2000.
        drawSpeed = Mathf.Clamp(drawSpeed + 10, 0, 2000);
        Crumb.Main.rB.AddForce((transform.position - PlayerController.Main.transform.position).normalized * drawSpeed);
        Crumb.Main.rB.AddForce(Ju.AngleToVector(PlayerController.Main.pointerArrow.transform.eulerAngles.z).normalized * 600);
    }

    public void setActive(bool on)
    {
        sR.enabled = on;
        active = on;
    }

    void setSizeAndAngle()
    {
        transform.eulerAngles = new Vector3(0, 0, Ju.AngleBetween(transform.position, PlayerController.Main.transform.position));
        // The sprite length is the distance, capped at maxLength.
        sizeTransform.transform.localScale = new Vector3(Mathf.Min(maxLength, distToAttached), 1, 1);

    }

    public void attach(Transform anchorTransform)
    {
        drawSpeed = 500f;

        transform.SetParent(anchorTransform);
        setSizeAndAngle();

        startAngle = transform.eulerAngles.z;
        swingTime = 0;

        anim.SetTrigger("Tighten");
    }

    public void detach()
    {
        Crumb.Main.jump(PlayerController.Main.getVectorDir(), Crumb.Main.rB.velocity, 1f);
        transform.SetParent(null);
        setActive(false);

        // DontDestroyOnLoad works only on root objects, so it comes after unparenting.
        DontDestroyOnLoad(gameObject);
    }

    void changeDirs(float newX)
    {

    }
}
