// Replaces NGUI's Localization: Get(key) reads the dictionary of the current language, loaded from
// the bytes loadFunction returns for it, either "key = value" lines or CSV with a header
// "KEY,Lang1,Lang2,..." (the language's column, or the first one). Setting language reloads it,
// keeps it in PlayerPrefs ("Language") and sends OnLocalize to the active objects.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate byte[] LoadFunction(string path);

	public static LoadFunction loadFunction;

	static string mLanguage;
	static bool mLoaded;
	static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", "English");
			if (!mLoaded) Load(mLanguage);
			return mLanguage;
		}
		set
		{
			if (mLanguage == value && mLoaded) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			Load(value);
			HashSet<GameObject> objects = new HashSet<GameObject>();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) objects.Add(behaviour.gameObject);
			foreach (GameObject go in objects) go.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The text of key in the current language, or the key itself when there is none.
	/// </summary>
	public static string Get(string key)
	{
		_ = language;
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}

	/// <summary>
	/// Reads the language's data; until some arrives, Get answers keys and the next call tries again.
	/// </summary>
	static void Load(string lang)
	{
		byte[] bytes = loadFunction != null ? loadFunction(lang) : null;
		if (bytes == null) return;
		mLoaded = true;
		mDictionary = new Dictionary<string, string>();
		string[] lines = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Replace("\r", "").Split('\n');
		if (lines[0].StartsWith("KEY,"))
		{
			List<string> header = SplitCsv(lines[0]);
			int column = header.IndexOf(lang);
			if (column < 1) column = 1;
			for (int i = 1; i < lines.Length; i++)
			{
				List<string> fields = SplitCsv(lines[i]);
				if (fields.Count > column && fields[0].Length > 0) mDictionary[fields[0]] = Unescape(fields[column]);
			}
		}
		else
		{
			foreach (string line in lines)
			{
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("//")) continue;
				mDictionary[line.Substring(0, eq).Trim()] = Unescape(line.Substring(eq + 1).Trim());
			}
		}
	}

	static string Unescape(string text)
	{
		return text.Replace("\\n", "\n");
	}

	/// <summary>
	/// The fields of one CSV line; a quoted field may hold commas and doubled quotes.
	/// </summary>
	static List<string> SplitCsv(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < line.Length && line[i + 1] == '"') field.Append(line[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields;
	}
}
