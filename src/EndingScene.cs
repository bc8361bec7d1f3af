/*
 * Base for end-of-game scenes. Start hides the title, text, stats and button behind an opaque
 * white transition screen, saves the run's score, and labels the button by whether the score
 * entered the top scores. It then starts AnimationCoroutine, which this base leaves as a single
 * yielded frame for subclasses to override with the reveal.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndingScene : MonoBehaviour 
{
	public 			GameObject 		transitionScreen; 

	public GameObject title;
	public GameObject text;
	public GameObject stats;
	public GameObject button;

	private bool	newRecord;
	protected float TRANSITION_TIME = 1.5F;

	protected 	readonly 	string 	colorText = "#c2855b";
	protected 	readonly 	string 	colorTextHighlight = "#E7A553";

	void Start ()
	{
		transitionScreen.SetActive(true);
		transitionScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		title.SetActive(false);
		text.SetActive(false);
		stats.SetActive(false);
		button.SetActive(false);

		if (Local.Instance)
		{
		
		}

		newRecord = SaveScore();
		if (newRecord)
		{
			button.transform.GetChild(0).GetComponent<Text>().text = Local.Instance.Value("new_hi_score");
		}
		else
		{
			button.transform.GetChild(0).GetComponent<Text>().text = Local.Instance.Value("go_to_menu");
		}

		StartCoroutine(AnimationCoroutine());
	}

	public virtual IEnumerator AnimationCoroutine()
	{
		yield return 0;
	}
	
	
	public void GoToMenuPressed()
	{
		if (newRecord)
		{
			SceneManager.LoadScene("TopScores");
		}
		else
		{
			SceneManager.LoadScene("Menu");
		}
	}

	public bool SaveScore()
	{
		Score score = new Score(Persistence.GameData.reputation,Persistence.GameData.totalMoneyEarned, Persistence.GameData.night,  Persistence.GameData.playerStoleTheGrandPrize);

		TopScores topScores = Persistence.Instance.TopScores;
		// AddScore gives the score's position in the table, where -1 means it was not placed; the
		// table is then assigned back through Persistence.Instance.TopScores.
		int index =  topScores.AddScore(score);
		Persistence.Instance.lastScorePosition = index;
		Persistence.Instance.TopScores = topScores;
		return index != -1;
	}
}
