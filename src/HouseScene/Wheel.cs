/*
 * Turns mouse drags into rotation of the safe dial and reports the digit under the dial to the
 * parent SafeBoxPuzzle whenever it changes. Turning commits to a direction only after a small
 * amount of movement builds up. Reversing by enough then confirms the current code and starts
 * turning the other way, so each code is dialled by alternating directions. Reset returns the dial
 * to zero and clears its direction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HouseScene
{
    public class Wheel : MonoBehaviour
    {
        private readonly float WHEEL_ROTATION_RATE = 20;
        private readonly float ACUMULATIVE_ROTATION_THRESHOLD = 0.1f;

        /// <summary>
        /// Current turning direction: 0 before any direction is chosen, otherwise +1 or -1.
        /// </summary>
        private float spin;
        /// <summary>
        /// Drag movement collected against the current direction, or before one is chosen. It must
        /// exceed 0.1 world units to commit a direction or to count as a reversal.
        /// </summary>
        private float accumulativeRotation;
        private int newValue;
        private int currentValue;

        private SafeBoxPuzzle parent;

        void Start()
        {
            parent = transform.parent.GetComponent<SafeBoxPuzzle>();
        }

        void Update()
        {
            float angle = transform.rotation.eulerAngles.z % 360 / 360;
            // Example: z = 100° gives 0.278 × 10 = 2.78, which rounds to 3. z = 350° rounds to 10,
            // and the modulo wraps that to 0.
            newValue = Mathf.RoundToInt(SafeBoxPuzzle.UNITS_PER_WHEEL * angle) % SafeBoxPuzzle.UNITS_PER_WHEEL;
            // Notifies the puzzle only on a change, so a dial held still sends no repeated values.
            if (newValue != currentValue)
            {
                currentValue = newValue;
                parent.SetCodeValue(currentValue);
            }
        }

        private Vector2 mousePreviousLocation;

        private void OnMouseDown()
        {
            mousePreviousLocation = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        private void OnMouseDrag()
        {
            Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 diff = v - mousePreviousLocation;

            float rotation = 0;

            if (diff.y != 0)
            {
                // Only the tangential part of the motion counts. Upward motion on the right side
                // and leftward motion along the top are positive, which is counterclockwise in
                // Unity's z rotation.
                if (v.x > transform.position.x)
                {
                    rotation += diff.y;
                }
                else
                {
                    rotation -= diff.y;
                }
            }

            if (diff.x != 0)
            {
                if (v.y > transform.position.y)
                {
                    rotation -= diff.x;
                }
                else
                {
                    rotation += diff.x;
                }
            }

            if (rotation != 0)
            {
                if (spin == 0)
                {
                    // The first drags only build up movement. The frame that commits a direction
                    // does not rotate the dial yet.
                    if (Mathf.Abs(accumulativeRotation) > ACUMULATIVE_ROTATION_THRESHOLD)
                    {
                        spin = Mathf.Sign(rotation);
                    }
                    else
                    {
                        accumulativeRotation += rotation;
                    }
                }
                else if (spin == Mathf.Sign(rotation))
                {
                    transform.Rotate(0, 0, rotation * WHEEL_ROTATION_RATE);
                    // Moving in the committed direction clears any partial reversal, so only
                    // continuous backward motion can confirm a code.
                    accumulativeRotation = 0;
                }
                else if (spin != Mathf.Sign(rotation))
                {
                    accumulativeRotation += rotation;

                    if (Mathf.Abs(accumulativeRotation) >= ACUMULATIVE_ROTATION_THRESHOLD)
                    {
                        // Example: with spin +1, backward moves of -0.04, -0.04 and -0.03 add up
                        // to -0.11. That confirms the code, turns the dial -0.6° and sets spin to
                        // -1.
                        parent.LockCodeValue();

                        transform.Rotate(0, 0, rotation * WHEEL_ROTATION_RATE);

                        spin = Mathf.Sign(accumulativeRotation);
                    }
                }
            }

            // Stored as a Vector2, so the world-point z is dropped.
            mousePreviousLocation = v;
        }

        private void OnMouseUp()
        {
            // The last code is never followed by a reversal, so release confirms it instead.
            if (parent.IsLastCode())
            {
                parent.LockCodeValue();
            }
        }

        public void Reset()
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            spin = 0;
            currentValue = 0;
        }
    }
}
