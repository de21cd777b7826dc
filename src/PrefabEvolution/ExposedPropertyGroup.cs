/*
 * Keeps each group's expanded state in a static dictionary keyed by Id, so every group with the
 * same Id shares that state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrefabEvolution
{
    [System.Serializable]
    public class ExposedPropertyGroup : BaseExposedData
    {
        public static Dictionary<int, bool> expandedDict = new Dictionary<int, bool>();

        private bool expandedLoaded;
        private bool expanded = true;

        public bool Expanded
        {
            get
            {
                // This loads only once. If the Id is missing from the dictionary, TryGetValue sets
                // expanded to false, which replaces the default of true.
                if (!expandedLoaded)
                {
                    expandedDict.TryGetValue(Id, out expanded);
                    expandedLoaded = true;
                }
                return expanded;
            }
            set
            {
                if (value == expanded) return;
                if (!expandedDict.ContainsKey(Id)) expandedDict.Add(Id, true);
                expandedDict[Id] = value;
                expanded = value;
            }
        }
    }
}
