/*
 * Texts of the game in each language, read from the Localization text file in Resources: a header
 * line "Key<TAB>language<TAB>...", then one line a key with its text in each language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	public class Localization
	{
		// The index is the language saved in SaveData.curLang.
		public enum Language
		{
			Russian,
			German,
			French,
			Spanish,
			Italian,
			Portuguese,
			Japanese,
			Korean,
			Chinese,
			English
		}

		private const string FileName = "Localization";

		private Dictionary<string, string> _texts = new Dictionary<string, string>();

		public void Setup(string languageName)
		{
			_texts.Clear();

			string[] lines = Resources.Load<TextAsset>(FileName).text.Split('\n');
			int column = Array.IndexOf(lines[0].TrimEnd('\r').Split('\t'), languageName);

			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				if (column > 0 && column < cells.Length)
				{
					_texts[cells[0]] = cells[column];
				}
			}
		}

		// A key without a text in the current language is shown as it is.
		public string Localize(string key)
		{
			string text;
			return _texts.TryGetValue(key, out text) ? text : key;
		}
	}
}
