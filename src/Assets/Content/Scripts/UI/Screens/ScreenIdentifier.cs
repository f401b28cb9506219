/*
 * Serializable pairing of a ScreenType with that screen's root GameObject, both set through Unity
 * serialization and exposed only through read-only properties.
 */
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens
{
    [global::System.Serializable]
    public class ScreenIdentifier {
        [SerializeField]
        private ScreenType _screenType;
        [SerializeField]
        private GameObject _screenRootGameObject;

        public ScreenType ScreenType {
            get { return _screenType; }
        }

        public GameObject ScreenRootGameObject {
            get { return _screenRootGameObject; }
        }
    }
}
