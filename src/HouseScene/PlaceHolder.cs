/*
 * Marks a spot where an item can be placed, described by type, orientation, ambient and depth. Its
 * isAvailable flag tells Map.GetRandomPlaceHolder whether the spot is free. Its trigger collider
 * forwards player enter and exit events to the Interactive components on it and its children, and
 * CheckPlayerInRange replays the same calls from the current contact state. Empty destroys held
 * Pickable items and frees the slot.
 */
using UnityEngine;

namespace HouseScene
{
    public class PlaceHolder : MonoBehaviour
    {
        public enum Type { [StringValue("NONE")] NONE, [StringValue("FLOOR")] FLOOR, [StringValue("MEDIUM")] MEDIUM, [StringValue("HIGH")] HIGH, [StringValue("WALL")] WALL, [StringValue("DOOR")] DOOR }
        public enum Orientation { [StringValue("NONE")] NONE, [StringValue("NORTH")] NORTH, [StringValue("SOUTH")] SOUTH, [StringValue("WEST")] WEST, [StringValue("EAST")] EAST }

        /// <summary>
        /// To load and height when this object isn't loaded
        /// </summary>
        public int tileHeightPixels;

        public Type type;
        public Orientation orientation;
        public Room.Ambient ambient;
        /// <summary>
        /// Map.GetRandomPlaceHolder returns only placeholders with this flag true; Empty sets it
        /// back.
        /// </summary>
        public bool isAvailable = true;
        public bool isContainer;
        public bool isSafeBox;
        public int depth;

        public Room room = null;
        public string predefinedContent = null;

        void Start()
        {

        }

        void Update()
        {

        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            // Only colliders with the player tag count. GetComponentsInChildren also finds
            // Interactive components on this object itself.
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                foreach (Interactive o in this.GetComponentsInChildren<Interactive>())
                {
                    o.OnPlayerEntersInteractiveArea();
                }
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                foreach (Interactive o in this.GetComponentsInChildren<Interactive>())
                {
                    o.OnPlayerExitsInteractiveArea();
                }
            }
        }

        /// <summary>
        /// Calls enter or exit on every Interactive child according to the last physics contact
        /// state, so exit is sent even when the player was never inside.
        /// </summary>
        public void CheckPlayerInRange()
        {
            Collider2D playerCollider2D = Player.Instance.GetComponent<Collider2D>();
            if (this.GetComponent<Collider2D>().IsTouching(playerCollider2D))
            {
                foreach (Interactive o in this.GetComponentsInChildren<Interactive>())
                {
                    o.OnPlayerEntersInteractiveArea();
                }
            }
            else
            {
                foreach (Interactive o in this.GetComponentsInChildren<Interactive>())
                {
                    o.OnPlayerExitsInteractiveArea();
                }
            }
        }

        /// <summary>
        /// Includes inactive items. isAvailable is set only when at least one item is found, and
        /// Destroy removes the objects at the end of the frame.
        /// </summary>
        public void Empty()
        {
            //If there is another item remove it
            foreach (Pickable item in this.GetComponentsInChildren<Pickable>(true))
            {
                Debug.Log("Destroying item in placeholder");
                Destroy(item.gameObject);
                this.isAvailable = true;
            }

        }
    }
}
