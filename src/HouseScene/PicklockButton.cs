/*
 * Turns how long the player holds a button into an upward push on one cylinder, and shows the
 * charge as a growing power bar while the button is held. Each frame, the button is greyed out and
 * ignores presses while its cylinder is locked. A press stops the idle button animations of the
 * grandparent PicklockPuzzle and starts a sweep sound. Release applies the force and stops that
 * sound.
 */
using UnityEngine;

namespace HouseScene
{
    public class PicklockButton : MonoBehaviour
    {
        private float timer;
        private bool pressed;
        private bool enabled;
        private SpriteRenderer renderer;
        private AudioSource sweepSound;

        public Cylinder cylinder;
        public GameObject powerBar;

        private readonly float MAX_TIME = 1f;
        private readonly float MIN_FORCE = 100f;
        private readonly float MAX_FORCE = 1250f;
        private readonly int MAX_BAR_HEIGHT = 106;


        void Start()
        {
            renderer = GetComponent<SpriteRenderer>();
        }

        void Update()
        {
            if (pressed)
            {
                timer += Time.deltaTime;
                var t = timer / MAX_TIME;
                // Mathf.Lerp clamps t, so the bar reaches its full 106 after one second and stays
                // there.
                float height = Mathf.Lerp(0, MAX_BAR_HEIGHT, t);
                powerBar.transform.localScale = new Vector3(1, height, 1);
            }
            else
            {
                powerBar.transform.localScale = new Vector3(1, 0, 1);
            }

            // This is refreshed every frame, so a button becomes usable again as soon as a penalty
            // unlocks its cylinder.
            enabled = !cylinder.locked;
            renderer.color = enabled ? Color.white : Color.grey;
        }

        private void OnMouseDown()
        {
            if (enabled)
            {
                transform.parent.parent.GetComponent<PicklockPuzzle>().StopButtonsAnimation();
                Debug.Log("mouse down");
                pressed = true;
                timer = 0;

                sweepSound = SoundManager.Instance.PlayFx("sweep_up");
            }
        }

        private void OnMouseUp()
        {
            Debug.Log("mouse up");
            if (enabled)
            {
                var t = timer / MAX_TIME;
                // A hold of 0.5 s gives t = 0.5 and a force of 675. Holds of one second or longer
                // cap the force at 1250.
                cylinder.Push(Mathf.Lerp(MIN_FORCE, MAX_FORCE, t));
                SoundManager.Instance.PlayFx("metallic_tick");
            }
            // This runs even when the button is disabled, so a sweep started before the cylinder
            // locked is still stopped.
            SoundManager.Instance.Stop(sweepSound);
            powerBar.transform.localScale = new Vector3(1, 0, 1);
            pressed = false;
        }
    }
}
