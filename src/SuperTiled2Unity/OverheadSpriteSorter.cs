/*
 * In every LateUpdate sets the child sprite's sortingOrder to −y × pixelsPerUnit, truncated; at y
 * 1.5 with 100 ppu the order is −150.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public class OverheadSpriteSorter : MonoBehaviour
    {
        private SpriteRenderer m_SpriteRenderer;

        void Awake()
        {
            m_SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        void LateUpdate()
        {
            float zorder = -transform.position.y;
            zorder *= m_SpriteRenderer.sprite.pixelsPerUnit;
            m_SpriteRenderer.sortingOrder = (int)zorder;
        }
    }
}
