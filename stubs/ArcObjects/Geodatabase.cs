// Stand-in for ArcObjects (the ArcMap host's object model): ESRI.ArcGIS.Geodatabase.
// Fields, tables and feature classes with their rows kept in memory, cursors, query filters with a
// small where-clause evaluator, workspaces and names opened by ProgID, and memory relationship
// classes whose join a layer displays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
	/// <summary>
	/// Keeps tables and feature classes as lists of rows inside workspaces that a static dictionary
	/// shares per kind and full path, so every open of the same folder or connection sees the same
	/// rows. Creating a table or feature class registers it there; in a shapefile workspace it also
	/// gets an FID field if it has no OID field, and its text file is rewritten when rows or fields
	/// are stored, added or deleted. A file deleted from disk drops its table on the next lookup.
	/// Searches turn the where clause into a row predicate, filter the rows once and hand that list
	/// to a cursor. A joined feature class rebuilds its combined rows from both tables on every
	/// read and stores nothing itself.
	/// </summary>
	public enum esriFieldType { esriFieldTypeSmallInteger = 0, esriFieldTypeInteger = 1, esriFieldTypeDouble = 3, esriFieldTypeString = 4, esriFieldTypeDate = 5, esriFieldTypeOID = 6, esriFieldTypeGeometry = 7, esriFieldTypeBlob = 8 }
	public enum esriFeatureType { esriFTSimple = 1 }
	public enum esriDatasetType { esriDTFeatureClass = 5, esriDTTable = 10 }
	public enum esriSpatialRelEnum { esriSpatialRelIntersects = 1 }
	public enum esriSelectionResultEnum { esriSelectionResultNew = 0, esriSelectionResultSubtract = 2 }
	public enum esriRelCardinality { esriRelCardinalityOneToOne = 1 }
	public enum esriJoinType { esriLeftInnerJoin = 1 }

	public interface IField
	{
		string Name { get; }
		string AliasName { get; }
		esriFieldType Type { get; }
		int Length { get; }
		int Precision { get; }
		int Scale { get; }
		bool Editable { get; }
		bool IsNullable { get; }
		bool Required { get; }
		IGeometryDef GeometryDef { get; }
	}

	public interface IFieldEdit : IField
	{
		new string Name { get; set; }
		new esriFieldType Type { get; set; }
		new int Length { get; set; }
		new int Precision { get; set; }
		new int Scale { get; set; }
		new bool Editable { get; set; }
		new bool IsNullable { get; set; }
		new bool Required { get; set; }
		new IGeometryDef GeometryDef { get; set; }
		string Name_2 { set; }
		esriFieldType Type_2 { set; }
		int Length_2 { set; }
		IGeometryDef GeometryDef_2 { set; }
	}

	public class FieldClass : IFieldEdit, IClone
	{
		private string alias;
		private bool editable = true;
		/// <summary>The unqualified name of a field that a join shows as "table.field".</summary>
		internal string BaseName;
		public string Name { get; set; }
		public string AliasName { get { return alias ?? Name; } set { alias = value; } }
		public esriFieldType Type { get; set; }
		public int Length { get; set; }
		public int Precision { get; set; }
		public int Scale { get; set; }
		public bool Editable { get { return editable && Type != esriFieldType.esriFieldTypeOID; } set { editable = value; } }
		public bool IsNullable { get; set; } = true;
		public bool Required { get; set; }
		public IGeometryDef GeometryDef { get; set; }
		public string Name_2 { set { Name = value; } }
		public esriFieldType Type_2 { set { Type = value; } }
		public int Length_2 { set { Length = value; } }
		public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }
		public IClone Clone() { return (IClone)MemberwiseClone(); }
	}

	public interface IFields
	{
		int FieldCount { get; }
		IField get_Field(int index);
		int FindField(string name);
		int FindFieldByAliasName(string name);
	}

	public interface IFieldsEdit : IFields
	{
		new int FieldCount { get; set; }
		void set_Field(int index, IField field);
		void AddField(IField field);
	}

	public class FieldsClass : IFieldsEdit, IClone
	{
		internal readonly List<IField> list = new List<IField>();
		public int FieldCount
		{
			get { return list.Count; }
			set { while (list.Count < value) list.Add(null); if (list.Count > value) list.RemoveRange(value, list.Count - value); }
		}
		public IField get_Field(int index) { return list[index]; }
		public void set_Field(int index, IField field) { list[index] = field; }
		public void AddField(IField field) { list.Add(field); }
		/// <summary>Names match without regard to case; a name not found as given is looked up as
		/// the unqualified name of a joined field (the first such field).</summary>
		public int FindField(string name)
		{
			int i = list.FindIndex(f => f != null && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
			return i != -1 ? i : list.FindIndex(f => f is FieldClass && string.Equals(((FieldClass)f).BaseName, name, StringComparison.OrdinalIgnoreCase));
		}
		public int FindFieldByAliasName(string name) { return list.FindIndex(f => f != null && string.Equals(f.AliasName, name, StringComparison.OrdinalIgnoreCase)); }
		public IClone Clone()
		{
			FieldsClass c = new FieldsClass();
			foreach (IField f in list) c.list.Add(f is IClone ? (IField)((IClone)f).Clone() : f);
			return c;
		}
	}

	public interface IGeometryDef
	{
		esriGeometryType GeometryType { get; }
		int AvgNumPoints { get; }
		int GridCount { get; }
		bool HasM { get; }
		bool HasZ { get; }
		ISpatialReference SpatialReference { get; }
	}

	public interface IGeometryDefEdit : IGeometryDef
	{
		esriGeometryType GeometryType_2 { set; }
		int AvgNumPoints_2 { set; }
		int GridCount_2 { set; }
		bool HasM_2 { set; }
		bool HasZ_2 { set; }
		ISpatialReference SpatialReference_2 { set; }
	}

	public class GeometryDefClass : IGeometryDefEdit, IClone
	{
		public esriGeometryType GeometryType { get; private set; }
		public int AvgNumPoints { get; private set; }
		public int GridCount { get; private set; }
		public bool HasM { get; private set; }
		public bool HasZ { get; private set; }
		public ISpatialReference SpatialReference { get; private set; }
		public esriGeometryType GeometryType_2 { set { GeometryType = value; } }
		public int AvgNumPoints_2 { set { AvgNumPoints = value; } }
		public int GridCount_2 { set { GridCount = value; } }
		public bool HasM_2 { set { HasM = value; } }
		public bool HasZ_2 { set { HasZ = value; } }
		public ISpatialReference SpatialReference_2 { set { SpatialReference = value; } }
		public IClone Clone() { return (IClone)MemberwiseClone(); }
	}

	public interface IIndex { IFields Fields { get; } string Name { get; } }
	public interface IIndexEdit { IFields Fields { set; } string Name { set; } }

	public class IndexClass : IIndex, IIndexEdit
	{
		public IFields Fields { get; set; }
		public string Name { get; set; }
	}

	public interface IQueryFilter { string WhereClause { get; set; } string SubFields { get; set; } }

	public class QueryFilterClass : IQueryFilter
	{
		public string WhereClause { get; set; }
		/// <summary>
		/// SubFields is read nowhere in this stub, so every row carries all of its fields, whereas
		/// ArcObjects fetches only the listed fields.
		/// </summary>
		public string SubFields { get; set; } = "*";
	}

	public interface ISpatialFilter : IQueryFilter
	{
		IGeometry Geometry { get; set; }
		string GeometryField { get; set; }
		esriSpatialRelEnum SpatialRel { get; set; }
		void set_OutputSpatialReference(string fieldName, ISpatialReference spatialReference);
	}

	public class SpatialFilterClass : QueryFilterClass, ISpatialFilter
	{
		public IGeometry Geometry { get; set; }
		public string GeometryField { get; set; }
		public esriSpatialRelEnum SpatialRel { get; set; }
		/// <summary>
		/// The output spatial reference is ignored in this stub, so shapes come back in the
		/// coordinates they were stored in, whereas ArcObjects projects them into the given
		/// reference.
		/// </summary>
		public void set_OutputSpatialReference(string fieldName, ISpatialReference spatialReference) { }
	}

	public interface IRowBuffer { IFields Fields { get; } object get_Value(int index); void set_Value(int index, object value); }
	public interface IRow : IRowBuffer { int OID { get; } bool HasOID { get; } ITable Table { get; } void Store(); void Delete(); }
	public interface IObject : IRow { IObjectClass Class { get; } }
	public interface IFeature : IObject { IGeometry Shape { get; set; } IGeometry ShapeCopy { get; } IEnvelope Extent { get; } }
	public interface IRowEdit { void DeleteSet(ISet rows); }

	public interface ICursor
	{
		IFields Fields { get; }
		int FindField(string name);
		IRow NextRow();
		object InsertRow(IRowBuffer buffer);
		void UpdateRow(IRow row);
		void DeleteRow();
		void Flush();
	}

	public interface IFeatureCursor { IFields Fields { get; } int FindField(string name); IFeature NextFeature(); }

	public interface IClass
	{
		IFields Fields { get; }
		bool HasOID { get; }
		string OIDFieldName { get; }
		int FindField(string name);
		void AddField(IField field);
		void DeleteField(IField field);
		void AddIndex(IIndex index);
	}

	public interface IObjectClass : IClass { string AliasName { get; } }

	public interface ITable : IClass
	{
		ICursor Search(IQueryFilter queryFilter, bool recycling);
		ICursor Insert(bool useBuffering);
		ICursor Update(IQueryFilter queryFilter, bool recycling);
		IRowBuffer CreateRowBuffer();
		IRow CreateRow();
		int RowCount(IQueryFilter queryFilter);
		void DeleteSearchedRows(IQueryFilter queryFilter);
	}

	public interface IFeatureClass : IObjectClass
	{
		esriGeometryType ShapeType { get; }
		string ShapeFieldName { get; }
		esriFeatureType FeatureType { get; }
		IFeatureCursor Search(IQueryFilter filter, bool recycling);
		IFeature CreateFeature();
		int FeatureCount(IQueryFilter filter);
	}

	public interface IDataset { string Name { get; } string BrowseName { get; } string Category { get; } IWorkspace Workspace { get; } IName FullName { get; } }
	public interface IEnumDataset { IDataset Next(); void Reset(); }
	public interface IGeoDataset { ISpatialReference SpatialReference { get; } IEnvelope Extent { get; } }
	public interface IGeoDatasetSchemaEdit { bool CanAlterSpatialReference { get; } void AlterSpatialReference(ISpatialReference spatialReference); }

	public interface ISelectionSet { int Count { get; } void Search(IQueryFilter queryFilter, bool recycling, out ICursor cursor); }
	public interface IEnumFeature { IFeature Next(); void Reset(); }
	public interface IEnumFeatureSetup { bool AllFields { set; } }

	public interface IWorkspace { string PathName { get; } IWorkspaceFactory WorkspaceFactory { get; } IEnumDataset get_Datasets(esriDatasetType datasetType); }
	public interface IWorkspaceFactory { IWorkspace OpenFromFile(string fileName, int hWnd); IWorkspace Open(IPropertySet connectionProperties, int hWnd); }

	public interface IFeatureWorkspace
	{
		ITable OpenTable(string name);
		IFeatureClass OpenFeatureClass(string name);
		ITable CreateTable(string name, IFields fields, UID clsid, UID extclsid, string configKeyword);
		IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extclsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
	}

	public interface ISQLSyntax { string QualifyColumnName(string tableName, string columnName); }

	public interface IWorkspaceName : IName { string PathName { get; set; } string WorkspaceFactoryProgID { get; set; } }
	public interface IDatasetName : IName { string Name { get; set; } string Category { get; set; } IWorkspaceName WorkspaceName { get; set; } }
	public interface IFeatureClassName { esriFeatureType FeatureType { get; set; } string ShapeFieldName { get; set; } esriGeometryType ShapeType { get; set; } }

	public class WorkspaceNameClass : IWorkspaceName
	{
		public string PathName { get; set; }
		public string WorkspaceFactoryProgID { get; set; }
		public object Open() { return MemoryWorkspace.Get(MemoryWorkspace.KindOf(WorkspaceFactoryProgID), PathName); }
	}

	public class FeatureClassNameClass : IFeatureClassName, IDatasetName
	{
		public esriFeatureType FeatureType { get; set; }
		public string ShapeFieldName { get; set; }
		public esriGeometryType ShapeType { get; set; }
		public string Name { get; set; }
		public string Category { get; set; }
		public IWorkspaceName WorkspaceName { get; set; }
		public object Open() { return ((MemoryWorkspace)WorkspaceName.Open()).OpenTable(Name); }
	}

	public interface ITableSort { ITable Table { get; set; } void set_Ascending(string field, bool ascending); }

	public class TableSortClass : ITableSort
	{
		internal readonly Dictionary<string, bool> ascending = new Dictionary<string, bool>();
		public ITable Table { get; set; }
		public void set_Ascending(string field, bool value) { ascending[field] = value; }
	}

	public interface IRelationshipClass
	{
		IObjectClass OriginClass { get; }
		IObjectClass DestinationClass { get; }
		string OriginPrimaryKey { get; }
		string OriginForeignKey { get; }
		esriRelCardinality Cardinality { get; }
	}

	public interface IMemoryRelationshipClassFactory
	{
		IRelationshipClass Open(string name, IObjectClass originClass, string originPrimaryKey, IObjectClass destinationClass,
			string originForeignKey, string forwardLabel, string backwardLabel, esriRelCardinality cardinality);
	}

	public class MemoryRelationshipClassFactoryClass : IMemoryRelationshipClassFactory
	{
		public IRelationshipClass Open(string name, IObjectClass originClass, string originPrimaryKey, IObjectClass destinationClass,
			string originForeignKey, string forwardLabel, string backwardLabel, esriRelCardinality cardinality)
		{
			return new MemoryRelationshipClass { OriginClass = originClass, OriginPrimaryKey = originPrimaryKey, DestinationClass = destinationClass, OriginForeignKey = originForeignKey, Cardinality = cardinality };
		}
	}

	internal class MemoryRelationshipClass : IRelationshipClass
	{
		public IObjectClass OriginClass { get; set; }
		public IObjectClass DestinationClass { get; set; }
		public string OriginPrimaryKey { get; set; }
		public string OriginForeignKey { get; set; }
		public esriRelCardinality Cardinality { get; set; }
	}

	// ------------------------------------------------------------------ in-memory model

	internal enum WorkspaceKind { Shapefile, Text, Access, Sde }

	/// <summary>A workspace of one kind at one path, shared process-wide; the tables it holds
	/// stay in memory, and a shapefile workspace also writes each feature class to its .shp
	/// (plain text) so the files the map engine looks for exist and grow as rows are added.</summary>
	internal class MemoryWorkspace : IWorkspace, IFeatureWorkspace, ISQLSyntax
	{
		private static readonly Dictionary<string, MemoryWorkspace> all = new Dictionary<string, MemoryWorkspace>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
		internal readonly WorkspaceKind Kind;

		private MemoryWorkspace(WorkspaceKind kind, string path) { Kind = kind; PathName = path; }

		internal static WorkspaceKind KindOf(string progId)
		{
			string p = (progId ?? "").ToLowerInvariant();
			if (p.Contains("shapefile")) return WorkspaceKind.Shapefile;
			if (p.Contains("textfile")) return WorkspaceKind.Text;
			if (p.Contains("access")) return WorkspaceKind.Access;
			if (p.Contains("sde")) return WorkspaceKind.Sde;
			throw new COMException("No workspace factory for ProgID '" + progId + "'.");
		}

		internal static string LocalPath(string path) { return path == null ? null : path.Replace('\\', Path.DirectorySeparatorChar); }

		internal static MemoryWorkspace Get(WorkspaceKind kind, string path)
		{
			if ((kind == WorkspaceKind.Shapefile || kind == WorkspaceKind.Text) && !Directory.Exists(LocalPath(path)))
				throw new COMException("Workspace folder '" + path + "' does not exist.");
			string key = kind + "|" + (kind == WorkspaceKind.Sde ? path : Path.GetFullPath(LocalPath(path)).TrimEnd(Path.DirectorySeparatorChar));
			lock (all)
			{
				MemoryWorkspace ws;
				if (!all.TryGetValue(key, out ws)) all[key] = ws = new MemoryWorkspace(kind, path);
				return ws;
			}
		}

		public string PathName { get; private set; }

		public IWorkspaceFactory WorkspaceFactory
		{
			get
			{
				switch (Kind)
				{
					case WorkspaceKind.Shapefile: return new DataSourcesFile.ShapefileWorkspaceFactoryClass();
					case WorkspaceKind.Text: return new DataSourcesOleDB.TextFileWorkspaceFactoryClass();
					case WorkspaceKind.Sde: return new DataSourcesGDB.SdeWorkspaceFactoryClass();
					default: return new DataSourcesGDB.AccessWorkspaceFactoryClass();
				}
			}
		}

		internal string ProgID
		{
			get
			{
				switch (Kind)
				{
					case WorkspaceKind.Shapefile: return "esriDataSourcesFile.ShapefileWorkspaceFactory";
					case WorkspaceKind.Text: return "esriDataSourcesOleDB.TextFileWorkspaceFactory";
					case WorkspaceKind.Sde: return "esriDataSourcesGDB.SdeWorkspaceFactory";
					default: return "esriDataSourcesGDB.AccessWorkspaceFactory";
				}
			}
		}

		/// <summary>What a layer reports as its data source type.</summary>
		internal string FeatureClassType
		{
			get
			{
				switch (Kind)
				{
					case WorkspaceKind.Shapefile: return "Shapefile Feature Class";
					case WorkspaceKind.Sde: return "SDE Feature Class";
					case WorkspaceKind.Access: return "Personal Geodatabase Feature Class";
					default: return "Text File";
				}
			}
		}

		internal IWorkspaceName FullName { get { return new WorkspaceNameClass { PathName = PathName, WorkspaceFactoryProgID = ProgID }; } }

		public IEnumDataset get_Datasets(esriDatasetType datasetType)
		{
			bool fc = datasetType == esriDatasetType.esriDTFeatureClass;
			return new EnumDataset(tables.Values.Where(t => (t is FeatureClassImpl) == fc).Cast<IDataset>().ToList());
		}

		private string Key(string name)
		{
			if (Kind == WorkspaceKind.Shapefile && (name.EndsWith(".shp", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".dbf", StringComparison.OrdinalIgnoreCase)))
				return name.Substring(0, name.Length - 4);
			return name;
		}

		internal string FilePath(Table t) { return Path.Combine(LocalPath(PathName), t.name + (t is FeatureClassImpl ? ".shp" : ".dbf")); }

		private Table Find(string name)
		{
			Table t;
			tables.TryGetValue(Key(name), out t);
			// A shapefile whose files were deleted is gone from the workspace too.
			if (t != null && Kind == WorkspaceKind.Shapefile && !File.Exists(FilePath(t))) { tables.Remove(t.name); t = null; }
			if (t == null) throw new COMException("Table '" + name + "' was not found in workspace '" + PathName + "'.");
			return t;
		}

		public ITable OpenTable(string name)
		{
			return Kind == WorkspaceKind.Text ? DataSourcesOleDB.TextFileReader.Read(this, name) : Find(name);
		}

		public IFeatureClass OpenFeatureClass(string name)
		{
			FeatureClassImpl fc = Find(name) as FeatureClassImpl;
			if (fc == null) throw new COMException("'" + name + "' is not a feature class.");
			return fc;
		}

		public ITable CreateTable(string name, IFields fields, UID clsid, UID extclsid, string configKeyword)
		{
			return Register(new Table(this, Key(name), fields));
		}

		public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extclsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
		{
			FeatureClassImpl fc = new FeatureClassImpl(this, Key(name), fields, shapeFieldName ?? "Shape", featureType);
			int shape = fc.FindField(fc.ShapeFieldName);
			if (shape == -1 || fc.Fields.get_Field(shape).GeometryDef == null)
				throw new COMException("The shape field '" + fc.ShapeFieldName + "' with its geometry definition is missing.");
			return (IFeatureClass)Register(fc);
		}

		private Table Register(Table t)
		{
			if (Kind == WorkspaceKind.Text) throw new COMException("Text file workspaces are read-only.");
			if (Kind == WorkspaceKind.Shapefile && t.OIDFieldName == null)
			{
				IFieldEdit oid = new FieldClass();
				oid.Name = "FID"; oid.Type = esriFieldType.esriFieldTypeOID;
				t.fields.list.Insert(0, oid);
			}
			tables[t.name] = t;
			Persist(t);
			return t;
		}

		public string QualifyColumnName(string tableName, string columnName) { return tableName + "." + columnName; }

		/// <summary>Writes a shapefile workspace's table to its file: a title line, the field
		/// names, then one tab-separated line per row (shapes as their point lists).</summary>
		internal void Persist(Table t)
		{
			if (Kind != WorkspaceKind.Shapefile) return;
			StringBuilder sb = new StringBuilder("stand-in shapefile " + t.name + "\n");
			sb.Append(string.Join("\t", t.fields.list.Select(f => f.Name))).Append('\n');
			foreach (Row r in t.rows)
				sb.Append(string.Join("\t", r.values.Select(v => v is IPointCollection
					? string.Join(" ", Enumerable.Range(0, ((IPointCollection)v).PointCount).Select(i => ((IPointCollection)v).get_Point(i)).Select(p => p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture)))
					: Convert.ToString(v, CultureInfo.InvariantCulture)))).Append('\n');
			File.WriteAllText(FilePath(t), sb.ToString());
		}
	}

	internal class EnumDataset : IEnumDataset
	{
		private readonly List<IDataset> items;
		private int pos;
		public EnumDataset(List<IDataset> items) { this.items = items; }
		public IDataset Next() { return pos < items.Count ? items[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	/// <summary>A table with its rows in memory.</summary>
	internal class Table : ITable, IObjectClass, IDataset
	{
		internal readonly MemoryWorkspace workspace;
		internal readonly string name;
		internal readonly FieldsClass fields;
		internal readonly List<Row> rows = new List<Row>();
		private int nextOid = 1;

		public Table(MemoryWorkspace workspace, string name, IFields fields)
		{
			this.workspace = workspace;
			this.name = name;
			this.fields = fields is FieldsClass ? (FieldsClass)((FieldsClass)fields).Clone() : new FieldsClass();
			if (!(fields is FieldsClass)) for (int i = 0; i < fields.FieldCount; i++) this.fields.AddField(fields.get_Field(i));
		}

		public virtual IFields Fields { get { return fields; } }
		public int FindField(string name) { return Fields.FindField(name); }
		public string OIDFieldName { get { IField f = fields.list.FirstOrDefault(x => x.Type == esriFieldType.esriFieldTypeOID); return f == null ? null : f.Name; } }
		public bool HasOID { get { return OIDFieldName != null; } }
		public string AliasName { get { return name; } }
		/// <summary>
		/// AddIndex does nothing in this stub, whereas ArcObjects builds the index on the table;
		/// every search here scans all rows.
		/// </summary>
		public void AddIndex(IIndex index) { }

		public void AddField(IField field)
		{
			fields.AddField(field);
			foreach (Row r in rows) r.values = r.values.Concat(new object[] { DBNull.Value }).ToArray();
			Persist();
		}

		public void DeleteField(IField field)
		{
			int i = FindField(field.Name);
			if (i == -1) return;
			fields.list.RemoveAt(i);
			foreach (Row r in rows) r.values = r.values.Where((v, n) => n != i).ToArray();
			Persist();
		}

		/// <summary>Every row, in OID order.</summary>
		internal virtual IEnumerable<Row> Rows() { return rows; }

		internal List<Row> Select(IQueryFilter filter)
		{
			if (filter is ISpatialFilter && ((ISpatialFilter)filter).Geometry != null)
				throw new NotImplementedException("Spatial queries are not part of the stand-in.");
			Func<IRow, bool> where = WhereClause.Parse(filter == null ? null : filter.WhereClause);
			return Rows().Where(r => where(r)).ToList();
		}

		public ICursor Search(IQueryFilter queryFilter, bool recycling) { return new Cursor(this, Select(queryFilter)); }
		public ICursor Update(IQueryFilter queryFilter, bool recycling) { return new Cursor(this, Select(queryFilter)); }
		/// <summary>
		/// The buffering flag is ignored: InsertRow adds and persists each row at once, whereas an
		/// ArcObjects insert cursor with buffering may hold rows until Flush.
		/// </summary>
		public ICursor Insert(bool useBuffering) { return new Cursor(this, new List<Row>()); }
		public IRowBuffer CreateRowBuffer() { return NewRow(-1); }
		public IRow CreateRow() { Row r = NewRow(nextOid++); rows.Add(r); return r; }
		public int RowCount(IQueryFilter queryFilter) { return Select(queryFilter).Count; }

		public void DeleteSearchedRows(IQueryFilter queryFilter)
		{
			foreach (Row r in Select(queryFilter)) rows.Remove(r);
			Persist();
		}

		protected virtual Row NewRow(int oid) { return new Row(this, oid); }

		/// <summary>Adds a row holding the buffer's values, taken by field name.</summary>
		internal Row AddCopy(IRowBuffer buffer)
		{
			Row r = (Row)CreateRow();
			for (int i = 0; i < fields.FieldCount; i++)
			{
				IField f = fields.get_Field(i);
				if (f.Type == esriFieldType.esriFieldTypeOID) continue;
				int j = buffer.Fields == fields ? i : buffer.Fields.FindField(f.Name);
				if (j != -1) r.set_Value(i, buffer.get_Value(j));
			}
			Persist();
			return r;
		}

		internal virtual void Persist() { workspace.Persist(this); }

		public string Name { get { return name; } }
		public string BrowseName { get { return name; } }
		public string Category { get { return workspace.Kind == WorkspaceKind.Text ? "Text File" : workspace.FeatureClassType.Replace(" Feature Class", this is FeatureClassImpl ? " Feature Class" : " Table"); } }
		public IWorkspace Workspace { get { return workspace; } }
		public virtual IName FullName { get { return new FeatureClassNameClass { Name = name, Category = Category, WorkspaceName = workspace.FullName }; } }
	}

	internal class FeatureClassImpl : Table, IFeatureClass, IGeoDataset, IGeoDatasetSchemaEdit
	{
		private readonly string shapeFieldName;
		private ISpatialReference spatialReference;

		public FeatureClassImpl(MemoryWorkspace workspace, string name, IFields fields, string shapeFieldName, esriFeatureType featureType)
			: base(workspace, name, fields)
		{
			this.shapeFieldName = shapeFieldName;
			FeatureType = featureType;
		}

		public virtual string ShapeFieldName { get { return shapeFieldName; } }
		public esriFeatureType FeatureType { get; private set; }

		private IGeometryDef GeometryDef
		{
			get { int i = FindField(ShapeFieldName); return i == -1 ? null : Fields.get_Field(i).GeometryDef; }
		}

		public esriGeometryType ShapeType { get { IGeometryDef d = GeometryDef; return d == null ? esriGeometryType.esriGeometryPolygon : d.GeometryType; } }

		IFeatureCursor IFeatureClass.Search(IQueryFilter filter, bool recycling) { return new Cursor(this, Select(filter)); }
		public IFeature CreateFeature() { return (IFeature)CreateRow(); }
		public int FeatureCount(IQueryFilter filter) { return RowCount(filter); }

		public ISpatialReference SpatialReference
		{
			get
			{
				if (spatialReference != null) return spatialReference;
				IGeometryDef d = GeometryDef;
				return d != null && d.SpatialReference != null ? d.SpatialReference : new UnknownCoordinateSystemClass();
			}
		}

		public IEnvelope Extent
		{
			get
			{
				PolygonClass all = new PolygonClass();
				foreach (Row r in Rows()) { GeometryBase g = r.Shape as GeometryBase; if (g != null) all.points.AddRange(g.points); }
				return all.Envelope;
			}
		}

		public bool CanAlterSpatialReference { get { return true; } }
		public void AlterSpatialReference(ISpatialReference sr) { spatialReference = sr; }

		public override IName FullName
		{
			get
			{
				FeatureClassNameClass n = (FeatureClassNameClass)base.FullName;
				n.FeatureType = FeatureType; n.ShapeType = ShapeType; n.ShapeFieldName = ShapeFieldName;
				return n;
			}
		}
	}

	/// <summary>What a layer displays once a memory relationship class is joined to it: each
	/// feature of the destination class with the origin row whose primary key equals its foreign
	/// key (features without one are left out), fields named "table.field".</summary>
	internal class JoinedFeatureClass : FeatureClassImpl
	{
		private readonly FeatureClassImpl dest;
		private readonly Table origin;
		private readonly IRelationshipClass rel;

		public JoinedFeatureClass(IRelationshipClass rel)
			: base(((Table)rel.DestinationClass).workspace, ((Table)rel.DestinationClass).name, Qualified(rel), null, esriFeatureType.esriFTSimple)
		{
			this.rel = rel;
			dest = (FeatureClassImpl)rel.DestinationClass;
			origin = (Table)rel.OriginClass;
		}

		private static IFields Qualified(IRelationshipClass rel)
		{
			FieldsClass all = new FieldsClass();
			foreach (Table t in new[] { (Table)rel.DestinationClass, (Table)rel.OriginClass })
				for (int i = 0; i < t.Fields.FieldCount; i++)
				{
					FieldClass f = (FieldClass)((IClone)t.Fields.get_Field(i)).Clone();
					f.AliasName = f.AliasName; // the alias stays the unqualified name
					f.BaseName = f.Name;
					f.Name = t.name + "." + f.Name;
					all.AddField(f);
				}
			return all;
		}

		public override string ShapeFieldName { get { return dest.name + "." + dest.ShapeFieldName; } }

		internal override IEnumerable<Row> Rows()
		{
			int pk = origin.FindField(rel.OriginPrimaryKey), fk = dest.FindField(rel.OriginForeignKey);
			Dictionary<string, Row> byKey = new Dictionary<string, Row>();
			foreach (Row o in origin.Rows())
			{
				string k = Convert.ToString(o.get_Value(pk), CultureInfo.InvariantCulture);
				if (!byKey.ContainsKey(k)) byKey[k] = o;
			}
			foreach (Row d in dest.Rows())
			{
				Row o;
				if (!byKey.TryGetValue(Convert.ToString(d.get_Value(fk), CultureInfo.InvariantCulture), out o)) continue;
				Row j = new Row(this, d.oid);
				j.values = d.values.Concat(o.values).ToArray();
				yield return j;
			}
		}

		internal override void Persist() { }
	}

	internal class Row : IFeature, IRowEdit
	{
		internal readonly Table table;
		internal readonly int oid;
		internal object[] values;

		public Row(Table table, int oid)
		{
			this.table = table;
			this.oid = oid;
			values = Enumerable.Repeat((object)DBNull.Value, table.Fields.FieldCount).ToArray();
			int i = table.fields.list.FindIndex(f => f.Type == esriFieldType.esriFieldTypeOID);
			if (i != -1 && oid != -1) values[i] = oid;
		}

		public IFields Fields { get { return table.Fields; } }
		public object get_Value(int index) { return values[index]; }

		public void set_Value(int index, object value)
		{
			IField f = table.Fields.get_Field(index);
			if (value == null || value is DBNull || (value is string && (string)value == "" && f.Type != esriFieldType.esriFieldTypeString)) { values[index] = DBNull.Value; return; }
			IFormatProvider c = CultureInfo.InvariantCulture;
			switch (f.Type)
			{
				case esriFieldType.esriFieldTypeSmallInteger: values[index] = Convert.ToInt16(value, c); break;
				case esriFieldType.esriFieldTypeInteger: values[index] = Convert.ToInt32(value, c); break;
				case esriFieldType.esriFieldTypeDouble: values[index] = Convert.ToDouble(value, c); break;
				case esriFieldType.esriFieldTypeString: values[index] = Convert.ToString(value, c); break;
				case esriFieldType.esriFieldTypeDate: values[index] = Convert.ToDateTime(value, c); break;
				case esriFieldType.esriFieldTypeOID: break;
				default: values[index] = value; break;
			}
		}

		public int OID { get { return oid; } }
		public bool HasOID { get { return table.HasOID; } }
		public ITable Table { get { return table; } }
		public IObjectClass Class { get { return table; } }
		public void Store() { table.Persist(); }
		public void Delete() { table.rows.Remove(this); table.Persist(); }

		private int ShapeIndex
		{
			get
			{
				FeatureClassImpl fc = table as FeatureClassImpl;
				if (fc == null) throw new COMException("A row of table '" + table.name + "' has no shape.");
				return fc.FindField(fc.ShapeFieldName);
			}
		}

		public IGeometry Shape { get { return values[ShapeIndex] as IGeometry; } set { values[ShapeIndex] = (object)value ?? DBNull.Value; } }
		public IGeometry ShapeCopy { get { IClone g = Shape as IClone; return g == null ? null : (IGeometry)g.Clone(); } }
		public IEnvelope Extent { get { return Shape == null ? null : Shape.Envelope; } }

		public void DeleteSet(ISet rowSet)
		{
			rowSet.Reset();
			for (object o = rowSet.Next(); o != null; o = rowSet.Next()) ((Row)o).table.rows.Remove((Row)o);
			table.Persist();
		}
	}

	/// <summary>A cursor over the rows a search found (live rows, not recycled), or an insert
	/// cursor adding rows to its table.</summary>
	internal class Cursor : ICursor, IFeatureCursor
	{
		private readonly Table table;
		private readonly List<Row> rows;
		private int pos = -1;

		public Cursor(Table table, List<Row> rows) { this.table = table; this.rows = rows; }
		public IFields Fields { get { return table.Fields; } }
		public int FindField(string name) { return table.FindField(name); }
		public IRow NextRow() { pos++; return pos < rows.Count ? rows[pos] : null; }
		public IFeature NextFeature() { return (IFeature)NextRow(); }
		public object InsertRow(IRowBuffer buffer) { return table.AddCopy(buffer).OID; }
		public void UpdateRow(IRow row) { row.Store(); }
		public void DeleteRow() { rows[pos].Delete(); }
		public void Flush() { table.Persist(); }
	}

	/// <summary>Evaluates the where clauses the map engine sends: comparisons of a field with a
	/// literal (=, &lt;&gt;, !=, &lt;, &gt;, &lt;=, &gt;=, LIKE, IN (...)), IS [NOT] NULL, joined by AND / OR /
	/// NOT with parentheses. Field names may be bracketed or double-quoted.</summary>
	internal class WhereClause
	{
		private readonly List<string> tokens;
		private int pos;

		private WhereClause(string text)
		{
			tokens = Regex.Matches(text, @"'(?:[^']|'')*'|\[[^\]]*\]|""[^""]*""|<>|!=|<=|>=|[=<>(),]|[^\s=<>!(),']+")
				.Cast<Match>().Select(m => m.Value).ToList();
		}

		/// <summary>
		/// Where clauses are evaluated in memory by this small grammar, not passed to the data
		/// source's SQL engine as ArcObjects does. Functions, arithmetic or BETWEEN therefore raise
		/// a COMException here: in "UPPER(NAME) = 'X'" the token after the field is "(", which is
		/// an unknown operator.
		/// </summary>
		internal static Func<IRow, bool> Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return r => true;
			WhereClause w = new WhereClause(text);
			Func<IRow, bool> e = w.Or();
			if (w.pos != w.tokens.Count) throw new COMException("Invalid where clause: " + text);
			return e;
		}

		private string Peek { get { return pos < tokens.Count ? tokens[pos] : null; } }
		private bool Accept(string word) { if (string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase)) { pos++; return true; } return false; }
		private void Expect(string word) { if (!Accept(word)) throw new COMException("Invalid where clause: expected " + word + "."); }

		private Func<IRow, bool> Or()
		{
			Func<IRow, bool> e = And();
			while (Accept("OR")) { Func<IRow, bool> a = e, b = And(); e = r => a(r) || b(r); }
			return e;
		}

		private Func<IRow, bool> And()
		{
			Func<IRow, bool> e = Not();
			while (Accept("AND")) { Func<IRow, bool> a = e, b = Not(); e = r => a(r) && b(r); }
			return e;
		}

		private Func<IRow, bool> Not()
		{
			if (Accept("NOT")) { Func<IRow, bool> a = Not(); return r => !a(r); }
			if (Accept("(")) { Func<IRow, bool> e = Or(); Expect(")"); return e; }
			return Comparison();
		}

		private Func<IRow, bool> Comparison()
		{
			string field = Peek; pos++;
			if (field == null) throw new COMException("Invalid where clause: missing field.");
			field = field.Trim('[', ']', '"');
			Func<IRow, object> value = r =>
			{
				int i = r.Fields.FindField(field);
				if (i == -1) throw new COMException("Field '" + field + "' was not found.");
				return r.get_Value(i);
			};
			if (Accept("IS"))
			{
				bool not = Accept("NOT");
				Expect("NULL");
				return r => (value(r) is DBNull) != not;
			}
			bool negate = Accept("NOT");
			if (Accept("IN"))
			{
				Expect("(");
				List<object> list = new List<object> { Literal() };
				while (Accept(",")) list.Add(Literal());
				Expect(")");
				return r => { object v = value(r); return !(v is DBNull) && list.Any(l => Compare(v, l) == 0) != negate; };
			}
			if (Accept("LIKE"))
			{
				Regex like = new Regex("^" + Regex.Escape((string)Literal()).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.Singleline);
				return r => { object v = value(r); return !(v is DBNull) && like.IsMatch(Convert.ToString(v, CultureInfo.InvariantCulture)) != negate; };
			}
			string op = Peek; pos++;
			object lit = Literal();
			Func<int, bool> test;
			switch (op)
			{
				case "=": test = c => c == 0; break;
				case "<>": case "!=": test = c => c != 0; break;
				case "<": test = c => c < 0; break;
				case ">": test = c => c > 0; break;
				case "<=": test = c => c <= 0; break;
				case ">=": test = c => c >= 0; break;
				default: throw new COMException("Invalid where clause: unknown operator " + op + ".");
			}
			return r => { object v = value(r); return !(v is DBNull) && test(Compare(v, lit)); };
		}

		private object Literal()
		{
			string t = Peek; pos++;
			if (t == null) throw new COMException("Invalid where clause: missing value.");
			if (t.StartsWith("'")) return t.Substring(1, t.Length - 2).Replace("''", "'");
			double d;
			if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
			throw new COMException("Invalid where clause: bad value " + t + ".");
		}

		/// <summary>Numbers compare as numbers, everything else as text.</summary>
		private static int Compare(object value, object literal)
		{
			if (literal is double && !(value is string)) return Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo((double)literal);
			return string.CompareOrdinal(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(literal, CultureInfo.InvariantCulture));
		}
	}
}
