/*
 * Tooltip panel. set moves it over a world position, fills the title and description and marks it
 * shown. Each frame the animator's Show flag follows that state until turnOff clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionController : MonoBehaviour
{
    public static DescriptionController Main;
    public Animator animator;
    public Text title;
    public Text description;
    public bool show;

    void Awake(){
        DescriptionController.Main = this;
    }
    void Update(){
        animator.SetBool("Show", show);
    }
    public void set(Vector2 newPos, string title, string description){
        this.transform.position = Camera.main.WorldToScreenPoint(newPos);
        Vector2 pos = Camera.main.ScreenToViewportPoint(this.transform.position);
        // Keeps the panel between 20% and 80% of the viewport width so it stays near the middle;
        // the vertical position is left unchanged.
        this.transform.position = Camera.main.ViewportToScreenPoint(new Vector2(Mathf.Clamp(pos.x, 0.2f, 0.8f), pos.y));
        this.title.text = title;
        this.description.text = description;
        show = true;
    }
    public void turnOff(){
        show = false;
    }
}
