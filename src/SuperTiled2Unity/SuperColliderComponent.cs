using UnityEngine;

// The purpose of this component is to define a component that provides a skinned collider.
// If the consuming object has a SpriteRenderer, we should be able to just build a collider
// to match its bounds.
namespace SuperTiled2Unity
{
    /// <summary>
    /// Has no members; only its presence on an object carries meaning.
    /// </summary>
    public class SuperColliderComponent : MonoBehaviour
    {
    }
}
