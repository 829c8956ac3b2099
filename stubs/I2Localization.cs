// Stand-in for I2 Localization, the plug-in that gives the game its texts, not the plug-in itself:
// the terms and languages come from the shipped Assets/Resources/I2Languages.csv (a header
// "Key,<language>,..." and a line a term), the current language picks the translation, and
// registered global parameters fill their {[NAME]} places.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string current;
		internal static readonly List<RegisterGlobalParameters> ParamManagers = new List<RegisterGlobalParameters>();

		static LocalizationManager()
		{
			Engine.Resetting += () => { current = null; ParamManagers.Clear(); };
		}

		static void Load()
		{
			if (languages != null) return;
			languages = new List<string>();
			terms = new Dictionary<string, string[]>();
			string file = Path.Combine(Application.dataPath, "Resources", "I2Languages.csv");
			string[] lines = File.ReadAllLines(file);
			languages.AddRange(lines[0].Split(',')[1..]);
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].Split(',');
				if (cells.Length < 2) continue;
				string[] texts = new string[languages.Count];
				for (int l = 0; l < texts.Length && l + 1 < cells.Length; l++) texts[l] = cells[l + 1].Replace("\\n", "\n");
				terms[cells[0]] = texts;
			}
		}

		internal static List<string> Languages { get { Load(); return languages; } }

		/// <summary>The shipped language a name stands for: the name itself, or without its region in
		/// brackets when that is allowed, as "English (United States)" stands for English.</summary>
		static string Supported(string language, bool allowDiscardingRegion)
		{
			if (string.IsNullOrEmpty(language)) return null;
			if (Languages.Contains(language)) return language;
			int bracket = language.IndexOf('(');
			if (allowDiscardingRegion && bracket > 0)
			{
				string plain = language.Substring(0, bracket).Trim();
				if (Languages.Contains(plain)) return plain;
			}
			return null;
		}

		/// <summary>Setting a language that isn't shipped leaves the current one.</summary>
		public static string CurrentLanguage
		{
			get { return current ?? Languages[0]; }
			set
			{
				string supported = Supported(value, true);
				if (supported != null) current = supported;
			}
		}

		public static List<string> GetAllLanguages() { return new List<string>(Languages); }

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true)
		{
			return Supported(Language, AllowDiscartingRegion) != null;
		}

		/// <summary>The term's text in the current language with its global parameters filled, or null
		/// for an unknown term.</summary>
		public static string GetTermTranslation(string Term)
		{
			Load();
			string[] texts;
			if (Term == null || !terms.TryGetValue(Term, out texts)) return null;
			string text = texts[Languages.IndexOf(CurrentLanguage)];
			if (text == null) return null;
			int start, from = 0;
			while ((start = text.IndexOf("{[", from)) >= 0)
			{
				int end = text.IndexOf("]}", start);
				if (end < 0) break;
				string value = null;
				foreach (RegisterGlobalParameters manager in ParamManagers.ToArray())
					if ((value = manager.GetParameterValue(text.Substring(start + 2, end - start - 2))) != null) break;
				if (value == null) { from = end + 2; continue; }
				text = text.Substring(0, start) + value + text.Substring(end + 2);
				from = start + value.Length;
			}
			return text;
		}
	}

	public class LanguageSource : MonoBehaviour
	{
		public List<string> GetLanguages() { return LocalizationManager.GetAllLanguages(); }
	}

	public class Localize : MonoBehaviour
	{
		/// <summary>The translation being applied, which OnModifyLocalization callbacks may change.</summary>
		public static string MainTranslation;
	}

	/// <summary>A script that gives values for {[NAME]} places while it is enabled.</summary>
	public abstract class RegisterGlobalParameters : MonoBehaviour
	{
		public virtual void OnEnable()
		{
			if (!LocalizationManager.ParamManagers.Contains(this)) LocalizationManager.ParamManagers.Add(this);
		}

		public virtual void OnDisable() { LocalizationManager.ParamManagers.Remove(this); }

		public virtual string GetParameterValue(string ParamName) { return null; }
	}

	public interface IResourceManager_Bundles
	{
		T LoadFromBundle<T>(string path) where T : UnityEngine.Object;
	}

	public class ResourceManager
	{
		static ResourceManager instance;
		public static ResourceManager pInstance { get { return instance ?? (instance = new ResourceManager()); } }
		public readonly List<IResourceManager_Bundles> mBundleManagers = new List<IResourceManager_Bundles>();
	}
}
