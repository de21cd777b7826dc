/*
 * Extension methods that set or clear chosen hideFlags bits on a Unity object and leave the other
 * bits as they are.
 */
using UnityEngine;

namespace PrefabEvolution
{
    internal static class PEHideFlagsUtility
    {
        /// <summary>
        /// True adds the flags with a bitwise OR, and false clears them with AND NOT.
        /// </summary>
        internal static void HideFlagsSet(this Object obj, HideFlags flags, bool value)
        {
            if (value)
                AddHideFlags(obj, flags);
            else
                RemoveHideFlags(obj, flags);
        }

        internal static void AddHideFlags(this Object obj, HideFlags flags)
        {
            obj.hideFlags = obj.hideFlags | flags;
        }

        internal static void RemoveHideFlags(this Object obj, HideFlags flags)
        {
            obj.hideFlags = obj.hideFlags & ~flags;
        }
    }
}
