using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A safe box opened with the blow torch or cracked with the safe kit.
    /// </summary>
    public class SafeBox : MonoBehaviour, Interactive
    {
        public int level;
        public IAction action;
        public Sprite spriteOpen;

        private bool opened;
        private bool playerInside;
        private ContextButtonPanel contextButtonsPanel;

        public void Open()
        {
            opened = true;
            action = null;
            if (spriteOpen != null)
            {
                GetComponent<SpriteRenderer>().sprite = spriteOpen;
            }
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
            // The path to the box's own blocked tile ends beside it.
            ContextButtonPanel.Click(gameObject, playerInside, transform.position, ShowContextButtons);
        }

        private void ShowContextButtons()
        {
            if (!opened && !contextButtonsPanel)
            {
                contextButtonsPanel = ContextButtonPanel.Create(this, "ButtonBlowTorch", "ButtonSafeBoxKit");
            }
        }
    }
}
