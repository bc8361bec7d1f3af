// The host's part: the menu scenes (Menu, Credits, TopScores and the three endings) and the Score
// row prefab, as the editor would hold them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The Menu scene builds nothing here. The three endings share Ending and differ only in the
    /// component type given to it.
    /// </summary>
    static partial void Menus()
    {
        Engine.Scenes["Menu"] = () => { };
        Engine.Scenes["Credits"] = Credits;
        Engine.Scenes["TopScores"] = TopScores;
        Engine.Scenes["Failure"] = () => Ending<FailureScene>();
        Engine.Scenes["GameOver"] = () => Ending<GameOverScene>();
        Engine.Scenes["Victory"] = () => Ending<VictoryScene>();
        Resources.Register("Prefabs/Others/Score", ScoreRow());
    }

    static void Credits()
    {
        Transform canvas = Canvas("Canvas").transform;
        Credits credits = canvas.gameObject.AddComponent<Credits>();
        credits.authorText = Label("Author", canvas, 0, 300);
        credits.thanksText = Label("Thanks", canvas, 0, 200);
        credits.googlePlayText = Label("Rate", canvas, 0, 100);
        // UIButton gives each button a label child named Text, so GetComponentInChildren finds
        // that label. The Google Play button keeps a fixed caption and is not stored.
        credits.twitterUrl = UIButton("Twitter", canvas, -300, 0, credits.OnClickTwitter).GetComponentInChildren<Text>();
        credits.websiteUrl = UIButton("WebSite", canvas, 0, 0, credits.OnClickWebSite).GetComponentInChildren<Text>();
        UIButton("GooglePlay", canvas, 300, 0, credits.OnClickGooglePlay, "Google Play");
        credits.buttonText = UIButton("Back", canvas, 0, -300, credits.OnClickBack).GetComponentInChildren<Text>();
        // Positions are pixels from the screen centre; the version label sits 800 right and 500
        // down.
        credits.versionText = Label("Version", canvas, 800, -500);
    }

    static void TopScores()
    {
        Transform canvas = Canvas("Canvas").transform;
        TopScoresScene scene = canvas.gameObject.AddComponent<TopScoresScene>();
        scene.titleText = Label("Title", canvas, 0, 400);
        // The shadow is a child label two pixels right of and two below the title.
        Label("Shadow", scene.titleText.transform, 2, -2);
        scene.scoresBoard = Obj("Board", canvas).AddComponent<RectTransform>();
        scene.backButtonText = UIButton("Back", canvas, 0, -400, scene.OnBackPressed).GetComponentInChildren<Text>();
    }

    /// <summary>
    /// The row is 1200 x 100 pixels; the selection box covers all of it, and the shadow is a child
    /// of the position label.
    /// </summary>
    static GameObject ScoreRow()
    {
        GameObject row = Engine.Prefab("Score");
        row.AddComponent<RectTransform>().sizeDelta = new Vector2(1200, 100);
        ScoreScript score = row.AddComponent<ScoreScript>();
        score.positionText = Label("Position", row.transform, -500, 0);
        Label("Shadow", score.positionText.transform, 2, -2);
        score.reputationText = Label("Reputation", row.transform, -200, 0);
        score.moneyText = Label("Money", row.transform, 100, 0);
        score.nightsText = Label("Nights", row.transform, 400, 0);
        score.ruby = UI<Image>("Ruby", row.transform, 550, 0, 40, 40).gameObject;
        score.selectionBox = UI<Image>("Selection", row.transform, 0, 0, 1200, 100).gameObject;
        return row;
    }

    static void Ending<T>() where T : EndingScene
    {
        Transform canvas = Canvas("Canvas").transform;
        // T's Awake runs inside AddComponent, before any of the fields below is set.
        T ending = canvas.gameObject.AddComponent<T>();
        ending.title = Label("Title", canvas, 0, 400).gameObject;
        ending.text = Label("Text", canvas, 0, 250).gameObject;
        ending.stats = Label("Stats", canvas, 0, 0).gameObject;
        ending.button = UIButton("Button", canvas, 0, -400, ending.GoToMenuPressed).gameObject;
        // The transition image covers the whole screen and is not deactivated here.
        ending.transitionScreen = UI<Image>("Transition", canvas, 0, 0, Screen.width, Screen.height).gameObject;
    }
}
