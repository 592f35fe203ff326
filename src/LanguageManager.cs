using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized texts. A pack is the text file Resources/Languages/&lt;Language&gt; made of
/// "key=value" lines; blank lines and lines starting with '#' are skipped, and "\n" in a value
/// stands for a line break.
/// </summary>
public static class LanguageManager
{
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string> ();

	/// <summary>
	/// Gets a value indicating whether a language pack has been loaded.
	/// </summary>
	/// <value><c>true</c> once LoadLanguageFile has read a pack; otherwise, <c>false</c>.</value>
	public static bool PackLoaded { get; private set; }

	/// <summary>
	/// Reads the pack of the given language, replacing the texts loaded before.
	/// </summary>
	/// <param name="language">Language.</param>
	public static void LoadLanguageFile (Language language)
	{
		TextAsset file = Resources.Load ("Languages/" + language, typeof(TextAsset)) as TextAsset;
		if (file == null)
		{
			Debug.LogError ("Language pack not found: Languages/" + language);
			return;
		}

		texts.Clear ();
		string content = file.text.TrimStart ('\uFEFF');
		foreach (string rawLine in content.Split ('\n'))
		{
			string line = rawLine.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
			{
				continue;
			}

			int separator = line.IndexOf ('=');
			if (separator <= 0)
			{
				continue;
			}

			string key = line.Substring (0, separator).Trim ();
			string value = line.Substring (separator + 1).Trim ().Replace ("\\n", "\n");
			texts [key] = value;
		}

		PackLoaded = true;
		Debug.Log ("Language pack loaded: " + language + " (" + texts.Count + " texts)");
	}

	/// <summary>
	/// Gets the text of the given key in the loaded language.
	/// </summary>
	/// <returns>The text, or the key itself when the pack has no such key.</returns>
	/// <param name="key">Key.</param>
	public static string GetText (string key)
	{
		string value;
		if (key != null && texts.TryGetValue (key, out value))
		{
			return value;
		}
		return key;
	}
}
