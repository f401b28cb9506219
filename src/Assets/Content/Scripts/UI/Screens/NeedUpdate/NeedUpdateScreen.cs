/*
 * Screen with no setup logic; its Initialize does nothing.
 */
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.NeedUpdate
{
    public class NeedUpdateScreen : MonoBehaviour, IScreen
    {
        public void Initialize()
        {
        }
    }
}
