/*
 * Static pass-throughs to I2's LocalizationManager: they translate a term, get or set the current
 * language, and list every language it knows.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;

namespace I2.Loc
{
	public class LocalizableManager
	{
		public static string GetString(string text)
		{
			return LocalizationManager.GetTermTranslation(text);
		}

		public static string GetCurrentLanguage()
		{
			return LocalizationManager.CurrentLanguage;
		}

		public static void SetCurrentLanguage( string language )
		{
			LocalizationManager.CurrentLanguage = language;
		}

		public static List<string> GetAllLanguages()
		{
			return LocalizationManager.GetAllLanguages();
		}
	}
}
