using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's text table: key to text in the current language.
/// The table that ships with the program is text/localization/LANGUAGE.txt (found through
/// AssetBundleLoader, which falls back to Resources); TitleMain may download a newer table and hand
/// it over in textFromWeb, whose entries then replace the shipped ones. A file holds one entry a
/// line, "KEY = text" (or "KEY", a tab, text); "\n" in a text stands for a line break, and empty
/// lines and lines starting with "//" are skipped. A key that no table holds reads as the key
/// itself.
/// </summary>
public class Localization
{
	/// <summary>Language code of the table files (the downloaded one is named the same).</summary>
	public static string language = "ko";

	/// <summary>Text of a downloaded table; applied by Reload.</summary>
	public static string textFromWeb;

	private static Localization s_instance;

	public static Localization instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new Localization();
				s_instance.Load();
			}
			return s_instance;
		}
	}

	/// <summary>The shipped table only.</summary>
	private readonly Dictionary<string, string> m_static = new Dictionary<string, string>();
	/// <summary>The shipped table with the downloaded entries laid over it.</summary>
	private readonly Dictionary<string, string> m_current = new Dictionary<string, string>();

	public static string GetLanguage()
	{
		return language;
	}

	/// <summary>Reads the tables again, e.g. after textFromWeb was set.</summary>
	public static void Reload()
	{
		instance.Load();
	}

	private void Load()
	{
		m_static.Clear();
		m_current.Clear();

		TextAsset shipped = AssetBundleLoader.Load<TextAsset>("text/localization/" + GetLanguage() + ".txt");
		if (shipped != null)
		{
			Parse(shipped.text, m_static);
		}
		foreach (KeyValuePair<string, string> pair in m_static)
		{
			m_current[pair.Key] = pair.Value;
		}
		if (!string.IsNullOrEmpty(textFromWeb))
		{
			Parse(textFromWeb, m_current);
		}
	}

	private static void Parse(string text, Dictionary<string, string> table)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}

		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//", StringComparison.Ordinal))
			{
				continue;
			}

			int tab = line.IndexOf('\t');
			int equals = line.IndexOf('=');
			int split = tab >= 0 && (equals < 0 || tab < equals) ? tab : equals;
			if (split <= 0)
			{
				continue;
			}

			string key = line.Substring(0, split).Trim();
			string value = line.Substring(split + 1);
			if (split == equals && value.StartsWith(" ", StringComparison.Ordinal))
			{
				value = value.Substring(1);
			}
			if (key.Length > 0)
			{
				table[key] = value.Replace("\\n", "\n");
			}
		}
	}

	/// <summary>The text for the key (downloaded table first); the key itself when no table has it.</summary>
	public string Get(string key)
	{
		string value;
		if (key != null && m_current.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	/// <summary>The text for the key from the shipped table only; the key itself when it lacks it.</summary>
	public string GetStatic(string key)
	{
		string value;
		if (key != null && m_static.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	public static string Localize(string text_id)
	{
		return instance.Get(text_id);
	}

	/// <summary>The key's text with {0}, {1}... filled from args; the unfilled text when it is no valid format.</summary>
	public static string Localize(string key, params object[] args)
	{
		string text = instance.Get(key);
		if (args == null || args.Length == 0)
		{
			return text;
		}
		try
		{
			return string.Format(text, args);
		}
		catch (FormatException)
		{
			return text;
		}
	}

	public static string LocalizeStatic(string key)
	{
		return instance.GetStatic(key);
	}
}
