using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read once from the Resources file Strings (key=text lines).
/// </summary>
public class Local : MonoBehaviour
{

	#region singleton

	static private Local _instance = null;

	static public Local Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject();
				_instance = go.AddComponent<Local>();
				go.name = "Local (Singleton)";
			}
			return _instance;
		}
	}

	#endregion

	private readonly string STRINGS_PATH = "Strings";

	private Dictionary<string, string> texts;

	void Awake()
	{
		if (_instance == null)
			_instance = this;
		else if (Instance != this)
			Destroy(this.gameObject);

		DontDestroyOnLoad(this.gameObject);

		texts = new Dictionary<string, string>();
		TextAsset file = Resources.Load<TextAsset>(STRINGS_PATH);
		if (file == null)
		{
			Debug.LogError(STRINGS_PATH + " file not found!");
			return;
		}
		foreach (string line in file.text.Split('\n'))
		{
			// The key ends at the first '='; a "\n" in the text is a line break.
			int separator = line.IndexOf('=');
			if (separator > 0)
			{
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Value(string key)
	{
		string text;
		if (texts.TryGetValue(key, out text))
		{
			return text;
		}
		Debug.LogError("Text not found: " + key);
		return key;
	}
}
