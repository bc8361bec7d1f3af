using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A locked door between two rooms, forced with the crowbar or picked with the lock pick.
    /// </summary>
    public class Door : Entrance, Interactive
    {
        public int level = 1;
        public IAction action;
        public Sprite spriteOpen;

        private bool opened;
        private ContextButtonPanel contextButtonsPanel;

        public void Open()
        {
            // The door's tile is the one MapPathFinder marked as blocked for this "Door" object.
            GetComponentInParent<Map>().pathFinder.RemoveObstacle(GetDoorCenter());
            Collider2D doorCollider = GetComponent<Collider2D>();
            if (doorCollider != null)
            {
                doorCollider.enabled = false;
            }

            opened = true;
            action = null;
            State = eState.NON_INTERACTIVE;
            // A finished action has gone already; the panel goes with the last use of the tools.
            if (contextButtonsPanel)
            {
                contextButtonsPanel.HideAndDestroy();
            }
        }

        public Vector2 GetDoorCenter()
        {
            // A flipped door has its position on the right, so the half tile goes the other way.
            return (Vector2)transform.position + new Vector2(transform.localScale.x * BaseGame.HALF_TILE.x, BaseGame.HALF_TILE.y);
        }

        public override void UpdateGUI()
        {
            base.UpdateGUI();
            if (opened && spriteOpen != null)
            {
                GetComponent<SpriteRenderer>().sprite = spriteOpen;
            }
        }

        public void OnPlayerEntersInteractiveArea()
        {
            if (Player.Instance.targetObject == gameObject)
            {
                Player.Instance.targetObject = null;
                ShowContextButtons();
            }
        }

        public void OnPlayerExitsInteractiveArea()
        {
            // Walking away stops the tool in use and takes the panel away.
            if (contextButtonsPanel)
            {
                contextButtonsPanel.EndActions();
                contextButtonsPanel.HideAndDestroy();
            }
        }

        public void OnMouseUpAsButton()
        {
            Collider2D playerCollider2D = Player.Instance.GetComponent<Collider2D>();
            bool insideDoor = playerCollider2D.IsTouching(triggerTop.GetComponent<Collider2D>()) || playerCollider2D.IsTouching(triggerBottom.GetComponent<Collider2D>());
            ContextButtonPanel.Click(gameObject, insideDoor, GetTriggerInThePlayerSide().transform.position, ShowContextButtons);
        }

        private void ShowContextButtons()
        {
            // Only a locked door offers its tools, and only one panel at a time.
            if (State == eState.INTERACTIVE && !contextButtonsPanel)
            {
                contextButtonsPanel = ContextButtonPanel.Create(this, "ButtonCrowbar", "ButtonLockPick");
            }
        }
    }
}
