/*
 * Runs the Loot scene through scripted commands and checks what revealing an item's value does:
 * the text shown, the sound played, the coin shower's size and rate, and reputation. An ordinary
 * item leaves reputation alone, while the prize adds the mission bonus and is removed about two
 * seconds after DestroyItem.
 */
using UnityEngine;
using Xunit;

public class LootTests : GameTest
{
    static ParticleSystem CoinsOf(string path) => Find(path + "/CoinsShower(Clone)").GetComponent<ParticleSystem>();

    static bool Playing(string clip) => Find("SoundManager (Singleton)/" + clip).GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void RevealPlaysItsSoundShowersCoinsByValueCreditsThePrizeAndGoes()
    {
        Run("scene Loot", "set neighborhood MEDIUM", "set reputation 10", "wait 0.1", "send Canvas/Item1 TriggeredShowValue");
        Assert.Equal("20", TextOf("Canvas/Item1/Text"));
        Assert.True(Playing("ding"));
        // With the neighborhood at MEDIUM and a shown value of 20, the shower is expected to be
        // capped at 2 particles at 5 a second; the prize below expects 25 and 50.
        Assert.Equal(2, CoinsOf("Canvas/Item1").main.maxParticles);
        Assert.Equal(5, CoinsOf("Canvas/Item1").emission.rateOverTime.constant);
        Assert.Equal(10, Persistence.GameData.reputation);

        Run("send Canvas/Prize TriggeredShowValue", "send Canvas/Prize DestroyItem");
        Assert.True(Playing("ding_ding_ding"));
        Assert.Equal(25, CoinsOf("Canvas/Prize").main.maxParticles);
        Assert.Equal(50, CoinsOf("Canvas/Prize").emission.rateOverTime.constant);
        Assert.Equal(10 + GameRules.REPUTATION_BONUS_FOR_MISSION_SUCCESSFUL[1], Persistence.GameData.reputation);
        // Waiting 1.9 and then 0.2 seconds brackets the prize's removal at about two seconds after
        // DestroyItem.
        Run("wait 1.9");
        Assert.NotNull(Find("Canvas/Prize"));
        Run("wait 0.2");
        Assert.Null(Find("Canvas/Prize"));
    }
}
