/*
 * Moves a database between a CDB file, an XML export and CyanideDatabase objects.
 * OpenDatabaseFromCDB runs the external exporter to write export.xml into a directory named after
 * the file. LoadDatabase reads that XML into tables while updating a progress bar and label, and
 * SaveDatabase writes the edited tables back over the same export.xml. ExportDatabaseToCdb runs
 * the exporter the other way. In the XML a database node holds table nodes, each table holds
 * column nodes, and each column holds one cell per row, so data is stored column by column and
 * turned into rows on load.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;

namespace _009
{
	class IO_functions
	{
		public static string OpenDatabaseFromCDB(string _strFilename)
		{
			string CDBName = Path.ExtractFileNameFromPath(_strFilename, false);
			string NewDirectoryForCDB = Path.str_EXPORT_DIRECTORY+CDBName;
			string NewFileForExportXML = NewDirectoryForCDB + "\\export.xml";
			// If export.xml already exists, answering No then Yes picks the first free '_V<n>'
			// directory (with _V1 and _V2 present, _V3), while No twice returns the existing file
			// without running the exporter.
			if (Path.FileExists(NewFileForExportXML))
			{
				DialogResult result = Language.OptionMsgBox ("OverWriteCDB", MessageBoxButtons.YesNo, NewFileForExportXML);
				if (result == DialogResult.No) {
					DialogResult result2 = Language.OptionMsgBox ("VersionCDB", MessageBoxButtons.YesNo, NewFileForExportXML);
					if (result2 == DialogResult.Yes) {
						int Compteur = 1;
						string NewDirectoryForCDB_Version = NewDirectoryForCDB + "_V"+Compteur;
						while (Path.DirectoryExists(NewDirectoryForCDB_Version))
						{
							Compteur++;
							NewDirectoryForCDB_Version = NewDirectoryForCDB + "_V"+Compteur;
						}
						NewDirectoryForCDB = NewDirectoryForCDB_Version;
						NewFileForExportXML = NewDirectoryForCDB + "\\export.xml";
					}
					else
						return NewFileForExportXML;
				}
			}
			Path.CreateDirectory(NewDirectoryForCDB);
			string arguments = string.Format(" -input \"{0}\" -output \"{1}\" -ToXML", _strFilename, NewFileForExportXML);
			ProcessStartInfo startInfo = new ProcessStartInfo(Path.str_EXPORTER_FILE);
			startInfo.Arguments = arguments;
			startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			// Polls until the exporter process exits, so the returned path is only handed back
			// after the exporter has finished.
			Process p=Process.Start(startInfo);
			while (!p.HasExited)  {}
			return NewFileForExportXML;
		}

		public static CyanideDatabase LoadDatabase(string _ExportFile, ProgressBar WaitBar, System.Windows.Forms.Label WaitLabel)
		{
			XmlDocument DatabaseFile = new XmlDocument();
			DatabaseFile.Load(_ExportFile);
			XmlNodeList DatabaseNode = DatabaseFile.SelectNodes(Const.db);
			// Expects exactly one node matching Const.db; with more than one, the count is
			// reported and the first is used.
			if (DatabaseNode.Count!=1)
				if (DatabaseNode.Count==0)
					Language.MsgBox("XMLnodb");
				else
					Language.MsgBox("XMLtoomanydb", DatabaseNode.Count);
			XmlNode FirstNode = DatabaseNode.Item(0);
			int NumOTables = int.Parse(FirstNode.Attributes[Const.db_NumOTables].InnerXml);
			int NumTables = int.Parse(FirstNode.Attributes[Const.db_NumTables].InnerXml);
			CyanideDatabase DB = new CyanideDatabase(NumOTables, NumTables);
			CyanideTable[] Ctables = new CyanideTable[NumTables];
			DatabaseNode = FirstNode.ChildNodes;
			int count = 0;
			WaitBar.Minimum = 0;
			WaitBar.Maximum = DatabaseNode.Count;
			// Each child of the database node is one table; the progress bar shows how many tables
			// were finished before this one.
			foreach (XmlNode TableNode in DatabaseNode)
			{
				WaitBar.Value = count;
				string tablename = TableNode.Attributes[Const.table_name].InnerXml;
				int table_id = int.Parse(TableNode.Attributes[Const.table_id].InnerXml);
				int table_rows = int.Parse(TableNode.Attributes[Const.table_NumRows].InnerXml);
				int table_OCols = int.Parse(TableNode.Attributes[Const.table_NumOCols].InnerXml);
				int table_Cols = int.Parse(TableNode.Attributes[Const.table_NumCols].InnerXml);
				// Tables for which Const.exportTable is false get their columns and primary key
				// but no rows; SaveDatabase copies those from the existing XML instead.
				bool TableToExport = Const.exportTable(tablename);
				Ctables[count] = new CyanideTable(tablename, table_id, table_OCols, table_Cols, table_rows);
				Ctables[count].InitTable(tablename);
				CyanideColumn[] Ccolumns = new CyanideColumn[table_Cols];
				int numcol = 0;
				foreach (XmlNode ColumnNode in TableNode.ChildNodes)
				{
					string colname = ColumnNode.Attributes.GetNamedItem(Const.column_name).Value;
					int colID = int.Parse(ColumnNode.Attributes.GetNamedItem(Const.column_ID).Value);
					string coltype = ColumnNode.Attributes.GetNamedItem(Const.column_type).Value;
					// Each column node adds a DataTable column of the type GetXMLType maps coltype
					// to, in XML order, so the first column node becomes the primary key.
					Ctables[count].Table.Columns.Add(colname, GetXMLType(coltype));
					Ccolumns[numcol] = new CyanideColumn(colname, colID, coltype);

					numcol++;
				}
				Ctables[count].TableAddPrimaryKey();
				if (TableToExport)
				{
					// Cells are read column-major: cell (NumRow, NumCol) is child NumRow of column
					// node NumCol, and table_rows comes from the table's attribute, not from
					// counting cells.
					for (int NumRow=0; NumRow<table_rows; NumRow++)
					{
						WaitLabel.Text = string.Format("{0} -row {1}/{2}", tablename, NumRow+1, table_rows);
						WaitLabel.Update();
						Ctables[count].TableInitRow();
						for (int NumCol=0; NumCol<table_Cols; NumCol++)
						{
							if (Ccolumns[NumCol].GetColumnType().Equals("ListInt") || Ccolumns[NumCol].GetColumnType().Equals("ListFloat"))
							{
								XmlNode CellNode = TableNode.ChildNodes[NumCol].ChildNodes[NumRow];
								string newvalue="(";
								foreach (XmlNode ListCellNode in CellNode.ChildNodes)
								{
									if (ListCellNode!=CellNode.FirstChild)
										newvalue+=",";
									newvalue+=ListCellNode.InnerText;
								}
								newvalue+=")";
								Ctables[count].TableSetValue(newvalue, NumCol);
							}
							else
							{
								XmlNode CellNode = TableNode.ChildNodes[NumCol].ChildNodes[NumRow];
								Ctables[count].TableSetValue(CellNode.InnerText, NumCol);
							}
						}
						Ctables[count].TableAddRow();
					}
				}
				// Metadata is attached only after the rows, which works because TableSetValue
				// takes column names from the DataTable, not from Columns.
				Ctables[count].Columns=Ccolumns;
				count++;
			}
			DB.Tables=Ctables;
			return DB;
		}

		public static string SaveDatabase(CyanideDatabase DB, string directory, ProgressBar WaitBar, System.Windows.Forms.Label WaitLabel)
		{
			// *******************
			// Ouverture director
			// *******************
			XmlDocument NewDocument = new XmlDocument();
			XmlDocument OpenedDocument = new XmlDocument();

			string OpenDir = directory+"\\export.xml";
			OpenedDocument.Load(OpenDir);

			// Shallow import copies the root element with its attributes but no tables; the tables
			// are rebuilt one by one below.
			XmlNode newnode = NewDocument.ImportNode(OpenedDocument.FirstChild, false);
			NewDocument.AppendChild(newnode);

			XmlNode OpenedDB = OpenedDocument.FirstChild;
			XmlNode NewDB = NewDocument.FirstChild;

			WaitBar.Minimum = 0;
			WaitBar.Maximum = OpenedDB.ChildNodes.Count;
			int numprogress = 0;
			// Tables follow the order of the existing XML, not of DB.Tables, so the output keeps
			// the file's table order.
			for (int table_i=0; table_i<OpenedDB.ChildNodes.Count; table_i++)
			{
				XmlNode TableNodeC = NewDocument.ImportNode(OpenedDB.ChildNodes.Item(table_i), false);
				WaitBar.Value = numprogress;
				string TableName = TableNodeC.Attributes[Const.table_name].Value;
				if (Const.exportTable(TableName))
				{
					// Exportable tables are rebuilt from memory: the attributes come from the
					// CyanideTable, the row count from its DataTable, and the columns follow
					// Ctable.Columns.
					CyanideTable Ctable = DB.SelectTable(TableName);
					XmlElement NodeTable = NewDocument.CreateElement(Const.table);
					XmlAttribute Node_NameTable = NewDocument.CreateAttribute(Const.table_name);
					Node_NameTable.Value=Ctable.GetTableName();
					NodeTable.SetAttributeNode(Node_NameTable);
					XmlAttribute Node_IDTable = NewDocument.CreateAttribute(Const.table_id);
					Node_IDTable.Value=Ctable.GetTableId().ToString();
					NodeTable.SetAttributeNode(Node_IDTable);
					XmlAttribute Node_NumOCols = NewDocument.CreateAttribute(Const.table_NumOCols);
					Node_NumOCols.Value=Ctable.GetNumOCols().ToString();
					NodeTable.SetAttributeNode(Node_NumOCols);
					XmlAttribute Node_NumCols = NewDocument.CreateAttribute(Const.table_NumCols);
					Node_NumCols.Value=Ctable.GetNumCols().ToString();
					NodeTable.SetAttributeNode(Node_NumCols);
					
					int numrow = Ctable.Table.Rows.Count;
					XmlAttribute Node_NumRows = NewDocument.CreateAttribute(Const.table_NumRows);
					Node_NumRows.Value=numrow.ToString();
					NodeTable.SetAttributeNode(Node_NumRows);
					
					foreach (CyanideColumn Ccolumn in Ctable.Columns)
					{
						// Creating a new column
						XmlElement NodeColumn = NewDocument.CreateElement(Const.column);
						XmlAttribute Node_NameColumn = NewDocument.CreateAttribute(Const.column_name);
						Node_NameColumn.Value=Ccolumn.GetColumnName();
						NodeColumn.SetAttributeNode(Node_NameColumn);
						XmlAttribute Node_IDColumn = NewDocument.CreateAttribute(Const.column_ID);
						Node_IDColumn.Value=Ccolumn.GetColumnId().ToString();
						NodeColumn.SetAttributeNode(Node_IDColumn);
						XmlAttribute Node_TypeColumn = NewDocument.CreateAttribute(Const.column_type);
						Node_TypeColumn.Value=Ccolumn.GetColumnType();
						NodeColumn.SetAttributeNode(Node_TypeColumn);
						WaitLabel.Text = String.Format("{0}_{1}", Node_NameTable.Value, Node_NameColumn.Value);
						WaitLabel.Update();
						for (int NumRow=0; NumRow<numrow; NumRow++)
						{
							// Values are read by row position, one column at a time, matching the
							// column-major layout LoadDatabase reads; DBNull becomes empty text.
							string newvalue = DB.GetValueFromIndex(Node_NameTable.Value, Node_NameColumn.Value, NumRow).ToString();
							XmlElement NodeCell;

							if (Node_TypeColumn.Value.Equals("Float"))
							{
								NodeCell = NewDocument.CreateElement(Const.cell);
								// Float columns swap a decimal comma for a dot, so a value printed
								// as '3,25' under a comma-decimal culture is written as '3.25'.
								NodeCell.InnerText = GetFloatValue(newvalue);
							} else if (Node_TypeColumn.Value.Contains("ListInt") || Node_TypeColumn.Value.Contains("ListFloat"))
							{
								NodeCell = NewDocument.CreateElement(Const.list);
								// Drops the surrounding parentheses, so '(4,8,15)' becomes three
								// cells with size 3 and '()' becomes an empty list with size 0.
								newvalue = newvalue.Substring(1,newvalue.Length-2);
								if (newvalue=="")
								{
									XmlAttribute List_Size = NewDocument.CreateAttribute(Const.list_size);
									List_Size.Value = "0";
									NodeCell.SetAttributeNode(List_Size);
								}
								else
								{
									string[] result = newvalue.Split(',');
									foreach (string ResultStr in result)
									{
										XmlElement childnode = NewDocument.CreateElement(Const.cell);
										childnode.InnerText = ResultStr;
										NodeCell.InsertAfter(childnode, NodeCell.LastChild);
									}
									XmlAttribute List_Size = NewDocument.CreateAttribute(Const.list_size);
									List_Size.Value = result.Length.ToString();
									NodeCell.SetAttributeNode(List_Size);
								}
							}
							else
							{
								NodeCell = NewDocument.CreateElement(Const.cell);
								NodeCell.InnerText = newvalue;
							}
							NodeColumn.InsertAfter(NodeCell, NodeColumn.LastChild);
						}
						NodeTable.InsertAfter(NodeColumn, NodeTable.LastChild);
					}
					
					NewDB.InsertAfter(NodeTable, NewDB.LastChild);
				}
				else
				{
					// Other tables are copied unchanged: the shallow import is appended, then each
					// child is imported deeply into it; position table_i finds it because each
					// pass adds exactly one child to NewDB.
					NewDB.AppendChild(TableNodeC);
					XmlNode modnode = OpenedDB.ChildNodes.Item(table_i);
					XmlNode newnod = NewDB.ChildNodes.Item(table_i);
					foreach(XmlNode chnode in modnode.ChildNodes)
					{
						XmlNode nod = NewDocument.ImportNode(chnode, true);
						newnod.AppendChild(nod);
					}
				}
				numprogress++;
			}

			string OutPathFile = directory+"\\export.xml";
			// Overwrites the export.xml that was read at the start.
			NewDocument.Save(OutPathFile);
			return OutPathFile;
		}
		
		public static void ExportDatabaseToCdb(string Fromfile, string Tofile)
		{
			// Runs the exporter with -FromXML, waits for it to exit, then reports ExportXML-CDBOK.
			string arguments = string.Format(" -input \"{0}\" -output \"{1}\" -FromXML", Fromfile, Tofile);
			ProcessStartInfo startInfo = new ProcessStartInfo(Path.str_EXPORTER_FILE);
			startInfo.Arguments = arguments;
			startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			Process p=Process.Start(startInfo);
			while (!p.HasExited)  {}
			Language.MsgBox ("ExportXML-CDBOK");
		}

		private static Type GetXMLType(string typename)
		{
			// Names that match a System type directly, such as Int32 or String, are used as they
			// are; otherwise Int8 and Bool map to Int16, Float to Double and both list types to
			// String, and any other name is reported and falls back to String.
			Type result = Type.GetType(string.Format("System.{0}", typename));
			if (result!=null)
				return result;

			if (typename=="Int8")
				return Type.GetType("System.Int16");
			if (typename=="Float")
				return Type.GetType("System.Double");
			if (typename=="Bool")
				return Type.GetType("System.Int16");
			if (typename=="ListInt")
				return Type.GetType("System.String");
			if (typename=="ListFloat")
				return Type.GetType("System.String");

			Language.MsgBox ("UnknownTypeInCol", typename);
			return Type.GetType("System.String");
		}

		private static string GetFloatValue(string nombre)
		{
			nombre = nombre.Replace(',','.');
			return nombre;
		}
	}
}
