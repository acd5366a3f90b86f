/*
 * Holds this build's version as major, minor and revision numbers, which the scene object exposes
 * through a singleton.
 */
using UnityEngine;

[System.Serializable]
public class VersionData{
    public int major;
    public int minor;
    public int revision;

    public override string ToString(){
        // Joins the parts with dots; 1, 2 and 3 give "1.2.3".
        return major.ToString()+"."+minor.ToString()+"."+revision;
    }
}
public class Version : MonoBehaviour{
    public static Version Main;

    //Version of this build
    public VersionData version;

    void Awake(){
        Version.Main = this;
    }
}
