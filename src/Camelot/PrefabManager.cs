using System.Collections.Generic;
using UnityEngine;

namespace Camelot
{
    /// <summary>
    /// The prefabs by name, as the start registers them.
    /// </summary>
    public static class PrefabManager
    {
        private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// The prefab registered under the name, or null.
        /// </summary>
        public static GameObject Get(string name)
        {
            GameObject prefab;
            return prefabs.TryGetValue(name, out prefab) ? prefab : null;
        }

        internal static void Register(string name, GameObject prefab)
        {
            prefabs[name] = prefab;
        }
    }
}
