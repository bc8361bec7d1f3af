/*
 * Keeps the ranked high-score list and the UI row that shows one entry. TopScores holds at most
 * five scores ordered by reputation, highest first; AddScore inserts at the new score's rank,
 * drops any sixth entry and returns where the new score landed. ScoreScript fills one row from a
 * score: one-based position, formatted reputation and money, a night label, a ruby for victories
 * and a highlight when selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour
{
    public Text positionText;
    public Text reputationText;
    public Text moneyText;
    public Text nightsText;
    public GameObject ruby;
    public GameObject selectionBox;

    //-------------------------------------------------------------------------
    public void SetScore (int position, Score score, bool selected)
    {
        // Position arrives zero-based, so index 0 shows as 1.
        positionText.text = (position + 1).ToString ();
        positionText.transform.GetChild (0).GetComponent<Text> ().text = positionText.text;
        // The n0 format adds group separators and no decimals, following the current culture.
        reputationText.text = score.reputation.ToString ("n0");
        moneyText.text = score.money.ToString ("n0");
        // Plural only above one: 2 shows the plural label, while 1 and 0 both show the singular.
        nightsText.text = score.night + " " + (score.night > 1 ? Local.Instance.Value ("nights") : Local.Instance.Value ("night"));
        ruby.SetActive (score.victory);
        selectionBox.SetActive (selected);
    }
}


[System.Serializable]
public class TopScores
{
    private int SCORES_AMOUNT = 5;

    public List<Score> scores;

    //-------------------------------------------------------------------------
    public TopScores ()
    {
        scores = new List<Score> ();
        // Only preallocates; the five-entry limit comes from the trimming in AddScore.
        this.scores.Capacity = this.SCORES_AMOUNT;
    }

    //-------------------------------------------------------------------------
    public int AddScore (Score newScore)
    {
        int index = 0;
        foreach (Score score in scores)
        {
            // A tie places the new score above existing equal ones.
            if (newScore.reputation >= score.reputation)
            {
                break;
            }
            else
            {
                index++;
            }
        }
        // Trace: with [500, 300, 300, 200, 100], a new 300 stops at index 1 and is inserted, the
        // count becomes six and the 100 at index 5 is dropped.
        scores.Insert (index, newScore);
        if (scores.Count > SCORES_AMOUNT)
        {
            scores.RemoveAt (SCORES_AMOUNT);
        }
        // Score does not override Equals, so this finds that very object, and gives -1 when it was
        // the entry just trimmed, e.g. a new 50 against five higher scores.
        return scores.IndexOf (newScore);
    }
}
