using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace _009
{
	/// <summary>
	/// Libellés et messages de l'interface, lus dans un fichier XML par langue (dossier Language
	/// du programme). L'anglais est chargé au démarrage.
	/// </summary>
	public class Language
	{
		private static Dictionary<string, string> m_Labels = new Dictionary<string, string>();
		private static string m_ForumURL = "";

		static Language()
		{
			SwitchTo("English");
		}

		private static string LanguageDirectory
		{
			get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language"); }
		}

		/// <summary>One "name§display§flagcode" entry per language file.</summary>
		public static string[] GetListLanguages()
		{
			List<string> languages = new List<string>();
			foreach (string file in Directory.GetFiles(LanguageDirectory, "*.xml"))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				XmlElement root = doc.DocumentElement;
				languages.Add(root.GetAttribute("name") + "§" + root.GetAttribute("display") + "§" + root.GetAttribute("flag"));
			}
			languages.Sort();
			return languages.ToArray();
		}

		/// <summary>Loads the labels of the language file Language\name.xml.</summary>
		public static void SwitchTo(string name)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(System.IO.Path.Combine(LanguageDirectory, name + ".xml"));
			Dictionary<string, string> labels = new Dictionary<string, string>();
			foreach (XmlElement label in doc.DocumentElement.GetElementsByTagName("label"))
				labels[label.GetAttribute("key")] = label.InnerText;
			m_Labels = labels;
			m_ForumURL = doc.DocumentElement.GetAttribute("forum");
		}

		/// <summary>The label of the key in the current language; the key itself when it has none.</summary>
		public static string GetLabelFromkey(string key)
		{
			string label;
			return m_Labels.TryGetValue(key, out label) ? label : key;
		}

		public static void MsgBox(string key, params object[] args)
		{
			MessageBox.Show(string.Format(GetLabelFromkey(key), args));
		}

		public static DialogResult OptionMsgBox(string key, MessageBoxButtons buttons, params object[] args)
		{
			return MessageBox.Show(string.Format(GetLabelFromkey(key), args), "", buttons);
		}

		public static string GetForumURL()
		{
			return m_ForumURL;
		}
	}
}
