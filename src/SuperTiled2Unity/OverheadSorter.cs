/*
 * Sets a child SpriteRenderer's sortingOrder from world y, so lower objects draw in front: order =
 * −(pixelsPerUnit × y) + offset. With 100 ppu, y 2.5 and offset 3 the order is −247. SetOffset
 * raises a flag that subclasses read.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public class OverheadSorter : MonoBehaviour
    {
        public int offset = 0;
        protected bool offsetChanged = false;
        
        private SpriteRenderer m_Renderer;

        private void Awake()
        {
            this.m_Renderer = GetComponentInChildren<SpriteRenderer>();
        }

        protected void SortOnYPosition()
        {
            this.m_Renderer.sortingOrder = -(int)(this.m_Renderer.sprite.pixelsPerUnit * transform.position.y) + offset;
        }

        public void SetOffset(int offset)
        {
            this.offset = offset;
            this.offsetChanged = true;
        }
    }
}
