/*
 * Holds the fixed values that the editor's other classes share: element and attribute names of the
 * export XML, the list of tables the editor loads and writes back, division, team and equipment
 * keys, DataView filter strings, stage type and relief keys with their list positions, default
 * values for new rows, and the anchored input patterns with a plain-words description of each.
 * Most members are compile-time constants. Only exportTable and the two stage lookups do any work:
 * the first checks membership in the table list, and the other two convert between a list position
 * and a database key in either direction.
 */
using System;

namespace _009
{
	/// <summary>
	/// Constantes du programme : noms du format d'export, clés de la base, limites, valeurs par
	/// défaut, filtres et expressions régulières des champs saisis.
	/// </summary>
	public class Const
	{
		// Export XML names
		public const string db = "database";
		/// <summary>
		/// The database element carries both NumOTables and NumTables; in the test export both are
		/// 1.
		/// </summary>
		public const string db_NumOTables = "NumOTables";
		public const string db_NumTables = "NumTables";
		public const string table = "table";
		/// <summary>
		/// Tables and columns both use "name" and "id" as attribute names, so a change to one pair
		/// of constants must keep the other pair in step.
		/// </summary>
		public const string table_name = "name";
		public const string table_id = "id";
		public const string table_NumRows = "NumRows";
		public const string table_NumOCols = "NumOCols";
		public const string table_NumCols = "NumCols";
		public const string column = "column";
		public const string column_name = "name";
		public const string column_ID = "id";
		public const string column_type = "type";
		public const string cell = "cell";
		public const string list = "list";
		/// <summary>
		/// A list element's size attribute counts its cells: the test export writes (1,2) as size 2
		/// with two cells, and an empty list as size 0.
		/// </summary>
		public const string list_size = "size";

		/// <summary>The tables the editor loads and writes back; any other table is copied through.</summary>
		private static readonly string[] ExportedTables = {
			"DYN_cyclist", "DYN_team", "DYN_track_cyclist", "DYN_national_team", "STA_country",
			"STA_race", "STA_stage", "STA_UCI_class", "STA_type_invitation", "STA_type_tour",
			"STA_equipment_marques", "STA_equipment", "STA_cyclist_state", "GAM_config" };

		/// <summary>
		/// Array.IndexOf compares the whole string and is case-sensitive, so "DYN_team" is in the
		/// list and "dyn_team" is not.
		/// </summary>
		public static bool exportTable(string tablename)
		{
			return Array.IndexOf(ExportedTables, tablename) >= 0;
		}

		// Divisions (STA_division keys)
		public const string STA_division_CyaToptour = "1";
		/// <summary>
		/// The division keys are strings, but filterteam below writes the same 1 and 2 as literal
		/// numbers, so both places must change together.
		/// </summary>
		public const string STA_division_Professional = "2";
		public const int LOOSER_TEAM = 50;
		public const int MinProTourTeam = 2;
		public const int MaxProTourTeam = 4;
		public const int MinTrackRiders = 3;
		public const string InvitationCyaTopTour = "CYA_TOPTOUR";

		// Filtres des grilles (DataView.RowFilter)
		public const string filterteam = "fkIDdivision = 1 OR fkIDdivision = 2";
		/// <summary>
		/// This is static readonly rather than const because appending an int to a string is not a
		/// constant expression. It evaluates to "fkIDdivision = 1 OR fkIDdivision = 2 OR IDteam =
		/// 50". The clauses are bare ORs, so combining it with an AND needs parentheses around it.
		/// </summary>
		public static readonly string filterteamfree = filterteam + " OR IDteam = " + LOOSER_TEAM;
		/// <summary>Road races (type 1) without the national championships (UCI class 9).</summary>
		public const string filterracenonat = "fkIDtype_race = 1 AND fkIDnewUCI_class <> 9";

		// Equipment types (STA_equipment_marques.fkIDtype_equipment)
		public const int FrameID = 1;
		public const int WheelID = 2;
		public const int HelmetID = 3;
		public const string JerseySuffix = "_mini";

		// Stage types and reliefs; the list positions are road/TT/TTT and flat/hilly/mountain
		public const int stage_roadrace = 1;
		public const int stage_clm = 2;
		public const int stage_ttt = 3;
		public const int relief_Flat = 1;
		public const int relief_Hill = 2;
		public const int relief_Mountain = 3;
		/// <summary>
		/// A key's position in these arrays is its list position: StageTypes gives 0→1, 1→2 and
		/// 2→3.
		/// </summary>
		private static readonly int[] StageTypes = { stage_roadrace, stage_clm, stage_ttt };
		private static readonly int[] StageReliefs = { relief_Flat, relief_Hill, relief_Mountain };

		/// <summary>fromIndex: list position to key; otherwise key to list position.</summary>
		public static int GetStageTypeFromIndex(bool fromIndex, int value)
		{
			// From an index, a value outside 0..2 throws IndexOutOfRangeException. From a key, an
			// unknown key returns -1. For example, (true, 1) gives 2 (stage_clm) and (false, 3)
			// gives 2.
			return fromIndex ? StageTypes[value] : Array.IndexOf(StageTypes, value);
		}

		public static int GetStageReliefFromIndex(bool fromIndex, int value)
		{
			// Works the same way for reliefs: position 1 gives relief_Hill, which is the "Hilly"
			// entry at Items[1] of the stage relief list.
			return fromIndex ? StageReliefs[value] : Array.IndexOf(StageReliefs, value);
		}

