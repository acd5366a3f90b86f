/*
 * Singleton that holds a total silver count as a plain integer.
 */
using UnityEngine;

public class TotalSilver : MonoBehaviour
{
    public static TotalSilver Main;
    public int total;

    void Awake(){
        TotalSilver.Main = this;
    }
}
