/*
 * Checks how a heist mission is chosen: the odds of one being offered on a night, which house gets
 * it and which prize it carries. Mission.IsMissionAvailable reads night and lastMissionNight from
 * Persistence.GameData. Mission.Initialize marks a free house, picks a prize and records the night
 * in lastMissionNight. When no house or prize fits, the house stays null and the night is not
 * recorded.
 */
using System.Linq;
using HouseScene;
using NeighborhoodScene;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    static House HouseAt(string path) => Find("Game/" + path).GetComponent<House>();

    /// <summary>
    /// Sets the two nights that the odds depend on and asks once; results vary between calls, so
    /// callers seed Random first.
    /// </summary>
    static bool Available(int night, int last)
    {
        Persistence.GameData.night = night;
        Persistence.GameData.lastMissionNight = last;
        return Mission.IsMissionAvailable();
    }

    [Fact]
    public void NeighborhoodOffersAMissionInTheRichestUnlockedAreaWithItsPrize()
    {
        // The seed makes the random choice of house and prize repeat from run to run.
        Random.InitState(1);
        string output = Run("set night 5", "set lastMissionNight 1", "set maxNeighborhoodAvailable MUSEUM", "scene Neighborhood", "wait 0.1");
        Assert.Contains("New mission available", output);
        Mission mission = NeighborhoodGame.Instance.mission;
        Assert.Equal(Find("Game/Rich"), mission.house.transform.parent.gameObject);
        Assert.True(mission.house.isMission);
        Assert.True(mission.house.transform.Find("Star").gameObject.activeSelf);
        Assert.Equal(Persistence.Neighborhood.RICH, mission.prize.GetComponent<Item>().neighborhood);
        Assert.Equal(5, Persistence.GameData.lastMissionNight);
        Assert.Single(Object.FindObjectsOfType<House>(), h => h.isMission);
    }

    [Fact]
    public void ChanceGrowsWithNightsSinceTheLastMissionAndNeverOnNightZero()
    {
        Random.InitState(7);
        Assert.False(Available(0, -9));
        Assert.False(Available(4, 3));
        Assert.True(Available(9, 4));
        Assert.True(Available(30, 0));
        // Two nights after the last mission, 2000 draws are expected to succeed about a quarter of
        // the time, between 400 and 600.
        Assert.InRange(Enumerable.Range(0, 2000).Count(_ => Available(12, 10)), 400, 600);
    }

    [Fact]
    public void MissionTakesOnlyAFreeHouseAndNoneWhenAllAreTaken()
    {
        Run("set night 1", "set maxNeighborhoodAvailable MEDIUM", "scene Neighborhood");
        HouseAt("Medium/House1").MarkAsMission(true);
        Mission mission = new Mission();
        mission.Initialize();
        Assert.Same(HouseAt("Medium/House2"), mission.house);
        Assert.Equal("Painting", mission.prize.name);
        Assert.Equal(1, Persistence.GameData.lastMissionNight);

        // With House1 and House2 both marked, a second mission finds no free house, so
        // lastMissionNight keeps the earlier 1.
        Persistence.GameData.night = 3;
        mission = new Mission();
        mission.Initialize();
        Assert.Null(mission.house);
        Assert.Equal(1, Persistence.GameData.lastMissionNight);
        Assert.Equal(2, Object.FindObjectsOfType<House>().Count(h => h.isMission));

        // Capping the area at POOR and moving the Vase prize to MUSEUM leaves no prize that fits,
        // so no house is marked; the finally block restores the shared prefab asset so that later
        // tests see its usual neighborhood.
        Persistence.GameData.maxNeighborhoodAvailable = Persistence.Neighborhood.POOR;
        Item vase = Resources.Load<Item>("Prefabs/Items/Unique/Vase");
        vase.neighborhood = Persistence.Neighborhood.MUSEUM;
        try
        {
            mission = new Mission();
            mission.Initialize();
        }
        finally
        {
            vase.neighborhood = Persistence.Neighborhood.POOR;
        }
        Assert.Null(mission.house);
        Assert.Equal(2, Object.FindObjectsOfType<House>().Count(h => h.isMission));
    }
}
