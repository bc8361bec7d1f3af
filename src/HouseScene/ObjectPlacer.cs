using UnityEngine;

namespace HouseScene
{
    public class ObjectPlacer : MonoBehaviour
    {
        Object[] prefabs;

        // Use this for initialization
        void Start()
        {
            // Only the first prefab found under the folder is placed; an empty folder makes the
            // index fail.
            prefabs = Resources.LoadAll("Prefabs/Objects", typeof(GameObject));
            Instantiate(prefabs[0], this.transform);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
