using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// Base of the scene controllers: the isometric tile sizes, the z layers and the prize hook.
    /// </summary>
    public class BaseGame : MonoBehaviour
    {
        // A tile is a diamond twice as wide as it is high.
        public const float TILE_WIDTH = 1f;
        public const float TILE_HEIGHT = 0.5f;
        public const float TILE_RATIO = TILE_WIDTH / TILE_HEIGHT;
        public static readonly Vector2 HALF_TILE = new Vector2(TILE_WIDTH / 2, TILE_HEIGHT / 2);
        public static readonly Vector2 TILE_CENTER_OFFSET = HALF_TILE;

        // Lower z is drawn in front.
        public const float Z_DEPTH_TOP = -1f;
        public const float Z_DEPTH_HIGH = -0.5f;

        public static BaseGame Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = this;
        }

        public virtual void PrizeFound(int value)
        {
            Debug.Log("Prize found, value " + value);
        }
    }
}
