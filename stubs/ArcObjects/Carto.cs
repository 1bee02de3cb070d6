// Stand-in for ArcObjects (the ArcMap host's object model): ESRI.ArcGIS.Carto.
// Maps with their layers (feature and group layers, enumerated by type UID) and active-view
// events, feature layers with selections, definition queries and joins, the class-breaks,
// unique-value and simple renderers with their legends, the table histogram and the basic
// geoprocessor's merge; standalone tables are kept in the map's list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
	public interface ILayer { string Name { get; set; } bool Valid { get; } bool Visible { get; set; } }

	[Guid("6CA416B1-E160-11D2-9F4E-00C04F6BC78E")]
	public interface IDataLayer : ILayer { IName DataSourceName { get; } }

	public interface IFeatureLayer : ILayer
	{
		IFeatureClass FeatureClass { get; set; }
		string DataSourceType { get; }
		IFeatureCursor Search(IQueryFilter queryFilter, bool recycling);
	}

	public interface IFeatureRenderer { }

	[Guid("E156D7E5-22AF-11D3-9F99-00C04F6BC78E")]
	public interface IGeoFeatureLayer : IFeatureLayer
	{
		IFeatureRenderer Renderer { get; set; }
		IFeatureClass DisplayFeatureClass { get; }
		UID RendererPropertyPageClassID { get; set; }
		IAnnotateLayerPropertiesCollection AnnotationProperties { get; }
		bool DisplayAnnotation { get; set; }
	}

	[Guid("EDAD6644-1810-11D1-86AE-0000F8751720")]
	public interface IGroupLayer : ILayer { void Add(ILayer layer); }

	public interface IEnumLayer { ILayer Next(); void Reset(); }

	public interface IFeatureSelection
	{
		ISelectionSet SelectionSet { get; set; }
		void SelectFeatures(IQueryFilter filter, esriSelectionResultEnum method, bool justOne);
		void Clear();
	}

	public interface IFeatureLayerDefinition
	{
		string DefinitionExpression { get; set; }
		IFeatureLayer CreateSelectionLayer(string layerName, bool useCurrentSelection, string joinTableNames, string expression);
	}

	public interface ILayerFields { int FieldCount { get; } IField get_Field(int index); int FindField(string fieldName); }
	public interface ILayerEffects { bool SupportsTransparency { get; } short Transparency { get; set; } }

	public interface IDisplayRelationshipClass
	{
		IRelationshipClass RelationshipClass { get; }
		void DisplayRelationshipClass(IRelationshipClass relClass, esriJoinType joinType);
	}

	public enum esriBasicOverposterFeatureType { esriOverposterPolygon = 2 }
	public enum esriLabelWhichFeatures { esriSelectedFeatures = 2 }
	public interface IBasicOverposterLayerProperties { esriBasicOverposterFeatureType FeatureType { get; set; } }
	public interface IAnnotateLayerProperties { bool DisplayAnnotation { get; set; } IFeatureLayer FeatureLayer { get; set; } esriLabelWhichFeatures LabelWhichFeatures { get; set; } }
	public interface IAnnotateLayerPropertiesCollection { int Count { get; } void Add(IAnnotateLayerProperties item); void Clear(); }
	public interface ILabelEngineLayerProperties
	{
		ITextSymbol Symbol { get; set; }
		bool IsExpressionSimple { get; set; }
		string Expression { get; set; }
		IBasicOverposterLayerProperties BasicOverposterLayerProperties { get; }
	}

	internal class AnnotateLayerPropertiesCollection : IAnnotateLayerPropertiesCollection
	{
		private readonly List<IAnnotateLayerProperties> items = new List<IAnnotateLayerProperties>();
		public int Count { get { return items.Count; } }
		public void Add(IAnnotateLayerProperties item) { items.Add(item); }
		public void Clear() { items.Clear(); }
	}

	/// <summary>A layer of features. It shows its feature class, or the join of it with a table
	/// once DisplayRelationshipClass is called; the definition expression and, for a layer made
	/// from a selection, that selection limit what it shows. Its selection is a set of OIDs.</summary>
	public class FeatureLayerClass : IGeoFeatureLayer, IDataLayer, IFeatureSelection, IFeatureLayerDefinition, ILayerFields, ILayerEffects,
		IDataset, ITable, IGeoDataset, IDisplayRelationshipClass
	{
		private IFeatureClass featureClass;
		private FeatureClassImpl joined;
		private string name;
		private HashSet<int> selected = new HashSet<int>();
		private HashSet<int> only;
		private readonly IAnnotateLayerPropertiesCollection annotation = new AnnotateLayerPropertiesCollection();

		public string Name { get { return name ?? (featureClass == null ? "" : ((IDataset)featureClass).Name); } set { name = value; } }
		public bool Valid { get { return featureClass != null; } }
		public bool Visible { get; set; } = true;
		public IFeatureClass FeatureClass { get { return featureClass; } set { featureClass = value; joined = null; RelationshipClass = null; selected.Clear(); } }
		public IFeatureClass DisplayFeatureClass { get { return (IFeatureClass)joined ?? featureClass; } }
		public string DataSourceType { get { return featureClass == null ? null : ((Table)featureClass).workspace.FeatureClassType; } }
		public IFeatureRenderer Renderer { get; set; }
		public UID RendererPropertyPageClassID { get; set; }
		public IAnnotateLayerPropertiesCollection AnnotationProperties { get { return annotation; } }
		public bool DisplayAnnotation { get; set; }
		public IName DataSourceName { get { return ((IDataset)featureClass).FullName; } }

		private FeatureClassImpl Display { get { return (FeatureClassImpl)DisplayFeatureClass; } }

		/// <summary>The features the layer shows that meet the filter.</summary>
		internal List<Row> Rows(IQueryFilter filter)
		{
			Func<IRow, bool> definition = WhereClause.Parse(DefinitionExpression);
			return Display.Select(filter).Where(r => definition(r) && (only == null || only.Contains(r.oid))).ToList();
		}

		/// <summary>
		/// In this stub the recycling flag is not read, so the cursor works the same for true and
		/// false. In ArcObjects, a recycling cursor reuses one row object for every NextRow or
		/// NextFeature call.
		/// </summary>
		IFeatureCursor IFeatureLayer.Search(IQueryFilter queryFilter, bool recycling) { return new Cursor(Display, Rows(queryFilter)); }
		ICursor ITable.Search(IQueryFilter queryFilter, bool recycling) { return new Cursor(Display, Rows(queryFilter)); }

		public void SelectFeatures(IQueryFilter filter, esriSelectionResultEnum method, bool justOne)
		{
			IEnumerable<int> found = Rows(filter).Select(r => r.oid);
			if (justOne) found = found.Take(1);
			// In this stub every method other than esriSelectionResultNew removes the found
			// features from the selection. In ArcObjects, esriSelectionResultAdd adds them,
			// esriSelectionResultAnd keeps only those already selected, and esriSelectionResultXor
			// toggles them.
			if (method == esriSelectionResultEnum.esriSelectionResultNew) selected = new HashSet<int>(found);
			else selected.ExceptWith(found);
		}

		public ISelectionSet SelectionSet
		{
			get { return new LayerSelectionSet(this); }
			set { selected = new HashSet<int>(((LayerSelectionSet)value).Oids); }
		}

		internal HashSet<int> Selected { get { return selected; } }
		public void Clear() { selected.Clear(); }

		public string DefinitionExpression { get; set; }

		public IFeatureLayer CreateSelectionLayer(string layerName, bool useCurrentSelection, string joinTableNames, string expression)
		{
			// The joinTableNames argument is not read in this stub, so the new layer keeps this
			// layer's whole join. In ArcObjects that argument names which joined tables the
			// selection layer takes along.
			FeatureLayerClass layer = new FeatureLayerClass { featureClass = featureClass, joined = joined, RelationshipClass = RelationshipClass, name = layerName, DefinitionExpression = expression };
			layer.only = useCurrentSelection ? new HashSet<int>(Rows(null).Select(r => r.oid).Where(selected.Contains)) : only;
			return layer;
		}

		public int FieldCount { get { return Display.Fields.FieldCount; } }
		public IField get_Field(int index) { return Display.Fields.get_Field(index); }
		public int FindField(string fieldName) { return Display.FindField(fieldName); }
		public IFields Fields { get { return Display.Fields; } }
		public bool HasOID { get { return Display.HasOID; } }
		public string OIDFieldName { get { return Display.OIDFieldName; } }
		public void AddField(IField field) { Display.AddField(field); }
		public void DeleteField(IField field) { Display.DeleteField(field); }
		/// <summary>
		/// This stub builds no index and ignores the argument. In ArcObjects, ITable.AddIndex
		/// creates the index on the table.
		/// </summary>
		public void AddIndex(IIndex index) { }
		public ICursor Insert(bool useBuffering) { return Display.Insert(useBuffering); }
		public ICursor Update(IQueryFilter queryFilter, bool recycling) { return new Cursor(Display, Rows(queryFilter)); }
		public IRowBuffer CreateRowBuffer() { return Display.CreateRowBuffer(); }
		public IRow CreateRow() { return Display.CreateRow(); }
		public int RowCount(IQueryFilter queryFilter) { return Rows(queryFilter).Count; }
		public void DeleteSearchedRows(IQueryFilter queryFilter) { Rows(queryFilter).ForEach(r => r.Delete()); }

		public bool SupportsTransparency { get { return true; } }
		public short Transparency { get; set; }

		string IDataset.Name { get { return ((IDataset)featureClass).Name; } }
		public string BrowseName { get { return ((IDataset)featureClass).BrowseName; } }
		public string Category { get { return ((IDataset)featureClass).Category; } }
		public IWorkspace Workspace { get { return ((IDataset)featureClass).Workspace; } }
		public IName FullName { get { return ((IDataset)featureClass).FullName; } }
		public ISpatialReference SpatialReference { get { return ((IGeoDataset)featureClass).SpatialReference; } }
		public IEnvelope Extent { get { return ((IGeoDataset)featureClass).Extent; } }

		public IRelationshipClass RelationshipClass { get; private set; }

		/// <summary>Joins the relationship's origin table to the layer's features (null removes the
		/// join).</summary>
		public void DisplayRelationshipClass(IRelationshipClass relClass, esriJoinType joinType)
		{
			// The joinType argument is not read in this stub, so an inner and an outer join give
			// the same result here. In ArcObjects, esriLeftInnerJoin keeps only the features that
			// have a match, while esriLeftOuterJoin keeps all of them.
			RelationshipClass = relClass;
			joined = relClass == null ? null : new JoinedFeatureClass(relClass);
		}
	}

	internal class LayerSelectionSet : ISelectionSet
	{
		private readonly FeatureLayerClass layer;
		public LayerSelectionSet(FeatureLayerClass layer) { this.layer = layer; }
		internal IEnumerable<int> Oids { get { return layer.Selected; } }
		public int Count { get { return layer.Selected.Count; } }
		public void Search(IQueryFilter queryFilter, bool recycling, out ICursor cursor)
		{
			cursor = new Cursor((Table)layer.DisplayFeatureClass, layer.Rows(queryFilter).Where(r => layer.Selected.Contains(r.oid)).ToList());
		}
	}

	public class GroupLayerClass : IGroupLayer
	{
		internal readonly List<ILayer> layers = new List<ILayer>();
		public string Name { get; set; }
		public bool Valid { get { return true; } }
		public bool Visible { get; set; } = true;
		public void Add(ILayer layer) { layers.Add(layer); }
	}

	internal class EnumLayer : IEnumLayer
	{
		private readonly List<ILayer> layers;
		private int pos;
		public EnumLayer(List<ILayer> layers) { this.layers = layers; }
		public ILayer Next() { return pos < layers.Count ? layers[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	internal class EnumFeature : IEnumFeature, IEnumFeatureSetup
	{
		private readonly List<IFeature> features;
		private int pos;
		public EnumFeature(List<IFeature> features) { this.features = features; }
		/// <summary>
		/// This stub ignores the value set here, so Next returns the same features whatever is set.
		/// In ArcObjects, AllFields decides whether the enumerated features carry all their fields.
		/// </summary>
		public bool AllFields { set { } }
		public IFeature Next() { return pos < features.Count ? features[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	public interface IElement { IGeometry Geometry { get; set; } }
	public class MarkerElement : IElement { public IGeometry Geometry { get; set; } }
	public class LineElement : IElement { public IGeometry Geometry { get; set; } }
	public class PolygonElement : IElement { public IGeometry Geometry { get; set; } }
	public interface IGraphicsContainer { void AddElement(IElement element, int zorder); }

	public interface IActiveView { void Refresh(); }

	public delegate void IActiveViewEvents_ItemAddedEventHandler(object Item);
	public delegate void IActiveViewEvents_ItemDeletedEventHandler(object Item);
	public delegate void IActiveViewEvents_ItemReorderedEventHandler(object Item, int toIndex);
	public delegate void IActiveViewEvents_ContentsChangedEventHandler();

	public interface IActiveViewEvents_Event
	{
		event IActiveViewEvents_ItemAddedEventHandler ItemAdded;
		event IActiveViewEvents_ItemDeletedEventHandler ItemDeleted;
		event IActiveViewEvents_ItemReorderedEventHandler ItemReordered;
		event IActiveViewEvents_ContentsChangedEventHandler ContentsChanged;
	}

	public interface IStandaloneTable { ITable Table { get; set; } }
	public class StandaloneTableClass : IStandaloneTable { public ITable Table { get; set; } }
	public interface IStandaloneTableCollection { void AddStandaloneTable(IStandaloneTable table); }

	public interface IMap
	{
		string Name { get; set; }
		int LayerCount { get; }
		ILayer get_Layer(int index);
		IEnumLayer get_Layers(UID uid, bool recursive);
		void AddLayer(ILayer layer);
		void DeleteLayer(ILayer layer);
		void MoveLayer(ILayer layer, int toIndex);
		object FeatureSelection { get; }
		int SelectionCount { get; }
	}

	public interface IMapServerObjects { IMap get_Map(string mapName); }

	/// <summary>A map: its layers top first, as the table of contents shows them. Adding,
	/// deleting and moving a layer raise ItemAdded, ItemDeleted and ItemReordered; the document's
	/// UpdateContents raises ContentsChanged.</summary>
	public class MapClass : IMap, IActiveView, IGraphicsContainer, IActiveViewEvents_Event, IStandaloneTableCollection
	{
		private readonly List<ILayer> layers = new List<ILayer>();
		private readonly List<IStandaloneTable> tables = new List<IStandaloneTable>();
		internal readonly List<IElement> elements = new List<IElement>();

		public event IActiveViewEvents_ItemAddedEventHandler ItemAdded;
		public event IActiveViewEvents_ItemDeletedEventHandler ItemDeleted;
		public event IActiveViewEvents_ItemReorderedEventHandler ItemReordered;
		public event IActiveViewEvents_ContentsChangedEventHandler ContentsChanged;

		public string Name { get; set; } = "Layers";
		public int LayerCount { get { return layers.Count; } }
		public ILayer get_Layer(int index) { return layers[index]; }

		private static IEnumerable<ILayer> Walk(IEnumerable<ILayer> list, bool recursive)
		{
			foreach (ILayer l in list)
			{
				yield return l;
				GroupLayerClass g = l as GroupLayerClass;
				if (recursive && g != null) foreach (ILayer c in Walk(g.layers, true)) yield return c;
			}
		}

		/// <summary>The layers implementing the interface whose GUID the UID holds (all layers for
		/// a null UID).</summary>
		public IEnumLayer get_Layers(UID uid, bool recursive)
		{
			Guid? want = uid == null ? (Guid?)null : new Guid(Convert.ToString(uid.Value));
			return new EnumLayer(Walk(layers, recursive).Where(l => want == null || l.GetType().GetInterfaces().Any(i => i.GUID == want.Value)).ToList());
		}

		public void AddLayer(ILayer layer) { layers.Insert(0, layer); if (ItemAdded != null) ItemAdded(layer); }
		public void AddStandaloneTable(IStandaloneTable table) { tables.Add(table); }

		public void DeleteLayer(ILayer layer)
		{
			if (!layers.Remove(layer)) foreach (GroupLayerClass g in Walk(layers, true).OfType<GroupLayerClass>()) g.layers.Remove(layer);
			if (ItemDeleted != null) ItemDeleted(layer);
		}

		public void MoveLayer(ILayer layer, int toIndex)
		{
			layers.Remove(layer);
			layers.Insert(Math.Min(toIndex, layers.Count), layer);
			if (ItemReordered != null) ItemReordered(layer, toIndex);
		}

		private IEnumerable<FeatureLayerClass> FeatureLayers { get { return Walk(layers, true).OfType<FeatureLayerClass>(); } }
		public object FeatureSelection { get { return new EnumFeature(FeatureLayers.SelectMany(l => l.Rows(null).Where(r => l.Selected.Contains(r.oid))).Cast<IFeature>().ToList()); } }
		public int SelectionCount { get { return FeatureLayers.Sum(l => l.Selected.Count); } }
		/// <summary>
		/// This stub draws nothing, so Refresh has no effect. In ArcObjects, IActiveView.Refresh
		/// redraws the whole view.
		/// </summary>
		public void Refresh() { }
		public void AddElement(IElement element, int zorder) { elements.Insert(Math.Min(zorder, elements.Count), element); }
		internal void RaiseContentsChanged() { if (ContentsChanged != null) ContentsChanged(); }
	}

	// ------------------------------------------------------------------ renderers

	public interface ILegendClass { string Label { get; } ISymbol Symbol { get; } }
	public interface ILegendGroup { string Heading { get; set; } int ClassCount { get; } ILegendClass get_Class(int index); }
	public interface ILegendInfo { int LegendGroupCount { get; } ILegendGroup get_LegendGroup(int index); }

	internal class LegendClass : ILegendClass
	{
		public string Label { get; set; }
		public ISymbol Symbol { get; set; }
		public override string ToString() { return Label + ": " + Symbol; }
	}

	/// <summary>A legend group whose classes are read from its renderer each time.</summary>
	internal class LegendGroup : ILegendGroup
	{
		private readonly Func<List<LegendClass>> classes;
		public LegendGroup(Func<List<LegendClass>> classes) { this.classes = classes; }
		public string Heading { get; set; }
		public int ClassCount { get { return classes().Count; } }
		public ILegendClass get_Class(int index) { return classes()[index]; }
	}

	public interface IDataExclusion { string ExclusionClause { get; set; } string ExclusionLabel { get; set; } ISymbol ExclusionSymbol { get; set; } bool ShowExclusionClass { get; set; } }

	/// <summary>Renderers keep copies of the symbols they are given.</summary>
	public abstract class RendererBase : IFeatureRenderer, ILegendInfo, IDataExclusion
	{
		private readonly LegendGroup main, exclusion;
		private ISymbol exclusionSymbol;
		protected RendererBase()
		{
			main = new LegendGroup(Classes);
			exclusion = new LegendGroup(() => new List<LegendClass> { new LegendClass { Label = ExclusionLabel, Symbol = ExclusionSymbol } });
		}
		internal abstract List<LegendClass> Classes();
		internal static ISymbol Copy(ISymbol s) { return s is IClone ? (ISymbol)((IClone)s).Clone() : s; }

		/// <summary>The renderer's classes, then (when shown) the exclusion class as a second group.</summary>
		public int LegendGroupCount { get { return ShowExclusionClass ? 2 : 1; } }
		public ILegendGroup get_LegendGroup(int index) { return index == 0 ? main : index == 1 && ShowExclusionClass ? exclusion : null; }

		public string ExclusionClause { get; set; }
		public string ExclusionLabel { get; set; }
		public ISymbol ExclusionSymbol { get { return exclusionSymbol; } set { exclusionSymbol = Copy(value); } }
		public bool ShowExclusionClass { get; set; }
	}

	public interface IClassBreaksRenderer
	{
		string Field { get; set; }
		int BreakCount { get; set; }
		double MinimumBreak { get; set; }
		bool SortClassesAscending { get; set; }
		double get_Break(int index);
		void set_Break(int index, double value);
		string get_Label(int index);
		void set_Label(int index, string label);
		ISymbol get_Symbol(int index);
		void set_Symbol(int index, ISymbol symbol);
	}

	public interface IClassBreaksUIProperties
	{
		string ColorRamp { get; set; }
		UID Method { get; set; }
		bool ShowClassGaps { get; set; }
		double get_LowBreak(int index);
		void set_LowBreak(int index, double value);
	}

	public class ClassBreaksRendererClass : RendererBase, IClassBreaksRenderer, IClassBreaksUIProperties
	{
		private double[] breaks = new double[0], lowBreaks = new double[0];
		private string[] labels = new string[0];
		private ISymbol[] symbols = new ISymbol[0];

		public string Field { get; set; }
		public double MinimumBreak { get; set; }
		public bool SortClassesAscending { get; set; } = true;
		public int BreakCount
		{
			get { return breaks.Length; }
			set { Array.Resize(ref breaks, value); Array.Resize(ref lowBreaks, value); Array.Resize(ref labels, value); Array.Resize(ref symbols, value); }
		}
		public double get_Break(int index) { return breaks[index]; }
		public void set_Break(int index, double value) { breaks[index] = value; }
		public string get_Label(int index) { return labels[index]; }
		public void set_Label(int index, string label) { labels[index] = label; }
		public ISymbol get_Symbol(int index) { return symbols[index]; }
		public void set_Symbol(int index, ISymbol symbol) { symbols[index] = Copy(symbol); }

		public string ColorRamp { get; set; }
		public UID Method { get; set; }
		public bool ShowClassGaps { get; set; }
		public double get_LowBreak(int index) { return lowBreaks[index]; }
		public void set_LowBreak(int index, double value) { lowBreaks[index] = value; }

		internal override List<LegendClass> Classes()
		{
			List<LegendClass> list = Enumerable.Range(0, breaks.Length).Select(i => new LegendClass { Label = labels[i], Symbol = symbols[i] }).ToList();
			if (!SortClassesAscending) list.Reverse();
			return list;
		}
	}

	public interface IUniqueValueRenderer
	{
		int FieldCount { get; set; }
		string get_Field(int index);
		void set_Field(int index, string field);
		void set_FieldType(int index, bool isString);
		int ValueCount { get; }
		string get_Value(int index);
		void AddValue(string value, string heading, ISymbol symbol);
		void AddReferenceValue(string value, string refValue);
		string get_Label(string value);
		void set_Label(string value, string label);
		ISymbol get_Symbol(string value);
		void set_Symbol(string value, ISymbol symbol);
		string ColorScheme { get; set; }
	}

	/// <summary>Values in the order added; a reference value draws with the class of the value it
	/// refers to, has no symbol of its own and shows that class's label.</summary>
	public class UniqueValueRendererClass : RendererBase, IUniqueValueRenderer
	{
		private string[] fields = new string[0];
		private readonly List<string> values = new List<string>();
		private readonly Dictionary<string, string> references = new Dictionary<string, string>();
		private readonly Dictionary<string, string> labels = new Dictionary<string, string>();
		private readonly Dictionary<string, ISymbol> symbols = new Dictionary<string, ISymbol>();
		internal readonly Dictionary<int, bool> fieldIsString = new Dictionary<int, bool>();

		public int FieldCount { get { return fields.Length; } set { Array.Resize(ref fields, value); } }
		public string get_Field(int index) { return fields[index]; }
		public void set_Field(int index, string field) { fields[index] = field; }
		public void set_FieldType(int index, bool isString) { fieldIsString[index] = isString; }
		public string ColorScheme { get; set; }
		public int ValueCount { get { return values.Count; } }
		public string get_Value(int index) { return values[index]; }

		private string Root(string value) { string r; return references.TryGetValue(value, out r) ? r : value; }

		/// <summary>
		/// The heading argument is ignored in this stub, so every value goes into one legend group.
		/// In ArcObjects, values added under different headings are shown as separate legend
		/// groups.
		/// </summary>
		public void AddValue(string value, string heading, ISymbol symbol)
		{
			if (!values.Contains(value)) values.Add(value);
			references.Remove(value);
			symbols[value] = Copy(symbol);
		}

		public void AddReferenceValue(string value, string refValue)
		{
			if (!values.Contains(refValue)) throw new COMException("Reference value '" + refValue + "' is not in the renderer.");
			if (!values.Contains(value)) values.Add(value);
			references[value] = Root(refValue);
		}

		public string get_Label(string value) { string l; return labels.TryGetValue(Root(value), out l) ? l : null; }
		public void set_Label(string value, string label) { labels[Root(value)] = label; }
		public ISymbol get_Symbol(string value) { ISymbol s; return !references.ContainsKey(value) && symbols.TryGetValue(value, out s) ? s : null; }
		public void set_Symbol(string value, ISymbol symbol) { if (!references.ContainsKey(value)) symbols[value] = Copy(symbol); }

		internal override List<LegendClass> Classes()
		{
			return values.Where(v => !references.ContainsKey(v)).Select(v => new LegendClass { Label = get_Label(v) ?? v, Symbol = get_Symbol(v) }).ToList();
		}
	}

	public interface ISimpleRenderer { string Label { get; set; } ISymbol Symbol { get; set; } }

	public class SimpleRendererClass : RendererBase, ISimpleRenderer
	{
		private ISymbol symbol;
		public string Label { get; set; }
		public ISymbol Symbol { get { return symbol; } set { symbol = Copy(value); } }
		internal override List<LegendClass> Classes() { return new List<LegendClass> { new LegendClass { Label = Label, Symbol = Symbol } }; }
	}

	// ------------------------------------------------------------------ histogram, geoprocessing

	public interface ITableHistogram { ITable Table { get; set; } string Field { get; set; } IDataExclusion Exclusion { get; set; } }
	public interface IBasicHistogram { void GetHistogram(out object doubleValues, out object longFrequencies); }

	/// <summary>The distinct non-null values of a table field (ascending, as doubles) with their
	/// frequencies, leaving out rows that meet the exclusion clause.</summary>
	public class BasicTableHistogramClass : ITableHistogram, IBasicHistogram, IStatisticsResults
	{
		public ITable Table { get; set; }
		public string Field { get; set; }
		public IDataExclusion Exclusion { get; set; }

		private List<double> Values()
		{
			int i = Table.FindField(Field);
			if (i == -1) throw new COMException("Field '" + Field + "' was not found.");
			Func<IRow, bool> excluded = Exclusion == null || string.IsNullOrEmpty(Exclusion.ExclusionClause) ? (r => false) : WhereClause.Parse(Exclusion.ExclusionClause);
			List<double> list = new List<double>();
			ICursor c = Table.Search(null, false);
			for (IRow r = c.NextRow(); r != null; r = c.NextRow())
				if (!(r.get_Value(i) is DBNull) && !excluded(r)) list.Add(Convert.ToDouble(r.get_Value(i), System.Globalization.CultureInfo.InvariantCulture));
			return list;
		}

		public void GetHistogram(out object doubleValues, out object longFrequencies)
		{
			var groups = Values().GroupBy(v => v).OrderBy(g => g.Key).ToList();
			doubleValues = groups.Select(g => g.Key).ToArray();
			longFrequencies = groups.Select(g => g.Count()).ToArray();
		}

		public int Count { get { return Values().Count; } }
		public double Minimum { get { return Values().Min(); } }
		public double Maximum { get { return Values().Max(); } }
		public double Mean { get { return Values().Average(); } }
		public double StandardDeviation { get { List<double> v = Values(); double m = v.Average(); return Math.Sqrt(v.Sum(x => (x - m) * (x - m)) / v.Count); } }
	}

	public interface IBasicGeoprocessor
	{
		ISpatialReference SpatialReference { get; set; }
		IFeatureClass Merge(IArray inputTables, ITable attributeTable, IFeatureClassName outputName);
		IFeatureClass Clip(ITable inputTable, bool useSelectedInput, ITable clipTable, bool useSelectedClip, double tolerance, IFeatureClassName outputName);
		IFeatureClass Intersect(ITable inputTable, bool useSelectedInput, ITable overlayTable, bool useSelectedOverlay, double tolerance, IFeatureClassName outputName);
	}

	public class BasicGeoprocessorClass : IBasicGeoprocessor
	{
		public ISpatialReference SpatialReference { get; set; }

		/// <summary>Appends the rows of every input table to the output feature class (made with
		/// the attribute table's fields when it does not exist yet), values matched by field name.</summary>
		public IFeatureClass Merge(IArray inputTables, ITable attributeTable, IFeatureClassName outputName)
		{
			IDatasetName name = (IDatasetName)outputName;
			MemoryWorkspace ws = (MemoryWorkspace)name.WorkspaceName.Open();
			FeatureClassImpl output;
			try { output = (FeatureClassImpl)ws.OpenFeatureClass(name.Name); }
			catch (COMException)
			{
				FieldsClass fields = (FieldsClass)((IClone)attributeTable.Fields).Clone();
				foreach (FieldClass f in fields.list.OfType<FieldClass>().Where(f => f.BaseName != null)) f.Name = f.BaseName;
				output = (FeatureClassImpl)ws.CreateFeatureClass(name.Name, fields, null, null, outputName.FeatureType, outputName.ShapeFieldName, "");
			}
			for (int i = 0; i < inputTables.Count; i++)
			{
				ICursor c = ((ITable)inputTables.get_Element(i)).Search(null, false);
				for (IRow r = c.NextRow(); r != null; r = c.NextRow()) output.AddCopy(r);
			}
			return output;
		}

		public IFeatureClass Clip(ITable inputTable, bool useSelectedInput, ITable clipTable, bool useSelectedClip, double tolerance, IFeatureClassName outputName)
		{
			// This stub always throws here and makes no output. In ArcObjects,
			// BasicGeoprocessor.Clip writes the input features cut to the clip features into a new
			// feature class.
			throw new NotImplementedException("Polygon overlay is not part of the stand-in.");
		}

		public IFeatureClass Intersect(ITable inputTable, bool useSelectedInput, ITable overlayTable, bool useSelectedOverlay, double tolerance, IFeatureClassName outputName)
		{
			// This stub always throws here and makes no output. In ArcObjects,
			// BasicGeoprocessor.Intersect writes the overlapping parts of the two inputs into a
			// new feature class.
			throw new NotImplementedException("Polygon overlay is not part of the stand-in.");
		}
	}
}
