using System.Collections.Generic;
using UnityEngine;

public class WallController : MonoBehaviour
{
    public static WallController Main;
    void Awake() {
        Main = this;
    }

    public List<GameObject> leftWallPrefabs = new List<GameObject>();
    public List<GameObject> rightWallPrefabs = new List<GameObject>();
    public List<SafeZone> leftSafeZonePrefabs = new List<SafeZone>();
    public List<SafeZone> rightSafeZonePrefabs = new List<SafeZone>();
    public List<GameObject> leftWalls = new List<GameObject>();
    public List<GameObject> rightWalls = new List<GameObject>();

    public List<SafeZone> safeZones = new List<SafeZone>();
    public int xPos = 544;
    public int yOffset = 384;
    public int sections = 11;
    public int numSafeZones = 2;
    // Start is called before the first frame update
    void Start()
    {
        init();
        setSafeZones();
        setSafeZoneContent();
    }

   //instantiate initial wall prefab, cache into left and right wall lists
   public void init() {
      for (int i = 0; i < sections; i++) {
         // Sections are stacked from y = yOffset/2. With 384 and 11 sections the centres run 192,
         // 576, ... 4032, at x = -544 and 544.
         leftWalls.Add(Instantiate(Ju.RandomListElement(leftWallPrefabs), new Vector2(-xPos, (yOffset/2)+(yOffset*i)), Quaternion.identity));
         rightWalls.Add(Instantiate(Ju.RandomListElement(rightWallPrefabs), new Vector2(xPos, (yOffset/2)+(yOffset*i)), Quaternion.identity));
      }
   }

   private void setSafeZones() {
       numSafeZones = Mathf.Min(numSafeZones, sections * 2);

       List<GameObject> wallSections = new List<GameObject>();

       wallSections.AddRange(leftWalls);
       wallSections.AddRange(rightWalls);

       for (int i = 0; i < numSafeZones; i++) {
           if (wallSections.Count == 0)
               break;
           GameObject wallSection = Ju.RandomListElement(wallSections);
           // These y limits to prevent safezones from being placed to low to be easily accessed
           // or too high to be easily accessed.
           // Hard coded at .2 and .8 of the total tower height to avoid the issue of being in the first or last walls
           if (wallSection.transform.position.y < (sections * .2f * yOffset) || wallSection.transform.position.y > (sections * .8f * yOffset)) {
               wallSections.Remove(wallSection);
               // The rejected section is removed before retrying, so the loop always ends.
               i--;
               continue;
           }
           bool skip = false;
           foreach (SafeZone safeZone in safeZones) {
               // The zone sits 64 inward, so a neighbouring row on the same side (about 389 away)
               // is rejected, while two rows up (about 771) is allowed. The other side is 1024
               // away. Destroy waits for the end of the frame, so an already replaced section is
               // still found here at distance 64 and dropped.
               if (Vector2.Distance(wallSection.transform.position, safeZone.transform.position) <= yOffset * 2) {
                   wallSections.Remove(wallSection);
                   skip = true;
               }
           }
           if (skip) {
               i--;
               continue;
           }
           bool side = wallSection.transform.position.x < 0;
           // Moves the zone 64 toward the tower centre.
           Vector3 position = new Vector2(side ? 64 : -64, 0);
           safeZones.Add(Instantiate(side ? Ju.RandomListElement(leftSafeZonePrefabs) : Ju.RandomListElement(rightSafeZonePrefabs), wallSection.transform.position + position, Quaternion.identity));
           if (side) {
               // Keeps leftWalls and rightWalls to standing sections only.
               leftWalls.Remove(wallSection);
           }
           else {
               rightWalls.Remove(wallSection);
           }
           Destroy(wallSection);
       }
   }

   private void setSafeZoneContent() {
       if (safeZones.Count == 0)
           return;
       // Exactly one zone gets the ability window. This runs before the zones' Start reads the
       // flag.
       Ju.RandomListElement(safeZones).abilitySpawn = true;
   }
}
