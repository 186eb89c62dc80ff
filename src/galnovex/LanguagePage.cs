/*
 * Language picker. The chosen index switches localization and is saved, every LocalizedText is
 * refreshed, and then the page returns to the previous one.
 */
using UnityEngine;

namespace galnovex
{
	public class LanguagePage : PopupPage
	{
		public void OnChangeLanguage(int lang)
		{
			ChangeLanguage(lang);
			GoBack();
		}

		private void ChangeLanguage(int value)
		{
			if (Game.UserPref.Data.curLang == value) return;

			Localization.Language lang = (Localization.Language)value;
			Game.Localization.Setup(lang.ToString());
			Game.UserPref.Data.curLang = value;
			Game.UserPref.Save();

			// FindObjectsOfTypeAll also finds inactive objects, so hidden pages get the new text
			// as well.
			LocalizedText[] locTexts = Resources.FindObjectsOfTypeAll(typeof(LocalizedText)) as LocalizedText[];
			foreach (var text in locTexts)
			{
				text.UpdateText();
			}
		}
	}
}
