/*
 * Drives the standalone viewer through the Ui helper. Each test runs as a new user on the UI
 * thread, opens the sample database through the answered startup and file dialogs, then calls the
 * form's handlers by name and reads its private controls by reflection. Results are checked
 * through the collected message box texts, the settings XML in the user's folder, and the text of
 * the PDF reports whose paths the fake opener recorded. Choose and Chosen set and read the map
 * unit grid selection, Options flattens the rating options into one line, and Body cuts a report
 * down to its map unit lines.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer;
using Mono.Data.Sqlite;
using Xunit;

// The standalone viewer's jobs, started as Main starts it, on the sample database (tests/data/sample.sql).
// Map units in grid order: 101 AbA, 102 BcB, 103 W (AA001); 201 AdB, 202 DoC (BB002).
public class ViewerTests
{
	/// <summary>
	/// Reads one element under the xml root of the current user's settings file; a missing element
	/// makes InnerText throw a NullReferenceException, failing the test.
	/// </summary>
	private static string Setting(string name)
	{
		XmlDocument settings = new XmlDocument();
		settings.Load(Path.Combine(Ui.UserDir, "SDVSettings.xml"));
		return settings.SelectSingleNode("xml/" + name).InnerText;
	}

	[Fact]
	public void WindowOpensAfterTheStartupDialogUntilItIsTicked()
	{
		// The file dialog is answered with the sample, which must then show as the open database.
		Ui.Viewer(form => Assert.Equal(Ui.Sample, Ui.Get<TextBox>(form, "TxtDatabase").Text), Ui.Sample);
		Assert.Equal(1, Ui.StartupDialogs);
		Assert.Equal("True", Setting("ShowStartupDialog"));
		Ui.DoNotShowAgain = true;
		// With the box ticked, the startup dialog still shows this once and the choice is saved;
		// the next start shows none, so the count stays 2.
		Ui.Run(() => new frmSDVMain().Dispose());
		Assert.Equal(2, Ui.StartupDialogs);
		Assert.Equal("False", Setting("ShowStartupDialog"));
		Ui.Run(() => new frmSDVMain().Dispose());
		Assert.Equal(2, Ui.StartupDialogs);
	}

	[Fact]
	public void SelectDatabaseOpensTheSampleAndExplainsAFileThatIsNotASoilDatabase()
	{
		string notSoil = Path.Combine(Ui.Temp(), "notes.mdb");
		File.WriteAllText(notSoil, "not a database");
		Ui.Viewer(form =>
		{
			Assert.Equal(Ui.Sample, Setting("Database"));
			// The first answer is not a database and should bring exactly one message. The second
			// reopens the sample, so the saved database stays the sample.
			Ui.Files.Enqueue(notSoil);
			Ui.Files.Enqueue(Ui.Sample);
			Ui.Call(form, "MnuFileSelectDB_Click");
			Assert.Equal(new[] { "Unable to open the database you have selected.\n\nPlease select another database." }, Ui.Messages);
			Assert.Equal(Ui.Sample, Setting("Database"));
		}, Ui.Sample);
	}

	[Fact]
	public void RuleTreeShowsBasicAttributesAndAllInAdvancedMode()
	{
		Ui.Viewer(form =>
		{
			TreeView tree = Ui.Get<TreeView>(form, "TvwRules");
			Assert.Equal("Building Site Development|Land Classifications|Soil Properties and Qualities", string.Join("|", tree.Nodes.Cast<TreeNode>().Select(n => n.Text)));
			Assert.DoesNotContain(Ui.All(tree.Nodes), n => n.Text == "Nonirrigated Yields by Map Unit");
			// Advanced mode adds the Vegetative Productivity folder with the yields attribute, and
			// the mode is saved.
			Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked = true;
			Assert.Equal("Building Site Development|Land Classifications|Soil Properties and Qualities|Vegetative Productivity", string.Join("|", tree.Nodes.Cast<TreeNode>().Select(n => n.Text)));
			// Lists every node below the top level, depth first, so nested folders appear just
			// before their attributes.
			Assert.Equal("Dwellings With Basements|Farmland Classification|Hydric Rating by Map Unit|Soil Physical Properties|Percent Clay|Slope Gradient|Soil Qualities and Features|Drainage Class|Water Features|Flooding Frequency Class|Nonirrigated Yields by Map Unit",
				string.Join("|", Ui.All(tree.Nodes).Where(n => n.Parent != null).Select(n => n.Text)));
			Assert.Equal("Advanced", Setting("Mode"));
		}, Ui.Sample);
	}

	// What the rating options show after an attribute is chosen in the tree (from its parameter XML).
	private static string Options(frmSDVMain form)
	{
		// c fetches a private control by field name; on treats a control as shown when its Tag
		// reads "true".
		Func<string, Control> c = name => Ui.Get<Control>(form, name);
		Func<string, bool> on = name => c(name).Tag.ToString() == "true";
		ComboBox method = (ComboBox)c("CmbAggregationMethod");
		// Starts with the chosen method, then every method offered, e.g. "Dominant Component of
		// Dominant Condition/Dominant Component/...".
		string s = method.Text + " of " + string.Join("/", method.Items.Cast<string>());
		if (on("GrpBODataSelectionOptions"))
			s += "; " + c("LblConstraintPrimary").Text + string.Join("/", ((ComboBox)c("CmbConstraintPrimary")).Items.Cast<string>()) + "=" + c("CmbConstraintPrimary").Text
				+ " " + c("LblConstraintSecondary").Text + string.Join("/", ((ComboBox)c("CmbConstraintSecondary")).Items.Cast<string>()) + "=" + c("CmbConstraintSecondary").Text;
		// A blank cutoff still prints "cutoff " with nothing after it, as in the yields and
		// flooding cases.
		if (on("GrpAOComponentPercentCutoff")) s += "; cutoff " + c("TxtCutoff").Text;
		// The checked tie-break choice is bracketed, e.g. "Lower [Higher]" when the higher one is
		// checked. "(disabled)" is added when the group is not enabled.
		if (on("GrpAOTiebreakRule")) s += "; " + (((RadioButton)c("RadTiebreakL")).Checked ? "[" + c("RadTiebreakL").Text + "] " + c("RadTiebreakH").Text : c("RadTiebreakL").Text + " [" + c("RadTiebreakH").Text + "]") + (c("GrpAOTiebreakRule").Enabled ? "" : " (disabled)");
		if (on("GrpAOInterpretNullsAsZero")) s += "; nulls as zero " + (((RadioButton)c("RadInterpretNullsY")).Checked ? "yes" : "no");
		// Shows the checked layer choice, then the range and unit only for Depth Range, e.g.
		// "Depth Range 0-30 cm", then the horizon method label.
		if (on("GrpAOLayerOptions"))
			s += "; " + new[] { "RadLayerSurface", "RadLayerDepth", "RadLayerAll" }.Select(c).Cast<RadioButton>().Single(r => r.Checked).Text
				+ (((RadioButton)c("RadLayerDepth")).Checked ? " " + c("TxtDepthTop").Text + "-" + c("TxtDepthBot").Text + (((RadioButton)c("RadInches")).Checked ? " in" : " cm") : "")
				+ ", horizons " + c("LblHorzAggMeth").Text;
		if (on("GrpAOMonthRange")) s += "; " + c("CmbMonthStart").Text + "-" + c("CmbMonthEnd").Text;
		return s;
	}

	[Theory]
	[InlineData("Nonirrigated Yields by Map Unit", "Weighted Average of Dominant Condition/Dominant Component/Weighted Average/Minimum or Maximum; Crop:Corn/Grass hay/Soybeans=Corn Yield Units:Bu=Bu; cutoff ; Lower [Higher] (disabled); nulls as zero no | The component values are averaged, weighted by component percent.")]
	[InlineData("Percent Clay", "Dominant Component of Dominant Condition/Dominant Component/Weighted Average/Minimum or Maximum; cutoff 15; Lower [Higher]; nulls as zero no; Depth Range 0-30 cm, horizons Weighted Average | The value of the component with the largest percent is the rating.")]
	[InlineData("Flooding Frequency Class", "Dominant Condition of Dominant Condition/Dominant Component/Minimum or Maximum; cutoff ; Less frequent [More frequent]; January-December | Components with the same value are grouped, and the value of the group with the largest total percent is the rating.")]
	[InlineData("Farmland Classification", "No Aggregation Necessary of No Aggregation Necessary; [Lower] Higher (disabled) | The attribute is recorded once for the map unit, so its value is the rating.")]
	public void ChosenAttributeFillsItsRatingOptions(string attribute, string options)
	{
		Ui.Viewer(form =>
		{
			Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked = true;
			Ui.Select(form, attribute);
			// Ui collects the button's message box text; its last line is the chosen method's
			// description.
			Ui.Call(form, "BtnAggregationMethod_Click");
			// The method's description follows the general text about aggregation.
			Assert.StartsWith("Aggregation is the process", Ui.Messages.Single());
			Assert.Equal(options, Options(form) + " | " + Ui.Messages.Single().Split('\n').Last());
		}, Ui.Sample);
	}

	// Highlights the grid rows (on the Report Options tab) of the given map unit symbols only.
	private static void Choose(frmSDVMain form, params string[] musyms)
	{
		// The grid is on the Report Options tab, so that tab is shown first, and every row is
		// cleared before the wanted symbols are highlighted.
		Ui.Call(form, "MnuViewReportOptions_Click");
		Ui.Call(form, "BtnMUSelectNone_Click");
		DataGrid grid = Ui.Get<DataGrid>(form, "GrdMU");
		DataView rows = (DataView)grid.DataSource;
		// Rows are matched on their Map Unit column in the grid's current view; an empty symbol,
		// as in one report case, matches no row of the sample.
		for (int i = 0; i < rows.Count; i++) if (musyms.Contains(rows[i]["Map Unit"])) grid.Select(i);
	}

	/// <summary>
	/// The handler returns an int array, joined here as e.g. "102,201".
	/// </summary>
	private static string Chosen(frmSDVMain form) { return string.Join(",", (int[])Ui.Call(form, "GetMapunitsSelected")); }

	[Fact]
	public void MapUnitGridSelectsAllOrNoneAndViewsTheSelectedOrTheOthers()
	{
		Ui.Viewer(form =>
		{
			DataGrid grid = Ui.Get<DataGrid>(form, "GrdMU");
			Func<string> shown = () => grid.CaptionText + ": " + string.Join(",", ((DataView)grid.DataSource).Cast<DataRowView>().Select(r => r["Map Unit"]));
			// A new window starts with every map unit selected.
			Assert.Equal("101,102,103,201,202", Chosen(form));
			// Views are changed on the grid's own tab, which a user sees then.
			Choose(form, "BcB", "AdB");
			Assert.Equal("102,201", Chosen(form));
			// Each click moves the view on: selected, then unselected, then all. The selection
			// itself stays 102,201 throughout.
			Ui.Call(form, "BtnMUView_Click");
			Assert.Equal("Selected Map Units: BcB,AdB", shown());
			Ui.Call(form, "BtnMUView_Click");
			Assert.Equal("Unselected Map Units: AbA,W,DoC", shown());
			Assert.Equal("102,201", Chosen(form));
			Ui.Call(form, "BtnMUView_Click");
			Assert.Equal("All Map Units: AbA,BcB,W,AdB,DoC", shown());
			Assert.Equal("102,201", Chosen(form));
			Ui.Call(form, "BtnMUSelectAll_Click");
			Assert.Equal("101,102,103,201,202", Chosen(form));
		}, Ui.Sample);
	}

	// The aggregation report's body on its first page: from the first map unit's line to the page footer.
	private static string[] Body(string pdf)
	{
		// Skips to the first line that begins with a sample symbol and a space, and stops before
		// the footer line that starts with "Version ". A survey area heading between rows, such as
		// the BB002 line, stays in.
		return Ui.PdfLines(pdf).SkipWhile(l => !new[] { "AbA ", "BcB ", "W ", "AdB ", "DoC " }.Any(l.StartsWith)).TakeWhile(l => !l.StartsWith("Version ")).ToArray();
	}

	[Fact]
	public void AggregationReportPrintsTheEngineRatingsOfTheChosenMapUnits()
	{
		Ui.Viewer(form =>
		{
			Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked = true;
			Ui.Select(form, "Drainage Class");
			Ui.Get<RadioButton>(form, "RadTiebreakH").Checked = true;
			Choose(form, "AbA", "W", "AdB");
			Ui.Call(form, "BtnGenerateAggReport_Click");
			// OpenedWith waits for one call of the fake opener; its single argument is the report
			// path, which must lie in the user's folder.
			string pdf = Ui.OpenedWith(1).Single();
			Assert.Equal(Ui.UserDir, Path.GetDirectoryName(pdf));
			// The engine's ratings (see Engine.Tests) with the high tie-break, a null rating as the rule's not-rated phrase.
			Assert.Equal(new[] { "AbA Alder loam, 0 to 2 percent slopes Well drained", "W Water Not rated", "Beta County, Testland (BB002)",
				"AdB Alder-Dogwood complex, 1 to 4 percent slopes Moderately well drained" }, Body(pdf));
		}, Ui.Sample);
	}

	[Fact]
	public void MapUnitDescriptionReportPrintsTheGeneralSoilDescriptions()
	{
		Ui.Viewer(form =>
		{
			Choose(form, "AbA", "BcB", "W");
			Ui.Call(form, "BtnGenerateMUDReport_Click");
			string pdf = Ui.OpenedWith(1).Single();
			// Compares nine lines from the first "Map Unit:" heading: AbA's one component, BcB's
			// two, then the start of the general text. W adds nothing.
			string[] lines = Ui.PdfLines(pdf);
			// Major components with a GENSOIL text only: Water has none.
			Assert.Equal(new[] { "Map Unit: AbA - Alder loam, 0 to 2 percent slopes", "Component: Alder (85%)",
				"The Alder soils are very deep and well drained. They formed in loess on uplands.",
				"Map Unit: BcB - Birch-Cedar complex, 2 to 6 percent slopes", "Component: Birch (50%)",
				"The Birch soils are deep and moderately well drained. They formed in glacial till.", "Component: Cedar, stony (40%)",
				"The Cedar soils are deep, stony and well drained. They formed in outwash.", "The map units delineated on the detailed soil maps in a soil survey represent the soils or miscellaneous areas in" },
				lines.SkipWhile(l => !l.StartsWith("Map Unit:")).Take(9));
		}, Ui.Sample);
	}

	[Fact]
	public void HelpAboutShowsTheVersionAndRevision()
	{
		Ui.Viewer(form =>
		{
			Ui.Call(form, "MnuHelpAbout_Click");
			// The text is compared whole, both lines and the newline between them.
			Assert.Equal(new[] { "Soil Data Viewer Version Number: 6.2\nSoil Data Viewer SVN Rev. Number: 1" }, Ui.Messages);
		}, Ui.Sample);
	}

	[Fact]
	public void HelpPagesGoToTheDesktopsUrlOpener()
	{
		Ui.Viewer(form =>
		{
			Ui.Call(form, "MnuHelpUG_Click");
			Assert.Equal(new[] { "https://www.example.org/soildataviewer/userguide.html" }, Ui.OpenedWith(1));
			Ui.Call(form, "MnuHelpHP_Click");
			// The opener's record grows by one line per call, so after the second page both
			// addresses are listed in call order.
			Assert.Equal(new[] { "https://www.example.org/soildataviewer/userguide.html", "https://www.example.org/soildataviewer/index.html" }, Ui.OpenedWith(2));
		}, Ui.Sample);
	}

	[Fact]
	public void ExitRemovesTheReportsPdfs()
	{
		Ui.Viewer(form =>
		{
			// With the default selection, a description report is written to the user's folder;
			// exit must close the window and delete the PDF.
			Ui.Call(form, "BtnGenerateMUDReport_Click");
			Assert.Single(Directory.GetFiles(Ui.UserDir, "*.pdf"));
			Ui.Call(form, "MnuFileExit_Click");
			Assert.True(form.IsDisposed);
			Assert.Empty(Directory.GetFiles(Ui.UserDir, "*.pdf"));
		}, Ui.Sample);
	}

	[Theory]
	[InlineData("drop table sdvfolder", "The database you have selected is missing one or more of the tables required by Soil Data Viewer. \n\nPlease select another database.")]
	[InlineData("delete from sdvalgorithm", "In the database you have selected, one or more of the tables required by Soil Data Viewer is empty. \n\nPlease select another database.")]
	public void DatabaseLackingARequiredTableOrItsRowsIsRefused(string change, string message)
	{
		// The change is made to a copy of the sample, opened through SQLite, so the sample itself
		// stays intact for the other tests.
		string db = Path.Combine(Ui.Temp(), "changed.mdb");
		File.Copy(Ui.Sample, db);
		using (SqliteConnection conn = new SqliteConnection("Data Source=" + db))
		{
			conn.Open();
			new SqliteCommand(change, conn).ExecuteNonQuery();
		}
		Ui.Viewer(form =>
		{
			// OpenDatabase is called directly with the copy. It must return false and show one
			// message, and the saved database stays the sample opened at start.
			Assert.False((bool)Ui.Call(form, "OpenDatabase", db));
			Assert.Equal(new[] { message }, Ui.Messages);
			Assert.Equal(Ui.Sample, Setting("Database"));
		}, Ui.Sample);
	}

	[Fact]
	public void SettingsCopyIsMadeOnceAndKept()
	{
		// The first start, with the file dialog answered, writes the settings copy naming the
		// chosen database.
		Ui.Viewer(form => { }, Ui.Sample);
		XmlDocument settings = new XmlDocument();
		settings.Load(Path.Combine(Ui.UserDir, "SDVSettings.xml"));
		Assert.Equal(Ui.Sample, settings.SelectSingleNode("xml/Database").InnerText);
		// The mode is edited outside the viewer, so the next start shows whether the existing copy
		// is read rather than a new one made.
		settings.SelectSingleNode("xml/Mode").InnerText = "Advanced";
		settings.Save(Path.Combine(Ui.UserDir, "SDVSettings.xml"));
		// No file dialog this time: the saved database opens in the saved mode.
		Ui.Again(form =>
		{
			Assert.Equal(Ui.Sample, Ui.Get<TextBox>(form, "TxtDatabase").Text);
			Assert.True(Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked);
		});
	}

	[Theory]
	[InlineData("Farmland Classification", "W", "BtnGenerateMUDReport_Click", "No results exist for this report.")]
	[InlineData("Farmland Classification", "", "BtnGenerateAggReport_Click", "A report cannot be generated until at least one map unit is selected from the grid on the Report Options tab.")]
	[InlineData("Land Classifications", "AbA", "BtnGenerateAggReport_Click", "A report cannot be generated until a soil property or interpretation is selected from the attribute folder tree.")]
	public void ReportThatCannotBeMadeIsExplained(string node, string musym, string button, string message)
	{
		// Each case lacks one thing: W has no description text, an empty symbol leaves no map unit
		// selected, and a folder node is no rateable attribute. Each case must bring one message
		// and no PDF.
		Ui.Viewer(form =>
		{
			Ui.Select(form, node);
			Choose(form, musym);
			Ui.Call(form, button);
			Assert.Equal(new[] { message }, Ui.Messages);
			Assert.Empty(Directory.GetFiles(Ui.UserDir, "*.pdf"));
		}, Ui.Sample);
	}

	[Fact]
	public void InterpretationReportListsTheRatedComponentsWithTheirReasons()
	{
		Ui.Viewer(form =>
		{
			Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked = true;
			Ui.Select(form, "Dwellings With Basements");
			// Setting the combo box text picks the Most Limiting method by name.
			Ui.Get<ComboBox>(form, "CmbAggregationMethod").Text = "Most Limiting";
			Ui.Get<CheckBox>(form, "ChkRatingReasons").Checked = true;
			Choose(form, "AbA");
			Ui.Call(form, "BtnGenerateAggReport_Click");
			// After the map unit line come each listed component with its percent, then its
			// reasons with their values in parentheses.
			Assert.Equal(new[] { "AbA Alder loam, 0 to 2 percent slopes Very limited", "Birch (10%)", "Depth to saturated zone (1.00)", "Shrink-swell (0.30)",
				"Wetspot, ponded (5%)", "Ponding (1.00)", "Depth to saturated zone (1.00)" }, Body(Ui.OpenedWith(1).Single()));
		}, Ui.Sample);
	}
}
