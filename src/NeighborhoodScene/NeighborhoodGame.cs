using UnityEngine;

namespace NeighborhoodScene
{
    /// <summary>
    /// Controller of the neighborhood scene; offers a mission when one comes up tonight.
    /// </summary>
    public class NeighborhoodGame : MonoBehaviour
    {
        public static NeighborhoodGame Instance { get; private set; }

        // One per Persistence.Neighborhood, in that order.
        public Neighborhood[] neighborhoods;

        public Mission mission;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            if (Mission.IsMissionAvailable())
            {
                mission = new Mission();
                mission.Initialize();
            }
        }
    }
}
