using UnityEngine;

namespace Assets.Content.Scripts.System.ServerProvider.FileManager
{
    /// <summary>
    /// Local file holder of the server provider. The provider keeps nothing on disk besides
    /// PlayerPrefs, so it only has to outlive scene loads.
    /// </summary>
    public class FileManager : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
