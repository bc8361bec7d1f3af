using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HouseScene;

/// <summary>
/// The heist HUD on the canvas named "HUD": heat meter, dialog balloon, red margin, transition
/// screen and the current room's label.
/// </summary>
public class Hud : MonoBehaviour
{
	public static Hud Instance { get; private set; }

	public HeatMeter		heatMeter;
	public DialogBalloon	dialogBalloon;
	public GameObject		redMargin;
	public Image			transitionScreen;
	public Text				roomLabel;
	// The part hidden while a puzzle is open.
	public GameObject		houseHud;

	private Coroutine		transitionCoroutine;

	//-------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
	}

	//-------------------------------------------------------------------------
	public bool ApplyTimeDamage(int amount)
	{
		return heatMeter.ApplyHeatDamage(amount);
	}

	//-------------------------------------------------------------------------
	public void ShowDialog(string text)
	{
		ShowDialog(text, DialogBalloon.BURGLAR_HEAD);
	}

	//-------------------------------------------------------------------------
	public void ShowDialog(string text, int head)
	{
		// Activated first, so the balloon's Awake has run before it is set up.
		dialogBalloon.gameObject.SetActive(true);
		dialogBalloon.Initialize(text, head, DialogBalloon.Orientation.LEFT, () => dialogBalloon.gameObject.SetActive(false));
		dialogBalloon.Play();
	}

	//-------------------------------------------------------------------------
	public void FadeInTransitionScreen(float time)
	{
		FadeTransitionScreen(0f, 1f, time);
	}

	//-------------------------------------------------------------------------
	public void FadeOutTransitionScreen(float time)
	{
		FadeTransitionScreen(1f, 0f, time);
	}

	//-------------------------------------------------------------------------
	private void FadeTransitionScreen(float from, float to, float time)
	{
		// A new fade replaces one still running.
		if (transitionCoroutine != null)
		{
			StopCoroutine(transitionCoroutine);
		}
		transitionScreen.gameObject.SetActive(true);
		transitionCoroutine = StartCoroutine(FadeCoroutine(from, to, time));
	}

	//-------------------------------------------------------------------------
	private IEnumerator FadeCoroutine(float from, float to, float time)
	{
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			SetTransitionAlpha(Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		SetTransitionAlpha(to);
		// A clear screen is put away so it stops covering the view.
		if (to == 0f)
		{
			transitionScreen.gameObject.SetActive(false);
		}
		transitionCoroutine = null;
	}

	//-------------------------------------------------------------------------
	private void SetTransitionAlpha(float alpha)
	{
		Color c = transitionScreen.color;
		c.a = alpha;
		transitionScreen.color = c;
	}

	//-------------------------------------------------------------------------
	public void UpdateHUD()
	{
		Map map = House.Instance != null ? House.Instance.currentMap : null;
		roomLabel.text = (map != null && map.currentRoom != null) ? map.currentRoom.ToString() : string.Empty;
	}

	//-------------------------------------------------------------------------
	public void SwitchToHouseHud()
	{
		houseHud.SetActive(true);
	}

	//-------------------------------------------------------------------------
	public void SwitchToPuzzleHud()
	{
		houseHud.SetActive(false);
	}
}
