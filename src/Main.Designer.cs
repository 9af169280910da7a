using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace _009
{
	/// <summary>
	/// La classe principale du programme contenant toutes les fonctions de gestion de l'ihm
	/// </summary>
	public partial class Main : System.Windows.Forms.Form
	{
		/// <summary>Instance de la classe fonctions de lecture et ecriture</summary> 
		IO_functions m_ImportCDB;

		//
		// Variables diverses :
		//

		/// <summary>Repertoire de travail en cours en cas de modification OfficialXXX ou autre</summary> 
		public string m_Working_Directory;

		/// <summary>Instance de la bdd en cours</summary> 
		public CyanideDatabase m_DatabaseClient;

		/// <summary>Le label au cours des modifications de paramètres</summary>
		public Label m_CurrentEditedLabel;

		/// <summary>L'image au cours des modifications de paramètres</summary>
		public PictureBox m_CurrentEditedPhoto;

		/// <summary>Le champ identifiant au cours des modifications de paramètres</summary>
		public MaskedTextBox m_CurrentEditedLabelId;

		/// <summary>Les images des différents types de matériel (pour Tab:EDIT TEAM)</summary>
		public Image[] m_EquipementPictures;

		/// <summary>flag indicating we need to kill application </summary> 
		bool KillApplication = false;

		#region windows stuff

		
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ToolStripDropDownButton toolStripDropDownButton1;
		private ToolStripMenuItem openCDBToolStripMenuItem;
		private ToolStripMenuItem openXMLToolStripMenuItem;
		private ToolStripMenuItem saveXMLToolStripMenuItem;
		private ToolStripMenuItem quitToolStripMenuItem;
		private ToolStripDropDownButton toolStripDropDownButton3;
		private OpenFileDialog Dialbox_OpenCDB;
		private OpenFileDialog Dialbox_OpenXML;
		private OpenFileDialog ChangeTgaPhoto;
		private System.Windows.Forms.GroupBox WaitFrame;
		private System.Windows.Forms.ProgressBar WaitBar;
		private System.Windows.Forms.Label WaitLabel;
		private DataGridView ChooseNation;
		private ToolStripMenuItem françaisToolStripMenuItem;
		private ToolStripMenuItem englishToolStripMenuItem;
		private ToolStripMenuItem españolToolStripMenuItem;
		private ToolStrip Menubar;
		private ToolStripDropDownButton MenuBar_File;
		private ToolStripMenuItem MenuBar_file_OpenCDB;
		private ToolStripMenuItem MenuBar_file_OpenXML;
		private ToolStripMenuItem MenuBar_file_SaveXML;
		private ToolStripMenuItem MenuBar_file_Quit;
		private BindingSource TeamViewbindingSource;
		private ToolStripDropDownButton MenuBar_Language;
		private DataGridView ChooseNationalTeam;
		private DataGridView ChooseRoadTeam;
		private BindingSource RoadTeamBindingSource;
		private OpenFileDialog ChangeJersey;
		private OpenFileDialog ChangeTeamLogo;
		private ToolStripMenuItem MenuBar_file_SaveCDB;
		private SaveFileDialog DialBox_SaveCDB;
		private TabPage tabPage7;
		private WebBrowser FAQ_forum;
		private TabPage tabPage4;
		private TabPage tabPage3;
		private Button CreateNewTeam;
		private DataGridView TeamViewFilter;
		private Label SearchLabelTeam;
		private TextBox SearchTextTeam;
		private GroupBox TeamView_Info;
		private CheckBox TeamEdit_ProTour;
		private Label HiddenTeamLogo;
		private PictureBox TeamEdit_PhotoLogo;
		private PictureBox TeamEdit_PhotoMaillot;
		private Button CreateTeamDelete;
		private Label TeamEdit_jersey_abbreviation;
		private MaskedTextBox TeamEdit_ID;
		private MaskedTextBox TeamEdit_OffCountryId;
		private Label TeamEdit_OffCountry;
		private MaskedTextBox TeamEdit_CountryId;
		private GroupBox TeamView_Option;
		private ComboBox TeamView_Calendar2;
		private ComboBox TeamView_Calendar1;
		private Label TeamView_Calendars;
		private ComboBox TeamView_Orientation3;
		private ComboBox TeamView_Orientation2;
		private ComboBox TeamView_Orientation1;
		private Label TeamView_Orientations;
		private MaskedTextBox TeamEdit_OtherCountryId;
		private Label TeamEdit_OtherCountry;
		private Label TeamView_Nationalism;
		private TextBox TeamEdit_ValueOtherCountry;
		private Label TeamView_OtherCountry;
		private Label TeamView_OtherCOuntryNationalism;
		private TextBox TeamEdit_nationalism;
		private Label TeamEdit_Country;
		private Label TeamView_Pays_label;
		private Button CreateTeamValidate;
		private GroupBox TeamView_Equipment;
		private ComboBox TeamEdit_ComboHelmet;
		private ComboBox TeamEdit_ComboWheel;
		private ComboBox TeamEdit_ComboFrame;
		private TextBox TeamEdit_mail;
		private Label TeamView_Mail_label;
		private TextBox TeamEdit_manG;
		private Label TeamView_ManG_label;
		private TextBox TeamEdit_shortname;
		private TextBox TeamEdit_abbr;
		private TextBox TeamEdit_name;
		private Label TeamView_PaysOff_label;
		private Label TeamView_ShortNom_label;
		private Label TeamView_Abb_label;
		private Label TeamView_Nom_label;
		private TabPage tabPage8;
		private GroupBox TrackView_Info;
		private PictureBox TrackEdit_photo;
		private Label TrackEdit_TGAphoto;
		private NumericUpDown TrackEdit_Age;
		private Label TrackView_LabelFirstName;
		private NumericUpDown TrackEdit_Acc;
		private TextBox TrackEdit_Surname;
		private NumericUpDown TrackEdit_Res;
		private Label TrackView_LabelLastName;
		private NumericUpDown TrackEdit_Sta;
		private MaskedTextBox TrackEdit_ID;
		private MaskedTextBox TrackEdit_Name;
		private Label TrackView_LabelCountry;
		private MaskedTextBox TrackEdit_CountryId;
		private Label TrackView_LabelAge;
		private Label TrackEdit_Country;
		private Label TrackView_LabelACC;
		private Label TrackView_LabelRES;
		private Label TrackView_LabelSTA;
		private Button CreateTrackRiderDelete;
		private Button CreateTrackRiderValidate;
		private Button AddNewTrackRider;
		private DataGridView TrackViewFilter;
		private Label SearchLabelTrack;
		private TextBox SearchTextTrack;
		private TabPage tabPage2;
		private Button CreateRiderDelete;
		private Button CreateRiderValidate;
		private Button AddNewRider;
		private DataGridView CyclistViewFilter;
		private Label SearchLabelCyclist;
		private TabControl CreateRiderTab;
		private TabPage CreateRiderInfoMin;
		private NumericUpDown RiderEdit_ACC;
		private NumericUpDown RiderEdit_SPR;
		private NumericUpDown RiderEdit_BAR;
		private NumericUpDown RiderEdit_PAV;
		private NumericUpDown RiderEdit_REC;
		private NumericUpDown RiderEdit_RES;
		private NumericUpDown RiderEdit_END;
		private NumericUpDown RiderEdit_CLM;
		private NumericUpDown RiderEdit_DES;
		private NumericUpDown RiderEdit_VAL;
		private NumericUpDown RiderEdit_MON;
		private NumericUpDown RiderEdit_PLA;
		private MaskedTextBox RiderEdit_Id;
		private MaskedTextBox RiderEdit_Name;
		private MaskedTextBox RiderEdit_CountryId;
		private MaskedTextBox RiderEdit_TeamId;
		private NumericUpDown RiderEdit_Potentiel;
		private Label RiderEdit_Country;
		private Label RiderEdit_Team;
		private DateTimePicker RiderEdit_BirthDay;
		private Label CyclistView_LabelPotentiel;
		private Label CyclistView_LabelPL;
		private Label CyclistView_LabelACC;
		private Label CyclistView_LabelMO;
		private Label CyclistView_LabelEND;
		private Label CyclistView_LabelRES;
		private Label CyclistView_LabelREC;
		private Label CyclistView_LabelSPR;
		private Label CyclistView_LabelPAV;
		private Label CyclistView_LabelVAL;
		private Label CyclistView_LabelBAR;
		private Label CyclistView_LabelDES;
		private Label CyclistView_LabelTT;
		private Label CyclistView_LabelFirstName;
		private Label CyclistView_LabelBirthday;
		private Label CyclistView_LabelCountry;
		private Label CyclistView_LabelTeam;
		private Label CyclistView_LabelLastName;
		private TextBox RiderEdit_Surname;
		private TabPage CreateRiderOptionnal;
		private PictureBox RiderEdit_Photo;
		private NumericUpDown RiderEdit_LimitACC;
		private NumericUpDown RiderEdit_LimitSPR;
		private NumericUpDown RiderEdit_LimitBAR;
		private NumericUpDown RiderEdit_LimitPAV;
		private NumericUpDown RiderEdit_LimitREC;
		private NumericUpDown RiderEdit_LimitRES;
		private NumericUpDown RiderEdit_LimitEND;
		private NumericUpDown RiderEdit_LimitCLM;
		private NumericUpDown RiderEdit_LimitDES;
		private NumericUpDown RiderEdit_LimitVAL;
		private NumericUpDown RiderEdit_LimitMON;
		private NumericUpDown RiderEdit_LimitPLA;
		private NumericUpDown RiderEdit_AgeDecline;
		private NumericUpDown RiderEdit_taille;
		private CheckBox RiderEdit_WorldChOld;
		private CheckBox RiderEdit_NatChOld;
		private CheckBox RiderEdit_WorldChTT;
		private CheckBox RiderEdit_WorldCh;
		private CheckBox RiderEdit_NatChTT;
		private CheckBox RiderEdit_NatCh;
		private CheckBox RiderEdit_WillRetire;
		private Label CyclistView_Size;
		private Label CyclistView_AgeDecline;
		private Label RiderEdit_TGAphoto;
		private TextBox SearchTextCyclist;
		private TabControl MainTab;
		private PictureBox TeamEdit_HelmetPhoto;
		private PictureBox TeamEdit_WheelPhoto;
		private PictureBox TeamEdit_FramePhoto;
		private GroupBox RaceView_Info;
		private Label RaceView_RaceName;
		private Label RaceView_ClassifXML;
		private Label RaceView_Country;
		private MaskedTextBox RaceEditID;
		private MaskedTextBox RaceEditName;
		private MaskedTextBox RaceEditCountryID;
		private Label RaceEditCountry;
		private Label RaceEditClassifXML;
		private Button CreateRaceDelete;
		private Button CreateRaceValidate;
		private Button AddNewRace;
		private DataGridView RaceViewFilter;
		private Label SearchLabelRace;
		private TextBox SearchTextRace;
		private TextBox RaceEditOrganisateurs;
		private Label RaceView_Mail;
		private Label RaceView_MinMaxCyclists;
		private NumericUpDown RaceEditMaxCyclist;
		private NumericUpDown RaceEditMinCyclist;
		private ComboBox RaceEditComboUCIClass;
		private Label RaceView_UCIClass;
		private Label RaceView_StageList;
		private Label RaceView_TypeTour;
		private ComboBox RaceEditComboTypeTour;
		private CheckBox RaceView_ForceProtour;
		private BindingSource RoadRaceBindingSource;
		private MaskedTextBox RaceEditfkIDUCIClass;
		private DataGridView RaceEdit_StageList;
		private OpenFileDialog DialBoxChangeClassifXML;
		private Button AddNewStage;
		private BindingSource StageListBindingSource;
		private GroupBox StageViewInfo;
		private Button CreateStageDelete;
		private Button CreateStageValidate;
		private Label StageView_StageName;
		private MaskedTextBox StageEditID;
		private MaskedTextBox StageEditName;
		private DateTimePicker StageEditDate;
		private Label StageView_Date;
		private ListBox StageEdit_ListStageType;
		private Label StageView_StageType;
		private Label StageView_Relief;
		private ListBox StageEdit_ListRelief;
		private TrackBar StageEdit_Rain;
		private NumericUpDown StageEdit_Distance;
		private Label StageView_Distance;
		private Label StageView_Wind;
		private TrackBar StageEdit_WindDir;
		private TrackBar StageEdit_Wind;
		private RadioButton StageEdit_RadioTG20;
		private RadioButton StageEdit_RadioTG10;
		private RadioButton StageEdit_RadioTG7;
		private Label StageView_TimeGap;
		private Label StageView_XML;
		private Label StageEdit_XML;
		private CheckBox StageView_Cobble;
		private Label StageView_UpHillSprint;
		private Label StageView_MountainCoeff;
		private TrackBar StageEdit_UpHill;
		private TrackBar StageEdit_MountainCoeff;
		private CheckBox StageView_HighTemperature;
		private Label StageView_Rain;
		private CheckBox StageView_WindDir;
		private GroupBox StageEdit_GroupTG;
		private OpenFileDialog DialBoxChangeStageXML;
		private VScrollBar RaceEditScrollStageNumber;
		private VScrollBar RaceEditScrollStageDate;
		private CheckBox RiderEdit_LabelLimitMON;
		private CheckBox RiderEdit_LabelLimitPLA;
		private CheckBox RiderEdit_LabelLimitACC;
		private CheckBox RiderEdit_LabelLimitSPR;
		private CheckBox RiderEdit_LabelLimitBAR;
		private CheckBox RiderEdit_LabelLimitPAV;
		private CheckBox RiderEdit_LabelLimitREC;
		private CheckBox RiderEdit_LabelLimitRES;
		private CheckBox RiderEdit_LabelLimitEND;
		private CheckBox RiderEdit_LabelLimitCLM;
		private CheckBox RiderEdit_LabelLimitDES;
		private CheckBox RiderEdit_LabelLimitVAL;
		private Label StageEdit_RainValue;
		private Label StageEdit_UpHillValue;
		private Label StageEdit_MountainCoeffValue;
		private Label StageEdit_WindDirValue;
		private Label StageEdit_WindValue;
		private ToolStripLabel MenuBar_Credits;

		#endregion

		/// <summary>
		/// Constructeur
		/// </summary>
		public Main()
		{
			KillApplication = !Path.CheckMyDocs();
			m_ImportCDB = new IO_functions();
			InitializeComponent();
		}



		/// <summary>
		/// Fonction appelée au chargement du programme
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Evenement associé</param>
		void Main_Load_1(object sender, EventArgs e)
		{
			if ( KillApplication )
			{
				MessageBox.Show("Please launch pcm before launching the editor. You need a profile");
				Application.Exit();
			}
			else
			{
				// copie des dossiers official dans le dossier custom
				Path.CopyOfficialRelease();

				// Initialisation MULTILINGUE
				InitLanguages();

				// Enregistrement des répertoires d autorisation d écriture
				if ( ! Path.DirectoryExists(Path.str_EXPORT_DIRECTORY) ) MenuBar_file_OpenXML.Enabled = false;

				// Chargement du site du forum de cyanide sur le tab Help
				FAQ_forum.Url = new System.Uri(Language.GetForumURL(), System.UriKind.Absolute);

				// Initialisation des Labels déjà sélectionnés
				m_CurrentEditedPhoto = null;
				m_CurrentEditedLabel = null;
				m_CurrentEditedLabelId = null;

				// Initialisation des combobox choix
				InitComboboxes();

				// Ergonomie par défaut
				InitGui();
			}
		}

		void InitEquipment(int _nbequipments)
		{
			int bottom = TeamEdit_ComboFrame.Top + 30;
			int i, ikey;

			string nomenclature;
			for (int index = 0; index < _nbequipments; index++)
			{
				i = int.Parse(m_DatabaseClient.GetValueFromIndex("STA_equipment_marques", "IDequipment_marques", index).ToString());
				ikey = m_DatabaseClient.GetKeyFromValue("STA_equipment", "fkIDequipment_marques", i.ToString());
				nomenclature = m_DatabaseClient.GetValueFromKey("STA_equipment", "gene_sz_nomenclature", ikey).ToString();
				string path = Path.str_PCM_TGA_equipment_photo + nomenclature + ".tga";
				m_EquipementPictures[index] = TGAReader.Get_Bitmap_From_File(path);
			};
		}

		/// <summary>
		/// Initialisation des combobox
		/// </summary>
		void InitComboboxes()
		{
			// TYPE DE RIDERS
			TeamView_Orientation1.Items.Clear();
			TeamView_Orientation2.Items.Clear();
			TeamView_Orientation3.Items.Clear();
			TeamView_Orientation1.Items.AddRange(Const.TypeRiders);
			TeamView_Orientation2.Items.AddRange(Const.TypeRiders);
			TeamView_Orientation3.Items.AddRange(Const.TypeRiders);
			

			// CALENDRIER
			TeamView_Calendar1.Items.Clear();
			TeamView_Calendar2.Items.Clear(); 
			TeamView_Calendar1.Items.AddRange(Const.Calendars);
			TeamView_Calendar2.Items.AddRange(Const.Calendars);
			TeamView_Calendar2.Items.Add("-");
		}

		

		/// <summary>
		/// Accès aux fonctions des IO pour les CDB
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Evenement associé</param>
		void MenuBar_file_OpenCDB_Click(object sender, EventArgs e)
		{
			Dialbox_OpenCDB.InitialDirectory = Path.str_PCM_CUSTOMDB_DIRECTORY;
			Dialbox_OpenCDB.ShowDialog();
		}

		/// <summary>
		/// Accès aux fonctions des IO pour les XML
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Evenement associé</param>
		void MenuBar_file_OpenXML_Click(object sender, EventArgs e)
		{
			Dialbox_OpenXML.InitialDirectory = Path.str_EXPORT_DIRECTORY;
			Dialbox_OpenXML.ShowDialog();
		}

		void MenuBar_file_SaveXML_Click(object sender, EventArgs e)
		{
			WaitFrame.Visible = true;
			IO_functions.SaveDatabase(m_DatabaseClient, m_Working_Directory, WaitBar, WaitLabel);
			WaitFrame.Visible = false;

			// message sauvegarde XML réussie
			Language.MsgBox("XMLSaveSuccess");
		}

		void MenuBar_file_SaveCDB_Click(object sender, EventArgs e)
		{
			DialBox_SaveCDB.InitialDirectory = Path.str_PCM_CUSTOMDB_DIRECTORY;
			DialBox_SaveCDB.ShowDialog();
		}

		void MenuBar_file_Quit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		#region Ouverture Fichier

		/// <summary>
		/// Ouverture d'un fichier CDB (on l'importe en XML)
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Evenement associé</param>
		void Dialbox_OpenCDB_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string _databaseFilename;
			string exportFile;

			_databaseFilename = Dialbox_OpenCDB.FileName;

			// Import du XML
			exportFile = IO_functions.OpenDatabaseFromCDB(_databaseFilename);

			openXMLToolStripMenuItem.Enabled = true;
			Dialbox_OpenXML.FileName = exportFile;
			Dialbox_OpenXML_FileOk(sender, e);
		}

		/// <summary>
		/// Ouverture du fichier XML
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Evenement associé</param>
		void Dialbox_OpenXML_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Recuperation directory de travail 
			m_Working_Directory = Path.GetParent(Dialbox_OpenXML.FileName);

			// Ouverture de la barre de progression
			WaitFrame.Visible = true;

			// Load XML
			m_DatabaseClient = IO_functions.LoadDatabase(Dialbox_OpenXML.FileName, WaitBar, WaitLabel);

			// Fermeture de la barre de progression
			WaitFrame.Visible = false;

			// Active les différents controles (FAB/SAUVE/SUPP...)	
			EnableControls();


			// CYCLISTES
			CyclistViewFilter.DataSource = m_DatabaseClient.SelectDataTable("DYN_cyclist");
			InitDataGrid(CyclistViewFilter);

			// CHOIX EQUIPE
			RoadTeamBindingSource.DataSource = m_DatabaseClient.SelectDataTable("DYN_team").Copy();
			RoadTeamBindingSource.Filter = Const.filterteamfree;
			ChooseRoadTeam.DataSource = RoadTeamBindingSource.DataSource;
			InitDataGrid(ChooseRoadTeam);

			// EQUIPES
			TeamViewbindingSource.DataSource = m_DatabaseClient.SelectDataTable("DYN_team");
			TeamViewbindingSource.Filter = Const.filterteam;
			TeamViewFilter.DataSource = TeamViewbindingSource.DataSource;
			InitDataGrid(TeamViewFilter);

			// RIDERS TRACK
			TrackViewFilter.DataSource = m_DatabaseClient.SelectDataTable("DYN_track_cyclist");
			InitDataGrid(TrackViewFilter);

			// COURSSES (cyclisme path only, since this version aims Cyclisme path only)
			RoadRaceBindingSource.DataSource = m_DatabaseClient.SelectDataTable("STA_race");
			RoadRaceBindingSource.Filter = Const.filterracenonat;
			RaceViewFilter.DataSource = RoadRaceBindingSource.DataSource;
			InitDataGrid(RaceViewFilter);

			// LISTE PAYS
			ChooseNation.DataSource = m_DatabaseClient.SelectDataTable("STA_country");
			InitDataGrid(ChooseNation);

			// LISTE EQUIPES
			ChooseNationalTeam.DataSource = m_DatabaseClient.SelectDataTable("DYN_national_team");
			InitDataGrid(ChooseNationalTeam);

			// LISTE ETAPES
			StageListBindingSource.DataSource = m_DatabaseClient.SelectDataTable("STA_stage");
			RaceEdit_StageList.DataSource = StageListBindingSource.DataSource;
			InitDataGrid(RaceEdit_StageList);

			// COMBO CHOIX DES COURSES
			RaceEditComboUCIClass.Items.Clear();
			int count = m_DatabaseClient.SelectTable("STA_UCI_class").GetNumRows();
			for (int id = 0; id < count; id++)
			{
				string division = m_DatabaseClient.GetValueFromIndex("STA_UCI_class",
                                                                     "fkIDdivision", id).ToString();
				if (division.Equals(Const.STA_division_CyaToptour) || division.Equals(Const.STA_division_Professional))
					RaceEditComboUCIClass.Items.Add(m_DatabaseClient.GetValueFromIndex("STA_UCI_class",
                                                                                       "gene_sz_UCI_class", id).ToString());
			}

			// Active la sauvegarde cdb
			MenuBar_file_SaveCDB.Enabled = true;
			MenuBar_file_SaveXML.Enabled = true;
			MenuBar_file_OpenXML.Enabled = true;

			int nbequipments = m_DatabaseClient.SelectTable("STA_equipment_marques").GetNumRows();
			m_EquipementPictures = new Image[nbequipments];
			InitEquipment(nbequipments);
		}

		void DialBox_SaveCDB_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			WaitFrame.Visible = true;
			string exportFile = IO_functions.SaveDatabase(m_DatabaseClient, m_Working_Directory, WaitBar, WaitLabel);
			WaitFrame.Visible = false;

			IO_functions.ExportDatabaseToCdb(exportFile, DialBox_SaveCDB.FileName);
		}


		#endregion


		/// <summary>
		/// Active les controles de la fenetre
		/// </summary>
		void EnableControls()
		{
			MainTab.Visible				= true;
			saveXMLToolStripMenuItem.Enabled = true;
		}
	
	}
}
