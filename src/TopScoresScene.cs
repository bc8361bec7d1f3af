/*
 * Builds the top-scores screen. Start localizes the title and back button, then instantiates one
 * row prefab per stored score under the board, in rank order, highlighting the row whose position
 * equals the last recorded score position. Escape or the back button plays a click and loads the
 * Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TopScoresScene : MonoBehaviour
{
    public Text titleText;
    public Text backButtonText;
    public Transform scoresBoard;

    //-------------------------------------------------------------------------
    void Start ()
    {
        titleText.text = Local.Instance.Value ("top_scores");
        titleText.transform.GetChild (0).GetComponent<Text> ().text = titleText.text;
        backButtonText.text = Local.Instance.Value ("go_to_menu");

        ScoreScript scorePrefab = Resources.Load<ScoreScript> ("Prefabs/Others/Score");
        TopScores topScores = Persistence.Instance.TopScores;
        int positionInTable = 0;
        foreach (Score score in topScores.scores)
        {
            int lastScorePosition = Persistence.Instance.lastScorePosition;
            ScoreScript scoreRow = MonoBehaviour.Instantiate (scorePrefab);
            // A lastScorePosition outside 0 to count minus one matches no row, so nothing is
            // highlighted.
            scoreRow.SetScore (positionInTable, score, positionInTable == lastScorePosition);
            // Passing false keeps the prefab's local layout instead of its world position.
            scoreRow.transform.SetParent (scoresBoard, false);
            positionInTable++;
        }
    }

    public void Update ()
    {
        // Back to menu
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            // Escape runs the same path as the on-screen back button.
            OnBackPressed ();
        }
    }

    public void OnBackPressed ()
    {
        SoundManager.Instance.PlayFx ("click");
        SceneManager.LoadScene ("Menu");
    }
}
