using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// An item the burglar can steal; its value class decides where it is placed.
    /// </summary>
    public class Pickable : MonoBehaviour
    {
        public enum Value { HIGH, VERY_HIGH, UNIQUE, FINAL_PRIZE }
    }
}
