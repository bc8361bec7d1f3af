/*
 * Runs a timed crowbar attempt on a door. Initialize places the object at the player on the top
 * depth layer, links it to the door, starts the progress bar for the door level's time, animates
 * the player toward the door's centre, starts a per-second noise coroutine and loops a
 * door-forcing sound. Update opens the door and tears down once the bar completes. A mouse release
 * during a heist cancels through Stop, leaving the door shut, and OnDestroy ends the noise on both
 * paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace HouseScene
{
    public class BreakDoorAction : MonoBehaviour, IAction
    {
        public Door door;
        AudioSource woodCrackingSound;
        private Coroutine coroutine;
        
        //-------------------------------------------------------------------------
        public void Initialize (Door door)
        {
            transform.position = new Vector3 (
                Player.Instance.transform.position.x,
                Player.Instance.transform.position.y,
                BaseGame.Z_DEPTH_TOP
            );

            this.door = door;
            door.action = this;

            // Door levels start at 1, hence the minus one; a level outside 1 to 3 would fall
            // outside the three-entry table.
            Player.Instance.progressBar.Initialize (GameRules.TIME_CROWBAR_DOOR_ [door.level - 1]);
            Player.Instance.StartInteractionAnimation (door.GetDoorCenter ());
            coroutine = StartCoroutine (MakeNoise ());
            woodCrackingSound = SoundManager.Instance.PlayLoop ("forcing_door");
        }

        //-------------------------------------------------------------------------
        void Update ()
        {
            // Polled every frame; the Destroy at the end keeps this from running a second time.
            if (Player.Instance.progressBar.completed)
            {
                door.Open ();
                SoundManager.Instance.Stop (woodCrackingSound);
                Player.Instance.progressBar.Stop ();
                Player.Instance.StopInteractionAnimation ();
                Destroy (gameObject);
            }
        }

        //-------------------------------------------------------------------------
        void OnMouseUp ()
        {
            // Cancelling only applies during a heist; otherwise a release leaves the action
            // running.
            if (Persistence.GameData.gameState == Persistence.State.HEIST)
                Stop ();
        }

        //-------------------------------------------------------------------------
        IEnumerator MakeNoise ()
        {
            bool timeOut = false;
            // Charges crowbar noise immediately and then once per second, stopping for good once
            // ApplyTimeDamage reports the time is out.
            while (!timeOut)
            {
                timeOut = Hud.Instance.ApplyTimeDamage (GameRules.NOISE_PER_SEC_CROWBAR);
                yield return new WaitForSeconds (1.0f);
            }
        }

        //-------------------------------------------------------------------------
        public void Stop ()
        {
            Debug.Log ("Stop action");
            Player.Instance.progressBar.Stop ();
            Player.Instance.StopInteractionAnimation ();
            SoundManager.Instance.Stop (woodCrackingSound);
            // Destroying the object triggers OnDestroy, which stops MakeNoise.
            Destroy (gameObject);
        }

        //-------------------------------------------------------------------------
        public void OnDestroy ()
        {
            StopAllCoroutines ();
        }
    }
}
