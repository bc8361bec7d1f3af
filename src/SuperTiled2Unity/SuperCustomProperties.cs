/*
 * Keeps a component's custom property list; lookups go to the list extension, so a null list gives
 * false and names ignore case.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SuperTiled2Unity
{
    public class SuperCustomProperties : MonoBehaviour
    {
        public List<CustomProperty> m_Properties;

        public bool TryGetCustomProperty(string name, out CustomProperty property)
        {
            return CustomPropertyExtensions.TryGetProperty(m_Properties, name, out property);
        }
    }
}
