/*
 * Tests that run the add-in the way ArcMap does. StartArcMap sets up the shared fields: a new
 * user, a host application, its focus map, and one soil layer loaded from a CSV of map units and
 * extents, with some features optionally selected by MUKEY. WithViewer then opens the viewer
 * through the command, hands it to a test body and always closes it. StartArcMap must run first,
 * because WithViewer passes the command the app it creates. The tests drive the viewer by calling
 * its private button handlers by name through Ui, then check the map's layers and renderers, the
 * viewer's grid and texts, and the messages Ui collected.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using Xunit;

// The add-in's jobs as ArcMap runs them: the host's map holds one soil layer (map units 101, 102,
// 103, 201, 202 of the sample database, and 999 that the database lacks), the command behind the
// button opens the viewer beside the map, and the viewer's buttons draw on the map.
public class AddInTests
{
	/// <summary>
	/// Each row is one rectangle from XMIN,YMIN to XMAX,YMAX. The AA001 units lie in the strip y 0
	/// to 1 and the BB002 units and 999 lie in y 1 to 2, so 101 covers 0..1 by 0..1.
	/// </summary>
	private const string Layer = "AREASYMBOL,MUSYM,MUKEY,XMIN,YMIN,XMAX,YMAX\nAA001,AbA,101,0,0,1,1\nAA001,BcB,102,1,0,2,1\n" +
		"AA001,W,103,2,0,3,1\nBB002,AdB,201,0,1,1,2\nBB002,DoC,202,1,1,2,2\nZZ999,Xx,999,2,1,3,2\n";

	/// <summary>
	/// Set by StartArcMap and read by WithViewer and the tests, so each test starts ArcMap before
	/// it opens the viewer.
	/// </summary>
	private MxApplicationClass app;
	private IMap map;
	private IFeatureLayer soils;
	private string layerFolder;

	// A new user's ArcMap with the soil layer, its features of the given map units selected.
	private void StartArcMap(params string[] selected)
	{
		// Each test begins as a new user, and its own temp folder holds the layer file.
		Ui.NewUser();
		layerFolder = Ui.Temp();
		string file = Path.Combine(layerFolder, "soilmu_a.csv");
		File.WriteAllText(file, Layer);
		app = new MxApplicationClass();
		map = ((IMxDocument)app.Document).FocusMap;
		soils = ArcMapHost.LoadSoilLayer(file);
		map.AddLayer(soils);
		// With no keys given, nothing is selected, so the viewer falls back to the layer's other
		// behaviour (all features in the synchronize test).
		if (selected.Length > 0)
		{
			ESRI.ArcGIS.Geodatabase.IQueryFilter filter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
			// For "101","102" the clause becomes MUKEY IN ('101','102'). The keys are compared as
			// text.
			filter.WhereClause = "MUKEY IN ('" + string.Join("','", selected) + "')";
			((IFeatureSelection)soils).SelectFeatures(filter, ESRI.ArcGIS.Geodatabase.esriSelectionResultEnum.esriSelectionResultNew, false);
		}
	}

	// Clicks the Soil Data Viewer command as the add-in button does; the viewer opens on the sample
	// database, is worked with, and is closed.
	private void WithViewer(Action<frmSDVMain> work)
	{
		// The sample database is queued before OnClick, because the click opens the viewer, which
		// takes the next queued file as its database.
		Ui.Files.Enqueue(Ui.Sample);
		SDVCommand command = new SDVCommand();
		// Hands the command the test's host application through iapp_hack, so the viewer it opens
		// works against this map.
		command.iapp_hack = app;
		command.OnClick();
		// Single fails if no viewer, or more than one, is open. That is why every path closes the
		// viewer it opened.
		frmSDVMain viewer = Application.OpenForms.OfType<frmSDVMain>().Single();
		// The finally block closes and disposes the viewer even when an assertion inside work
		// throws, so the next test's Single still finds one form.
		try { work(viewer); }
		finally { viewer.Close(); viewer.Dispose(); }
	}

	private static string Text(frmSDVMain viewer, string control) { return Ui.Get<Control>(viewer, control).Text; }

	private static string[] GridMapunits(frmSDVMain viewer)
	{
		// The viewer's map unit grid, read from its DTMapunits table. Keys are sorted so the check
		// does not depend on row order.
		DataTable table = Ui.Get<DataTable>(viewer, "DTMapunits");
		return table.Rows.Cast<DataRow>().Select(r => r["mukey"].ToString()).OrderBy(k => k).ToArray();
	}

	/// <summary>
	/// Update recomputes Enabled. The button stays off while a viewer is open and comes back only
	/// after Close.
	/// </summary>
	[Fact]
	public void TheButtonOpensTheViewerBesideTheMapAndIsDisabledUntilItCloses()
	{
		Ui.Run(() =>
		{
			StartArcMap();
			ESRI.ArcGIS.Desktop.AddIns.Button button = ArcMapHost.StartAddIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SDVArcMapAddin.dll"), app);
			Ui.Files.Enqueue(Ui.Sample);
			button.Click();
			frmSDVMain viewer = Application.OpenForms.OfType<frmSDVMain>().Single();
			Assert.EndsWith(" - ArcMap", viewer.Text);
			button.Update();
			Assert.False(button.Enabled);

			viewer.Close();
			button.Update();
			Assert.True(button.Enabled);
		});
	}

	/// <summary>
	/// With 101 and 102 selected, both are in the database, so all are in sync. After the selection
	/// is cleared, Synchronize reads every feature; 999 has no database row, so the grid keeps five
	/// units and the status turns to "Some".
	/// </summary>
	[Fact]
	public void SelectMapLayerListsTheSoilLayerAndSynchronizeReadsItsSelectedMapUnits()
	{
		Ui.Run(() =>
		{
			StartArcMap("101", "102");
			WithViewer(viewer =>
			{
				// Ui.Layers records the layers offered as index|data source|name. The data source
				// is the soilmu_a.shp path in the layer's folder, not the CSV.
				Assert.Equal(new[] { "0|" + layerFolder + "\\soilmu_a.shp|soilmu_a" }, Ui.Layers);
				Assert.Equal("soilmu_a", Text(viewer, "TxtMapLayerName"));
				Assert.Equal(new[] { "101", "102" }, GridMapunits(viewer));
				Assert.Equal("All map units in sync.", Text(viewer, "TxtSynchStatus"));

				((IFeatureSelection)soils).Clear();
				Ui.Call(viewer, "BtnGISSynchronize_Click");
				Assert.Equal(new[] { "101", "102", "103", "201", "202" }, GridMapunits(viewer));
				Assert.Equal("Some map units in sync.", Text(viewer, "TxtSynchStatus"));
				Assert.Contains("Some, but not all of the map units currently selected in the soil map layer, have a counterpart in the soil database.", Ui.Messages);
			});
		});
	}

	/// <summary>
	/// Each Generate Map inserts a theme at index 0 above the soil layer. Drainage Class yields
	/// unique-value classes, including one for unrated units. Slope Gradient yields class breaks
	/// from 1.2 to 6.2, the lowest and highest weighted slopes of these units.
	/// </summary>
	[Fact]
	public void GenerateMapAddsThemesWhoseClassesAreTheRatingsAndClearThemesRemovesThem()
	{
		Ui.Run(() =>
		{
			StartArcMap("101", "102", "103", "201", "202");
			WithViewer(viewer =>
			{
				Ui.Select(viewer, "Drainage Class");
				Ui.Call(viewer, "BtnGISGenerateMap_Click");
				Assert.Equal(2, map.LayerCount);
				ILegendGroup classes = ((ILegendInfo)((IGeoFeatureLayer)map.get_Layer(0)).Renderer).get_LegendGroup(0);
				Assert.Equal(new[] { "Moderately well drained", "Not rated or not available", "Well drained" },
					Enumerable.Range(0, classes.ClassCount).Select(i => classes.get_Class(i).Label).OrderBy(v => v));

				Ui.Select(viewer, "Slope Gradient");
				Ui.Call(viewer, "BtnGISGenerateMap_Click");
				Assert.Equal(3, map.LayerCount);
				IClassBreaksRenderer breaks = (IClassBreaksRenderer)((IGeoFeatureLayer)map.get_Layer(0)).Renderer;
				Assert.Equal(1.2, breaks.MinimumBreak, 1);
				Assert.Equal(6.2, breaks.get_Break(breaks.BreakCount - 1), 1);
				// Class 1 starts at break 0, so the classes are contiguous with no gap.
				Assert.Equal(breaks.get_Break(0), ((IClassBreaksUIProperties)breaks).get_LowBreak(1));

				// Clear Themes removes both generated themes and leaves only the original soil
				// layer.
				Ui.Call(viewer, "BtnGISClearThemes_Click");
				Assert.Equal(new[] { "soilmu_a" }, Enumerable.Range(0, map.LayerCount).Select(i => map.get_Layer(i).Name));
			});
		});
	}

	[Fact]
	public void GenerateMapWithoutASoilLayerSaysALayerMustBeSelected()
	{
		Ui.Run(() =>
		{
			StartArcMap();
			// No soil layer is chosen while the viewer opens. Choosing is turned back on and the
			// messages cleared, so the single message checked comes from Generate Map.
			Ui.ChooseLayer = false;
			WithViewer(viewer =>
			{
				Ui.ChooseLayer = true;
				Ui.Messages.Clear();
				Ui.Select(viewer, "Drainage Class");
				Ui.Call(viewer, "BtnGISGenerateMap_Click");
				// No theme is added; the map keeps only the soil layer.
				Assert.Equal(1, map.LayerCount);
				Assert.StartsWith("In order to run Soil Data Viewer under ArcMap, you must select a valid soil map layer", Ui.Messages.Single());
			});
		});
	}

	[Fact]
	public void ClosingArcMapClearsTheCachedMapFilesAndTheStatusFile()
	{
		Ui.Run(() =>
		{
			StartArcMap("101", "102");
			WithViewer(viewer =>
			{
				Ui.Select(viewer, "Drainage Class");
				Ui.Call(viewer, "BtnGISGenerateMap_Click");
			});
			// The cache folder is the one directory named temp beside the user folder. Single
			// fails if there are none or several.
			string storage = Directory.GetDirectories(Path.GetDirectoryName(Ui.UserDir), "temp", SearchOption.AllDirectories).Single();
			Assert.NotEmpty(Directory.GetFiles(storage, "SdvMapStatus*.xml"));
			Assert.NotEmpty(Directory.GetFiles(storage, "sdvrating*"));
			string schema = Path.Combine(storage, "schema.ini");
			Assert.Contains("sdvrating", File.ReadAllText(schema));

			// Shutting the application down is what removes the status files, the sdv rating files
			// and their schema.ini entries. schema.ini may remain, but only without sdvrating
			// sections.
			app.Shutdown();
			Assert.Empty(Directory.GetFiles(storage, "SdvMapStatus*.xml"));
			Assert.Empty(Directory.GetFiles(storage, "sdv*"));
			Assert.False(File.Exists(schema) && File.ReadAllText(schema).Contains("sdvrating"));
		});
	}
}
