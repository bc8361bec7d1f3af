/*
 * Runs the game-over ending as a timed reveal. The transition screen fades from opaque to clear,
 * then the localized game-over title and text appear one second and a second and a half apart.
 * Next, the five run totals from Persistence.GameData are added to the stats text line by line,
 * with a ding and a pause after each. The menu button is activated last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverScene : EndingScene
{
    public GameOverScene ()
    {
    }

    //-------------------------------------------------------------------------
    public override IEnumerator AnimationCoroutine ()
    {
        // Progressive transparency in black screen

        float alpha = 1;
        // Runs once per frame through yield return 0. The loop needs Clamp01 to land alpha on
        // exactly 0, or the inequality would never become false.
        while (alpha != 0)
        {
            alpha -= Time.deltaTime / TRANSITION_TIME;
            alpha = Mathf.Clamp01 (alpha);
            transitionScreen.GetComponent<Image> ().color = new Color (1, 1, 1, alpha);
            yield return 0;
        }

        // Show GAME OVER

        title.GetComponent<Text> ().text = Local.Instance.Value ("game_over_title");
        title.SetActive (true);
        SoundManager.Instance.PlayFx ("pop", 0.75f);
        yield return new WaitForSeconds (1f);

        text.GetComponent<Text> ().text = Local.Instance.Value ("game_over_text");
        text.SetActive (true);
        SoundManager.Instance.PlayFx ("pop", 0.75f);
        yield return new WaitForSeconds (1.5f);

        // Show points earned

        string statsText = "<color=" + colorText + ">" + Local.Instance.Value ("game_over_nights") + "</color>";
        statsText += ": <color=" + colorTextHighlight + ">" + Persistence.GameData.night + "</color>";

        stats.GetComponent<Text> ().text = statsText;
        // The stats object is activated only after its first line is set, so it never appears
        // empty; later steps only reassign the grown string.
        stats.SetActive (true);
        SoundManager.Instance.PlayFx ("ding", 0.75f);
        yield return new WaitForSeconds (0.75f);

        statsText += "\n<color=" + colorText + ">" + Local.Instance.Value ("game_over_heists") + "</color>";
        statsText += ": <color=" + colorTextHighlight + ">" + Persistence.GameData.totalHeists + "</color>";

        stats.GetComponent<Text> ().text = statsText;
        SoundManager.Instance.PlayFx ("ding", 0.75f);
        yield return new WaitForSeconds (0.75f);

        statsText += "\n<color=" + colorText + ">" + Local.Instance.Value ("game_over_items_stolen") + "</color>";
        statsText += ": <color=" + colorTextHighlight + ">" + Persistence.GameData.totalItemsStolen + "</color>";

        stats.GetComponent<Text> ().text = statsText;
        SoundManager.Instance.PlayFx ("ding", 0.75f);
        yield return new WaitForSeconds (0.75f);

        statsText += "\n<color=" + colorText + ">" + Local.Instance.Value ("game_over_total_profit") + "</color>";
        // ToString with n0 gives a whole number with digits grouped by the current culture,
        // whereas night, heists and items use plain int formatting with no separators.
        statsText += ": <color=" + colorTextHighlight + ">" + Persistence.GameData.totalMoneyEarned.ToString ("n0") + "</color>";

        stats.GetComponent<Text> ().text = statsText;
        SoundManager.Instance.PlayFx ("ding", 0.75f);
        yield return new WaitForSeconds (0.75f);

        statsText += "\n<color=" + colorText + ">" + Local.Instance.Value ("game_over_reputation") + "</color>";
        statsText += ": <color=" + colorTextHighlight + ">" + Persistence.GameData.reputation.ToString ("n0") + "</color>";

        stats.GetComponent<Text> ().text = statsText;
        SoundManager.Instance.PlayFx ("ding", 0.75f);
        yield return new WaitForSeconds (1f);

        // Show menu button
        button.SetActive (true);
    }
}
