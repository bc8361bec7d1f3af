using System.Collections.Generic;
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A row of world-space buttons shown over an object the player can use tools on.
    /// </summary>
    public class ContextButtonPanel : MonoBehaviour
    {
        public float buttonSpacing = 0.5f;

        private List<GameObject> buttons = new List<GameObject>();

        //-------------------------------------------------------------------------
        public void AddButton(GameObject button)
        {
            button.transform.SetParent(transform, false);
            buttons.Add(button);

            // The buttons are laid out side by side, centred on the panel.
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].transform.localPosition = new Vector3((i - (buttons.Count - 1) / 2.0f) * buttonSpacing, 0, 0);
            }
        }

        //-------------------------------------------------------------------------
        public GameObject[] GetButtons()
        {
            return buttons.ToArray();
        }

        //-------------------------------------------------------------------------
        public void Show()
        {
            gameObject.SetActive(true);
        }

        //-------------------------------------------------------------------------
        public void HideAndDestroy()
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        //-------------------------------------------------------------------------
        public void EndActions()
        {
            // Finished or cancelled actions are destroyed already, so only running ones stop.
            foreach (ButtonTool button in GetComponentsInChildren<ButtonTool>(true))
            {
                if (button.action)
                {
                    ((IAction)button.action).Stop();
                }
            }
        }

        //-------------------------------------------------------------------------
        // A panel of tool buttons (prefabs under Prefabs/GUI) aimed at the target, over it as over a window.
        public static ContextButtonPanel Create(MonoBehaviour target, params string[] buttonPrefabs)
        {
            ContextButtonPanel panel = Instantiate(Resources.Load<ContextButtonPanel>("Prefabs/GUI/ContextButtonPanel"));
            foreach (string buttonPrefab in buttonPrefabs)
            {
                GameObject button = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/" + buttonPrefab));
                button.GetComponent<ButtonTool>().target = target;
                panel.AddButton(button);
            }

            Transform t = target.transform;
            panel.transform.position = new Vector3(t.position.x, t.position.y, panel.transform.position.z) + new Vector3(t.localScale.x * BaseGame.TILE_WIDTH / 4, BaseGame.TILE_HEIGHT * 3.5f, 0.0f);
            panel.Show();
            return panel;
        }

        //-------------------------------------------------------------------------
        // A click on an object with tools, as on a window: in a heist and not over the HUD, out of
        // reach the player walks to the spot and the interaction runs on arrival, else it runs now.
        public static void Click(GameObject target, bool inReach, Vector2 spot, System.Action interaction)
        {
            if (Utils.IsPointerOverUIObject(Hud.Instance.GetComponent<Canvas>()) || Persistence.GameData.gameState != Persistence.State.HEIST)
            {
                return;
            }

            if (inReach)
            {
                interaction();
            }
            else
            {
                SoundManager.Instance.PlayFx("click");
                Player.Instance.MoveTo(spot);
                Player.Instance.targetObject = target;
                Utils.HighlightObject(target, Color.white, 0.5f);
            }
        }
    }
}
