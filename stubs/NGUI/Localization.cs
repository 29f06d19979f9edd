// Stand-in for NGUI's Localization: a key table loaded from a CSV ("KEY,<Language>..." then one row per key); as in NGUI,
// the first use with nothing loaded reads its file from Resources, which the game ships as Data/Locale.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = new string[0];
	static string mLanguage;
	static int mLanguageIndex = -1;

	public static string language
	{
		get { return mLanguage ?? (mLanguages.Length > 0 ? mLanguages[0] : null); }
		set
		{
			mLanguage = value;
			mLanguageIndex = Array.IndexOf(mLanguages, value);
		}
	}

	public static bool LoadCSV(byte[] bytes)
	{
		List<List<string>> rows = ReadCSV(new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd());
		if (rows.Count == 0 || rows[0][0] != "KEY") return false;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		mDictionary.Clear();
		for (int i = 1; i < rows.Count; ++i)
			if (rows[i][0].Length > 0) mDictionary[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
		return true;
	}

	public static string Get(string key)
	{
		if (mDictionary.Count == 0)
		{
			UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Data/Locale");
			if (asset != null && LoadCSV(asset.bytes)) language = language;
		}
		string[] vals;
		if (mDictionary.TryGetValue(key, out vals) && mLanguageIndex >= 0 && mLanguageIndex < vals.Length)
			return vals[mLanguageIndex];
		return key;
	}

	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				row.Add(cell.ToString());
				cell.Clear();
			}
			else if (c == '\n')
			{
				row.Add(cell.ToString().TrimEnd('\r'));
				cell.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0)
		{
			row.Add(cell.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
