/*
 * Tests the map engine on shapefile soil layers built in a per-test temp folder. Each row becomes
 * one unit-square polygon placed side by side. One test copies a layer into a thematic layer,
 * joins a text table of ratings and classifies it. The others check class-break and unique-value
 * renderers driven by MapLegend XML, then finding layers by fields, name, index and type, and
 * reading map unit keys from the selection or from all features.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

/// <summary>The map engine's jobs through the BAF geospatial utilities and the map engine
/// utilities, on maps holding a soil polygon layer built from rows of data.</summary>
public class MapEngineTests : IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "sdvgis" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// A fresh map per test object; each test adds its own layers to it.
	/// </summary>
	private readonly IMap map = new MapClass();

	public MapEngineTests() { Directory.CreateDirectory(dir); }

	public void Dispose() { Directory.Delete(dir, true); }

	/// <summary>A shapefile soil layer (fields made by TableUtility) with one polygon per row of
	/// MUKEY, MUSYM, AREASYMBOL.</summary>
	private IFeatureLayer SoilLayer(string name, int musymLength, params string[] rows)
	{
		// Each entry is name, length, type. MUSYM takes the given length, so a layer can be built
		// whose MUSYM is too short for listing.
		IFields fields = new TableUtility().CreateFieldsObject(new ArrayList {
			new object[] { "Shape", "", "geometry" }, new object[] { "AREASYMBOL", "20", "string" },
			new object[] { "MUSYM", musymLength.ToString(), "string" }, new object[] { "MUKEY", "30", "string" } });
		// The temp folder is opened as a shapefile workspace, so each layer becomes name.shp in
		// it.
		IFeatureWorkspace ws = (IFeatureWorkspace)new ShapefileWorkspaceFactoryClass().OpenFromFile(dir, 0);
		IFeatureClass fc = ws.CreateFeatureClass(name, fields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
		int x = 0;
		foreach (string row in rows)
		{
			string[] v = row.Split(',');
			IFeature f = fc.CreateFeature();
			f.set_Value(fc.FindField("MUKEY"), v[0]);
			f.set_Value(fc.FindField("MUSYM"), v[1]);
			f.set_Value(fc.FindField("AREASYMBOL"), v[2]);
			// Row i becomes the square from (i,0) to (i+1,1): (x,0), (x,1), (x+1,1), (x+1,0),
			// closed back at (x,0).
			f.Shape = new GeometryBuilder().CreatePolygon(new double[] { x, 0, x, 1, x + 1, 1, x + 1, 0, x, 0 }, true, false);
			f.Store();
			x++;
		}
		IFeatureLayer layer = new FeatureLayerClass();
		layer.FeatureClass = fc;
		layer.Name = name;
		return layer;
	}

	/// <summary>
	/// Wraps legend elements with the polygon shape type and a black 0.4 outline.
	/// </summary>
	private static string Legend(string body)
	{
		return "<Map_Legend><Legend_Symbols shapeType=\"polygon\"/><Line width=\"0.4\" red=\"0\" green=\"0\" blue=\"0\"/>" + body + "</Map_Legend>";
	}

	/// <summary>
	/// The fill colour as text, compared as "r,g,b".
	/// </summary>
	private static string Rgb(ISymbol symbol) { return ((IFillSymbol)symbol).Color.ToString(); }

	[Fact]
	public void CreatingAThematicMapCopiesTheSoilLayerJoinsTheResultTableAndClassifiesIt()
	{
		IFeatureLayer soil = SoilLayer("soilmu_a", 10, "101,AbC,WI025", "102,AbD,WI025", "103,Bc,WI025", "104,Bd,WI025", "105,Ce,WI025", "106,Cf,WI025", "107,Dg,WI025");
		map.AddLayer(soil);

		// The layer is copied to Soil_Ratings1.shp and added as "Drainage class". The map then has
		// two layers, and the soil layer's selection is left empty.
		Assert.True(Support.CreateShapeFile(map, soil, dir, "Soil_Ratings1", "Drainage class", "MUKEY"));
		Assert.Equal(2, map.LayerCount);
		Assert.True(new FileInfo(Path.Combine(dir, "Soil_Ratings1.shp")).Length > 0);
		Assert.Equal(0, ((IFeatureSelection)soil).SelectionSet.Count);

		ITable table = null;
		ArrayList schemas = new ArrayList();
		// The text table holds ratings for 101 to 106; 106 is null, and 107 has no row at all.
		SdvMapBuilder.GetTextTable(ref table, new ArrayList { "101", "102", "103", "104", "105", "106" }, new ArrayList { "1", "2", "8", "9", "20", null },
			"MUKEY", "rating", "Double", dir, "sdv1", ref schemas);
		IFeatureLayer layer = LayerUtility.GetMapLayer(map, "Drainage class", 0, esriLayerProgID.fl) as IFeatureLayer;
		GeneralUtilities genUtil = new GeneralUtilities();
		Assert.True(genUtil.JoinDatasets((IObjectClass)layer.FeatureClass, "MUKEY", table as IObjectClass, "MUKEY", layer as IDisplayRelationshipClass, null));

		ITable display = ((IGeoFeatureLayer)layer).DisplayFeatureClass as ITable;
		// 107 has no match in the table, so the joined display holds six of the seven features.
		Assert.Equal(6, display.RowCount(null));
		string field = ((ISQLSyntax)((IDataset)table).Workspace).QualifyColumnName(((IDataset)table).Name, "rating");
		IColorRamp ramp;
		string debug = null;
		// Three classes on a ramp from red to blue. Breaks come from the non-null ratings 1, 2, 8,
		// 9 and 20.
		IClassBreaksRenderer renderer = (IClassBreaksRenderer)genUtil.GetDefinedBreaksRenderer(display, field, "rating", "SDV ramp",
			new MapLegend(Legend("<ColorRampType type=\"1\" count=\"1\"/><Legend_Elements classes=\"3\"/><LowerColor red=\"255\" green=\"0\" blue=\"0\" algorithm=\"1\"/><UpperColor red=\"0\" green=\"0\" blue=\"255\"/>")),
			out ramp, new ArrayList(), "1", ref debug);
		SdvMapBuilder.AddUnclassifiedClass((IFeatureRenderer)renderer, "rating", null, "Not rated", new ArrayList { "IS NULL", "Not rated" });

		Assert.Equal(1, renderer.MinimumBreak);
		Assert.Equal(new[] { 2.0, 9, 20 }, Enumerable.Range(0, renderer.BreakCount).Select(renderer.get_Break));
		Assert.Equal(new[] { "<= 2", "> 2 AND <= 9", "> 9 AND <= 20" }, Enumerable.Range(0, renderer.BreakCount).Select(renderer.get_Label));
		// The middle class is midway between red and blue: 255 and 0 give 128 for red and blue.
		Assert.Equal(new[] { "255,0,0", "128,0,128", "0,0,255" }, Enumerable.Range(0, renderer.BreakCount).Select(i => Rgb(renderer.get_Symbol(i))));
		IDataExclusion exclusion = (IDataExclusion)renderer;
		// The exclusion list becomes one clause: IS NULL is used as given, and a plain value
		// becomes an equality test.
		Assert.Equal("rating IS NULL or rating = 'Not rated'", exclusion.ExclusionClause);
		// Excluded units show in legend group 1 with their own label.
		Assert.Equal("Not rated", ((ILegendInfo)renderer).get_LegendGroup(1).get_Class(0).Label);
	}

	[Fact]
	public void DefinedBreaksFromLegendRangesTakeTheLegendsLabelsAndPresetColours()
	{
		// The Labels ranges set the breaks: the minimum comes from the first lower value (0), the
		// breaks from the upper values (10, 30), and the colours from the Color elements in order.
		MapLegend legend = new MapLegend(Legend("<ColorRampType type=\"2\"/>"
			+ "<Labels lower_value=\"0\" upper_value=\"10\" label=\"Low\"/><Labels lower_value=\"10\" upper_value=\"30\" label=\"High\"/>"
			+ "<Color red=\"0\" green=\"128\" blue=\"0\"/><Color red=\"200\" green=\"0\" blue=\"0\"/>"));
		IColorRamp ramp;
		string debug = null;
		// The layer has no rating values, so breaks, labels and colours all come from the legend.
		IClassBreaksRenderer renderer = (IClassBreaksRenderer)new GeneralUtilities().GetDefinedBreaksRenderer((ITable)SoilLayer("soilmu_a", 10, "101,AbC,WI025").FeatureClass, "rating", "rating", "ramp", legend, out ramp, null, "1", ref debug);

		Assert.Equal(0, renderer.MinimumBreak);
		Assert.True(renderer.SortClassesAscending);
		Assert.Equal(new[] { 10.0, 30 }, Enumerable.Range(0, 2).Select(renderer.get_Break));
		Assert.Equal(new[] { "Low", "High" }, Enumerable.Range(0, 2).Select(renderer.get_Label));
		Assert.Equal(new[] { "0,128,0", "200,0,0" }, Enumerable.Range(0, 2).Select(i => Rgb(renderer.get_Symbol(i))));
	}

	[Fact]
	public void UniqueValuesComeFromTheTableOrTheLegendWhoseRepeatedSequencesShareAClass()
	{
		ITable table = null;
		ArrayList schemas = new ArrayList();
		// Two distinct ratings plus a null for 103.
		SdvMapBuilder.GetTextTable(ref table, new ArrayList { "101", "102", "103", "104" }, new ArrayList { "Well drained", "Poorly drained", null, "Well drained" },
			"MUKEY", "drainage", "String", dir, "sdv2", ref schemas);
		GeneralUtilities genUtil = new GeneralUtilities();
		IColorRamp ramp;

		// The qualified field name is kept as given. Classes come from the table's distinct
		// values, shaded along the black to 250 grey ramp.
		IUniqueValueRenderer fromTable = (IUniqueValueRenderer)genUtil.GetUniqueValueRenderer(table, null, "sdv2.txt.drainage", "drainage", "ramp",
			new MapLegend(Legend("<ColorRampType type=\"1\" count=\"1\"/><LowerColor red=\"0\" green=\"0\" blue=\"0\" algorithm=\"1\"/><UpperColor red=\"250\" green=\"250\" blue=\"250\"/>")), out ramp);
		// "Not rated" gets its own grey class. The other listed values, "<Null>" and " ", join
		// that class without a symbol of their own.
		SdvMapBuilder.AddUnclassifiedClass((IFeatureRenderer)fromTable, "drainage", "Not rated", "Not rated", new ArrayList { "Not rated", "<Null>", " " });
		Assert.Equal("sdv2.txt.drainage", fromTable.get_Field(0));
		Assert.Equal(new[] { "Poorly drained", "Well drained", "Not rated", "<Null>", " " }, Enumerable.Range(0, fromTable.ValueCount).Select(fromTable.get_Value));
		Assert.Equal(new[] { "0,0,0", "250,250,250", "220,220,220" }, new[] { "Poorly drained", "Well drained", "Not rated" }.Select(v => Rgb(fromTable.get_Symbol(v))));
		Assert.Null(fromTable.get_Symbol("<Null>"));
		Assert.Equal("Not rated", fromTable.get_Label(" "));

		IUniqueValueRenderer fromLegend = (IUniqueValueRenderer)genUtil.GetUniqueValueRenderer(table, null, "drainage", "drainage", "ramp",
			new MapLegend(Legend("<ColorRampType type=\"1\" count=\"1\"/><LowerColor red=\"0\" green=\"0\" blue=\"0\" algorithm=\"1\"/><UpperColor red=\"250\" green=\"250\" blue=\"250\"/>"
				+ "<Labels order=\"1\" value=\"W\" label=\"Well\"/><Labels order=\"2\" value=\"P\" label=\"Poor\"/><Labels order=\"2\" value=\"VP\" label=\"Very poor\"/>")), out ramp);
		ILegendGroup classes = ((ILegendInfo)fromLegend).get_LegendGroup(0);
		Assert.Equal(3, fromLegend.ValueCount);
		Assert.Equal(new[] { "Well", "Poor" }, Enumerable.Range(0, classes.ClassCount).Select(i => classes.get_Class(i).Label));
		Assert.Equal("Poor", fromLegend.get_Label("VP"));
		Assert.Null(fromLegend.get_Symbol("VP"));
	}

	[Fact]
	public void LayerListingFindsValidSoilLayersByNameIndexAndType()
	{
		IFeatureLayer soil = SoilLayer("soilmu_a", 10, "101,AbC,WI025");
		IGroupLayer group = new GroupLayerClass();
		group.Name = "Survey";
		group.Add(soil);
		map.AddLayer(group);
		map.AddLayer(SoilLayer("short_musym", 6, "201,X,WI025"));

		// A layer must be a polygon shapefile with string fields of lengths 20, 10 and 30.
		// short_musym's six-character MUSYM excludes it, while the layer inside the group is still
		// found.
		ArrayList layers = LayerUtility.GetMapLayers(map, esriGeometryType.esriGeometryPolygon, new[] { "AREASYMBOL", "MUSYM", "MUKEY" },
			new[] { "string", "string", "string" }, new[] { 20, 10, 30 }, esriLayerProgID.fl, "Shapefile Feature Class");
		Assert.Equal(new object[] { soil }, layers.ToArray());
		// No layer is of the SDE type, so the list is empty.
		Assert.Empty(LayerUtility.GetMapLayers(map, esriGeometryType.esriGeometryPolygon, new[] { "MUKEY" }, null, null, esriLayerProgID.fl, "SDE Feature Class"));

		LayerUtility layUtil = new LayerUtility();
		// The name match ignores case, but the index must agree with the one GetLayerIndex gives
		// (1 here); index 0 finds nothing.
		Assert.Equal(1, layUtil.GetLayerIndex(map, soil, esriLayerProgID.fl));
		Assert.Same(soil, LayerUtility.GetMapLayer(map, "SOILMU_A", 1, esriLayerProgID.fl));
		Assert.Null(LayerUtility.GetMapLayer(map, "soilmu_a", 0, esriLayerProgID.fl));
		Assert.Equal(0, layUtil.GetGroupLayerIndex(map, "Survey"));
		Assert.Equal("soilmu_a.shp", LayerUtility.GetDataSourceName(soil));
		Assert.Equal(dir, LayerUtility.GetDataSourceWorkspace(soil));
	}

	[Fact]
	public void MapUnitsAreReadFromTheSelectionOrFromAllFeaturesWhenNoneIsSelected()
	{
		// Four features, with 101 on two of them.
		IFeatureLayer soil = SoilLayer("soilmu_a", 10, "101,AbC,WI025", "102,AbC,WI025", "101,AbC,WI025", "103,Bc,WI025");
		map.AddLayer(soil);
		LayerUtility layUtil = new LayerUtility();
		string[] types = { "Shapefile Feature Class" };

		Assert.False(layUtil.FeaturesSelected(soil));
		// With nothing selected and the last argument true, all features are read, with duplicates
		// dropped. The selection stays empty afterwards.
		Assert.Equal("101|102|103", layUtil.GetLayerSelectset(soil, "MUKEY", true, '|', types, esriGeometryType.esriGeometryPolygon, true));
		Assert.False(layUtil.FeaturesSelected(soil));

		// The clause picks both 101 features, so two are selected.
		Assert.Equal(2, layUtil.SelectFeatures(soil, "MUSYM = 'AbC' AND MUKEY <> '102'"));
		Assert.True(layUtil.FeaturesSelected(soil));
		Assert.Equal("101", layUtil.GetLayerSelectset(soil, "MUKEY", true, '|', types, esriGeometryType.esriGeometryPolygon, false));
		// With its last argument false, only the selection is read. Unique false keeps the
		// duplicate, giving "101|101".
		Assert.Equal("101|101", layUtil.GetLayerSelectset(soil, "MUKEY", false, '|', types, esriGeometryType.esriGeometryPolygon, false));
	}
}
