/*
 * Implements a window that the player can break and climb through during a heist. A click out of
 * reach walks the player to the trigger on their side and stores the window as the target; when
 * the player arrives, OnPlayerEntersInteractiveArea runs the interaction once. The interaction
 * depends on State: an interactive window opens a context panel with a break-glass button, a
 * broken one teleports the player to the opposite trigger, and a non-interactive one does nothing.
 * Breaking changes the state, leaves shattered glass behind the far trigger, applies the noise
 * time damage, plays a sound, fires any alarm and pans the camera.
 */
using UnityEngine;

namespace HouseScene
{
    public class Window : Entrance, Interactive
    {
        public enum WindowVisibility {EXPOSED, ONLY_FRONT};

        private PlaceHolder.Orientation _orientation;
        private ContextButtonPanel contextButtonsPanel;

        public Window() { }
        /// <summary>
        /// Setting the orientation also renames the object and refreshes its GUI.
        /// </summary>
        public PlaceHolder.Orientation orientation 
        {
            get 
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
                name = "Window " + value;
                UpdateGUI();
            }
        }


        void Awake() { }
        void Start() { }

        public void Break()
        {
            // The state check makes breaking happen only once; later calls do nothing.
            if (this.State != Entrance.eState.BROKEN)
            {
                this.State = Entrance.eState.BROKEN;

                //Generate a glass breaking decoration
                GameObject glassPrefab = Resources.Load<GameObject>("Prefabs/Others/GlassShattered");
                Instantiate<GameObject>(glassPrefab, this.GetTriggerInThePlayerOppositeSide().transform);

                Hud.Instance.ApplyTimeDamage(GameRules.NOISE_BREAKING_WINDOW);

                SoundManager.Instance.PlayFx("glass_break");
                
                // This uses Unity's object truth test, so the alarm branch runs only when an alarm
                // object is assigned.
                if (alarm)
                {
                    alarm.Fire();
                    this.GetComponent<SpriteRenderer>().color = Color.red;
                }

                //Move the camera to the open window so the player can see the result
                Vector2 destination = this.GetTriggerInThePlayerOppositeSide().transform.position;
                Camera.main.GetComponent<PlayerCamera>().PanToPosition(destination);
            }
        }

        public void OnPlayerEntersInteractiveArea()
        {
            Debug.Log("Player enters interactiva area window");
            // While the player is near, the window moves to the top z depth; leaving restores the
            // high depth.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, BaseGame.Z_DEPTH_TOP);

            if (Player.Instance.targetObject == this.gameObject)
            {
                this.UserInteraction();
                // Clearing the target makes the queued interaction run only once per click.
                Player.Instance.targetObject = null;
            }
        }

        public void OnPlayerExitsInteractiveArea()
        {
            if (this.contextButtonsPanel)
            {
                this.contextButtonsPanel.EndActions();
                this.contextButtonsPanel.HideAndDestroy();
            }

            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, BaseGame.Z_DEPTH_HIGH);
        }

        public void OnMouseUpAsButton()
        {
            // Clicks that land on HUD elements are ignored, and only the HEIST state reacts.
            if (Utils.IsPointerOverUIObject(Hud.Instance.GetComponent<Canvas>()))
            {
                return;
            }


            if (Persistence.GameData.gameState == Persistence.State.HEIST)
            {
                Collider2D playerCollider2D = Player.Instance.GetComponent<Collider2D>();
                // Touching either trigger counts as being at the window, and then the window acts
                // at once instead of walking the player there.
                bool insideWindow = playerCollider2D.IsTouching(this.triggerTop.GetComponent<Collider2D>()) || playerCollider2D.IsTouching(this.triggerBottom.GetComponent<Collider2D>());

                if (!insideWindow)
                {
                    SoundManager.Instance.PlayFx("click");
                    Player.Instance.MoveTo(this.GetTriggerInThePlayerSide().transform.position);
                    Player.Instance.targetObject = this.gameObject;
                    Utils.HighlightObject(this.gameObject, Color.white, 0.5f);
                }
                else
                {
                    this.UserInteraction();
                }
            }
        }

        private void UserInteraction()
        {
            if (this.State == Entrance.eState.NON_INTERACTIVE)
            {
                return;
            }
            else if (this.State == Entrance.eState.BROKEN)
            {
                this.TresspassWindow();
            }
            else if (this.State == Entrance.eState.INTERACTIVE)
            {
                this.ShowContextButtons();
            }
        }

        /// <summary>
        /// The top trigger is checked first, so a player touching both goes to the bottom side. A
        /// player touching neither stays in place.
        /// </summary>
        public void TresspassWindow()
        {
            Collider2D playerCollider2D = Player.Instance.GetComponent<Collider2D>();

            if (playerCollider2D.IsTouching(this.triggerTop.GetComponent<Collider2D>()))
            {
                //Mueve el jugador un tile mas alla de la ventana
                Player.Instance.TeleportTo(this.triggerBottom.transform.position);
            }
            else if (playerCollider2D.IsTouching(this.triggerBottom.GetComponent<Collider2D>()))
            {
                //Mueve el jugador un tile mas alla de la ventana
                Player.Instance.TeleportTo(this.triggerTop.transform.position);
            }

        }

        public GameObject[] ShowContextButtons()
        {
            // Returns null while a panel is already open, so each window has at most one panel
            // until leaving the area destroys it.
            if (this.contextButtonsPanel)
            {
                return null;
            }

            this.contextButtonsPanel = Instantiate(Resources.Load<ContextButtonPanel>("Prefabs/GUI/ContextButtonPanel"));
            
            //Add the panel buttons
            GameObject breakButton = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/ButtonBreakGlass"));
            breakButton.GetComponent<ButtonBreakGlass>().window = this;
            this.contextButtonsPanel.AddButton(breakButton);

            //Display the panel over the object
            this.contextButtonsPanel.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.contextButtonsPanel.transform.position.z) + new Vector3(this.transform.localScale.x * BaseGame.TILE_WIDTH/4, BaseGame.TILE_HEIGHT * 3.5f, 0.0f);
            this.contextButtonsPanel.Show();

            return this.contextButtonsPanel.GetButtons();
        }
    }
}
