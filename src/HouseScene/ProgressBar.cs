/*
 * Shows a fill that grows from empty to full over a set number of seconds and flags when it is
 * done. Initialize resets and shows the bar, Update advances it each frame, and Stop or Start
 * hides and resets it. Nothing is called back: completed is a public field for the owner to read,
 * and the fill child's x scale carries the progress.
 */
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// The bar over the player that fills while a timed action runs.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        // The child sprite whose x scale, from 0 to 1, shows the fill.
        public SpriteRenderer fill;
        public bool completed;

        private float duration;
        private float elapsed;
        private bool running;

        //-------------------------------------------------------------------------
        void Start()
        {
            // Hidden until an action starts it; in Start, once the fill is wired.
            Stop();
        }

        //-------------------------------------------------------------------------
        public void Initialize(float seconds)
        {
            duration = seconds;
            elapsed = 0;
            completed = false;
            running = true;
            SetFill(0);
            Show(true);
        }

        //-------------------------------------------------------------------------
        void Update()
        {
            // Once completed is set, the bar stays full until Stop or Initialize resets it.
            if (running && !completed)
            {
                elapsed += Time.deltaTime;
                // With 2 seconds and 1.5 elapsed, the fill is 0.75. The clamp stops the last
                // frame's overshoot from stretching the fill past 1.
                SetFill(Mathf.Clamp01(elapsed / duration));
                completed = elapsed >= duration;
            }
        }

        //-------------------------------------------------------------------------
        public void Stop()
        {
            running = false;
            completed = false;
            elapsed = 0;
            SetFill(0);
            Show(false);
        }

        //-------------------------------------------------------------------------
        void SetFill(float amount)
        {
            Vector3 scale = fill.transform.localScale;
            fill.transform.localScale = new Vector3(amount, scale.y, scale.z);
        }

        //-------------------------------------------------------------------------
        void Show(bool show)
        {
            foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
            {
                sr.enabled = show;
            }
        }
    }
}
