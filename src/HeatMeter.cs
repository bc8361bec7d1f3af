/*
 * Tracks the heist's heat. The value rises by one per second while the game state is HEIST, PUZZLE
 * or BACKPACK, rises further with damage hits, and can be lowered by ReduceHeat. Heat holds the
 * true value, clamped and mirrored into Persistence.GameData, while HeatShown eases toward it each
 * frame and drives the bar's fill and gradient colour. Reaching the maximum outside GOD_MODE ends
 * the heist through HeistGame.
 */
using UnityEngine;
using UnityEngine.UI;
using HouseScene;
using System.Collections;

public class HeatMeter : MonoBehaviour
{
	public	Image			fillBar;
	public	Gradient		greenToRedGradient;
	public	bool			timeOut;
	public	bool			playing;

	private float			heatWarningLimit;
	private float			_heat;

	public float Heat
	{
		get { return _heat; }
		set
		{
			_heat = Mathf.Clamp(value, 0, GameRules.MAX_HEAT);
			Persistence.GameData.heat = _heat;
			// Every assignment that lands on the maximum repeats this, not only the first, and
			// timeOut is never cleared here.
			if (_heat >= GameRules.MAX_HEAT && !Persistence.GameData.GOD_MODE)
			{
				timeOut = true;
				playing = false;
				TimeOut();
			}
		}
	}

	private float _heatShown;
	public float HeatShown
	{
		get { return _heatShown; }
		set
		{
			_heatShown = value;
			float ratio =  _heatShown/GameRules.MAX_HEAT;
			fillBar.fillAmount = ratio ;
			fillBar.color = greenToRedGradient.Evaluate(ratio);
			// The sweep-down sound from ReduceHeat is cut once the bar has caught up with the real
			// value.
			if (Heat == _heatShown && sweepDownSound != null && sweepDownSound.isPlaying)
			{
				SoundManager.Instance.Stop(sweepDownSound);
			}
		}
	}

	private	Animator		animator;
	private Coroutine		flashRedCoroutine;
	private AudioSource 	sweepDownSound;
	private float 			refreshVelocityUp = 0.65f;
	private float 			refreshVelocityDown = 1.15f;

	void Start ()
	{
		animator = GetComponent<Animator>();
		// Heat grows by one per second of play, so the warning starts HEAT_WARNING_SECS_LEFT
		// seconds of play before the maximum.
		heatWarningLimit = GameRules.MAX_HEAT - GameRules.HEAT_WARNING_SECS_LEFT;
		Heat = Persistence.GameData.heat;
		HeatShown = Heat;
	}

	void Update ()
	{
		if (Persistence.GameData.gameState == Persistence.State.HEIST
		    || Persistence.GameData.gameState == Persistence.State.PUZZLE
		    || Persistence.GameData.gameState == Persistence.State.BACKPACK)
		{
			Heat += Time.deltaTime;
		}
		if (Heat != HeatShown)
		{
			// The shown value moves at most 0.65 up or 1.15 down per frame, not per second: with
			// Heat 10 and HeatShown 7 it becomes 7.65, and with Heat 2 and HeatShown 7 it becomes
			// 5.85.
			HeatShown += Mathf.Clamp(Heat - HeatShown, -refreshVelocityDown, refreshVelocityUp);
		}
		animator.SetBool("RedFlash", (Heat >= heatWarningLimit));
		if ( Persistence.GameData.gameState == Persistence.State.HEIST
			&& !Persistence.GameData.heatTipInHeistShown
			&& Heat >= heatWarningLimit)
		{
			Persistence.GameData.heatTipInHeistShown = true;
			string text = Local.Instance.Value("heat_warning_heist_tip");
			Hud.Instance.ShowDialog(text, DialogBalloon.BURGLAR_HEAD);

		}
	}



	public bool ApplyHeatDamage(int amount)
	{
		if (Persistence.GameData.gameState == Persistence.State.HEIST
		    || Persistence.GameData.gameState == Persistence.State.PUZZLE
		    || Persistence.GameData.gameState == Persistence.State.BACKPACK)
		{
			Heat += amount;
			if (gameObject.activeInHierarchy)
			{
				// A new hit stops the running flash, so the margin restarts at full alpha.
				if (flashRedCoroutine != null)
				{
					StopCoroutine(flashRedCoroutine);
				}
				flashRedCoroutine = StartCoroutine(FlashRedMargin());
			}
		}
		return timeOut;
	}

	public void  ReduceHeat(float amount)
	{
		Heat -= amount;
		sweepDownSound = SoundManager.Instance.PlayFx("sweep_down");
	}

	public void TimeOut()
	{
		((HeistGame) BaseGame.Instance).MaxHeatReached();
	}

	private IEnumerator FlashRedMargin()
	{
		Image redMargin = Hud.Instance.redMargin.GetComponent<Image>();
		redMargin.gameObject.SetActive(true);
		for (float alpha = 1f; alpha > 0; alpha -= 0.01f)
		{
			Color c = redMargin.color;
			c.a = alpha;
			redMargin.color = c;
			yield return new WaitForSeconds(0.01f);
		}
		redMargin.gameObject.SetActive(false);
	}

	public bool WarningLevelPassed()
	{
		return Heat >= heatWarningLimit;
	}
}
