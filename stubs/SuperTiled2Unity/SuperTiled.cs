// Stand-in for the three types of the SuperTiled2Unity library that the game uses and lacks.
using UnityEngine;

namespace SuperTiled2Unity
{
    public class SuperLayer : MonoBehaviour
    {
    }

    public class SuperMap : MonoBehaviour
    {
        public int m_Width;
        public int m_Height;
        public int m_TileWidth;
        public int m_TileHeight;
    }

    public enum MapRenderOrder
    {
        Right_Down,
        Right_Up,
        Left_Down,
        Left_Up,
    }
}
