using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// Leaving this area makes the house work out again which room the player is in.
    /// </summary>
    public class RoomTresspassTrigger : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                House.Instance.UpdateCurrentRoom();
            }
        }
    }
}
