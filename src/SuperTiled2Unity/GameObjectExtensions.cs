/*
 * Looks things up around a GameObject: a MonoBehaviour on its parent chain, skipping the object
 * itself, and a custom property read through its SuperCustomProperties component. Both return null
 * or false, not an exception, when the object, the parent or the component is missing.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public static class GameObjectExtensions
    {
        public static T GetComponentInAncestor<T>(this MonoBehaviour mono) where T : MonoBehaviour
        {
            return GetComponentInAncestor<T>(mono.gameObject);
        }

        public static T GetComponentInAncestor<T>(this GameObject go) where T : MonoBehaviour
        {
            if (go == null)
                return null;

            Transform parent = go.transform.parent;

            if (parent == null)
                return null;

            // GetComponentInParent also checks the parent itself, so the search starts one level
            // above the original object.
            return parent.GetComponentInParent<T>();
        }

        public static bool TryGetCustomPropertySafe(this GameObject go, string name, out CustomProperty property)
        {
            property = null;

            if (go == null)
                return false;

            SuperCustomProperties props = go.GetComponent<SuperCustomProperties>();
            if (props == null)
                return false;

            return props.TryGetCustomProperty(name, out property);
        }
    }
}
