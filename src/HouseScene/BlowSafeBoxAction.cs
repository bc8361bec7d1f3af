/*
 * Runs a timed blow-torch attempt on a safe box. Initialize places the object at the player on the
 * top depth layer, links it to the box, starts the player's progress bar for the box level's time,
 * plays the interaction animation and a looping torch sound, and starts charging noise. Each frame
 * Update waits for the bar to finish, then opens the box and tears everything down. A mouse
 * release on it during a heist cancels through Stop without opening the box, and destroying the
 * object ends the noise coroutine on either path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace HouseScene
{
    public class BlowSafeBoxAction : MonoBehaviour, IAction
    {
        public SafeBox box;
        Coroutine noiseCoroutine;
        AudioSource blowSound;

        //-------------------------------------------------------------------------
        public void Initialize (SafeBox box)
        {
            transform.position = new Vector3 (
                Player.Instance.transform.position.x,
                Player.Instance.transform.position.y,
                BaseGame.Z_DEPTH_TOP
            );

            this.box = box;
            // Gives the box a reference to the running action.
            box.action = this;

            // box.level indexes the time table directly, so it must lie between 0 and 2.
            Player.Instance.progressBar.Initialize (GameRules.TIME_BLOW_SAFE_BOX [box.level]);
            Player.Instance.StartInteractionAnimation (box.transform.position);
            noiseCoroutine = StartCoroutine (MakeNoise ());
            blowSound = SoundManager.Instance.PlayLoop ("blow_torch", 0.5f);
        }

        //-------------------------------------------------------------------------
        void Update ()
        {
            // Destroy ends the object after this frame, so this branch runs at most once per
            // action.
            if (Player.Instance.progressBar.completed)
            {
                box.Open ();
                Player.Instance.progressBar.Stop ();
                Player.Instance.StopInteractionAnimation ();
                SoundManager.Instance.Stop (blowSound);
                Destroy (gameObject);
            }
        }

        //-------------------------------------------------------------------------
        void OnMouseUp ()
        {
            // Outside the heist state a mouse release leaves the action running.
            if (Persistence.GameData.gameState == Persistence.State.HEIST)
                Stop ();
        }

        //-------------------------------------------------------------------------
        IEnumerator MakeNoise ()
        {
            bool timeOut = false;
            // Charges noise at once, then every second, until ApplyTimeDamage reports the time is
            // out; from then on no noise is charged, though the action itself keeps going.
            while (!timeOut)
            {
                timeOut = Hud.Instance.ApplyTimeDamage (GameRules.NOISE_PER_SEC_BLOW_TORCH);
                yield return new WaitForSeconds (1.0f);
            }
        }

        //-------------------------------------------------------------------------
        public void Stop ()
        {
            Player.Instance.progressBar.Stop ();
            Player.Instance.StopInteractionAnimation ();
            SoundManager.Instance.Stop (blowSound);
            Destroy (gameObject);
        }

        //-------------------------------------------------------------------------
        public void OnDestroy ()
        {
            // Both completion and cancel end in Destroy, so this is where MakeNoise stops on
            // either path.
            StopAllCoroutines ();
        }
    }
}
