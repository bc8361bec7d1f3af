/*
 * UI entry that shows one item's value. When TriggeredShowValue runs, it plays a sound, spawns a
 * coin particle shower sized by the value and reports prizes to BaseGame. SetValue must run first,
 * and Start must already have loaded the coin prefab.
 */
namespace HouseScene
{
	using UnityEngine;
	using UnityEngine.UI;

	public class ResumeItem : MonoBehaviour
	{
		private int value;

		public bool isPrize;

		private GameObject coinsPrefab;

		private readonly int MIN_COINS_PARTICLES = 1;

		private readonly int MAX_COINS_PARTICLES = 25;

		private readonly int MAX_ITEM_VALUE = 350;

		public void Start()
		{
			coinsPrefab = Resources.Load<GameObject>("Prefabs/GUI/CoinsShower");
		}

		public void SetValue(int value, bool isPrize)
		{
			this.value = value;
			this.isPrize = isPrize;
			
			GetComponentInChildren<Text>().text = string.Empty + value;
		}

		public void SetSprite(Sprite sprite)
		{
			GetComponent<Image>().sprite = sprite;
			GetComponent<RectTransform>().sizeDelta = sprite.bounds.size * Constants.PIXELS_PER_UNIT * 4;
		}

		public void TriggeredShowValue()
		{
			string sound = isPrize ? "ding_ding_ding" : "ding";
			SoundManager.Instance.PlayFx(sound, 0.3f);

			// The particle count scales from 1 to 25 as value goes from 0 to 350, and Lerp clamps
			// values beyond that range; a value of 175 gives 13, and emission is then max(5, 26) =
			// 26 per second.
			int numParticles = Mathf.FloorToInt(Mathf.Lerp(MIN_COINS_PARTICLES, MAX_COINS_PARTICLES, (float)value / MAX_ITEM_VALUE));

			GameObject coins = Object.Instantiate(coinsPrefab);
			var main = coins.GetComponent<ParticleSystem>().main;
			main.maxParticles = numParticles;
			var emission = coins.GetComponent<ParticleSystem>().emission;
			emission.rateOverTime = Mathf.FloorToInt(Mathf.Max(5, numParticles * 2));
			coins.transform.SetParent(transform, false);
			coins.transform.localScale = new Vector3(1, 1, 1);
			coins.transform.localPosition = new Vector3(0, 0, -1);

			if (isPrize)
			{
				BaseGame.Instance.PrizeFound(value);
			}
		}

		public void DestroyItem()
		{
			Destroy(gameObject, 2f);
		}
	}
}
