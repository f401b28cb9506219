using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Raises OnMenuSceneLoaded on every load of the "Menu" scene. Each subscription hooks
/// SceneManager.sceneLoaded again (once), so a subscriber added after the engine dropped its
/// listeners still hears the next load.
/// </summary>
public static class CompetitionActivator
{
    private const string MenuSceneName = "Menu";

    private static Action _onMenuSceneLoaded;

    public static event Action OnMenuSceneLoaded
    {
        add
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            _onMenuSceneLoaded += value;
        }
        remove { _onMenuSceneLoaded -= value; }
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == MenuSceneName && _onMenuSceneLoaded != null)
        {
            _onMenuSceneLoaded();
        }
    }
}
