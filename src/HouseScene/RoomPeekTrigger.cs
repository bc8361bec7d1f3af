/*
 * Passes the player's entering and leaving of this trigger on to the Entrance component on the
 * parent object.
 */
using UnityEngine;

namespace HouseScene
{
    public class RoomPeekTrigger : MonoBehaviour
    {
        private Entrance entrance;
        public void Awake()
        {
            // Needs an Entrance on the direct parent. It is looked up once in Awake.
            entrance = transform.parent.GetComponent<Entrance>();
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                entrance.OnExitPeekTrigger();
            }
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                entrance.OnEnterPeekTrigger();
            }
        }
    }
}
