using UnityEngine;
using UnityEngine.Tilemaps;

namespace SuperTiled2Unity
{
    // NOTE: Updated this enumeration to match the one used by the new Unity Tiletmaps system
    public static class MapRenderConverter
    {
        public static TilemapRenderer.SortOrder Tiled2Unity(MapRenderOrder order)
        {
            switch (order)
            {
                case MapRenderOrder.Right_Down:
                    // Maps Tiled's render order to Unity's tile sort order.
                    return TilemapRenderer.SortOrder.TopLeft;
                case MapRenderOrder.Right_Up:
                    return TilemapRenderer.SortOrder.BottomLeft;
                case MapRenderOrder.Left_Down:
                    return TilemapRenderer.SortOrder.TopRight;
                case MapRenderOrder.Left_Up:
                    return TilemapRenderer.SortOrder.BottomRight;
            }

            // Unlisted values fall back to TopLeft, the same result as Right_Down.
            return TilemapRenderer.SortOrder.TopLeft;
        }
    }
}
