/*
 * Keeps its game object alive across scene loads from Awake onward.
 */
using UnityEngine;

public class DoNotDestroy : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
