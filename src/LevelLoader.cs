/*
 * Switches Unity scenes by fixed name through one persistent object, choosing between the real and
 * test game scene by an application flag.
 */
using System;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    #region Variables

    public static event Action OnGameStartLoading;
    public static event Action OnMenuStartLoading;

    /// <summary>
    /// Stays null until Initialize runs, so callers must not use it earlier.
    /// </summary>
    public static LevelLoader Instance;

    private const string GAME_SCENE_NAME = "PhotonGameScene";
    private const string TEST_GAME_SCENE_NAME = "test_PhotonGameScene";
    private const string MENU_SCENE_NAME = "Menu";
    private const string LOAD_SCENE_NAME = "Loading";
    private const string TUTORIAL_SCENE_NAME = "TutorialScene";

    #endregion

    #region LevelLoad

    public void Initialize()
    {
        Instance = this;

        // Keeps this loader alive across the scene changes it triggers.
        DontDestroyOnLoad(this.gameObject);
        LoadMenu();
    }

    public void Load(string levelName)
    {          
        // Starts an asynchronous load and returns at once, without waiting for the scene to finish
        // loading.
        SceneManager.LoadSceneAsync(levelName);
    }

    public void Restart()
    {            
        // Reloads whichever scene is active now, looked up by its name.
        Load(SceneManager.GetActiveScene().name);
    }

    public void LoadGame()
    {
        if(ApplicationController.Instance.TestGameScene)
            Load(TEST_GAME_SCENE_NAME);
        else
            Load(GAME_SCENE_NAME);
    }

    public void LoadTutorial()
    {
        Load(TUTORIAL_SCENE_NAME);
    }

    public void LoadPvPGame()
    {
        // Goes through Photon instead of SceneManager, so the level change runs via the network
        // layer.
        if(ApplicationController.Instance.TestGameScene)
            PhotonNetwork.LoadLevel(TEST_GAME_SCENE_NAME);
        else
            PhotonNetwork.LoadLevel(GAME_SCENE_NAME);
    }

    public void LoadMenu()
    {
        Load(MENU_SCENE_NAME);
    }

    #endregion
}
