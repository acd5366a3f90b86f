using UnityEngine;

/// <summary>
/// Counts completed loops. falling is cleared whenever a loop starts or the count resets.
/// </summary>
public class LoopController : MonoBehaviour
{
    public static LoopController Main;

    public bool falling;
    public int loopCount;

    void Awake()
    {
        LoopController.Main = this;
    }
    //Set Up for a new loop
    public void newLoop(){
        falling = false;
        // LoadGame replays saved progress by calling this once per stored loop.
        loopCount = loopCount+1;
    }
    //Clear all loops
    public void reset(){
        falling = false;
        loopCount = 0;
    }
}
