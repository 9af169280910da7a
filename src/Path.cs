using System;
using System.IO;
using Microsoft.Win32;

namespace _009
{
	/// <summary>
	/// Chemins du jeu (lus dans la base de registre) et du profil (dans Mes Documents).
	/// Chaque dossier se termine par un antislash.
	/// </summary>
	public class Path
	{
		/// <summary>Dossier d'installation du jeu, écrit par son installeur.</summary>
		private static string str_PCM_DIRECTORY
		{
			get
			{
				string dir = "";
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Cyanide\\PCM09"))
					if (key != null && key.GetValue("InstallDir") != null)
						dir = key.GetValue("InstallDir").ToString();
				return dir.EndsWith("\\") || dir.EndsWith("/") ? dir : dir + "\\";
			}
		}

		/// <summary>Profil créé par le jeu à son premier lancement.</summary>
		private static string str_MYDOCS_DIRECTORY
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\Cyanide\\PCM09\\"; }
		}

		public static string str_PCM_CUSTOMDB_DIRECTORY { get { return str_MYDOCS_DIRECTORY + "CustomDB\\"; } }
		public static string str_EXPORT_DIRECTORY { get { return str_MYDOCS_DIRECTORY + "Export\\"; } }

		public static string str_EXPORTER_FILE { get { return str_PCM_DIRECTORY + "Tools\\Exporter.exe"; } }
		public static string str_PCM_CountryFlag { get { return str_PCM_DIRECTORY + "Graphics\\Flags\\"; } }
		public static string str_PCM_TGA_cyclist_photo { get { return str_PCM_DIRECTORY + "Graphics\\Cyclists\\"; } }
		public static string str_PCM_TeamLogo_photo { get { return str_PCM_DIRECTORY + "Graphics\\TeamLogos\\"; } }
		public static string str_PCM_TGA_equipment_photo { get { return str_PCM_DIRECTORY + "Graphics\\Equipment\\"; } }
		public static string str_PCM_MiniMaillot_photo { get { return str_PCM_DIRECTORY + "Graphics\\MiniJerseys\\"; } }
		public static string str_PCM_Stages { get { return str_PCM_DIRECTORY + "Stages\\"; } }
		public static string str_PCM_Classifications { get { return str_PCM_DIRECTORY + "Classifications\\"; } }

		public static bool CheckMyDocs()
		{
			return DirectoryExists(str_MYDOCS_DIRECTORY);
		}

		/// <summary>
		/// Copie chaque base officielle (Database\*.cdb) dans le dossier des bases personnalisées,
		/// sans jamais écraser une copie déjà présente.
		/// </summary>
		public static void CopyOfficialRelease()
		{
			string officialDir = str_PCM_DIRECTORY + "Database\\";
			if (!DirectoryExists(officialDir))
				return;
			CreateDirectory(str_PCM_CUSTOMDB_DIRECTORY);
			foreach (string cdb in Directory.GetFiles(officialDir, "*.cdb"))
			{
				string target = str_PCM_CUSTOMDB_DIRECTORY + ExtractFileNameFromPath(cdb, true);
				if (!FileExists(target))
					File.Copy(cdb, target);
			}
		}

		/// <summary>Nom du fichier seul, avec ou sans son extension.</summary>
		public static string ExtractFileNameFromPath(string path, bool withExtension)
		{
			string name = path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
			if (!withExtension && name.LastIndexOf('.') > 0)
				name = name.Substring(0, name.LastIndexOf('.'));
			return name;
		}

		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		public static bool DirectoryExists(string path)
		{
			return Directory.Exists(path);
		}

		public static void CreateDirectory(string path)
		{
			Directory.CreateDirectory(path);
		}

		/// <summary>Dossier qui contient le fichier, sans séparateur final.</summary>
		public static string GetParent(string file)
		{
			return file.Substring(0, file.LastIndexOfAny(new char[] { '\\', '/' }));
		}
	}
}
