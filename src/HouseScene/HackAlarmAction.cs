/*
 * Runs a timed hack on an alarm panel. Initialize places the object at the player, links it to the
 * panel, starts the progress bar for TIME_HACK_ALARM seconds with the interaction animation and a
 * looping wire-cutting sound. Update hacks the panel once the bar completes and tears down. A
 * mouse release during a heist cancels through Stop, leaving the panel unhacked. No per-second
 * noise is charged while it runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace HouseScene
{
    public class HackAlarmAction : MonoBehaviour, IAction
    {
        public AlarmPanel alarmPanel;
        AudioSource wireCuttingSound;
        Coroutine coroutine;

        //-------------------------------------------------------------------------
        public void Initialize (AlarmPanel alarm)
        {
            transform.position = new Vector3 (
                Player.Instance.transform.position.x,
                Player.Instance.transform.position.y,
                BaseGame.Z_DEPTH_TOP);

            this.alarmPanel = alarm;
            // Gives the panel a reference to the running action.
            alarm.action = this;

            Player.Instance.progressBar.Initialize (GameRules.TIME_HACK_ALARM);
            Player.Instance.StartInteractionAnimation (alarm.transform.position);
            wireCuttingSound = SoundManager.Instance.PlayLoop ("wire_cutting");
        }

        //-------------------------------------------------------------------------
        void Update ()
        {
            // Checked each frame; the Destroy below ends the action after this frame, so the hack
            // happens once.
            if (Player.Instance.progressBar.completed)
            {
                alarmPanel.Hack ();
                SoundManager.Instance.Stop (wireCuttingSound);
                Player.Instance.progressBar.Stop ();
                Player.Instance.StopInteractionAnimation ();
                if (coroutine != null)
                    StopCoroutine (coroutine);
                Destroy (gameObject);
            }
        }

        //-------------------------------------------------------------------------
        void OnMouseUp ()
        {
            // Cancelling only applies during a heist.
            if (Persistence.GameData.gameState == Persistence.State.HEIST)
                Stop ();
        }

        //-------------------------------------------------------------------------
        public void Stop ()
        {
            Player.Instance.progressBar.Stop ();
            Player.Instance.StopInteractionAnimation ();
            SoundManager.Instance.Stop (wireCuttingSound);
            Destroy (gameObject);
        }
    }
}
