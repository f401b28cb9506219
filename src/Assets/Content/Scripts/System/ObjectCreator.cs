using UnityEngine;

namespace Assets.Content.Scripts.System
{
    public static class ObjectCreator<T> where T : Component
    {
        /// <summary>
        /// Clones the prefab's object under the parent and returns the clone's component.
        /// </summary>
        public static T CreateObjectWithComponent(T prefab, Transform parent)
        {
            return Object.Instantiate(prefab, parent);
        }
    }
}
