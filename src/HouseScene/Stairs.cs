using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// Stairs that take the player to the stairs of the other direction on the next floor.
    /// </summary>
    public class Stairs : MonoBehaviour
    {
        public enum Direction { UP, DOWN };

        public Direction direction;
        // The step from these stairs' tile to the tile where the player arrives.
        public Vector2 exitOffset = Utils.SOUTH;

        public Vector3 GetExit()
        {
            Transform mapTransform = transform;
            while (mapTransform.GetComponent<Map>() == null)
            {
                mapTransform = mapTransform.parent;
            }
            int floor = mapTransform.GetComponent<Map>().floor + (direction == Direction.UP ? 1 : -1);
            Direction other = direction == Direction.UP ? Direction.DOWN : Direction.UP;

            // Other floors are hidden (inactive), so their stairs are looked up including inactive.
            foreach (Map map in House.Instance.GetComponentsInChildren<Map>(true))
            {
                foreach (Stairs stairs in map.GetComponentsInChildren<Stairs>(true))
                {
                    if (map.floor == floor && stairs.direction == other)
                    {
                        Vector2 center = (Vector2)stairs.transform.position + new Vector2(stairs.transform.localScale.x * BaseGame.HALF_TILE.x, BaseGame.HALF_TILE.y);
                        return Utils.WorldToTileCenter(center + stairs.exitOffset);
                    }
                }
            }

            Debug.LogError("No stairs " + other + " on floor " + floor);
            return transform.position;
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                Player.Instance.TeleportBetweenFloors(GetExit());
            }
        }
    }
}
