/*
 * Fills the credits screen's labels once in Start, with link labels and version taken from
 * GameRules and the rest looked up by key through Local. It then serves UI button handlers that
 * each play the click sound before acting: three open external pages with Application.OpenURL, and
 * one returns to the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
	public Text 		twitterUrl;
	public Text 		websiteUrl;
	public Text 		authorText;
	public Text 		thanksText;
	public Text 		googlePlayText;
	public Text 		buttonText;
	public Text 		versionText;
	
	void Start()
	{
		twitterUrl.text =  GameRules.TWITTER_LABEL;
		websiteUrl.text = GameRules.WEBSITE_LABEL;
		authorText.text = Local.Instance.Value("author_credits");
		thanksText.text = Local.Instance.Value("thanks_credits");
		googlePlayText.text = Local.Instance.Value("comment_and_rate");

		buttonText.text = Local.Instance.Value("go_to_menu");
		versionText.text = GameRules.VERSION;
	}

	public void Update()
	{
		// Escape reaches the same handler as the back button, so the click sound plays here too;
		// on Android the hardware back key reports as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickBack();
		}
	}
	
	public void OnClickTwitter()
	{
		SoundManager.Instance.PlayFx("click");
		Application.OpenURL(GameRules.TWITTER_URL);
	}

	public void OnClickWebSite()
	{
		SoundManager.Instance.PlayFx("click");
		Application.OpenURL(GameRules.WEBSITE_URL);
	}

	public void OnClickGooglePlay()
	{
		SoundManager.Instance.PlayFx("click");
		Application.OpenURL(GameRules.GOOGLE_PLAY_URL);
	}

	public void OnClickBack()
	{
		SoundManager.Instance.PlayFx("click");
		SceneManager.LoadScene("Menu");
	}

}
