using UnityEngine;
using UnityEngine.Tilemaps;

namespace HouseScene
{
    /// <summary>
    /// Snaps the target to the center of the tile under this object every frame.
    /// </summary>
    public class TestTile : MonoBehaviour
    {
        public GameObject target;

        // Start is called before the first frame update
        void Start()
        {
            target.transform.position = Vector3.zero;
        }

        // Update is called once per frame
        void Update()
        {
            target.transform.position = Utils.WorldToTileCenter(transform.position);
        }
    }
}
