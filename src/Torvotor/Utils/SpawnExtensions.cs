using UnityEngine;

namespace Torvotor.Utils
{
    public static class SpawnExtensions
    {
        /// <summary>
        /// Makes a copy of the prefab under the parent, at the parent's position.
        /// </summary>
        public static T Spawn<T>(this T prefab, Transform parent) where T : Component
        {
            T spawned = Object.Instantiate(prefab);
            spawned.transform.parent = parent;
            spawned.transform.localPosition = Vector3.zero;
            return spawned;
        }
    }
}
