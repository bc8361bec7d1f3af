/*
 * Covers the score table and the screens around it: how TopScores ranks and trims rows, the
 * TopScores board, the Victory and GameOver endings, the Credits screen and shop prices. Each test
 * writes state into Persistence and then drives a scene with Run commands. The endings save the
 * final score into the shared TopScores table and set lastScorePosition, which the board reads to
 * highlight a row.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The second field is twice the reputation and the flag is false; ranking and display here
    /// depend on reputation and night.
    /// </summary>
    static Score NewScore(int reputation, int night = 1) => new Score(reputation, reputation * 2, night, false);

    [Fact]
    public void AddScoreKeepsTheBestFiveAndRanksTiesNewestFirst()
    {
        // Trace: 100 returns 0; 300 goes above it and also returns 0; the second 100 lands at
        // index 1, ahead of the older 100; then 50 and 200 make five rows, so 10 ranks below all
        // of them and returns -1.
        TopScores table = new TopScores();
        Assert.Equal(0, table.AddScore(NewScore(100)));
        Assert.Equal(0, table.AddScore(NewScore(300)));
        Score tie = NewScore(100);
        Assert.Equal(1, table.AddScore(tie));
        table.AddScore(NewScore(50));
        table.AddScore(NewScore(200));
        Assert.Equal(-1, table.AddScore(NewScore(10)));
        Assert.Equal(new[] { 300, 200, 100, 100, 50 }, table.scores.Select(s => s.reputation));
        Assert.Same(tie, table.scores[2]);
        // 60 beats the last row's 50, so it takes index 4 and the 50 is dropped, which keeps the
        // table at five rows.
        Assert.Equal(4, table.AddScore(NewScore(60)));
        Assert.Equal(60, table.scores[4].reputation);
    }

    [Fact]
    public void TopScoresListsSavedRowsAndHighlightsTheLastRun()
    {
        TopScores table = new TopScores();
        table.AddScore(NewScore(500, 1));
        // The index that AddScore returns is what the board highlights, here 0 for the 800 row.
        Persistence.Instance.lastScorePosition = table.AddScore(NewScore(800, 3));
        Persistence.Instance.TopScores = table;

        Run("scene TopScores", "wait 0.1");
        Transform board = Find("Canvas/Board").transform;
        Assert.Equal(2, board.childCount);
        ScoreScript first = board.GetChild(0).GetComponent<ScoreScript>();
        Assert.Equal("800", first.reputationText.text);
        Assert.Equal("3 nights", first.nightsText.text);
        Assert.True(first.selectionBox.activeSelf);
        ScoreScript second = board.GetChild(1).GetComponent<ScoreScript>();
        // Night counts are pluralised: 3 shows "3 nights" and 1 shows "1 night".
        Assert.Equal("1 night", second.nightsText.text);
        Assert.False(second.selectionBox.activeSelf);

        Run("key Escape");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndingRevealsStatsSavesTheScoreAndLeadsToTopScores()
    {
        Persistence.GameData.night = 4;
        Persistence.GameData.totalHeists = 3;
        Persistence.GameData.totalItemsStolen = 17;
        Persistence.GameData.totalMoneyEarned = 1234;
        Persistence.GameData.reputation = 900;

        // After one second the title has not appeared yet; by nine seconds the title and every
        // stat are shown, so the reveal is staged over time.
        Run("scene Victory", "wait 1");
        Assert.Null(Find("Canvas/Title"));
        Run("wait 8");
        Assert.Equal("Retired rich", TextOf("Canvas/Title"));
        string stats = TextOf("Canvas/Stats");
        // Each value is expected wrapped in > and <, with a thousands separator in 1,234.
        foreach (string value in new[] { ">4<", ">3<", ">17<", ">1,234<", ">900<" })
        {
            Assert.Contains(value, stats);
        }
        Assert.Equal(0, Persistence.Instance.lastScorePosition);
        Assert.Equal(900, Persistence.Instance.TopScores.scores[0].reputation);

        Run("click Canvas/Button");
        Assert.Equal("TopScores", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndingWithoutARecordLeadsToTheMenu()
    {
        TopScores table = new TopScores();
        for (int i = 0; i < 5; i++)
        {
            table.AddScore(NewScore(1000));
        }
        Persistence.Instance.TopScores = table;

        // With five rows of 1000 already saved, the ending's score does not make the table, so
        // lastScorePosition is -1 and the button leads to the menu instead of the board.
        Run("scene GameOver", "wait 9");
        Assert.Equal("Game over", TextOf("Canvas/Title"));
        Assert.Equal(-1, Persistence.Instance.lastScorePosition);
        Run("click Canvas/Button");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CreditsShowLabelsOpenLinksAndGoBack()
    {
        // Run returns what the commands printed, and each link button is expected to print "open"
        // followed by its URL.
        string output = Run("scene Credits", "wait 0.1", "click Canvas/Twitter", "click Canvas/WebSite", "click Canvas/GooglePlay");
        Assert.Equal(GameRules.TWITTER_LABEL, TextOf("Canvas/Twitter/Text"));
        Assert.Equal(GameRules.VERSION, TextOf("Canvas/Version"));
        Assert.Equal(Local.Instance.Value("author_credits"), TextOf("Canvas/Author"));
        Assert.Contains("open " + GameRules.TWITTER_URL, output);
        Assert.Contains("open " + GameRules.WEBSITE_URL, output);
        Assert.Contains("open " + GameRules.GOOGLE_PLAY_URL, output);

        Run("click Canvas/Back");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BribePriceDoublesWithEachBribeBought()
    {
        // The base price is read before bribesBuyed is set, so it assumes a count of zero; with
        // two bribes bought the price is the base times 4.
        int basePrice = GameRules.Bribe.Price;
        Persistence.GameData.bribesBuyed = 2;
        Assert.Equal(basePrice * 4, GameRules.Bribe.Price);
        Assert.Equal(25, GameRules.Crowbar.Price);
    }
}
