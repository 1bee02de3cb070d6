/*
 * Runs the rating engine on the Jet sample database. Rules loads the distributable sdvattribute
 * rows once and completes them with FinishRules; every test shares that set. Rule picks a row by
 * name, Form parses its parameterxml, and Parameters turns a short option string into aggregation
 * parameters. RunAggregation's Results table is then checked per map unit, in the order of Mukeys.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Xml;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine;
using Xunit;
using Model = DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine.SDVEngineUtilities.SDVDatabaseModel;

// The rating engine as the viewer calls it, on tests/data/sample.sql (tests/run makes bin/data/sample.mdb).
// Map units in museq order: 101, 102, 103 (Water) in AA001; 201, 202 in BB002.
public class EngineTests
{
	private static readonly string Db = "Provider=Microsoft.Jet.OLEDB.4.0;Data source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.mdb");
	/// <summary>
	/// RunAggregation is expected to return its rows in this same order, 103 included even though
	/// it rates blank.
	/// </summary>
	private static readonly int[] Mukeys = { 101, 102, 103, 201, 202 };
	/// <summary>
	/// Static and lazy, so the rules are read and finished once, on first use, and then shared by
	/// every test in the class.
	/// </summary>
	private static readonly Lazy<DataSet> Rules = new Lazy<DataSet>(() =>
	{
		// As frmSDVMain.OpenDatabase: the Rules table, then FinishRules on the same connect string.
		DataSet ds = new DataSet();
		ds.Tables.Add(Read("select * from sdvattribute where readytodistribute = 1 order by attributename", "Rules"));
		// The same connect string serves both database arguments. Form later reads each rule's
		// parameterxml from this result.
		return SDVEngineUtilities.FinishRules(ds, true, true, Db, Model.Access, Db, "ParameterSchema.xsd");
	});

	// frmSDVMain.SQLToDataTable
	private static DataTable Read(string query, string table)
	{
		DataTable dt = new DataTable(table);
		OleDbConnection conn = new OleDbConnection(Db);
		new OleDbDataAdapter(query, conn).Fill(dt);
		conn.Close();
		return dt;
	}

	/// <summary>
	/// Takes the first row whose attributename matches; an unknown name makes the [0] index throw.
	/// </summary>
	private static DataRow Rule(string name) { return Rules.Value.Tables["Rules"].Select("attributename='" + name + "'")[0]; }

	private static XmlDocument Form(string name)
	{
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(Rule(name)["parameterxml"].ToString());
		return xml;
	}

	/// <summary>
	/// methods is "Default: choices", and groups lists the option groups in form order. For
	/// Farmland Classification, the only method is No Aggregation Necessary and its Tie-break Rule
	/// group is disabled.
	/// </summary>
	[Theory]
	[InlineData("Farmland Classification", "No Aggregation Necessary: No Aggregation Necessary", "Basic Options|Advanced Options|Aggregation Method|Tie-break Rule-")]
	[InlineData("Hydric Rating by Map Unit", "Percent Present: Percent Present", "Basic Options|Advanced Options|Aggregation Method|Component Percent Cutoff|Tie-break Rule-")]
	[InlineData("Dwellings With Basements", "Dominant Condition: Dominant Condition|Dominant Component|Most Limiting|Least Limiting", "Basic Options|Advanced Options|Aggregation Method|Component Percent Cutoff|Tie-break Rule")]
	[InlineData("Drainage Class", "Dominant Condition: Dominant Condition|Dominant Component|Minimum or Maximum", "Basic Options|Advanced Options|Aggregation Method|Component Percent Cutoff|Tie-break Rule")]
	[InlineData("Percent Clay", "Dominant Component: Dominant Condition|Dominant Component|Weighted Average|Minimum or Maximum", "Basic Options|Advanced Options|Aggregation Method|Component Percent Cutoff|Tie-break Rule|Interpret Nulls as Zero|Layer Options|Depth Range|Units of Measure")]
	[InlineData("Flooding Frequency Class", "Dominant Condition: Dominant Condition|Dominant Component|Minimum or Maximum", "Basic Options|Advanced Options|Aggregation Method|Component Percent Cutoff|Tie-break Rule|Month Range")]
	[InlineData("Nonirrigated Yields by Map Unit", "Weighted Average: Dominant Condition|Dominant Component|Weighted Average|Minimum or Maximum", "Basic Options|Data Selection Options|Advanced Options|Aggregation Method|Component Percent Cutoff|Tie-break Rule-|Interpret Nulls as Zero-")]
	public void FinishRulesBuildsEachRulesOptionForm(string rule, string methods, string groups)
	{
		XmlDocument form = Form(rule);
		XmlNode method = form.SelectSingleNode("//Parameter[@Name='Aggregation Method']");
		// Builds, for example, "Dominant Condition: Dominant Condition|Dominant Component|Most
		// Limiting|Least Limiting" from the Default attribute and the child Name attributes.
		Assert.Equal(methods, method.Attributes["Default"].Value + ": " + string.Join("|", method.ChildNodes.Cast<XmlNode>().Select(n => n.Attributes["Name"].Value)));
		// A trailing '-' marks a group shown disabled (Enabled='False').
		Assert.Equal(groups, string.Join("|", form.SelectNodes("//Group").Cast<XmlElement>().Select(g => g.GetAttribute("Name") + (g.GetAttribute("Enabled") == "False" ? "-" : ""))));
	}

	[Fact]
	public void ConstraintQueriesListTheValuesOfTheChosenMapUnits()
	{
		// As frmSDVMain.UpdatePrimary/SecondaryConstraintChoices fill the two drop-downs.
		XmlNode primary = Form("Nonirrigated Yields by Map Unit").SelectSingleNode("//Group[@Name='Data Selection Options']/Parameter");
		// The [MUKEYS] placeholder takes a comma list of quoted keys.
		string mukeys = "'101','102'";
		DataTable crops = Read(primary.Attributes["Query"].Value.Replace("[MUKEYS]", mukeys), "");
		Assert.Equal(new[] { "Corn", "Soybeans" }, crops.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
		// The order of replacements matters. [PARENT] is first wrapped in quotes, then the map
		// units are filled in, then '[PARENT]' becomes 'Grass hay', so "= [PARENT]" ends as "=
		// 'Grass hay'".
		DataTable units = Read(primary.FirstChild.Attributes["Query"].Value.Replace("[PARENT]", "'[PARENT]'").Replace("[MUKEYS]", "'201','202'").Replace("[PARENT]", "Grass hay"), "");
		Assert.Equal(new[] { "Tons" }, units.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
	}

	[Fact]
	public void GetDBRelationsSQLJoinsEachTableToMapunit()
	{
		XmlDocument relations = SDVEngineUtilities.GetDBRelationsSQL(Db, Model.Access);
		// mapunit is the root, so it needs no extra tables. chorizon is reached through component,
		// with both join conditions.
		Assert.Equal("", relations.SelectSingleNode("xml/mapunit/From").InnerText);
		Assert.Equal("component, chorizon", relations.SelectSingleNode("//chorizon/From").InnerText);
		Assert.Equal("component.mukey=mapunit.mukey and chorizon.cokey=component.cokey", relations.SelectSingleNode("//chorizon/Where").InnerText);
		// Tables above mapunit are not reached from it.
		Assert.Null(relations.SelectSingleNode("//legend"));
	}

	// Options: tiebreak=<-1|1> (else the rule's own), cutoff=<pct>, nulls, layers=<option_with_underscores>[:top:bottom],
	// months=<begin>:<end>, constraint=<primary>:<secondary>. Expected: rating/pctofmapunit per map unit.
	[Theory]
	[InlineData("Farmland Classification", "No Aggregation Necessary", "", "All areas are prime farmland/100|Farmland of statewide importance/100|Not prime farmland/100|All areas are prime farmland/100|Prime farmland if drained/100")]
	[InlineData("Hydric Rating by Map Unit", "Percent Present", "", "15/15|0/0|0/0|10/10|0/0")]
	[InlineData("Slope Gradient", "Weighted Average", "", "1.2/100|4.4/90|/|2.0/100|6.2/100")]
	[InlineData("Slope Gradient", "Weighted Average", "nulls", "1.2/100|4.0/100|/|2.0/100|6.2/100")]
	[InlineData("Drainage Class", "Dominant Condition", "tiebreak=-1", "Well drained/85|Moderately well drained/50|/100|Well drained/45|Well drained/100")]
	[InlineData("Drainage Class", "Dominant Condition", "tiebreak=1", "Well drained/85|Moderately well drained/50|/100|Moderately well drained/45|Well drained/100")]
	[InlineData("Drainage Class", "Dominant Component", "tiebreak=1", "Well drained/85|Moderately well drained/50|/100|Moderately well drained/45|Well drained/70")]
	[InlineData("Drainage Class", "Minimum or Maximum", "tiebreak=1 cutoff=15", "Well drained/85|Moderately well drained/50|/100|Moderately well drained/45|Well drained/100")]
	[InlineData("Dwellings With Basements", "Most Limiting", "", "Very limited/15|Very limited/50|Not rated/100|Very limited/10|Somewhat limited/100")]
	[InlineData("Dwellings With Basements", "Least Limiting", "", "Somewhat limited/85|Not limited/40|Not rated/100|Somewhat limited/90|Somewhat limited/100")]
	[InlineData("Percent Clay", "Dominant Component", "layers=depth_range:0:30", "16.7/85|20.8/50|/|26.5/45|26.5/70")]
	[InlineData("Percent Clay", "Dominant Component", "layers=surface_layer", "10.0/85|20.0/50|/|18.0/45|18.0/70")]
	[InlineData("Percent Clay", "Dominant Component", "layers=all_layers", "21.3/85|23.4/50|/|32.2/45|32.2/70")]
	[InlineData("Flooding Frequency Class", "Dominant Condition", "months=january:march", "None/95|/|/|/|/")]
	[InlineData("Flooding Frequency Class", "Dominant Condition", "months=april:april", "Rare/85|/|/|/|/")]
	[InlineData("Flooding Frequency Class", "Dominant Condition", "months=november:april", "Rare/85|/|/|/|/")]
	[InlineData("Nonirrigated Yields by Map Unit", "Weighted Average", "constraint=Corn:Bu", "147/95|101/90|/|120/90|100/70")]
	public void RunAggregationRatesEachMapUnit(string rule, string method, string options, string expected)
	{
		// Rules on the shared DataSet are read-only here, so the theories can reuse Rules.
		DataSet result = SDVEngineUtilities.RunAggregation(Db, Model.Access, Rule(rule), Parameters(rule, method, options), Mukeys);
		Assert.Equal(Mukeys.Select(m => m.ToString()), result.Tables["Results"].Rows.Cast<DataRow>().Select(r => r["mukey"].ToString()));
		// Expected values are rating/pctofmapunit, blank when absent. Slope for 102 gives 4.4/90
		// with the null component left out, but 4.0/100 with nulls as zero (4.4 × 90 / 100 ≈ 4.0).
		// For 201 (a 45/45 tie), tiebreak -1 gives Well drained and 1 gives Moderately well
		// drained. November:april wraps the year and rates like april alone.
		Assert.Equal(expected, string.Join("|", result.Tables["Results"].Rows.Cast<DataRow>().Select(r => r["rating"] + "/" + r["pctofmapunit"])));
	}

	// As frmSDVMain.GetAggregationParameters fills them from the form.
	private static SDVEngineUtilities.SDVAggregationParameters Parameters(string rule, string method, string options)
	{
		SDVEngineUtilities.SDVAggregationParameters p = new SDVEngineUtilities.SDVAggregationParameters();
		// The method is passed in lower case, matching the form's names lowercased.
		p.AggregationMethod = method.ToLower();
		// The rule's own tiebreak applies unless a tiebreak option overrides it.
		p.TiebreakRule = Rule(rule)["tiebreakrule"].ToString();
		foreach (string option in options.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			// Splits on '=' and ':', so "layers=depth_range:0:30" gives layers, depth_range, 0,
			// 30.
			string[] v = option.Split('=', ':');
			switch (v[0])
			{
				case "tiebreak": p.TiebreakRule = v[1]; break;
				case "cutoff": p.ComponentPercentCutoff = v[1]; break;
				case "nulls": p.InterpretNullsAsZero = "true"; break;
				// Underscores become spaces ("depth range"). Depths and centimeters are set only
				// when top and bottom follow.
				case "layers": p.Layers = v[1].Replace('_', ' '); if (v.Length > 2) { p.DepthTop = v[2]; p.DepthBot = v[3]; p.DepthUOM = "centimeters"; } break;
				case "months": p.MonthBeg = v[1]; p.MonthEnd = v[2]; break;
				case "constraint": p.PrimaryConstraint = new[] { v[1] }; p.SecondaryConstraint = new[] { v[2] }; break;
			}
		}
		return p;
	}

	[Fact]
	public void InterpretationKeepsTheComponentsOfTheRatingWithTheirReasons()
	{
		// Only map unit 101 is rated here.
		DataSet result = SDVEngineUtilities.RunAggregation(Db, Model.Access, Rule("Dwellings With Basements"), Parameters("Dwellings With Basements", "Most Limiting", ""), new[] { 101 });
		DataRow mapunit = result.Tables["Results"].Rows[0];
		Assert.Equal("Very limited", mapunit["rating"]);
		DataRow[] components = mapunit.GetChildRows("MapunitComponents");
		// Birch (10) and Wetspot (5) add up to the 15 % shown for 101's Very limited rating in the
		// theory above. Each component keeps its reasons in order through the ComponentReasons
		// relation.
		Assert.Equal(new[] { "Birch/10", "Wetspot, ponded/5" }, components.Select(c => c["compname"] + "/" + c["comppct_r"]));
		Assert.Equal(new[] { "Depth to saturated zone|Shrink-swell", "Ponding|Depth to saturated zone" },
			components.Select(c => string.Join("|", c.GetChildRows("ComponentReasons").Select(r => r["interphrc"]))));
	}

	[Fact]
	public void RuleOnATableOutsideTheRelationsFails()
	{
		// The rule is taken from a copy of the table, so changing its table name leaves the shared
		// Rules untouched.
		DataRow rule = Rules.Value.Tables["Rules"].Copy().Select("attributename='Slope Gradient'")[0];
		rule["attributetablename"] = "coforprod";
		// The exact type Exception is required, and the underlying cause travels as the inner
		// exception.
		Exception e = Assert.Throws<Exception>(() => SDVEngineUtilities.RunAggregation(Db, Model.Access, rule, Parameters("Slope Gradient", "Weighted Average", ""), Mukeys));
		Assert.Equal("ERROR: Unable to perform aggregation.", e.Message);
		Assert.Equal("Unrecognized attribute table: coforprod", e.InnerException.Message);
	}
}
