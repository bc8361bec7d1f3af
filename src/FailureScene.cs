/*
 * Plays the failure ending as one coroutine. It fades the inherited transition screen away, then
 * shows the localized failure title and text with a pop for each. It then builds a stats block one
 * line per step (nights, heists, items stolen, profit, reputation) from the current run's data,
 * with a ding for each line, and finally shows the menu button. The UI objects it drives, the two
 * colour strings and TRANSITION_TIME all come from EndingScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FailureScene : EndingScene
{
    public FailureScene ()
    {
    }

    //-------------------------------------------------------------------------
    public override IEnumerator AnimationCoroutine ()
    {
        // Progressive transparency in black screen

        float alpha = 1;
        // Exact comparison with 0 still ends the loop, because Clamp01 pins the value to exactly 0
        // once it would go negative. The image stays white and only its alpha falls. If
        // TRANSITION_TIME were 1 s at 60 fps, each frame would take off about 0.017 and the fade
        // would end after some 60 frames.
        while (alpha != 0)
        {
            alpha -= Time.deltaTime / TRANSITION_TIME;
            alpha = Mathf.Clamp01 (alpha);
            transitionScreen.GetComponent<Image> ().color = new Color (1, 1, 1, alpha);
            yield return 0;
        }

        // Show FAIL

        title.GetComponent<Text> ().text = Local.Instance.Value ("failure_title");
        title.SetActive (true);
        SoundManager.Instance.PlayFx ("pop", 0.75f);
        yield return new WaitForSeconds (1f);

        text.GetComponent<Text> ().text = Local.Instance.Value ("failure_text");
        text.SetActive (true);
        SoundManager.Instance.PlayFx ("pop", 0.75f);
        yield return new WaitForSeconds (1.5f);

        // Show points earned

        string statsText = "<color=" + colorText + ">" + Local.Instance.Value ("game_over_nights") + "</color>";
        // The string keeps growing, so each later assignment shows all earlier lines plus the new
        // one. The colour tags render as colours only when the Text has rich text on.
        statsText += ": <color=" + colorTextHighlight + ">" + Persistence.GameData.night + "</color>";

        stats.GetComponent<Text> ().text = statsText;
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
        // The n0 format adds group separators and drops decimals according to the current culture,
        // so 1234567 becomes 1,234,567 under en-US.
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
