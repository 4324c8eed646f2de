// Replacement for ULIB's LanguageManager and LanguageLoader: labels per language read from plain
// key=value text files. The list file names the languages (code=display name); each language's
// labels are in <code>.txt beside it.
using System.Collections.Generic;

namespace ULIB
{
	public static class LanguageManager
	{
		static readonly Dictionary<string, Dictionary<string, string>> Labels = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>The code of the language GetLabel answers in.</summary>
		public static string Language { get; set; }

		/// <summary>The codes of the loaded languages.</summary>
		public static List<string> LanguageList
		{
			get { return new List<string>(Labels.Keys); }
		}

		/// <summary>The current language's label for key, else key itself.</summary>
		public static string GetLabel(string key)
		{
			Dictionary<string, string> labels;
			string label;
			if (Language != null && Labels.TryGetValue(Language, out labels) && labels.TryGetValue(key, out label))
				return label;
			return key;
		}

		internal static void SetLabels(string language, Dictionary<string, string> labels)
		{
			Labels[language] = labels;
		}
	}

	public static class LanguageLoader
	{
		static string _folder = "";

		/// <summary>Language code to display name, from the last list loaded.</summary>
		public static Dictionary<string, string> languageList = new Dictionary<string, string>();

		/// <summary>Sets the folder the list and label files are read from.</summary>
		public static void Init(string folder)
		{
			_folder = folder;
		}

		/// <summary>Reads the list file and every listed language's labels; the first language
		/// becomes current when none of the listed ones is.</summary>
		public static void LoadList(string file)
		{
			languageList = FileManager.LoadIni(_folder + file);
			foreach (string language in languageList.Keys)
			{
				LanguageManager.SetLabels(language, FileManager.LoadIni(_folder + language + ".txt"));
				if (LanguageManager.Language == null || !languageList.ContainsKey(LanguageManager.Language))
					LanguageManager.Language = language;
			}
		}
	}
}
