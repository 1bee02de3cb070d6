// Stand-in for the ArcMap host program (the desktop GIS that loads the add-in); it is not rebuilt.
// It makes the stand-in application with a map holding one soil polygon layer read from a small
// comma-separated file (AREASYMBOL, MUSYM, MUKEY and the corners XMIN, YMIN, XMAX, YMAX of one
// rectangle per map unit), selects the features of the map units given as the second argument
// (a comma-separated MUKEY list, optional), loads the add-in as ArcMap does (its startup object
// gets the application as hook), clicks the add-in's button and runs until the viewer closes.
// It then prints the map's layers with their renderer classes and shuts the application down.
// With /toolbar or /unregister and an assembly it does the host's installation steps instead (Registration.cs).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

public static class ArcMapHost
{
	[STAThread]
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: ArcMap.exe <soil layer file> [selected MUKEYs, comma separated]");
			Console.Error.WriteLine("       ArcMap.exe /toolbar | /unregister <assembly>");
			return 2;
		}
		if (args[0].StartsWith("/"))
		{
			return Registration.Run(args[0], args[1]);
		}
		MxApplicationClass app = new MxApplicationClass();
		IMap map = ((IMxDocument)app.Document).FocusMap;
		IFeatureLayer soils = LoadSoilLayer(args[0]);
		map.AddLayer(soils);
		if (args.Length > 1)
		{
			IQueryFilter filter = new QueryFilterClass();
			filter.WhereClause = "MUKEY IN ('" + string.Join("','", args[1].Split(',')) + "')";
			((IFeatureSelection)soils).SelectFeatures(filter, esriSelectionResultEnum.esriSelectionResultNew, false);
		}

		Button button = StartAddIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SDVArcMapAddin.dll"), app);
		button.Click();
		Console.WriteLine("Button enabled while the viewer is open: " + button.Enabled);
		RunUntilViewerCloses(button);
		Console.WriteLine("Button enabled after the viewer closed: " + button.Enabled);

		PrintLayers(map);
		app.Shutdown();
		return 0;
	}

	/// <summary>Loads the add-in's startup object with the application as hook, and makes its button.</summary>
	public static Button StartAddIn(string addInPath, IApplication app)
	{
		Assembly addIn = Assembly.LoadFrom(addInPath);
		AddInEntryPoint.Start(addIn, app);
		Type buttonType = addIn.GetTypes().First(t => typeof(Button).IsAssignableFrom(t) && !t.IsAbstract);
		return (Button)Activator.CreateInstance(buttonType);
	}

	/// <summary>Keeps the message loop going, refreshing the button as ArcMap does, until no window is open.</summary>
	public static void RunUntilViewerCloses(Button button)
	{
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 200;
		timer.Tick += delegate
		{
			button.Update();
			if (System.Windows.Forms.Application.OpenForms.Count == 0)
			{
				timer.Stop();
				System.Windows.Forms.Application.ExitThread();
			}
		};
		timer.Start();
		System.Windows.Forms.Application.Run();
		button.Update();
	}

	/// <summary>A shapefile layer named after the file, with one rectangle per line of the file.</summary>
	public static IFeatureLayer LoadSoilLayer(string file)
	{
		string[] lines = File.ReadAllLines(file);
		string[] header = lines[0].Split(',');
		IFieldsEdit fields = new FieldsClass();
		IGeometryDefEdit geometryDef = new GeometryDefClass();
		geometryDef.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
		fields.AddField(NewField("Shape", esriFieldType.esriFieldTypeGeometry, 0, geometryDef));
		fields.AddField(NewField("AREASYMBOL", esriFieldType.esriFieldTypeString, 20, null));
		fields.AddField(NewField("MUSYM", esriFieldType.esriFieldTypeString, 6, null));
		fields.AddField(NewField("MUKEY", esriFieldType.esriFieldTypeString, 30, null));

		string name = Path.GetFileNameWithoutExtension(file);
		IFeatureWorkspace workspace = (IFeatureWorkspace)new ESRI.ArcGIS.DataSourcesFile.ShapefileWorkspaceFactoryClass()
			.OpenFromFile(Path.GetDirectoryName(Path.GetFullPath(file)), 0);
		IFeatureClass featureClass = workspace.CreateFeatureClass(name, fields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
		foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
		{
			string[] values = line.Split(',');
			IFeature feature = featureClass.CreateFeature();
			foreach (string column in new[] { "AREASYMBOL", "MUSYM", "MUKEY" })
				feature.set_Value(featureClass.FindField(column), values[Array.IndexOf(header, column)]);
			Func<string, double> at = column => double.Parse(values[Array.IndexOf(header, column)], System.Globalization.CultureInfo.InvariantCulture);
			feature.Shape = Rectangle(at("XMIN"), at("YMIN"), at("XMAX"), at("YMAX"));
			feature.Store();
		}
		IFeatureLayer layer = new FeatureLayerClass();
		layer.FeatureClass = featureClass;
		layer.Name = name;
		return layer;
	}

	private static IField NewField(string name, esriFieldType type, int length, IGeometryDef geometryDef)
	{
		IFieldEdit field = new FieldClass();
		field.Name_2 = name;
		field.Type_2 = type;
		field.Length_2 = length;
		field.GeometryDef_2 = geometryDef;
		return field;
	}

	private static IGeometry Rectangle(double xmin, double ymin, double xmax, double ymax)
	{
		IPoint[] corners = new IPoint[5];
		double[,] xy = { { xmin, ymin }, { xmin, ymax }, { xmax, ymax }, { xmax, ymin }, { xmin, ymin } };
		for (int i = 0; i < 5; i++)
		{
			corners[i] = new PointClass();
			corners[i].PutCoords(xy[i, 0], xy[i, 1]);
		}
		PolygonClass polygon = new PolygonClass();
		new GeometryEnvironmentClass().AddPoints(polygon, ref corners);
		return polygon;
	}

	/// <summary>Each layer of the map, then each renderer class: value or break, label, symbol colour.</summary>
	public static void PrintLayers(IMap map)
	{
		for (int i = 0; i < map.LayerCount; i++)
		{
			ILayer layer = map.get_Layer(i);
			Console.WriteLine("Layer " + i + ": " + layer.Name);
			IGeoFeatureLayer geoLayer = layer as IGeoFeatureLayer;
			ILegendInfo legend = geoLayer == null ? null : geoLayer.Renderer as ILegendInfo;
			if (legend == null) continue;
			IUniqueValueRenderer unique = legend as IUniqueValueRenderer;
			IClassBreaksRenderer breaks = legend as IClassBreaksRenderer;
			for (int g = 0; g < legend.LegendGroupCount; g++)
			{
				ILegendGroup group = legend.get_LegendGroup(g);
				for (int c = 0; c < group.ClassCount; c++)
				{
					ILegendClass legendClass = group.get_Class(c);
					string value = g > 0 ? "(other values)"
						: unique != null ? unique.get_Value(c)
						: breaks != null ? "<= " + breaks.get_Break(c)
						: "(all)";
					IFillSymbol fill = legendClass.Symbol as IFillSymbol;
					Console.WriteLine("  " + value + " | " + legendClass.Label + " | " + (fill == null ? "" : fill.Color.ToString()));
				}
			}
		}
	}
}