		// Ecarts de temps (minutes)
		public const int Timegap_little = 7;
		public const int Timegap_medium = 10;
		public const int Timegap_big = 20;
		public const int Timegap_clm = 0;
		public const int AddTemperature = 10;
		public const int MaxStageMonth = 10;
		public const int MaxStageDay = 14;

		// Type tour (STA_type_tour.CONSTANT)
		public const string TypeTour_CLAS_PLONLY = "CLAS_PLONLY";
		/// <summary>
		/// These must equal the CONSTANT column text exactly, because they are compared as strings.
		/// </summary>
		public const string TypeTour_CLAS_PLVAL = "CLAS_PLVAL";
		public const string TypeTour_CLAS_VAL = "CLAS_VAL";
		public const string TypeTour_CLAS_MO = "CLAS_MO";
		public const string TypeTour_CLAS_ROUBAIX = "CLAS_ROUBAIX";
		public const string TypeTour_CLAS_RVV = "CLAS_RVV";
		public const string TypeTour_CLAS_TTT = "CLAS_TTT";
		public const string TypeTour_GRAND_TOUR = "GRAND_TOUR";
		public const string TypeTour_PETITS_TOURS_MO_TT = "PETITS_TOURS_MO_TT";
		public const string TypeTour_PETITS_TOURS_MO_NOTT = "PETITS_TOURS_MO_NOTT";
		public const string TypeTour_PETITS_TOURS_VAL_TT = "PETITS_TOURS_VAL_TT";
		public const string TypeTour_PETITS_TOURS_VAL_NOTT = "PETITS_TOURS_VAL_NOTT";
		public const string TypeTour_PETITS_TOURS_PL_VAL = "PETITS_TOURS_PL_VAL";
		public const string TypeTour_PETITS_TOURS_PL_TT = "PETITS_TOURS_PL_TT";
		public const string TypeTour_PETITS_TOURS_PL_NOTT = "PETITS_TOURS_PL_NOTT";
		public const string TypeTour_PETITS_TOURS_NORD = "PETITS_TOURS_NORD";

		/// <summary>Rider types in key order (key = position + 1).</summary>
		public static readonly string[] TypeRiders = { "Sprinter", "Puncheur", "Climber", "Time trialist", "Cobbles", "Breakaway", "Stage racer" };
		/// <summary>Calendars in key order (key = position + 1).</summary>
		public static readonly string[] Calendars = { "World", "Europe", "America", "Asia", "Oceania" };

		// Valeurs par défaut
		public const int defaultRider_country = 1;
		public const string defaultCyclist_serious = "0";
		/// <summary>
		/// "()" is the empty list in the same parenthesised, comma-separated text form as "(1,2)".
		/// </summary>
		public const string defaultCyclist_bonusfitness = "()";
		public const string defaultTeam_state = "1";
		public const string defaultTeam_tgaskin = "skin_default";
		public const string defaultTeam_isactive = "1";
		public const string defaultTeam_type = "1";
		public const string defaultTrack_team = "0";
		public const string defaultRace_Class = "CLAS_1_1";
		public const string defaultRace_Classif = "classif_default.xml";
		public const int defaultRace_MinCyclists = 6;
		public const int defaultRace_MaxCyclists = 8;
		public const string defaultRace_isactive = "1";
		public const string defaultRace_type = "1";
		public const string defaultRace_list_teams = "()";
		public const string defaultStage_XML = "stage_default.xml";
		public const int defaultStage_Distance = 180;
		public const string defaultStage_WindDir = "400";
		public const string defaultStage_isselected = "1";

		// Interface
		public const int SizeScroll = 20;

		// Expressions régulières des saisies, ancrées (une saisie vide est refusée)
		public const string regex_firstlastname = @"^[A-Za-zÀ-ÿ][A-Za-zÀ-ÿ' .-]*$";
		/// <summary>
		/// The pattern above requires a leading letter, so an empty first name is refused, while
		/// "O'Neil" or "Jean-Paul" is accepted.
		/// </summary>
		public const string expected_firstlastname = "letters, spaces, ' . -";
		public const string regex_teamname = @"^[A-Za-z0-9À-ÿ][A-Za-z0-9À-ÿ' .&-]*$";
		public const string expected_teamname = "letters, digits, spaces, ' . & -";
		/// <summary>
		/// Exactly 2 to 6 ASCII letters or digits: "ABC1" matches, while "A" and "AB-C" do not.
		/// </summary>
		public const string regex_teamabb = @"^[A-Za-z0-9]{2,6}$";
		public const string expected_teamabb = "2 to 6 letters or digits";
		/// <summary>
		/// Lowercase only, with a final part of 2 to 4 letters: "circuit.fr" matches and
		/// "Circuit.fr" does not.
		/// </summary>
		public const string regex_mailsuffix = @"^[a-z0-9-]+(\.[a-z0-9-]+)*\.[a-z]{2,4}$";
		public const string expected_mailsuffix = "domain.tld";
		public const string regex_mailadress = @"^[A-Za-z0-9._-]+@[a-z0-9-]+(\.[a-z0-9-]+)*\.[a-z]{2,4}$";
		public const string expected_mailadress = "name@domain.tld";
		/// <summary>
		/// Digits only, with no sign or separator: "007" matches and "-1" does not.
		/// </summary>
		public const string regex_int = @"^[0-9]+$";
		public const string expected_int = "a whole number";
		/// <summary>
		/// The same as the team name pattern, but with &amp; swapped for the comma and brackets.
		/// </summary>
		public const string regex_racestagename = @"^[A-Za-z0-9À-ÿ][A-Za-z0-9À-ÿ' .,()-]*$";
		public const string expected_racestagename = "letters, digits, spaces, ' . , ( ) -";
	}
}
