using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A step marker drawn pointing up-left, turned to the quadrant of the direction of travel.
    /// </summary>
    public class OrientedSprite : MonoBehaviour
    {
        public void SetOrientation(Vector2 direction)
        {
            // Mirroring turns up-left into up-right; a half turn then gives the two downward ones.
            GetComponent<SpriteRenderer>().flipX = direction.x * direction.y > 0;
            transform.rotation = Quaternion.Euler(0, 0, direction.y < 0 ? 180 : 0);
        }
    }
}
