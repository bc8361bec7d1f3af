/*
 * Runs the lock-picking minigame. It collects the Cylinder children, watches until every one
 * reports locked, and then opens the assigned door after a delay and closes itself. Cylinders call
 * Penalty when they strike the lock top, which drops all of them back to unlocked. Buttons call
 * StopButtonsAnimation on the first press. Exit switches the HUD and game state back to the heist
 * and destroys the puzzle object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HouseScene
{
    public class PicklockPuzzle : MonoBehaviour
    {
        public Door door;
        public Cylinder[] cylinders;
        public GameObject lockZone;

        private bool solved;

        // Start is called before the first frame update
        void Start()
        {
            // Replaces any cylinders assigned in the inspector with those found under this object.
            cylinders = GetComponentsInChildren<Cylinder>();
            if (!door)
            {
                Debug.LogError("No door asigned to the puzzle");
            }
            SoundManager.Instance.PreLoad("error");
            SoundManager.Instance.PreLoad("sweep_up");
            SoundManager.Instance.PreLoad("metallic_tick");
        }

        // Update is called once per frame
        void Update()
        {
            if (!solved)
            {
                // Assumes the puzzle is solved and clears the flag if any cylinder is unlocked.
                // With no cylinders, it is solved on the first frame.
                solved = true;
                foreach (Cylinder cylinder in cylinders)
                {
                    if (!cylinder.locked)
                    {
                        solved = false;
                    }
                }

                if (solved)
                {
                    // solved stays true from here on, so the delayed open coroutine is started
                    // only once.
                    StartCoroutine(OpenAfterDelay(1));
                }
            }
        }

        void OnEnable()
        {
            GetComponent<PositionAtCameraCenter>().Center();

            // In the tutorial the help shows on every enable. Elsewhere it shows only until the
            // persisted flag is set.
            if (Persistence.GameData.neighborhood == Persistence.Neighborhood.TUTORIAL || !Persistence.GameData.lockpickingTipShown)
            {
                Persistence.GameData.lockpickingTipShown = true;
                Hud.Instance.ShowDialog(Local.Instance.Value("pick_lock_help"));
            }
        }

        public void Penalty()
        {
            foreach (Cylinder cylinder in cylinders)
            {
                cylinder.Unlock();
            }
        }

        public void Exit()
        {
            Debug.Log("Exit puzzle");
            Hud.Instance.SwitchToHouseHud();
            Persistence.GameData.gameState = Persistence.State.HEIST;
            // Deactivating first stops Update and further input straight away, because Destroy
            // takes effect only at the end of the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        IEnumerator OpenAfterDelay(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            door.Open();
            Exit();
        }

        public void StopButtonsAnimation()
        {
            foreach (PicklockButton button in GetComponentsInChildren<PicklockButton>())
            {
                Animator animator = button.GetComponent<Animator>();
                if (animator == null)
                {
                    // Stops at the first button that has no Animator, so buttons after it in child
                    // order keep their animators.
                    return;
                }

                Destroy(animator);
                button.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
