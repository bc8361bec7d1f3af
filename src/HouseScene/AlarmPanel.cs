using System.Collections;
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// An alarm that, once fired, adds noise every second until it is hacked.
    /// </summary>
    public class AlarmPanel : MonoBehaviour, Interactive
    {
        public IAction action;

        private bool hacked;
        private bool playerInside;
        private Coroutine ringing;
        private AudioSource alarmSound;
        private ContextButtonPanel contextButtonsPanel;

        public void Fire()
        {
            if (hacked || ringing != null)
            {
                return;
            }

            // The ringing runs on the HUD, so hiding this floor or highlighting the panel does not
            // silence it.
            ringing = Hud.Instance.StartCoroutine(Ring());
            alarmSound = SoundManager.Instance.PlayLoop("alarm");
        }

        IEnumerator Ring()
        {
            // Noise is charged at once and then every second until time runs out.
            while (!Hud.Instance.ApplyTimeDamage(GameRules.NOISE_PER_SEC_ALARM))
            {
                yield return new WaitForSeconds(1.0f);
            }
        }

        public void Hack()
        {
            hacked = true;
            action = null;
            if (ringing != null)
            {
                Hud.Instance.StopCoroutine(ringing);
                ringing = null;
            }
            SoundManager.Instance.Stop(alarmSound);
            // A finished action has gone already; the panel goes with the last use of the tools.
            if (contextButtonsPanel)
            {
                contextButtonsPanel.HideAndDestroy();
            }
        }

        public void OnPlayerEntersInteractiveArea()
        {
            playerInside = true;
            if (Player.Instance.targetObject == gameObject)
            {
                Player.Instance.targetObject = null;
                ShowContextButtons();
            }
        }

        public void OnPlayerExitsInteractiveArea()
        {
            playerInside = false;
            // Walking away stops the tool in use and takes the panel away.
            if (contextButtonsPanel)
            {
                contextButtonsPanel.EndActions();
                contextButtonsPanel.HideAndDestroy();
            }
        }

        public void OnMouseUpAsButton()
        {
            ContextButtonPanel.Click(gameObject, playerInside, transform.position, ShowContextButtons);
        }

        private void ShowContextButtons()
        {
            if (!hacked && !contextButtonsPanel)
            {
                contextButtonsPanel = ContextButtonPanel.Create(this, "ButtonHackAlarm");
            }
        }
    }
}
