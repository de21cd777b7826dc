/*
 * Helpers that, as written, return null from Create and false from IsBuildingPlayer for every type
 * and state.
 */
using UnityEngine;

namespace PrefabEvolution
{
    public static class Utils
    {
        public static T Create<T>() where T : class, new()
        {
            return null;
        }

        public static bool IsBuildingPlayer
        {
            get
            {
                return false;
            }
        }
    }
}
