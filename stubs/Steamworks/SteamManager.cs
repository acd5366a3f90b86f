// Stand-in for Steamworks.NET's SteamManager: starts the stand-in Steam account when its object wakes and runs the pending callbacks each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    bool initialized;

    public static bool Initialized => instance != null && instance.initialized;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = true;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Update()
    {
        if (initialized)
            SteamAPI.RunCallbacks();
    }
}
