/*
 * Decides whether a mission appears tonight and, if so, sets one up. It picks a random available
 * house in the highest unlocked neighborhood, capped at RICH, and pairs it with a unique item from
 * that neighborhood as the prize.
 */
using System.Collections.Generic;
using UnityEngine;
using NeighborhoodScene;
using HouseScene;

public class Mission
{
	public House 			house;
	public Pickable			prize;

	public static bool IsMissionAvailable()
	{
		if (Persistence.GameData.night == 0)
		{
			return false;
		}
		int daysLeft = Persistence.GameData.night - Persistence.GameData.lastMissionNight;
		// The number of nights since the last mission indexes the chance table, clamped to its
		// last entry: with four entries, night 7 and a last mission on night 2, entry 3 is read.
		daysLeft = Mathf.Clamp(daysLeft, 0, GameRules.CHANCE_OF_MISSION_PER_DAY.Length - 1);
		float chanceOfMission = GameRules.CHANCE_OF_MISSION_PER_DAY[daysLeft];
		Debug.Log("Check if mission is available " + chanceOfMission * 100 + "%");
		if (chanceOfMission > Random.Range(0f, 1f))
		{
			return true;
		}
		return false;
	}

	public void Initialize()
	{
		Debug.Log("New mission available");
		int neighborhood = (int) Persistence.GameData.maxNeighborhoodAvailable;
		// The neighborhood index is capped at RICH.
		neighborhood = Mathf.Min(neighborhood, (int)Persistence.Neighborhood.RICH);
		List<House> houses = NeighborhoodGame.Instance.neighborhoods[neighborhood].GetAvailableHouses();
		house = houses.GetRandomElement();
		if (house == null)
		{
			return;
		}
		house.MarkAsMission(true);
		Item[] items = Resources.LoadAll<Item>("Prefabs/Items/Unique");
		List<Item> itemsTemp = new List<Item>(items);
		itemsTemp = itemsTemp.FindAll(it => (int)it.neighborhood == neighborhood);
		if (itemsTemp.Count == 0)
		{
			Debug.LogError("Not found a prize suitable for the neighborhood " + neighborhood);
			// Without a prize the house is unmarked and cleared, and lastMissionNight is left
			// unchanged.
			house.MarkAsMission(false);
			house = null;
			return;
		}
		prize= itemsTemp.GetRandomElement().gameObject.GetComponent<Pickable>();

		Persistence.GameData.lastMissionNight = Persistence.GameData.night;
	}
}
