using System;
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
	private static string Setting(string name)
	{
		XmlDocument settings = new XmlDocument();
		settings.Load(Path.Combine(Ui.UserDir, "SDVSettings.xml"));
		return settings.SelectSingleNode("xml/" + name).InnerText;
	}

	[Fact]
	public void WindowOpensAfterTheStartupDialogUntilItIsTicked()
	{
		Ui.Viewer(form => { }, Ui.Sample);
		Assert.Equal(1, Ui.StartupDialogs);
		Assert.Equal("True", Setting("ShowStartupDialog"));
		Ui.DoNotShowAgain = true;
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
			Assert.Equal(Ui.Sample, Ui.Get<TextBox>(form, "TxtDatabase").Text);
			Assert.Equal(Ui.Sample, Setting("Database"));
			Ui.Files.Enqueue(notSoil);
			Ui.Files.Enqueue(Ui.Sample);
			Ui.Call(form, "MnuFileSelectDB_Click");
			Assert.Equal(new[] { "The database you have selected is missing one or more of the tables required by Soil Data Viewer. \n\nPlease select another database." }, Ui.Messages);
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
			Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked = true;
			Assert.Equal("Building Site Development|Land Classifications|Soil Properties and Qualities|Vegetative Productivity", string.Join("|", tree.Nodes.Cast<TreeNode>().Select(n => n.Text)));
			Assert.Equal("Dwellings With Basements|Farmland Classification|Hydric Rating by Map Unit|Soil Physical Properties|Percent Clay|Slope Gradient|Soil Qualities and Features|Drainage Class|Water Features|Flooding Frequency Class|Nonirrigated Yields by Map Unit",
				string.Join("|", Ui.All(tree.Nodes).Where(n => n.Parent != null).Select(n => n.Text)));
			Assert.Equal("Advanced", Setting("Mode"));
		}, Ui.Sample);
	}

	// What the rating options show after an attribute is chosen in the tree (from its parameter XML).
	private static string Options(frmSDVMain form)
	{
		Func<string, Control> c = name => Ui.Get<Control>(form, name);
		Func<string, bool> on = name => c(name).Tag.ToString() == "true";
		ComboBox method = (ComboBox)c("CmbAggregationMethod");
		string s = method.Text + " of " + string.Join("/", method.Items.Cast<string>());
		if (on("GrpBODataSelectionOptions"))
			s += "; " + c("LblConstraintPrimary").Text + string.Join("/", ((ComboBox)c("CmbConstraintPrimary")).Items.Cast<string>()) + "=" + c("CmbConstraintPrimary").Text
				+ " " + c("LblConstraintSecondary").Text + string.Join("/", ((ComboBox)c("CmbConstraintSecondary")).Items.Cast<string>()) + "=" + c("CmbConstraintSecondary").Text;
		if (on("GrpAOComponentPercentCutoff")) s += "; cutoff " + c("TxtCutoff").Text;
		if (on("GrpAOTiebreakRule")) s += "; " + (((RadioButton)c("RadTiebreakL")).Checked ? "[" + c("RadTiebreakL").Text + "] " + c("RadTiebreakH").Text : c("RadTiebreakL").Text + " [" + c("RadTiebreakH").Text + "]") + (c("GrpAOTiebreakRule").Enabled ? "" : " (disabled)");
		if (on("GrpAOInterpretNullsAsZero")) s += "; nulls as zero " + (((RadioButton)c("RadInterpretNullsY")).Checked ? "yes" : "no");
		if (on("GrpAOLayerOptions"))
			s += "; " + new[] { "RadLayerSurface", "RadLayerDepth", "RadLayerAll" }.Select(c).Cast<RadioButton>().Single(r => r.Checked).Text
				+ (c("GrpAOLayerOptionsDepthRange").Visible ? " " + c("TxtDepthTop").Text + "-" + c("TxtDepthBot").Text + (((RadioButton)c("RadInches")).Checked ? " in" : " cm") : "")
				+ ", horizons " + c("LblHorzAggMeth").Text;
		if (on("GrpAOMonthRange")) s += "; " + c("CmbMonthStart").Text + "-" + c("CmbMonthEnd").Text;
		return s;
	}

	[Theory]
	[InlineData("Nonirrigated Yields by Map Unit", "Weighted Average of Dominant Condition/Dominant Component/Weighted Average/Minimum or Maximum; Crop:Corn/Grass hay/Soybeans=Corn Yield Units:Bu=Bu; cutoff ; Low [High] (disabled); nulls as zero no")]
	[InlineData("Percent Clay", "Dominant Component of Dominant Condition/Dominant Component/Weighted Average/Minimum or Maximum; cutoff ; Lower [Higher]; nulls as zero yes; Depth Range 0-30 cm, horizons Weighted Average")]
	[InlineData("Flooding Frequency Class", "Dominant Condition of Dominant Condition/Dominant Component/Minimum or Maximum; cutoff ; Less frequent [More frequent]; January-December")]
	[InlineData("Farmland Classification", "No Aggregation Necessary of No Aggregation Necessary; Lower [Higher] (disabled)")]
	public void ChosenAttributeFillsItsRatingOptions(string attribute, string options)
	{
		Ui.Viewer(form =>
		{
			Ui.Get<RadioButton>(form, "RadModeAdvanced").Checked = true;
			Ui.Select(form, attribute);
			Assert.Equal(options, Options(form));
			Ui.Call(form, "BtnAggregationMethod_Click");
			Assert.Equal("", Ui.Messages.Single());
		}, Ui.Sample);
	}
}
