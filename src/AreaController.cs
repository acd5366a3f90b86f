/*
 * Moves the player between scenes that stand for areas. loadInBetweenArea disables the player,
 * plays the "Out" transition and loads the "Between" scene. loadNextArea then loads the next area,
 * or the previous one while LoopController reports falling, and looks up the new currentArea by
 * name in the areas list. On every scene load the player and camera are placed at a default spot,
 * or at the scene's AreaDefaults start position when one exists. transitionIn re-enables the
 * player and pays an Investment bonus.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaController : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; other components reach the area state through it, and the last
    /// instance to wake replaces any earlier one.
    /// </summary>
    public static AreaController Main;
    public Animator transitionAnim;
    public List<Area> areas = new List<Area>();
    public Area currentArea;

    private void Awake()
    {
        Main = this;
    }

    public IEnumerator loadInBetweenArea()
    {
        PlayerController.Main.disabled = true;
        transitionAnim.gameObject.SetActive(true);
        transitionAnim.SetTrigger("Out");
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadScene("Between");
    }
    public void loadNextArea()
    {
        if (LoopController.Main.falling)
        {
            // The scene is loaded by name before currentArea is replaced; List.Find gives null
            // when no Area carries that name.
            SceneManager.LoadScene(currentArea.prevAreaName);
            currentArea = areas.Find(a => a.areaName == currentArea.prevAreaName);
        }
        else
        {
            SceneManager.LoadScene(currentArea.nextAreaName);
            currentArea = areas.Find(a => a.areaName == currentArea.nextAreaName);
        }
        StartCoroutine(transitionIn());
    }
    IEnumerator transitionIn()
    {
        // Runs only after loadInBetweenArea has disabled the player; if loadNextArea is called
        // while the player is enabled, the fade-in and the bonus are skipped.
        if (!PlayerController.Main.disabled)
        {
            yield break;
        }
        yield return new WaitForSeconds(.5f);
        transitionAnim.SetTrigger("In");
        PlayerController.Main.disabled = false;
        yield return new WaitForSeconds(1);
        transitionAnim.gameObject.SetActive(false);
        // Investment pays twice its quantity in silver on each arrival, so a quantity of 3 gives 6
        // silver.
        int value = PlayerKnowledge.Main.getQuantity(Knowledge.Name.Investment);
        if (value > 0)
        {
            PlayerSilver.Main.addSilver(value * 2);
        }
    }
    public void goHome()
    {
        currentArea = areas.Find(a => a.areaName == "Home");
        SceneManager.LoadScene("Home");
    }


    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Scene Loaded: " + scene.name);
        // Falling runs start high at (0, 4096), other runs at (-128, 16); velocity is cleared so
        // no momentum carries into the new scene.
        PlayerController.Main.transform.position = CameraController.Main.transform.position = LoopController.Main.falling ? new Vector2(0, 4096) : new Vector2(-128, 16);
        Crumb.Main.rB.velocity = Vector2.zero;

        if (AreaDefaults.Main)
        {
            PlayerController.Main.transform.position = CameraController.Main.transform.position = AreaDefaults.Main.playerStartPos;
            CameraController.Main.mainCamera.backgroundColor = AreaDefaults.Main.cameraBackgroundColor;
        }
    }

    [System.Serializable]
    public class Area
    {
        public string areaName;
        public string nextAreaName;
        public string prevAreaName;
        public float difficulty;
    }
}
