/*
 * Defines a typed DataSet of three linked tables: processes, their layers, and each layer's
 * support files. Construction adds the tables first, then joins LAYER to PROCESS and SUPPORTFILE
 * to LAYER by matching integer Id columns. The relations are nested, so XML written from the set
 * places each child element inside its parent element. Each table builds its own typed row class,
 * whose properties read and write through the column fields cached on that table. Callers get rows
 * from the New...Row methods, fill them and add them; one overload of AddLAYERRow also fills a
 * layer and links it to its process.
 */
using System;
using System.Data;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities
{
	/// <summary>
	/// The map application status file: one PROCESS row per running map application, holding the
	/// LAYER rows of the layers it tracks, each with the SUPPORTFILE rows of its generated files.
	/// The rows nest in the XML through the hidden PROCESS_Id and LAYER_Id keys.
	/// </summary>
	[System.ComponentModel.DesignerCategory("code")]
	public class MapApplicationStatus : DataSet
	{
		/// <summary>
		/// Each table field is assigned once in InitClass and is exposed through the matching
		/// read-only property.
		/// </summary>
		private PROCESSDataTable tablePROCESS;
		private LAYERDataTable tableLAYER;
		private SUPPORTFILEDataTable tableSUPPORTFILE;
		private DataRelation relationPROCESS_LAYER;
		private DataRelation relationLAYER_SUPPORTFILE;

		public MapApplicationStatus()
		{
			// BeginInit and EndInit bracket the set-up, so the DataSet finishes initializing only
			// after every table and relation exists.
			this.BeginInit();
			this.InitClass();
			this.EndInit();
		}

		public PROCESSDataTable PROCESS
		{
			get { return this.tablePROCESS; }
		}

		public LAYERDataTable LAYER
		{
			get { return this.tableLAYER; }
		}

		public SUPPORTFILEDataTable SUPPORTFILE
		{
			get { return this.tableSUPPORTFILE; }
		}

		private void InitClass()
		{
			this.DataSetName = "MapApplicationStatus";
			this.tablePROCESS = new PROCESSDataTable();
			// Each table must be in this set's Tables before a relation that uses its columns is
			// added to Relations, or Relations.Add rejects the relation.
			base.Tables.Add(this.tablePROCESS);
			this.tableLAYER = new LAYERDataTable();
			base.Tables.Add(this.tableLAYER);
			this.tableSUPPORTFILE = new SUPPORTFILEDataTable();
			base.Tables.Add(this.tableSUPPORTFILE);
			// The false argument creates no unique or foreign-key constraint. A LAYER row may
			// therefore carry a PROCESS_Id with no matching PROCESS row, and removing a parent
			// leaves its children in place.
			this.relationPROCESS_LAYER = new DataRelation("PROCESS_LAYER", this.tablePROCESS.PROCESS_IdColumn, this.tableLAYER.PROCESS_IdColumn, false);
			// Nested makes XML output write each LAYER element inside its PROCESS element rather
			// than as a separate top-level element.
			this.relationPROCESS_LAYER.Nested = true;
			this.Relations.Add(this.relationPROCESS_LAYER);
			this.relationLAYER_SUPPORTFILE = new DataRelation("LAYER_SUPPORTFILE", this.tableLAYER.LAYER_IdColumn, this.tableSUPPORTFILE.LAYER_IdColumn, false);
			this.relationLAYER_SUPPORTFILE.Nested = true;
			this.Relations.Add(this.relationLAYER_SUPPORTFILE);
		}

		private static DataColumn AddColumn(DataTable table, string name, Type type)
		{
			// MappingType.Element makes each value an XML child element of its row's element. The
			// null expression means the column stores values instead of computing them.
			DataColumn column = new DataColumn(name, type, null, MappingType.Element);
			table.Columns.Add(column);
			return column;
		}

		private static DataColumn AddKeyColumn(DataTable table, string name, bool autoIncrement)
		{
			// Hidden keeps the Id columns out of the written XML; the nesting alone shows which
			// parent a child belongs to.
			DataColumn column = new DataColumn(name, typeof(int), null, MappingType.Hidden);
			// With autoIncrement true the column is a row's own key: generated, unique and never
			// null. With false it is a link to a parent: nullable and not unique, so many children
			// can share one parent's Id.
			column.AutoIncrement = autoIncrement;
			column.AllowDBNull = !autoIncrement;
			column.Unique = autoIncrement;
			table.Columns.Add(column);
			return column;
		}

		public class PROCESSDataTable : DataTable, System.Collections.IEnumerable
		{
			internal DataColumn ProcessIdColumn, ProcessNameColumn, ModuleNameColumn, ModuleIsActiveColumn, PROCESS_IdColumn;

			public PROCESSDataTable() : base("PROCESS")
			{
				this.ProcessIdColumn = AddColumn(this, "ProcessId", typeof(long));
				this.ProcessNameColumn = AddColumn(this, "ProcessName", typeof(string));
				this.ModuleNameColumn = AddColumn(this, "ModuleName", typeof(string));
				this.ModuleIsActiveColumn = AddColumn(this, "ModuleIsActive", typeof(bool));
				// The auto-increment key is added after the data columns, so it is the last column
				// of PROCESS.
				this.PROCESS_IdColumn = AddKeyColumn(this, "PROCESS_Id", true);
			}

			public int Count
			{
				get { return this.Rows.Count; }
			}

			/// <summary>
			/// The cast succeeds because GetRowType and NewRowFromBuilder make every row of this
			/// table a PROCESSRow.
			/// </summary>
			public PROCESSRow this[int index]
			{
				get { return (PROCESSRow)this.Rows[index]; }
			}

			public PROCESSRow NewPROCESSRow()
			{
				return (PROCESSRow)this.NewRow();
			}

			public void AddPROCESSRow(PROCESSRow row)
			{
				// Nothing links a PROCESS row to a parent, because PROCESS is the top of the
				// hierarchy.
				this.Rows.Add(row);
			}

			public System.Collections.IEnumerator GetEnumerator()
			{
				// The enumerator yields rows typed as object, so callers must cast each one to
				// PROCESSRow.
				return this.Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(PROCESSRow);
			}

			/// <summary>
			/// DataTable.NewRow calls this method, and that is how NewPROCESSRow gets a typed row.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PROCESSRow(builder);
			}
		}

		public class LAYERDataTable : DataTable, System.Collections.IEnumerable
		{
			internal DataColumn SourceNameColumn, TocNameColumn, TocIdColumn, WorkspacePathColumn, IsProcessGeneratedColumn, IsActiveLayerColumn,
				SourceDataTypeColumn, PreviousTocIdColumn, PreviousTocNameColumn, PreviousSourceNameColumn, PreviousWorkspacePathColumn,
				LAYER_IdColumn, PROCESS_IdColumn;

			public LAYERDataTable() : base("LAYER")
			{
				this.SourceNameColumn = AddColumn(this, "SourceName", typeof(string));
				this.TocNameColumn = AddColumn(this, "TocName", typeof(string));
				this.TocIdColumn = AddColumn(this, "TocId", typeof(int));
				this.WorkspacePathColumn = AddColumn(this, "WorkspacePath", typeof(string));
				this.IsProcessGeneratedColumn = AddColumn(this, "IsProcessGenerated", typeof(bool));
				this.IsActiveLayerColumn = AddColumn(this, "IsActiveLayer", typeof(bool));
				this.SourceDataTypeColumn = AddColumn(this, "SourceDataType", typeof(string));
				this.PreviousTocIdColumn = AddColumn(this, "PreviousTocId", typeof(int));
				this.PreviousTocNameColumn = AddColumn(this, "PreviousTocName", typeof(string));
				this.PreviousSourceNameColumn = AddColumn(this, "PreviousSourceName", typeof(string));
				this.PreviousWorkspacePathColumn = AddColumn(this, "PreviousWorkspacePath", typeof(string));
				this.LAYER_IdColumn = AddKeyColumn(this, "LAYER_Id", true);
				// PROCESS_Id comes last, so a LAYER row's 13 columns are the 11 data columns
				// followed by LAYER_Id and then PROCESS_Id.
				this.PROCESS_IdColumn = AddKeyColumn(this, "PROCESS_Id", false);
			}

			public int Count
			{
				get { return this.Rows.Count; }
			}

			public LAYERRow this[int index]
			{
				get { return (LAYERRow)this.Rows[index]; }
			}

			public LAYERRow NewLAYERRow()
			{
				return (LAYERRow)this.NewRow();
			}

			public void AddLAYERRow(LAYERRow row)
			{
				this.Rows.Add(row);
			}

			public LAYERRow AddLAYERRow(string SourceName, string TocName, int TocId, string WorkspacePath, bool IsProcessGenerated, bool IsActiveLayer,
				string SourceDataType, int PreviousTocId, string PreviousTocName, string PreviousSourceName, string PreviousWorkspacePath, PROCESSRow parentPROCESSRowByPROCESS_LAYER)
			{
				LAYERRow row = this.NewLAYERRow();
				// The array's order must match the column order in the constructor. The null for
				// LAYER_Id leaves the generated key in place, and the null for PROCESS_Id is
				// filled in on the next line.
				row.ItemArray = new object[] { SourceName, TocName, TocId, WorkspacePath, IsProcessGenerated, IsActiveLayer,
					SourceDataType, PreviousTocId, PreviousTocName, PreviousSourceName, PreviousWorkspacePath, null, null };
				// SetParentRow copies the parent's PROCESS_Id into this row through the
				// PROCESS_LAYER relation. This works while the row is still detached, before it is
				// added.
				row.SetParentRow(parentPROCESSRowByPROCESS_LAYER);
				this.Rows.Add(row);
				return row;
			}

			public void RemoveLAYERRow(LAYERRow row)
			{
				// Rows.Remove takes the row out at once. Its SUPPORTFILE rows stay in their table,
				// because the relation created no constraint.
				this.Rows.Remove(row);
			}

			public System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(LAYERRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new LAYERRow(builder);
			}
		}

		public class SUPPORTFILEDataTable : DataTable, System.Collections.IEnumerable
		{
			internal DataColumn NameColumn, WorkspacePathColumn, LAYER_IdColumn;

			public SUPPORTFILEDataTable() : base("SUPPORTFILE")
			{
				this.NameColumn = AddColumn(this, "Name", typeof(string));
				this.WorkspacePathColumn = AddColumn(this, "WorkspacePath", typeof(string));
				// No typed helper links a support file to its layer, so callers must set the
				// parent through DataRow.SetParentRow or by setting LAYER_Id.
				this.LAYER_IdColumn = AddKeyColumn(this, "LAYER_Id", false);
			}

			public int Count
			{
				get { return this.Rows.Count; }
			}

			public SUPPORTFILERow NewSUPPORTFILERow()
			{
				return (SUPPORTFILERow)this.NewRow();
			}

			public void AddSUPPORTFILERow(SUPPORTFILERow row)
			{
				this.Rows.Add(row);
			}

			public System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(SUPPORTFILERow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SUPPORTFILERow(builder);
			}
		}

		public class PROCESSRow : DataRow
		{
			private PROCESSDataTable tablePROCESS;

			internal PROCESSRow(DataRowBuilder rb) : base(rb)
			{
				// The owning table is cached once so that each property can reach its column
				// without casting Table again.
				this.tablePROCESS = (PROCESSDataTable)this.Table;
			}

			public long ProcessId
			{
				// An unset column holds DBNull, so this cast throws InvalidCastException. For
				// example, reading ProcessId on a fresh row from NewPROCESSRow fails until a value
				// has been assigned. The same holds for every typed getter below.
				get { return (long)this[this.tablePROCESS.ProcessIdColumn]; }
				set { this[this.tablePROCESS.ProcessIdColumn] = value; }
			}

			public string ProcessName
			{
				get { return (string)this[this.tablePROCESS.ProcessNameColumn]; }
				set { this[this.tablePROCESS.ProcessNameColumn] = value; }
			}

			public string ModuleName
			{
				get { return (string)this[this.tablePROCESS.ModuleNameColumn]; }
				set { this[this.tablePROCESS.ModuleNameColumn] = value; }
			}

			public bool ModuleIsActive
			{
				get { return (bool)this[this.tablePROCESS.ModuleIsActiveColumn]; }
				set { this[this.tablePROCESS.ModuleIsActiveColumn] = value; }
			}
		}

		public class LAYERRow : DataRow
		{
			private LAYERDataTable tableLAYER;

			/// <summary>
			/// The constructor is internal, so rows can only be created through
			/// LAYERDataTable.NewRowFromBuilder, never directly.
			/// </summary>
			internal LAYERRow(DataRowBuilder rb) : base(rb)
			{
				this.tableLAYER = (LAYERDataTable)this.Table;
			}

			public string SourceName
			{
				get { return (string)this[this.tableLAYER.SourceNameColumn]; }
				set { this[this.tableLAYER.SourceNameColumn] = value; }
			}

			public string TocName
			{
				get { return (string)this[this.tableLAYER.TocNameColumn]; }
				set { this[this.tableLAYER.TocNameColumn] = value; }
			}

			public int TocId
			{
				// TocId is an int, while ProcessId on PROCESS rows is a long. A value assigned
				// here must fit the column's type or the assignment throws.
				get { return (int)this[this.tableLAYER.TocIdColumn]; }
				set { this[this.tableLAYER.TocIdColumn] = value; }
			}

			public string WorkspacePath
			{
				get { return (string)this[this.tableLAYER.WorkspacePathColumn]; }
				set { this[this.tableLAYER.WorkspacePathColumn] = value; }
			}

			public bool IsProcessGenerated
			{
				get { return (bool)this[this.tableLAYER.IsProcessGeneratedColumn]; }
				set { this[this.tableLAYER.IsProcessGeneratedColumn] = value; }
			}

			public bool IsActiveLayer
			{
				get { return (bool)this[this.tableLAYER.IsActiveLayerColumn]; }
				set { this[this.tableLAYER.IsActiveLayerColumn] = value; }
			}

			public string SourceDataType
			{
				get { return (string)this[this.tableLAYER.SourceDataTypeColumn]; }
				set { this[this.tableLAYER.SourceDataTypeColumn] = value; }
			}

			public int PreviousTocId
			{
				get { return (int)this[this.tableLAYER.PreviousTocIdColumn]; }
				set { this[this.tableLAYER.PreviousTocIdColumn] = value; }
			}

			public string PreviousTocName
			{
				get { return (string)this[this.tableLAYER.PreviousTocNameColumn]; }
				set { this[this.tableLAYER.PreviousTocNameColumn] = value; }
			}

			public string PreviousSourceName
			{
				get { return (string)this[this.tableLAYER.PreviousSourceNameColumn]; }
				set { this[this.tableLAYER.PreviousSourceNameColumn] = value; }
			}

			public string PreviousWorkspacePath
			{
				get { return (string)this[this.tableLAYER.PreviousWorkspacePathColumn]; }
				set { this[this.tableLAYER.PreviousWorkspacePathColumn] = value; }
			}

			public PROCESSRow PROCESSRow
			{
				// The relation is found by name, and the result is null when no PROCESS row has
				// this row's PROCESS_Id.
				get { return (PROCESSRow)this.GetParentRow(this.Table.ParentRelations["PROCESS_LAYER"]); }
			}
		}

		public class SUPPORTFILERow : DataRow
		{
			private SUPPORTFILEDataTable tableSUPPORTFILE;

			internal SUPPORTFILERow(DataRowBuilder rb) : base(rb)
			{
				// The table is cached just as in the other row classes. This row type has no
				// accessor for its parent layer.
				this.tableSUPPORTFILE = (SUPPORTFILEDataTable)this.Table;
			}

			public string Name
			{
				get { return (string)this[this.tableSUPPORTFILE.NameColumn]; }
				set { this[this.tableSUPPORTFILE.NameColumn] = value; }
			}

			public string WorkspacePath
			{
				get { return (string)this[this.tableSUPPORTFILE.WorkspacePathColumn]; }
				set { this[this.tableSUPPORTFILE.WorkspacePathColumn] = value; }
			}
		}
	}
}
