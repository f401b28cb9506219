using UnityEngine;

namespace Assets.Content.Scripts.System
{
    /// <summary>
    /// Lazy singleton base. Instance is the object already in the scene, or a new one made on
    /// first use and kept across scene loads. Subclasses keep their own Awake.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
    }
}
