using System.Collections.Generic;
using UnityEngine;
using HouseScene;

namespace NeighborhoodScene
{
    /// <summary>
    /// A group of houses; those not already a mission target can become one.
    /// </summary>
    public class Neighborhood : MonoBehaviour
    {
        public List<House> GetAvailableHouses()
        {
            List<House> houses = new List<House>();
            foreach (House house in GetComponentsInChildren<House>(true))
            {
                if (!house.isMission)
                {
                    houses.Add(house);
                }
            }
            return houses;
        }
    }
}
