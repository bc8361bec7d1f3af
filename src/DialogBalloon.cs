/*
 * Shows one speech balloon with a speaker head and a typewriter reveal. Initialize stores the text
 * and callback and picks the head and tail sprites by orientation. Play starts TypeText, which
 * rewrites shownText once per letter and raises updateText; Update then copies it to the Text and
 * resizes the balloon around it. RunCallbackFunction is the tap handler: while typing it jumps to
 * the full text, and afterwards it runs the callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogBalloon : MonoBehaviour
{

	public delegate void CallBackFunction();

	public enum Orientation {LEFT, RIGHT, NONE}
	public static int BURGLAR_HEAD = 0; 
	public static int GREY_CAT_HEAD = 1; 
	public static int BOB_HEAD = 2; 

	private string HEADS_SPRITES_PATH = "Sprites/Characters/heads";
	public Image				head;
	public string 				text;
	public string 				shownText;
	public RectTransform		bottom;
	public RectTransform		middle;
	public RectTransform		top;
	public Sprite				bottomSprite;
	public Sprite				bottomLeftSprite;
	public Sprite				bottomRightSprite;
	public Image				leftHead;
	public Image				rightHead;
	public Color				textColor = new Color(32f/255, 32f/255, 32f/255);
	public Color                dialogBgroundColor = new Color(227f/255, 227f/255, 227f/255);
	public Text					textUI;
	private bool				isTyping;
	private int					LETTER_TYPING_RATE = 60;
	private float				OFFSET_Y = -5;
	private CallBackFunction	callbackFunction;
	private bool				updateText = false;
	private GameObject			bottomObject;
	private AudioSource			dialogSound;

	void Awake()
	{
		// Depends on the prefab's child order: the fourth child is the tail image whose sprite
		// Initialize swaps.
		bottomObject = transform.GetChild(3).gameObject;
	}
		
	void Update()
	{
		if (updateText)
		{
			textUI.text = shownText;
			// Height is measured after the text is assigned; the middle piece stretches to it, the
			// top piece sits that far above the bottom, and the text is centred between them plus
			// OFFSET_Y.
			float textHeight = textUI.preferredHeight;
			middle.sizeDelta = new Vector2(middle.sizeDelta.x, textHeight);
			top.localPosition = new Vector3(top.localPosition.x, bottom.localPosition.y + textHeight, 0);
			textUI.transform.localPosition = bottom.localPosition + new Vector3(0, OFFSET_Y + textHeight/2, 0);
			updateText = false;

		}
	}

	public void Initialize(string text, int headSprite, Orientation orientation, CallBackFunction callBack)
	{
		this.callbackFunction = callBack;

		this.text = text;

		Sprite[] spritesHeads = Resources.LoadAll<Sprite>(HEADS_SPRITES_PATH);
		Sprite theHead = Instantiate(spritesHeads[headSprite]);
		if (orientation == Orientation.LEFT)
		{
			rightHead.gameObject.SetActive(false);
			leftHead.gameObject.SetActive(true);
			leftHead.GetComponent<Image>().sprite = theHead;
			bottomObject.GetComponent<Image>().sprite = bottomLeftSprite;
		}
		else if (orientation == Orientation.RIGHT)
		{
			leftHead.gameObject.SetActive(false);
			rightHead.gameObject.SetActive(true);
			rightHead.GetComponent<Image>().sprite = theHead;
			bottomObject.GetComponent<Image>().sprite = bottomRightSprite;
		}
		else
		{
			leftHead.gameObject.SetActive(false);
			rightHead.gameObject.SetActive(false);
			bottomObject.GetComponent<Image>().sprite = bottomSprite;
		}
	}

	public void Play()
	{
		// Empty text starts no typing, so isTyping stays false and the first RunCallbackFunction
		// call goes straight to the callback.
		if (text != string.Empty)
		{
			// At 60 letters per second the period is 1/60, about 0.017 s per letter.
			StartCoroutine(TypeText(text,  1/(float) LETTER_TYPING_RATE));
		}

	}

	public void RunCallbackFunction()
	{
		if (isTyping)
		{
			FinishTyping();
		}
		else
		{
			callbackFunction();
		}
	}

	private void FinishTyping()
	{
		StopAllCoroutines();
		StopSound();
		shownText = text;
		isTyping = false;
		updateText = true;
	}


	private IEnumerator TypeText(string text, float period)
	{
		isTyping = true;
		PlaySound();
		shownText = string.Empty;
		for (int i = 0; i <= text.Length; i++) 
		{
			// The unrevealed rest is still written, tinted in the balloon's background colour, so
			// the full text is laid out from the first step and the wrapping and height do not
			// change as letters appear. For "Hi" the visible parts are "", "H", "Hi" while the
			// hidden parts are "Hi", "i", "".
			string visibleText = text.Substring(0, i);
			string hiddenText = i >= text.Length ? string.Empty : text.Substring(i, text.Length - i);
			shownText = "<color=#" + ColorUtility.ToHtmlStringRGB(textColor) + ">" + visibleText + "</color>" + "<color=#" + ColorUtility.ToHtmlStringRGB(dialogBgroundColor) + ">" + hiddenText + "</color>";
			updateText = true;
			yield return new WaitForSeconds(period);
		}
		StopSound();
		isTyping = false;
	}

	private void PlaySound()
	{
		dialogSound = SoundManager.Instance.PlayLoop("tic_tac");
	}

	private void StopSound()
	{
		if (dialogSound != null)
		{
			SoundManager.Instance.Stop(dialogSound);
		}
	}

	public void OnDisable()
	{
		StopSound();
	}
}
