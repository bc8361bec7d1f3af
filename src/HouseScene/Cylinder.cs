/*
 * Builds one lock pin from tip, bottom and top sprites with a randomly placed center marker
 * between them, and locks it in place once that marker rests inside the puzzle's lock zone. The
 * pin can only lock after it has touched the bottom of the lock, and it must rest slowly enough.
 * Hitting the top of the lock makes the PicklockPuzzle grandparent unlock every pin.
 * PicklockButton drives it through Push, and PicklockPuzzle reads locked and calls Unlock.
 */
using UnityEngine;

namespace HouseScene
{
    public class Cylinder : MonoBehaviour
    {
        public bool locked;
        private bool lockable;
        public float centerPosition;
        public GameObject center;

        /// <summary>
        /// Total pixel height shared between the bottom and top segments; centerPosition sets how
        /// much of it goes to the bottom.
        /// </summary>
        private readonly int CYLINDER_HEIGHT_PX = 51;
        private BoxCollider2D lockZone;
        public GameObject top;
        public GameObject bottom;
        public GameObject tip;
        private Rigidbody2D rigidBody;
        private PicklockPuzzle puzzle;

        // Start is called before the first frame update
        void Start()
        {
            rigidBody = GetComponent<Rigidbody2D>();
            lockZone = transform.parent.parent.GetComponent<PicklockPuzzle>().lockZone.GetComponent<BoxCollider2D>();
            // Example: 0.4 gives a bottom of RoundToInt(20.4) = 20 px and a top of 30.6 px.
            centerPosition = UnityEngine.Random.Range(0.1f, 0.85f);

            tip.transform.localPosition = new Vector3(0, 0, 0);

            bottom.transform.localScale = new Vector3(1, Mathf.RoundToInt(centerPosition * CYLINDER_HEIGHT_PX));
            bottom.transform.localPosition = new Vector3(0, tip.GetComponent<SpriteRenderer>().bounds.size.y, 0);

            top.transform.localScale = new Vector3(1, (1 - centerPosition) * CYLINDER_HEIGHT_PX);
            // The top sits one pixel above the bottom segment, which leaves a one-pixel gap.
            top.transform.localPosition = new Vector3(0, tip.GetComponent<SpriteRenderer>().bounds.size.y + bottom.GetComponent<SpriteRenderer>().bounds.size.y + Constants.UNITS_PER_PIXEL, 0);

            // Half a pixel into the gap, so the center marker lies between the bottom and top
            // segments.
            float centerY = tip.GetComponent<SpriteRenderer>().bounds.size.y + bottom.GetComponent<SpriteRenderer>().bounds.size.y + Constants.UNITS_PER_PIXEL / 2;
            center.transform.localPosition = new Vector3(0, centerY, 0);

            puzzle = transform.parent.parent.GetComponent<PicklockPuzzle>();
        }

        // Update is called once per frame
        void Update()
        {
            // lockable becomes true only after contact with the lock bottom, so a pin that is
            // rising for the first time passes through the zone without locking.
            if (lockable && !locked)
            {
                if (center.transform.position.y < lockZone.bounds.max.y && center.transform.position.y > lockZone.bounds.min.y)
                {
                    // The marker must be strictly inside the zone's vertical bounds and moving no
                    // faster than the threshold.
                    if (rigidBody.velocity.magnitude <= GameRules.CYLINDER_SPEED_THRESHOLD)
                    {
                        Lock();
                    }
                }
            }
        }

        public void Lock()
        {
            locked = true;
            rigidBody.velocity = Vector2.zero;
            rigidBody.simulated = false;
            // Shifts the pin so that its center marker's local offset lands on the lock zone's y.
            // Physics is already off, so the snapped position holds.
            transform.position = new Vector3(transform.position.x, lockZone.transform.position.y - center.transform.localPosition.y, transform.position.z);
            SoundManager.Instance.PlayFxRandomPitched("metallic_click");
        }

        public void Unlock()
        {
            locked = false;
            // Clearing lockable means the pin has to touch the lock bottom again before it can
            // relock.
            lockable = false;
            rigidBody.simulated = true;
        }

        public void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag("LockTop"))
            {
                puzzle.Penalty();
                SoundManager.Instance.PlayFx("error");
                Utils.Vibrate(50);
                Debug.Log("collision enter 2d");
            }
            else if (collision.collider.CompareTag("LockBottom"))
            {
                lockable = true;
            }
        }

        public void Push(float force)
        {
            Debug.Log("Push " + force);
            // This uses the default force mode, so the push is applied in the physics step that
            // follows this call.
            GetComponent<Rigidbody2D>().AddForce(Vector3.up * force);
        }
    }
}
