/*
 * Moves a world-space cursor every frame, hiding and confining the system cursor. Mouse movement
 * selects mouse mode and right-stick input selects controller mode, and the last mode and angle
 * are kept while neither moves. The cursor eases toward the mouse's world position, or toward a
 * point 256 units from the player along the stick angle. It also sizes the cross bar to the
 * distance from the player and places the pause cursor at the target.
 */
using UnityEngine;

public class PlayerCursor : MonoBehaviour
{
    public static PlayerCursor Main;
    public PlayerController pC;
    public UnityEngine.UI.Image image;
    public Transform crosshair;
    public Transform crosshairAngleReference;
    public UnityEngine.RectTransform bottomCross;
    public UnityEngine.UI.Image pauseCursor;

    public float sensetivity;
    public float mouseSensetivityAdjust;

    float distToPlayer;
    float newAngle;
    bool usingController;
    Vector3 refVel;

    private void Awake() {
        Main = this;
    }

    private void Update() {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
        checkIfUsingController();
        position();
        pauseCursor.gameObject.SetActive(Pause.Main ? Pause.Main.paused : false);

        distToPlayer = Vector2.Distance(transform.position, PlayerController.Main.transform.position);
        // The bar spans from the player to the cursor less the pointer arrow's width, floored at
        // 0.
        bottomCross.sizeDelta = new Vector2(16, Mathf.Max(0, distToPlayer - PlayerController.Main.pointerArrow.rectTransform.sizeDelta.x));
        crosshair.transform.eulerAngles = new Vector3(0, 0, crosshairAngleReference.transform.eulerAngles.z - 90);
    } 
    void checkIfUsingController() {
        float x = Input.GetAxis("LookHorizontal");
        // Both negations cancel, so the angle is taken from (LookHorizontal, LookVertical).
        float y = -Input.GetAxis("LookVertical");
        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");
        // Mouse movement wins over stick input in the same frame.
        if (mouseX != 0 || mouseY != 0) {
            usingController = false;
        } else if (Mathf.Abs(x) > 0 || Mathf.Abs(y) > 0) {
            usingController = true;
            newAngle = Ju.VectorToAngle(new Vector3(x, -y));
        }
    }

    void position() {
        Vector3 targ = transform.position;
        if (usingController) {
            targ = Ju.PolarOffset(PlayerController.Main.transform.position, 256, newAngle);
        } else {
            targ = mouseWorldPos();
        }
        // Smooth time is 1/(sensetivity × mouse factor). For example, sensetivity 10 with a factor
        // of 2 eases over about 0.05 s, and a higher sensitivity follows more tightly.
        transform.position = Vector3.SmoothDamp(transform.position, targ, ref refVel, 1 / (sensetivity * (usingController ? 1 : mouseSensetivityAdjust)));
        // The pause cursor jumps straight to the target, without the easing.
        pauseCursor.transform.position = Camera.main.WorldToScreenPoint(targ);
    } //making the object follow the mouse cursor

    public Vector2 mouseWorldPos() {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
