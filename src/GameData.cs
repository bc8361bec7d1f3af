/*
 * Holds one run's counters, progress flags and tip flags as plain serializable fields. The ending
 * scenes read the night, heists, items, money and reputation totals from it.
 */
using System;

/// <summary>
/// The state of the current run, kept by Persistence.
/// </summary>
[Serializable]
public class GameData
{
	public int night;
	public int lastMissionNight;
	public Persistence.State gameState;
	public int reputation;
	public int totalMoneyEarned;
	public int totalItemsStolen;
	public int totalHeists;
	public bool playerStoleTheGrandPrize;
	public float heat;
	/// <summary>
	/// Defaults to 1, while every other field starts at zero, false or the first enum value.
	/// </summary>
	public float speedMultiplier = 1;
	public bool safeBoxTipShown;
	public bool lockpickingTipShown;
	public bool heatTipInHeistShown;
	public Persistence.Neighborhood neighborhood;
	public Persistence.Neighborhood maxNeighborhoodAvailable;
	public int bribesBuyed;
	public bool GOD_MODE;
}
