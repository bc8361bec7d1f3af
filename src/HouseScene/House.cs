using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A house: its floors are its child maps, one shown at a time, the one the player is on.
    /// </summary>
    public class House : MonoBehaviour
    {
        public enum Style { MODERN, CLASSIC }

        // Floor n's bounds sit n times this above floor 0's.
        public const float VERTICAL_SEPARATION_BETWEEN_MAPS = 10f;

        public static House Instance { get; private set; }

        public Map currentMap;
        public bool isMission;

        private readonly string MISSION_MARKER = "Star";

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The floor whose bounds hold the position, shown or hidden; null when none does.
        /// </summary>
        public Map GetMapAtPosition(Vector2 pos)
        {
            foreach (Map map in GetComponentsInChildren<Map>(true))
            {
                if (map.Contains(pos))
                {
                    return map;
                }
            }
            return null;
        }

        public Room GetRoomAtPosition(Vector2 pos)
        {
            Map map = GetMapAtPosition(pos);
            return map != null ? map.GetRoomAtPosition(pos) : null;
        }

        public void UpdateCurrentRoom()
        {
            Map map = GetMapAtPosition(Player.Instance.transform.position);
            if (map == null)
            {
                Debug.LogError("The player is not in any map: " + Player.Instance.transform.position);
                return;
            }
            if (map != currentMap)
            {
                currentMap = map;
                HideAllMapsExceptCurrent();
            }
            currentMap.UpdateCurrentRoom();
            currentMap.UpdateRoomsVisibility();
        }

        public void HideAllMapsExceptCurrent()
        {
            foreach (Map map in GetComponentsInChildren<Map>(true))
            {
                if (map == currentMap)
                {
                    map.Show();
                }
                else
                {
                    map.Hide();
                }
            }
        }

        public void MarkAsMission(bool mission)
        {
            isMission = mission;
            Transform marker = transform.Find(MISSION_MARKER);
            if (marker != null)
            {
                marker.gameObject.SetActive(mission);
            }
        }
    }
}
