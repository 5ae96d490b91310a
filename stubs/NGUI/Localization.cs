// Replacement for the UI library's localization (not the real library): written from how the scripts use it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the strings of the current language, read from Resources/&lt;language&gt;.txt as `key = value`
/// lines; the choice is kept in PlayerPrefs "Language".
/// </summary>
public class Localization : MonoBehaviour
{
	public static Localization instance;
	/// <summary>Used when PlayerPrefs holds no language.</summary>
	public string startingLanguage = "English";
	Dictionary<string, string> mStrings = new Dictionary<string, string>();
	string mLanguage;

	/// <summary>Setting it loads that language, saves the choice and refreshes every active UILocalize.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			Load(value);
			PlayerPrefs.SetString("Language", value);
		}
	}

	void Load(string language)
	{
		mLanguage = language;
		mStrings.Clear();
		TextAsset asset = Resources.Load(language) as TextAsset;
		if (asset != null)
		{
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) mStrings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		foreach (UILocalize loc in UILocalize.list.ToArray())
			loc.Localize();
	}

	/// <summary>Loads the saved language, else startingLanguage without saving it, so languageAutoSelect can still choose.</summary>
	void Awake()
	{
		instance = this;
		Load(PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : startingLanguage);
	}

	/// <summary>Picks up a language that languageAutoSelect saved after this Awake.</summary>
	void Start()
	{
		if (PlayerPrefs.HasKey("Language") && PlayerPrefs.GetString("Language") != mLanguage)
			currentLanguage = PlayerPrefs.GetString("Language");
	}

	/// <summary>The value of key in the current language, else the key itself.</summary>
	public static string Localize(string key)
	{
		string val;
		if (instance != null && key != null && instance.mStrings.TryGetValue(key, out val)) return val;
		return key;
	}
}

/// <summary>Writes the localized value of key into the UILabel on this object.</summary>
public class UILocalize : MonoBehaviour
{
	/// <summary>Every enabled UILocalize.</summary>
	public static List<UILocalize> list = new List<UILocalize>();
	public string key;

	public void Localize()
	{
		GetComponent<UILabel>().text = Localization.Localize(key);
	}

	void OnEnable()
	{
		list.Add(this);
		Localize();
	}

	void Start()
	{
		Localize();
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
