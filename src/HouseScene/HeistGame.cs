/*
 * Drives the heist scene. On start it sets the HEIST state, links entrances to rooms on every
 * floor and places the player. Each frame it turns a left click on an empty floor spot into a path
 * that the player walks and draws. It also handles maximum heat by loading the GameOver scene, and
 * rewards the mission prize with reputation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HouseScene
{
    /// <summary>
    /// Controller of the heist scene: starts the heist, walks the player to clicked floor tiles and
    /// ends the run when the heat is full.
    /// </summary>
    public class HeistGame : BaseGame
    {
        void Start()
        {
            Persistence.GameData.gameState = Persistence.State.HEIST;
            if (House.Instance != null)
            {
                // Passing true includes inactive maps, so hidden floors get their entrances linked
                // too.
                foreach (Map map in House.Instance.GetComponentsInChildren<Map>(true))
                {
                    map.AsignEntrancesToRooms();
                }
                Player.Instance.MovePlayerToStart();
            }
        }

        void Update()
        {
            // Only the frame in which the left button goes down counts, so a held button issues
            // one move.
            if (!Input.GetMouseButtonDown(0) || Persistence.GameData.gameState != Persistence.State.HEIST || House.Instance == null)
            {
                return;
            }

            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Clicks on objects (windows, doors...) and on the HUD belong to them.
            foreach (Collider2D collider in Physics2D.OverlapPointAll(point))
            {
                // Trigger colliders, such as interaction areas, do not block the click, so the
                // player can still walk through them.
                if (collider.enabled && !collider.isTrigger)
                {
                    return;
                }
            }
            if (Hud.Instance != null && Utils.IsPointerOverUIObject(Hud.Instance.GetComponent<Canvas>()))
            {
                return;
            }

            Map map = House.Instance.currentMap;
            // Clicks outside every room of the shown floor are ignored.
            if (map != null && map.GetRoomAtPosition(point) != null)
            {
                List<Vector2> steps = new List<Vector2>(map.FindPath(Player.Instance.transform.position, point));
                Player.Instance.MoveTo(steps);
                Player.Instance.DrawSteps(steps);
            }
        }

        public void MaxHeatReached()
        {
            Debug.Log("Max heat reached: the burglar is caught");
            SceneManager.LoadScene("GameOver");
        }

        public override void PrizeFound(int value)
        {
            // The neighborhood enum value indexes the bonus table, so the table needs an entry for
            // each neighborhood; value itself is only logged.
            int bonus = GameRules.REPUTATION_BONUS_FOR_MISSION_SUCCESSFUL[(int)Persistence.GameData.neighborhood];
            Persistence.GameData.reputation += bonus;
            Debug.Log("Mission prize found, value " + value + ", reputation bonus " + bonus);
        }
    }
}
