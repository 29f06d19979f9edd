/*
 * Reads one data sheet, a CSV file (a header row of field names, then one row per entry), from the
 * game's Resources/Data/ when useResources is set, otherwise from the server, and hands it to the
 * callback (not called when the server can't be reached). Bytes is the raw file; GetInstance maps the rows onto the public fields of a type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class WWWData
{
	public enum eSpreadSheetList
	{
		Config,
		Stage,
		Wave,
		NewTowerStage,
		LevelInfo,
		ScoreItem,
		Item,
		EnchantPrice,
		Skill,
		StancePrice,
		Gambling,
		DailyMission,
		Monster,
		SalesItem,
		Rank,
		Attend,
		Achievement,
		Locale,
		LimitedPackageInfo,
		EnchantStanceUpgradeInfo,
	}

	public delegate void Callback(WWWData www);

	public static bool useResources = false;
	public static string m_Url = ServerManager.m_Domain + "data/";

	public byte[] Bytes;

	public WWWData(byte[] bytes)
	{
		Bytes = bytes;
	}

	public static void RequestReadFromGoogleDrive(int sheet, Callback callback)
	{
		string name = ((eSpreadSheetList)sheet).ToString();
		if (useResources)
			callback(new WWWData(Resources.Load<TextAsset>("Data/" + name).bytes));
		else
			ServerManager.Instance.StartCoroutine(Read(m_Url + name + ".csv", callback));
	}

	static IEnumerator Read(string url, Callback callback)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
			Util.DebugLog("WWWData - URL:" + url + " Error : " + www.error);
		else
			callback(new WWWData(www.bytes));
	}

	public T GetInstance<T>()
	{
		List<string[]> rows = ParseCSV(Encoding.UTF8.GetString(Bytes).TrimStart('\uFEFF'));
		Type type = typeof(T).IsArray ? typeof(T).GetElementType() : typeof(T);
		Array items = Array.CreateInstance(type, Math.Max(rows.Count - 1, 0));
		for (int r = 1; r < rows.Count; r++)
		{
			object item = Activator.CreateInstance(type);
			for (int c = 0; c < rows[0].Length && c < rows[r].Length; c++)
			{
				FieldInfo field = type.GetField(rows[0][c].Trim());
				if (field != null && rows[r][c] != string.Empty)
					field.SetValue(item, Convert.ChangeType(rows[r][c], field.FieldType, CultureInfo.InvariantCulture));
			}
			items.SetValue(item, r - 1);
		}
		if (typeof(T).IsArray)
			return (T)(object)items;
		return items.Length > 0 ? (T)items.GetValue(0) : default(T);
	}

	static List<string[]> ParseCSV(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char ch = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (ch != '"')
					cell.Append(ch);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					cell.Append(text[++i]);
				else
					quoted = false;
			}
			else if (ch == '"')
				quoted = true;
			else if (ch == ',' || ch == '\n')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
				if (ch == '\n')
				{
					if (row.Count > 1 || row[0] != string.Empty)
						rows.Add(row.ToArray());
					row.Clear();
				}
			}
			else if (ch != '\r')
				cell.Append(ch);
		}
		return rows;
	}
}
