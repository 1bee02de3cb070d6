/*
 * Describes each Soil Data Viewer rule's user options as parameter XML, and later turns a user's
 * chosen options into one rating per map unit. GetDBRelationsSQL reads the database's relationship
 * metadata into an XML tree. For each table reachable from mapunit, that tree holds the from and
 * where text that joins the table to mapunit. Both rule setup and data fetching build their SQL on
 * it. FinishRules writes the XML into every rule row, and Aggregate reads an edited copy back into
 * an SDVAggregationParameters object. RunAggregation then holds one open connection while a chain
 * of private stages reshapes a shared Results table in turn.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;


namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine
{
	//
	//  Aggregates raw database query results used by the various versions
	//  of the Soil Data Viewer.
	//
	[Serializable]
	public class SDVEngineUtilities
	{
		/// <summary>
		/// Wraps the connection string in a new, unopened OleDbConnection. No Open call is needed
		/// because the data adapter used by SQLToDataTable opens a closed connection for the fill
		/// and closes it again.
		/// </summary>
		public static XmlDocument GetDBRelationsSQL(string OleDBConnectString)
		{
			return(GetDBRelationsSQL(new OleDbConnection(OleDBConnectString)));
		}

		/// <summary>
		/// Returns a document whose root element is named xml and holds one mapunit element. Each
		/// table element holds From and Where child elements, followed by elements for the tables
		/// related to it. A caller finds the join path for a table with the XPath .//tablename/From
		/// or .//tablename/Where, which takes the first match in document order. The connection
		/// string decides which relation source is read, and any failure is wrapped in a new
		/// exception that keeps the original as its inner exception.
		/// </summary>
		public static XmlDocument GetDBRelationsSQL(OleDbConnection db)
		{
			DataTable rawRel = null;
			XmlDocument sqlRelations = null;

			try{
				//Jet databases hold the relations in mdstatrshipdet, other databases in the metadata tables.
				rawRel = db.ConnectionString.ToLower().IndexOf("provider=microsoft.jet.oledb.")<0 ? SQLToDataTable(db, "select tl.TablePhysicalName as ltabphyname, tr.TablePhysicalName as rtabphyname, cl.ColumnPhysicalName as ltabcolphyname, cr.ColumnPhysicalName as rtabcolphyname from MetadataRelationshipDetail rd, MetadataTable tl, MetadataTable tr, MetadataTableColumn cl, MetadataTableColumn cr where tl.TableID = rd.LeftTableID and tr.TableID = rd.RightTableID and cl.TableID = rd.LeftTableID and cr.TableID = rd.RightTableID and cl.TableColumnSequence = rd.LeftTableColumnSequence and cr.TableColumnSequence = rd.RightTableColumnSequence", "")  : SQLToDataTable(db, "select ltabphyname, rtabphyname, ltabcolphyname, rtabcolphyname from mdstatrshipdet", "");
				// Both queries alias their columns to ltabphyname, rtabphyname, ltabcolphyname and
				// rtabcolphyname, so the recursive walk reads either source the same way.
				sqlRelations = new XmlDocument();
				sqlRelations.LoadXml("<xml></xml>");
				// The walk starts at mapunit with From set to " from mapunit" and an empty Where,
				// so every path in the tree is rooted at mapunit, and a table not reachable from
				// it gets no node at all.
				GetDBChildRelationsSQL(rawRel, sqlRelations, sqlRelations.SelectSingleNode("xml"), "mapunit", "", "", " from mapunit", "");
			}
			catch (Exception e){
				if (rawRel != null){
					rawRel.Dispose();
					rawRel = null;
				}
				if (sqlRelations != null){
					sqlRelations = null;
				}
				throw new Exception("ERROR: Unable to generate the SQL to establish database table relations.", e);
			}
			return(sqlRelations);
		}

		/// <summary>
		/// Appends a node for CurrentTable under xndParent and extends the inherited From and Where
		/// with this table's join. It records them, then recurses once per relation row whose left
		/// table is CurrentTable. ChildKey and CurrentKey are the qualified columns of the relation
		/// that led here. For example, if one row links mapunit.mukey to component.mukey and
		/// another links component.cokey to chorizon.cokey, the chorizon node gets From " from
		/// mapunit, component, chorizon" and Where " where component.mukey=mapunit.mukey and
		/// chorizon.cokey=component.cokey". Each recursive call receives the strings as they stand,
		/// so sibling branches never see each other's additions.
		/// </summary>
		private static void GetDBChildRelationsSQL(DataTable rawRelations, XmlDocument sqlRelations, XmlNode xndParent, string CurrentTable, string CurrentKey, string ChildKey, string From, string Where)
		{
			DataRow[] drows;
			string rtable;
			XmlNode xnCurrent;

			xnCurrent = sqlRelations.CreateElement(CurrentTable);
			xndParent.AppendChild(xnCurrent);
			// mapunit is the root and is already in the starting From, so only deeper tables add
			// themselves and a join condition. The first condition opens the where clause and
			// later ones are joined with and.
			if (CurrentTable != "mapunit"){
				From += ", " + CurrentTable;
				Where += (Where.Length == 0 ? " where " : " and ") + ChildKey + "=" + CurrentKey;
			}
			AddXMLNode(sqlRelations, xnCurrent, "From", From);
			AddXMLNode(sqlRelations, xnCurrent, "Where", Where);
			rtable = "";
			// Each matching relation row yields its own child node, so a table linked from the
			// same parent by two rows appears twice under it.
			drows = rawRelations.Select("ltabphyname='" + CurrentTable + "'");
			foreach (DataRow dr in drows){
				rtable = dr["rtabphyname"].ToString();
				ChildKey = rtable + "." + dr["rtabcolphyname"].ToString();
				CurrentKey = CurrentTable + "." + dr["ltabcolphyname"].ToString();
				GetDBChildRelationsSQL(rawRelations, sqlRelations, xnCurrent, rtable, CurrentKey, ChildKey, From, Where);
			}
		}

		/// <summary>
		/// Creates an element called name in document d, sets text as its inner text and appends it
		/// under p. Setting InnerText escapes the text rather than parsing it as markup, so SQL
		/// containing angle brackets or ampersands is stored as written.
		/// </summary>
		private static void AddXMLNode(XmlDocument d, XmlNode p, string name, string text)
		{
			XmlNode x = d.CreateElement(name);
			x.InnerText = text;
			p.AppendChild(x);
		}

		/// <summary>
		/// Fills a Descriptions table with help texts. It also adds a parameterxml column to the
		/// Rules table of ds, holding for each rule an XML description of the options a user may
		/// set, with defaults taken from the rule row. ds must already hold a Rules table;
		/// Descriptions is created if absent. ThemeSaving adds a result column name field,
		/// Reporting adds two computed flag columns, ProvideConstraintQueries embeds SQL that lists
		/// constraint values, and RemoveExtraColumns trims Rules to a fixed set of columns. The
		/// same ds is returned.
		/// </summary>
		public static DataSet FinishRules(DataSet ds, bool ThemeSaving, bool Reporting, bool ProvideConstraintQueries, bool RemoveExtraColumns, string OleDBConnectString, string SchemaLocation)
		{
            DataTable dDescriptions = null;
            DataTable tAlgorithms = null;
            XmlDocument d = null;
            XmlDocument DBRelations = null;
            XmlNode x;
            DataRow[] drows;
            StringBuilder sb;
            object[] o;
            string c;

            try {			
				d = new XmlDocument();
                // The algorithm table drives both the A-numbered descriptions and the ListItems of
                // the Aggregation Method parameter, so it is read once here and disposed in the
                // finally block.
                tAlgorithms = SQLToDataTable(new OleDbConnection(OleDBConnectString), "select algorithmsequence, algorithmname, algorithmdescription from sdvalgorithm order by algorithmsequence", "");

				//If the client does not want the SQL, there is no need to spend the time to get it.
				if (ProvideConstraintQueries){
					// The relation tree supplies the From and Where text used to reach each rule's
					// attribute table in the constraint queries. When these are not requested,
					// DBRelations stays null and is never read, because it is only used inside the
					// same flag's branch.
					DBRelations = GetDBRelationsSQL(OleDBConnectString);
				}
				if (! ds.Tables.Contains("Descriptions")) {
					ds.Tables.Add("Descriptions");
					ds.Tables["Descriptions"].Columns.Add("id", Type.GetType("System.String"));
					ds.Tables["Descriptions"].Columns.Add("description", Type.GetType("System.String"));
				}
				dDescriptions = ds.Tables["Descriptions"];

				//Fill up the descriptions table.
				o = new object[2];
				// Each algorithm gets an id made of A and its sequence number, and the ListItems
				// built further down carry DescriptionID values with the same A prefix, so the two
				// can be paired. Reusing the array o works because Rows.Add places its values into
				// a new row.
				foreach (DataRow dr in tAlgorithms.Rows){
					o[0] = "A" + dr["algorithmsequence"].ToString();
					o[1] = dr["algorithmdescription"].ToString();
					dDescriptions.Rows.Add(o);
				}
				// The fixed texts V0 to V5 pair with the DescriptionID attributes in the template
				// below: V0 Aggregation Method, V1 Component Percent Cutoff, V2 Tie-break Rule, V3
				// Interpret Nulls as Zero, V4 Layer Options and V5 the Month Range group.
				o[0] = "V0";
				o[1] = "Aggregation is the process by which a set of component attribute values is reduced to a single value that represents the map unit as a whole.\n\nA map unit is typically composed of one or more &quot;components&quot;.  A component is either some type of soil or some nonsoil entity, e.g., rock outcrop.  For the attribute being aggregated, the first step of the aggregation process is to derive one attribute value for each of a map unit&apos;s components.  From this set of component attributes, the next step of the aggregation process derives a single value that represents the map unit as a whole.  Once a single value for each map unit is derived, a thematic map for soil map units can be rendered.  Aggregation must be done because, on any soil map, map units are delineated but components are not.\n\nFor each of a map unit&apos;s components, a corresponding percent composition is recorded.  A percent composition of 60 indicates that the corresponding component typically makes up approximately 60% of the map unit.  Percent composition is a critical factor in some, but not all, aggregation methods.";
				dDescriptions.Rows.Add(o);
				o[0] = "V1";
				o[1] = "Components whose percent composition is below the cutoff value will not be considered.  If no cutoff value is specified, all components in the database will be considered.  The data for some contrasting soils of minor extent may not be in the database, and therefore are not considered.";
				dDescriptions.Rows.Add(o);
				o[0] = "V2";
				o[1] = "The tie-break rule indicates which value should be selected from a set of multiple candidate values, or which value should be selected in the event of a percent composition tie.";
				dDescriptions.Rows.Add(o);
				o[0] = "V3";
				o[1] = "This option indicates if a null value for a component should be converted to zero before aggregation occurs.  This will be done only if a map unit has at least one component where this value is not null.";
				dDescriptions.Rows.Add(o);
				o[0] = "V4";
				o[1] = "For an attribute of a soil horizon, a depth qualification must be specified.  In most cases it is probably most appropriate to specify a fixed depth range, either in centimeters or inches.  The Bottom Depth must be greater than the Top Depth, and the Top Depth can be greater than zero.  The choice of \"inches\" or \"centimeters\" only applies to the depth of soil to be evaluated.  It has no influence on the units of measure the data are presented in.\n\nWhen \"Surface Layer\" is specified as the depth qualifier, only the surface layer or horizon is considered when deriving a value for a component, but keep in mind that the thickness of the surface layer varies from component to component.\n\nWhen \"All Layers\" is specified as the depth qualifier, all layers recorded for a component are considered when deriving the value for that component.\n\nWhenever more than one layer or horizon is considered when deriving a value for a component, and the attribute being aggregated is a numeric attribute, a weighted average value is returned, where the weighting factor is the layer or horizon thickness.";
				dDescriptions.Rows.Add(o);
				o[0] = "V5";
				o[1] = "For an attribute that is recorded by month, a month range must be specified.  To specify a single month, set beginning month and ending month to the same month.  Be aware that January to December includes all 12 months, whereas December to January includes only December and January.";
				dDescriptions.Rows.Add(o);


				//Add parameterxml to the Rules table and populate it for each rule, and construct reporting info columns.
				dDescriptions = ds.Tables["Rules"];
				// From here dDescriptions refers to the Rules table. parameterxml is a plain
				// column filled per row. The two reporting columns are expression columns that the
				// DataTable computes from attributetype and ruledesign, so they are never written
				// to.
				dDescriptions.Columns.Add("parameterxml");
				if (Reporting){
					dDescriptions.Columns.Add("compbreakdownavailable", Type.GetType("System.Boolean"), "attributetype='interpretation'");
					dDescriptions.Columns.Add("reasonsavailable", Type.GetType("System.Boolean"), "attributetype='interpretation' and (ruledesign='1' or ruledesign='2')");
				}
				foreach (DataRow dr in dDescriptions.Rows){
					// Reloading the template for each rule resets d, so nothing from the previous
					// rule carries over. Groups that start with Enabled set to False stay disabled
					// unless the rule's matching option flag is 1, in which case the attribute is
					// removed. Groups that do not apply to the rule are removed from the document
					// entirely.
					d.LoadXml("<xml xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='" + SchemaLocation + "'><Group Name='Basic Options' Mode='Basic'></Group><Group Name='Advanced Options' Mode='Advanced'><Group Name='Aggregation Method'></Group><Group Name='Component Percent Cutoff'></Group><Group Name='Tie-break Rule' Enabled='False'></Group><Group Name='Interpret Nulls as Zero' Enabled='False'></Group><Group Name='Layer Options' Enabled='False'></Group><Group Name='Month Range' DescriptionID='V5' Enabled='False'></Group></Group></xml>");
					sb = new StringBuilder("");

					if (ThemeSaving){
						// The pattern allows a letter followed by up to nine letters, digits or
						// underscores, so ten characters at most. The rule's current result column
						// name becomes both Default and Value.
						sb.Append("<Parameter Name='Result Column Name' ControlType='Text' UseRegEx='Required' DataType='String' MaximumLength='10' RegEx='^[a-zA-Z][a-zA-Z0-9_]{0,9}$' ValidationMessage='The result column name must contain 10 characters or less, and cannot be null.  The name must start with a letter and contain only letters, digits and underscores.'");
						sb.Append(" Default='" + GetAttributeValue(dr, "resultcolumnname") + "' Value='" + GetAttributeValue(dr, "resultcolumnname") + "'/>");
					}
					if ((c = GetAttributeValue(dr, "primaryconcolname")).Length > 0){
						sb.Append("<Group Name='Data Selection Options'>");
						// Labels go inside single-quoted attributes, so their apostrophes are
						// written as the apos entity to keep the markup well formed.
						sb.Append("<Parameter Name='" + GetAttributeValue(dr, "primaryconstraintlabel").Replace("'", "&apos;") + "' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' ListType='Dynamic'");
						// The primary Parameter tag is left open at this point. Without constraint
						// queries it is closed below as an empty element pair with no DataType or
						// Query. With a secondary constraint, the secondary Parameter is written
						// as a child whose text ends in a slash. The closing text appended after
						// this block then completes it as a self-closing tag and closes the
						// primary tag.
						if (ProvideConstraintQueries){
							//Provide the queries that list the available constraint values for the selected map units.
							String t = GetAttributeValue(dr, "pcclogicaldatatype").ToLower(), tb = GetAttributeValue(dr, "attributetablename"), c1 = GetAttributeValue(dr, "attributecolumnname"), fr = DBRelations.SelectSingleNode(".//" + tb + "/From").InnerText, wh = DBRelations.SelectSingleNode(".//" + tb + "/Where").InnerText;
							// The attribute table must appear in the relation tree, because its
							// From and Where are read from there to build both constraint queries.
							string c2 = GetAttributeValue(dr, "secondaryconcolname");
							// Constraint columns of logical type integer or float are declared
							// Number and every other type String.
							sb.Append(" DataType='" + (t == "integer" || t == "float" ? "Number" : "String") + "'");
							// The query lists the distinct primary constraint values among rows of
							// the chosen map units where the attribute column and the constraint
							// columns are not null, sorted by the primary column. The token
							// [MUKEYS] stays in the text as written.
							sb.Append(" Value='' Query='select distinct " + tb + "." + c + fr + wh + (wh.Length == 0 ? " where " : " and ") + "mapunit.mukey in ([MUKEYS]) and " + tb + "." + c1 + " is not null and " + tb + "." + c + " is not null ");
							if (c2.Length > 0){
								sb.Append("and " + tb + "." + c2 + " is not null ");
							}
							sb.Append("order by " + tb + "." + c + "'");
							if (c2.Length > 0){
								sb.Append("><Parameter Name='" + GetAttributeValue(dr, "secondaryconstraintlabel").Replace("'", "&apos;") + "' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' ListType='Dynamic'");
								// The secondary query compares the primary column with the
								// [PARENT] token, so the values it lists depend on the primary
								// choice.
								sb.Append(" Value='' Query='select distinct " + tb + "." + c2 + fr + wh + (wh.Length == 0 ? " where " : " and ") + tb + "." + c + "=[PARENT] and mapunit.mukey in ([MUKEYS]) and " + tb + "." + c1 + " is not null and " + tb + "." + c2 + " is not null order by " + tb + "." + c2 + "'/");
							}
						}
						sb.Append("></Parameter></Group>");
					}

					x = d.SelectSingleNode(".//Group[@Name='Basic Options']");
					// An empty builder means the rule has neither a result column name nor
					// constraints, so the Basic Options group is dropped rather than left empty.
					if (sb.Length > 0){
						x.InnerXml = sb.ToString();
					}
					else{
                        x.ParentNode.RemoveChild(x);
                    }

                    // The rule's current algorithm name becomes both the default and the value.
                    // The ListItems appended next are the methods offered for this kind of
                    // attribute, sorted by algorithm sequence where several apply.
                    sb = new StringBuilder("<Parameter Name='Aggregation Method' DescriptionID='V0' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' Default='" + GetAttributeValue(dr, "algorithmname") + "' Value='" + GetAttributeValue(dr, "algorithmname") + "'>");
					// The branches are tested in order and the first match decides.
					// Non-component-level attributes get only No Aggregation Necessary.
					// Interpretations of rule design 1 or 2 get the two dominant methods plus Most
					// and Least Limiting. The component hydricrating column gets Absence/Presence.
					// Numeric attributes get the two dominant methods, Weighted Average and All
					// Components. Everything else gets the two dominant methods and All
					// Components.
					if (GetAttributeValue(dr, "complevelattribflag") == "0"){
						drows = tAlgorithms.Select("algorithmname='No Aggregation Necessary'");
					}
					else if((GetAttributeValue(dr, "attributetype").ToLower() == "interpretation") && (GetAttributeValue(dr, "ruledesign") == "1" || GetAttributeValue(dr, "ruledesign") == "2")){
						drows = tAlgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component' or algorithmname='Most Limiting' or algorithmname='Least Limiting'", "algorithmsequence");
					}
					else if(GetAttributeValue(dr, "attributetablename").ToLower() == "component" && GetAttributeValue(dr, "attributecolumnname").ToLower() == "hydricrating"){
						drows = tAlgorithms.Select("algorithmname='Absence/Presence'");
					}
					else if(GetAttributeValue(dr, "attributelogicaldatatype").ToLower() == "integer" || GetAttributeValue(dr, "attributelogicaldatatype").ToLower() == "float"){
						drows = tAlgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component' or algorithmname='Weighted Average' or algorithmname='All Components'", "algorithmsequence");
					}
					else{
						drows = tAlgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component' or algorithmname='All Components'", "algorithmsequence");
					}
					foreach (DataRow drow in drows){
						sb.Append("<ListItem Name='" + drow["algorithmname"].ToString() + "' Value='" + drow["algorithmname"].ToString() + "' DescriptionID='A" + drow["algorithmsequence"].ToString() + "'/>");
					}
					sb.Append("</Parameter>");
					x = d.SelectSingleNode(".//Group[@Name='Aggregation Method']");
					x.InnerXml = sb.ToString();

					x = d.SelectSingleNode(".//Group[@Name='Component Percent Cutoff']");
					// The cutoff is offered only for component-level attributes whose rule does
					// not fetch all components. Its pattern accepts 100 or up to two digits, and
					// an empty value means no cutoff.
					if (GetAttributeValue(dr, "complevelattribflag") == "1" && GetAttributeValue(dr, "fetchallcompsflag") == "0"){
						x.InnerXml = "<Parameter Name='Component Percent Cutoff' DescriptionID='V1' ControlType='Text' UseRegEx='Optional' DataType='Integer' MaximumLength='3' RegEx='^(100|[0-9]{0,2})$' ValidationMessage='The component percent cutoff must be an integer value in the range 0 to 100, inclusive, or may be null.' MinimumValue='0' MaximumValue='100' Required='False' Default='" + GetAttributeValue(dr, "componentpercentcutoff") + "' Value='" + GetAttributeValue(dr, "componentpercentcutoff") + "'/>";
					}
					else{
						x.ParentNode.RemoveChild(x);
					}

					x = d.SelectSingleNode(".//Group[@Name='Tie-break Rule']");
					// Custom low and high labels replace Lower and Higher when the rule defines
					// them, and sb here only holds the high label. Lower maps to Value -1 and
					// Higher to 1. Aggregate accepts only these two values, and the later stages
					// sort tie-break values descending when the rule is 1, so the highest value
					// wins.
					c = (GetAttributeValue(dr, "tiebreaklowlabel").Length == 0 ? "Lower" : GetAttributeValue(dr, "tiebreaklowlabel").Replace("'", "&apos;"));
					sb = new StringBuilder((GetAttributeValue(dr, "tiebreakhighlabel").Length == 0 ? "Higher" : GetAttributeValue(dr, "tiebreakhighlabel").Replace("'", "&apos;")));
					x.InnerXml = "<Parameter Name='Tie-break Rule' DescriptionID='V2' ControlType='Radio' Default='" + GetAttributeValue(dr, "tiebreakrule") + "' Value='" + GetAttributeValue(dr, "tiebreakrule") + "'><ListItem Name='" + c + "' Value='-1'/><ListItem Name='" + sb + "' Value='1'/></Parameter>";
					if (GetAttributeValue(dr, "tiebreakruleoptionflag") == "1"){
						x.Attributes.RemoveNamedItem("Enabled");
					}

					x = d.SelectSingleNode(".//Group[@Name='Interpret Nulls as Zero']");
					// Null-to-zero is offered only for numeric component-level property
					// attributes. Its default is True when interpnullsaszeroflag is 1 and False
					// otherwise.
					if (GetAttributeValue(dr, "complevelattribflag") == "1" && GetAttributeValue(dr, "attributetype").ToLower() == "property" && (GetAttributeValue(dr, "attributelogicaldatatype").ToLower() == "integer" || GetAttributeValue(dr, "attributelogicaldatatype").ToLower() == "float")){
						x.InnerXml = "<Parameter Name='Interpret Nulls as Zero' DescriptionID='V3' ControlType='Radio' Default='" + (GetAttributeValue(dr, "interpnullsaszeroflag") == "1" ? "True" : "False") + "' Value='" + (GetAttributeValue(dr, "interpnullsaszeroflag") == "1" ? "True" : "False") + "'><ListItem Name='Yes' Value='True'/><ListItem Name='No' Value='False'/></Parameter>";
						if (GetAttributeValue(dr, "interpnullsaszerooptionflag") == "1"){
							x.Attributes.RemoveNamedItem("Enabled");
						}
					}
					else{
						x.ParentNode.RemoveChild(x);
					}

					x = d.SelectSingleNode(".//Group[@Name='Layer Options']");
					// The Depth Range choice nests the top depth, bottom depth and units
					// parameters under its ListItem. Both depths accept one to four digits; the
					// rule that the bottom must exceed the top is only checked when Aggregate
					// reads the values back.
					if (GetAttributeValue(dr, "horzlevelattribflag") == "1"){
						x.InnerXml = "<Parameter Name='Layer Options' DescriptionID='V4' ControlType='Radio' Default='" + GetAttributeValue(dr, "depthqualifiermode") + "' Value='" + GetAttributeValue(dr, "depthqualifiermode") + "'><ListItem Name='Surface Layer' Value='Surface Layer'/><ListItem Name='Depth Range' Value='Depth Range'><Group Name='Depth Range'><Range Name='Depth Range' Type='Integer'><Parameter Name='Top Depth' ControlType='Text' UseRegEx='Optional' DataType='Integer' MaximumLength='4' RegEx='^[0-9]{1,4}$' ValidationMessage='Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  Both an upper and lower depth must be provided.  The upper depth must be less than the lower depth.' MinimumValue='0' MaximumValue='9999' Required='True' Default='" + GetAttributeValue(dr, "layerdepthtotop") + "' Value='" + GetAttributeValue(dr, "layerdepthtotop") + "'/><Parameter Name='Bottom Depth' ControlType='Text' UseRegEx='Optional' DataType='Integer' MaximumLength='4' RegEx='^[0-9]{1,4}$' ValidationMessage='Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  Both an upper and lower depth must be provided.  The upper depth must be less than the lower depth.' MinimumValue='0' MaximumValue='9999' Required='True' Default='" + GetAttributeValue(dr, "layerdepthtobottom") + "' Value='" + GetAttributeValue(dr, "layerdepthtobottom") + "'/></Range><Group Name='Units of Measure'><Parameter Name='Units of Measure' ControlType='Radio' Default='" + GetAttributeValue(dr, "layerdepthuom") + "' Value='" + GetAttributeValue(dr, "layerdepthuom") + "'><ListItem Name='Inches' Value='Inches'/><ListItem Name='Centimeters' Value='Centimeters'/></Parameter></Group></Group></ListItem><ListItem Name='All Layers' Value='All Layers'/></Parameter>";
						if (GetAttributeValue(dr, "dqmodeoptionflag") == "1"){
							x.Attributes.RemoveNamedItem("Enabled");
						}
					}
					else{
						x.ParentNode.RemoveChild(x);
					}

					x = d.SelectSingleNode(".//Group[@Name='Month Range']");
					// Both month lists use English month names as values. Aggregate lowercases
					// them and MonthSequence maps them to 1 to 12.
					if (GetAttributeValue(dr, "cmonthlevelattribflag") == "1"){
						x.InnerXml = "<Parameter Name='Beginning Month' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' Default='" + GetAttributeValue(dr, "beginningmonth") + "' Value='" + GetAttributeValue(dr, "beginningmonth") + "'><ListItem Name='January' Value='January'/><ListItem Name='February' Value='February'/><ListItem Name='March' Value='March'/><ListItem Name='April' Value='April'/><ListItem Name='May' Value='May'/><ListItem Name='June' Value='June'/><ListItem Name='July' Value='July'/><ListItem Name='August' Value='August'/><ListItem Name='September' Value='September'/><ListItem Name='October' Value='October'/><ListItem Name='November' Value='November'/><ListItem Name='December' Value='December'/></Parameter><Parameter Name='Ending Month' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' Default='" + GetAttributeValue(dr, "endingmonth") + "' Value='" + GetAttributeValue(dr, "endingmonth") + "'><ListItem Name='January' Value='January'/><ListItem Name='February' Value='February'/><ListItem Name='March' Value='March'/><ListItem Name='April' Value='April'/><ListItem Name='May' Value='May'/><ListItem Name='June' Value='June'/><ListItem Name='July' Value='July'/><ListItem Name='August' Value='August'/><ListItem Name='September' Value='September'/><ListItem Name='October' Value='October'/><ListItem Name='November' Value='November'/><ListItem Name='December' Value='December'/></Parameter>";
						if (GetAttributeValue(dr, "monthrangeoptionflag") == "1"){
							x.Attributes.RemoveNamedItem("Enabled");
						}
					}
					else{
						x.ParentNode.RemoveChild(x);
					}

					// The whole edited document, including the root element and its schema
					// attributes, is stored in the rule's row.
					dr["parameterxml"] = d.OuterXml;
				}
				
				//Remove the columns the client does not need, if requested.
				dDescriptions.AcceptChanges();
				// The loop runs from the last column down so that RemoveAt does not shift columns
				// not yet visited. The listed names are kept, including parameterxml and the two
				// reporting columns when they exist; every other column is removed.
				if (RemoveExtraColumns){
					for (int i = dDescriptions.Columns.Count-1; i >= 0; i--){
						switch (dDescriptions.Columns[i].ColumnName){
							case "attributekey":
								break;
							case "attributename":
								break;
							case "attributeuom":
								break;
							case "attributedescription":
								break;
							case "sdvattributeseq":
								break;
							case "attributetype":
								break;
							case "ruledesign":
								break;
							case "basicmodeflag":
								break;
							case "compbreakdownavailable":
								break;
							case "reasonsavailable":
								break;
							case "parameterxml":
								break;
							default:
                                dDescriptions.Columns.RemoveAt(i);
								break;
						}
					}
					dDescriptions.AcceptChanges();
				}
            }
            catch (Exception e) {
                // On error, whichever table dDescriptions refers to at that moment is disposed and
                // the exception is wrapped with the original as inner exception. The finally block
                // still disposes the algorithm table.
                if (dDescriptions != null)
                {
                    dDescriptions.Dispose();
                    dDescriptions = null;
                }
                throw new Exception("ERROR: Unable to retrieve Soil Data Viewer rules.", e);
            }
            finally {
                if (tAlgorithms != null) {
                    tAlgorithms.Dispose();
                }
                d = null;
                DBRelations = null;
                x = null;
                tAlgorithms = null;
                drows = null;
                sb = null;
            }

			return(ds);
		}

		//Read the aggregation parameters from the parameter XML and run the aggregation for the given map units.
		public static DataSet Aggregate(string OleDBConnectString, DataRow DRRule, XmlDocument ParameterXML, string[] mukeys)
		{
			StringBuilder sb = null;
			XmlNode x;
            SDVEngineUtilities.SDVAggregationParameters ap;

			try{
				// Only a null array is rejected here. An empty array, or one with only empty
				// strings, gives an empty key list, and FetchData then adds no map unit filter at
				// all.
				if (mukeys == null){
					throw new Exception("Mapunits must be specified.");
				}

				//Create a string of ','-separated, quoted mukeys to use in the database query.
				sb = new StringBuilder("");
				// Each non-empty key is quoted and its apostrophes doubled. For example, the keys
				// 123, an empty string and 4'5 yield '123','4''5'.
				foreach (string s in mukeys){
					if (s != null && s.Length > 0){
						if (sb.Length > 0){
							sb.Append(",");
						}
						sb.Append("'" + s.Replace("'", "''") + "'");
					}
				}

                // ap starts with the defaults of SDVAggregationParameters. Any parameter missing
                // from the XML therefore keeps an empty string, or false for nulls as zero.
                ap = new SDVAggregationParameters();

				//Read in the parameters from the parameter XML.
				if (GetAttributeValue(DRRule, "primaryconcolname").Length > 0){
					// The primary parameter is found by the rule's label. XPathLiteral quotes that
					// label so that labels containing apostrophes still form a valid XPath
					// expression.
					x = ParameterXML.SelectSingleNode(".//Parameter[@Name=" + XPathLiteral(DRRule["primaryconstraintlabel"].ToString()) + "]");
					if (x != null){
						ap.PrimaryConstraint = x.Attributes["Value"].Value.Trim();
						if (ap.PrimaryConstraint.Length == 0){
							throw new Exception("No Primary Constraint was specified.");
						}
						if (GetAttributeValue(DRRule, "secondaryconcolname").Length > 0){
							// The secondary value is read from the first child of the node under
							// the primary parameter whose Value equals the chosen primary value.
							// When no such node or child exists, SecondaryConstraint stays empty
							// and the check below throws.
							foreach (XmlNode node in x.ChildNodes){
								if (node.Attributes["Value"].Value == ap.PrimaryConstraint){
									if (node.ChildNodes.Count > 0){
										ap.SecondaryConstraint = node.FirstChild.Attributes["Value"].Value.Trim();
									}
									break;
								}
							}
							if (ap.SecondaryConstraint.Length == 0){
								throw new Exception("No Secondary Constraint was specified.");
							}
						}
					}
					else{
						throw new Exception("No Primary Constraint was specified.");
					}
				}
				// Method, null handling, layer, unit and month values are lowercased, so the later
				// comparisons and the switch in AggregateData work with lowercase literals.
				// Constraint values keep their case and go into SQL as given.
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Aggregation Method']")) != null){
					ap.AggregationMethod = x.Attributes["Value"].Value.Trim().ToLower();
				}
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Component Percent Cutoff']")) != null){
					ap.ComponentPercentCutoff = x.Attributes["Value"].Value.Trim();
					// The pattern accepts an empty string, one or two digits, or 100. So 0, 75,
					// 100 and an empty value pass, while 101 and -5 fail.
					if (Regex.IsMatch(ap.ComponentPercentCutoff, "^([0-9]{0,2}|100)$") == false){
						throw new Exception("An invalid Component Percent Cutoff was specified.");
					}
				}
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Tie-break Rule']")) != null){
					ap.TiebreakRule = x.Attributes["Value"].Value.Trim();
					if (ap.TiebreakRule != "1" && ap.TiebreakRule != "-1"){
						throw new Exception("An invalid Tie-break Rule was specified.");
					}
				}
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Interpret Nulls as Zero']")) != null){
                    ap.InterpretNullsAsZero = x.Attributes["Value"].Value.Trim().ToLower();
					if (ap.InterpretNullsAsZero != "true" && ap.InterpretNullsAsZero != "false"){
						throw new Exception("An invalid Interpret Nulls as Zero was specified.");
					}
				}
				// Units are read before the depths so the inch conversion below knows which unit
				// applies. If the Units of Measure parameter is absent, DepthUOM stays empty and
				// the depths are used as written.
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Layer Options']")) != null){
					ap.Layers = x.Attributes["Value"].Value.Trim().ToLower();
					if (ap.Layers != "surface layer" && ap.Layers != "depth range" && ap.Layers != "all layers"){
						throw new Exception("An invalid Layer Option was specified.");
					}
					else if (ap.Layers == "depth range"){
						if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Units of Measure']")) != null){
							ap.DepthUOM = x.Attributes["Value"].Value.Trim().ToLower();
							if (ap.DepthUOM != "inches" && ap.DepthUOM != "centimeters"){
								throw new Exception("An invalid Units of Measure was specified.");
							}
						}
						if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Top Depth']")) != null){
							ap.DepthTop = x.Attributes["Value"].Value.Trim();
							if (! Regex.IsMatch(ap.DepthTop, "^[0-9]{1,4}$")){
								throw new Exception("An invalid Top Depth was specified.");
							}
							if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Bottom Depth']")) != null){
								ap.DepthBot = x.Attributes["Value"].Value.Trim();
								if (! Regex.IsMatch(ap.DepthBot, "^[0-9]{1,4}$")){
									throw new Exception("An invalid Bottom Depth was specified.");
								}
								// The bottom depth must exceed the top while both are still in the
								// user's units, so a range of 20 to 20 is rejected. The bottom
								// depth is only read at all when a top depth is present.
								if (Convert.ToInt32(ap.DepthBot) <= Convert.ToInt32(ap.DepthTop)){
									throw new Exception("An invalid Depth Range was specified.");
								}
								if (ap.DepthUOM == "inches"){
									// Inches become centimeters by multiplying by 2.54 and
									// converting with Convert.ToInt32, which rounds to the nearest
									// whole number and rounds halves to even. So 10 inches gives
									// 25.4, stored as 25, and 20 inches gives 50.8, stored as 51.
									// From here on both depths are centimeter strings.
									ap.DepthBot = Convert.ToInt32(Convert.ToInt32(ap.DepthBot) * 2.54).ToString();
								}
							}
							if (ap.DepthUOM == "inches"){
								ap.DepthTop = Convert.ToInt32(Convert.ToInt32(ap.DepthTop) * 2.54).ToString();
							}
						}
					}
				}
				// Months are stored as given. An unknown name is only rejected when FetchData maps
				// it for an attribute recorded by month.
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Beginning Month']")) != null){
					ap.MonthBeg = x.Attributes["Value"].Value.Trim().ToLower();
				}
				if ((x = ParameterXML.SelectSingleNode(".//Parameter[@Name='Ending Month']")) != null){
					ap.MonthEnd = x.Attributes["Value"].Value.Trim().ToLower();
				}
			}
			catch (Exception e){
				throw new Exception("ERROR: Unable to perform aggregation.", e);
			}

            // sb holds the quoted key list built above and is passed on as plain SQL text.
            return(RunAggregation(OleDBConnectString, DRRule, ap, sb.ToString()));
		}

        /// <summary>
        /// Runs the whole pipeline on one connection, opened here and closed in the finally block.
        /// FetchData may create temporary tables whose names start with #, and the later queries in
        /// FinishForDisplay run on this same connection. mukeys must be the quoted, comma-separated
        /// list that Aggregate builds, or empty for no filter. The order matters: horizons are
        /// collapsed per component before duplicates are reduced, nulls become zeros only once each
        /// component has a single row, and ratings exist before display formatting.
        /// </summary>
        public static DataSet RunAggregation(string OleDBConnectString, DataRow DRRule, SDVAggregationParameters AP, string mukeys) {
            DataSet ds = null;
            OleDbConnection db = null;

            try {
                db = new OleDbConnection(OleDBConnectString);
                db.Open();
                ds = FetchData(db, DRRule, AP, mukeys);
                ds = InitiallyAggregateData(ds, DRRule, AP);
                ds = ReduceMultiples(ds, DRRule, AP);
                // Null-to-zero runs only when the user chose True, and it relies on
                // ReduceMultiples having left one row per component.
                if (AP.InterpretNullsAsZero == "true") {
                    ds = ConvertNullsToZeros(ds);
                }
                ds = AggregateData(ds, DRRule, AP);
                ds = FinishForDisplay(ds, db, DRRule, AP, mukeys);
            }
            catch (Exception e) {
                // On failure the partly built DataSet is disposed and the error is wrapped; the
                // connection is closed either way.
                if (ds != null) {
                    ds.Dispose();
                    ds = null;
                }
                throw new Exception("ERROR: Unable to perform aggregation.", e);
            }
            finally{
                if (db != null && db.State != ConnectionState.Closed){
                    db.Close();
                }
            }

            return (ds);
        }

		//Fetch all the map unit/component/horizon/month rows that satisfy the criteria of the rule.
		//The "Results" table holds areasymbol, areaname, saversion, saverest, mukey, musym, muname, attributevalue,
		//tiebreakvalue, primaryconstraint, secondaryconstraint and, for component level attributes, cokey, compname,
		//comppct_r, interphr (interpretations) and the horizon depths (numeric horizon attributes), followed by rating.
		//Map units and components without qualifying rows are added with null values.
        private static DataSet FetchData(OleDbConnection db, DataRow DRRule, SDVAggregationParameters AP, string mukeys) {
            string cmd;
            string constraintjoin;
            string unionsql = "";
            // The union branches use the null form because their rows never carry constraint
            // values. Every union branch must yield the same columns, in the same order, as the
            // main select.
            string nullconstraintreturn = ", null as primaryconstraint, null as secondaryconstraint";
            string constraintreturn;
            string attributevalueselect;
			string tiebreakvalueselect;
            string attributetablename = GetAttributeValue(DRRule, "attributetablename");
			string attributecolumnname = GetAttributeValue(DRRule, "attributecolumnname");
			string attributetype = GetAttributeValue(DRRule, "attributetype").ToLower();
			string ruledesign = GetAttributeValue(DRRule, "ruledesign");
			string tiebreakdomainname = GetAttributeValue(DRRule, "tiebreakdomainname");
			string complevelattribflag = GetAttributeValue(DRRule, "complevelattribflag");
            string attributedatatype = GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower();
            string sqlwhereclause = GetAttributeValue(DRRule, "sqlwhereclause");
			string primaryconcolname = GetAttributeValue(DRRule, "primaryconcolname");
			string pcclogicaldatatype = GetAttributeValue(DRRule, "pcclogicaldatatype").ToLower();
			string secondaryconcolname = GetAttributeValue(DRRule, "secondaryconcolname");
			string scclogicaldatatype = GetAttributeValue(DRRule, "scclogicaldatatype").ToLower();
			string nasisrulename = GetAttributeValue(DRRule, "nasisrulename");
			string fetchallcompsflag = GetAttributeValue(DRRule, "fetchallcompsflag");
			string cmonthlevelattribflag = GetAttributeValue(DRRule, "cmonthlevelattribflag");
			string horzlevelattribflag = GetAttributeValue(DRRule, "horzlevelattribflag");
			//True when the database is not reached through the Jet provider.
			bool notjet = db.ConnectionString.ToLower().IndexOf("provider=microsoft.jet.oledb.")<0;
			//For interpretations outside of Jet, the main rows are first collected in temporary tables.
			bool buildfmain = notjet && attributetablename == "cointerp";

			// The relation tree is rebuilt on this connection for every fetch. Its From and Where
			// for the attribute table become the base of the main query and of the subqueries that
			// repeat it.
			XmlDocument relations = GetDBRelationsSQL(db);

			// vtext values are cut to 255 characters, by converting to varchar(255) outside Jet
			// and by left() on Jet.
			if (attributedatatype=="vtext") {
				attributevalueselect = notjet ? "convert(varchar(255), " + attributetablename + "." + attributecolumnname + ")" : "left(" + attributetablename + "." + attributecolumnname + ", 255)";
			}
			else{
				attributevalueselect = attributetablename + "." + attributecolumnname;
			}

			//Add columns for the constraints if necessary.
			if (primaryconcolname.Length > 0){
				// When a primary constraint exists, its column is returned as primaryconstraint
				// and the secondary column, or null, as secondaryconstraint. The dominant
				// condition method in AggregateData groups on these two columns.
				constraintreturn = ", " + attributetablename + "." + primaryconcolname + " as primaryconstraint";
				constraintreturn = constraintreturn + ", " +(secondaryconcolname.Length >0 ? attributetablename + "." + secondaryconcolname : "null")+ " as secondaryconstraint";
			}
			else {
				constraintreturn = nullconstraintreturn;
			}

			//Interpretations use the rating index as the tie-break.  Otherwise, if a tie-break domain is defined,
			//the sequence of the attribute value in that domain is used, else the attribute value itself.
			if (attributetype == "interpretation" && (ruledesign == "1" || ruledesign == "2")){
				tiebreakvalueselect = "cointerp.interphr";
			}
			else if (tiebreakdomainname.Length >0){
				// The correlated subquery returns null when the attribute value is not a choice of
				// the domain. Such rows then have a null tie-break and are handled by the null
				// passes of the later stages.
				tiebreakvalueselect = notjet ? "(select ChoiceSequence from MetadataDomainMaster dm, MetadataDomainDetail dd where DomainName = '" + tiebreakdomainname + "' and dd.DomainID = dm.DomainID and ChoiceLabel = " + attributetablename + "." + attributecolumnname + ")" : "(select choicesequence from mdstatdomdet where domainname = '" + tiebreakdomainname + "' and choice = " + attributetablename + "." + attributecolumnname + ")";
			}
			else{
				tiebreakvalueselect = attributevalueselect;
			}

			// museq is selected only to order the output. Outside Jet it is read from mapunit; on
			// Jet it comes from a sort table keyed by legend and map unit. The column is removed
			// after the fill.
			string museqcol = notjet ? "mapunit.museq" : "(select museq from [SYSTEM - Mapunit Sort Specifications] mss where mss.lkey=legend.lkey and mss.mukey=mapunit.mukey) as museq";

			// The column order here fixes the order of the Results table: area and map unit
			// fields, attributevalue, tiebreakvalue, the two constraints, then component and
			// horizon columns where they apply.
			string selectsql = "select legend.areasymbol, legend.areaname, sacatalog.saversion, sacatalog.saverest, mapunit.mukey, mapunit.musym, mapunit.muname, " + museqcol + ", " +attributevalueselect + " as attributevalue, " + tiebreakvalueselect + " as tiebreakvalue" + constraintreturn;
			if (complevelattribflag == "1"){
				selectsql = selectsql + ", component.cokey, component.compname, component.comppct_r";
				if (attributetype == "interpretation" && (ruledesign == "1" || ruledesign == "2")){
					selectsql = selectsql + ", cointerp.interphr";
				}
				if (attributetablename.ToLower() == "chorizon"){
					if (attributedatatype == "integer" || attributedatatype == "float"){
						if (AP.Layers == "all layers"){
							selectsql = selectsql + ", chorizon.hzdept_r, chorizon.hzdepb_r";
							// actualdepthtop and actualdepthbot are the smallest top and largest
							// bottom over the component's horizons that have a non-null value and
							// both depths. For a depth range, only horizons overlapping the range
							// count. InitiallyAggregateData uses them as the span that weights
							// each horizon.
							selectsql = selectsql + ", (select min(hzdept_r) from chorizon where chorizon.cokey = component.cokey and " + attributetablename + "." + attributecolumnname + " is not null and hzdept_r is not null and hzdepb_r is not null) as actualdepthtop";
							selectsql = selectsql + ", (select max(hzdepb_r) from chorizon where chorizon.cokey = component.cokey and " + attributetablename + "." + attributecolumnname + " is not null and hzdept_r is not null and hzdepb_r is not null) as actualdepthbot";
						}
						else if (AP.Layers == "depth range"){
							selectsql = selectsql + ", chorizon.hzdept_r, chorizon.hzdepb_r";
							selectsql = selectsql + ", (select min(hzdept_r) from chorizon where chorizon.cokey = component.cokey and " + attributetablename + "." + attributecolumnname + " is not null and hzdept_r is not null and hzdepb_r is not null and hzdept_r < " + AP.DepthBot + " and hzdepb_r > " + AP.DepthTop + ") as actualdepthtop";
							selectsql = selectsql + ", (select max(hzdepb_r) from chorizon where chorizon.cokey = component.cokey and " + attributetablename + "." + attributecolumnname + " is not null and hzdept_r is not null and hzdepb_r is not null and hzdept_r < " + AP.DepthBot + " and hzdepb_r > " + AP.DepthTop + ") as actualdepthbot";
						}
					}
				}
			}
			// cmd is the From text for the attribute table plus legend and sacatalog.
			// constraintjoin starts with the matching Where text and gains the joins to those two
			// tables.
			cmd = relations.SelectSingleNode(".//" + attributetablename + "/From").InnerText + ", legend, sacatalog";
			constraintjoin = relations.SelectSingleNode(".//" + attributetablename + "/Where").InnerText;
			constraintjoin = constraintjoin + (constraintjoin.Length == 0 ? " where " : " and ") + "mapunit.lkey=legend.lkey and sacatalog.areasymbol=legend.areasymbol";
			// An empty key list leaves out the map unit filter, so the query then covers every map
			// unit in the database.
			if (mukeys.Length > 0){
				constraintjoin = constraintjoin + " and mapunit.mukey in (" + mukeys + ")";
			}
			if (sqlwhereclause.Length > 0){
				constraintjoin = constraintjoin + " and " + GetAttributeValue(DRRule, "sqlwhereclause");
			}
			if (nasisrulename.Length > 0){
				// Only the named rule's cointerp rows at ruledepth 0 are kept.
				constraintjoin = constraintjoin + " and cointerp.mrulename = '" + nasisrulename + "' and cointerp.ruledepth = 0";
			}
			if (primaryconcolname.Length > 0){
				// Constraint values go through ConstraintLiteral. Numeric types must parse as a
				// decimal and go in unquoted; all others are quoted with their apostrophes
				// doubled.
				constraintjoin = constraintjoin + " and " + attributetablename + "." + primaryconcolname + "=" + ConstraintLiteral(AP.PrimaryConstraint, pcclogicaldatatype == "integer" || pcclogicaldatatype == "float");
				if (secondaryconcolname.Length > 0){
					constraintjoin = constraintjoin + " and " + attributetablename + "." + secondaryconcolname + "=" + ConstraintLiteral(AP.SecondaryConstraint, scclogicaldatatype == "integer" || scclogicaldatatype == "float");
				}
			}
			// Unless the rule fetches all components, components with a null percent are dropped.
			// A non-empty cutoff keeps only components at or above it, so a cutoff of 15 keeps a
			// 15 percent component.
			if (complevelattribflag == "1" && fetchallcompsflag != "1"){
				constraintjoin = constraintjoin + " and component.comppct_r is not null";
				if (AP.ComponentPercentCutoff.Length > 0){
                    constraintjoin = constraintjoin + " and component.comppct_r >= " + AP.ComponentPercentCutoff;
				}
			}
			if (cmonthlevelattribflag == "1"){
				//Add date criteria if applicable.
				int monthbeg = MonthSequence(AP.MonthBeg);
				int monthend = MonthSequence(AP.MonthEnd);
				// Equal months select one month, and an ascending pair selects the closed range
				// between them. A descending pair wraps around the year end: December to January
				// becomes monthseq >= 12 or monthseq <= 1, which is two months, while January to
				// December covers all twelve.
				if (monthbeg == monthend){
					constraintjoin = constraintjoin + " and comonth.monthseq = " + monthbeg;
				}
				else if (monthbeg < monthend){
					constraintjoin = constraintjoin + " and comonth.monthseq >= " + monthbeg + " and comonth.monthseq <= " + monthend;
				}
				else if (monthbeg > monthend){
					constraintjoin = constraintjoin + " and (comonth.monthseq >= " + monthbeg + " or comonth.monthseq <= " + monthend + ")";
				}
			}
			if (horzlevelattribflag == "1"){
				//Add layer criteria if applicable.
				if (AP.Layers == "surface layer"){
					// Surface layer means the horizon whose top depth is 0. A depth range keeps
					// horizons that overlap it: with a range of 0 to 50 cm, a horizon from 20 to
					// 60 cm passes because 20 < 50 and 60 > 0.
					constraintjoin = constraintjoin + " and chorizon.hzdept_r = 0";
				}
				else if (AP.Layers == "depth range"){
					constraintjoin = constraintjoin + " and chorizon.hzdept_r < " + AP.DepthBot + " and hzdepb_r > " + AP.DepthTop;
				}
				if (attributetablename.ToLower() == "chorizon"){
					if (attributedatatype == "integer" || attributedatatype == "float"){
						if (AP.Layers != "surface layer"){
							// For numeric horizon attributes that go beyond the surface layer,
							// horizons lacking a value or a depth are excluded, so the depth
							// weighting never sees them.
							constraintjoin = constraintjoin + " and " + attributetablename + "." + attributecolumnname + " is not null and chorizon.hzdept_r is not null and chorizon.hzdepb_r is not null";
						}
					}
				}
			}
			// With buildfmain, the main select writes its rows into #sdvmain instead of returning
			// them.
			string fromsql = selectsql + (buildfmain ? " into #sdvmain " : "") + cmd + constraintjoin;
			if (complevelattribflag == "1"){
				// Components with no qualifying row are added back with null values when nulls
				// become zeros or the method is dominant component or dominant condition. This way
				// those components still carry their comppct_r into the later stages.
				if (AP.InterpretNullsAsZero == "true" || AP.AggregationMethod == "dominant component" || AP.AggregationMethod == "dominant condition") {
					//Add the other side of the left outer join, include all of the selected components
					string s2 = " union select legend.areasymbol, legend.areaname, sacatalog.saversion, sacatalog.saverest, mapunit.mukey, mapunit.musym, mapunit.muname, " + museqcol + ", null as attributevalue, null as tiebreakvalue" + nullconstraintreturn + ", component.cokey, component.compname, component.comppct_r";
					if (attributetype == "interpretation" && (ruledesign == "1" || ruledesign == "2")){
						s2 = s2 + ", null as interphr";
					}
					if (attributetablename.ToLower() == "chorizon"){
						if (attributedatatype == "integer" || attributedatatype == "float"){
							if (AP.Layers != "surface layer"){
								s2 = s2 + ", null as hzdept_r, null as hzdepb_r, null as actualdepthtop, null as actualdepthbot";
							}
						}
					}

					s2 = s2 + " from legend, sacatalog, mapunit, component";
					s2 = s2 + " where sacatalog.areasymbol=legend.areasymbol and mapunit.lkey=legend.lkey and component.mukey=mapunit.mukey";
					if (mukeys.Length > 0){
						s2 = s2 + " and mapunit.mukey in (" + mukeys + ")";
					}
					if (fetchallcompsflag != "1"){
						s2 = s2 + " and component.comppct_r is not null";
						if (AP.ComponentPercentCutoff.Length > 0){
							s2 = s2 + " and component.comppct_r >= " + AP.ComponentPercentCutoff;
						}
					}
					//Prune the components that have already been included
                    s2 = s2 + " and component.cokey not in (select " + (buildfmain ? "cokey from #sdvmain" : "component.cokey" + cmd + constraintjoin) + ")";
					//Only add components of map units that have rows in the main select
                    s2 = s2 + " and mapunit.mukey in (select " + (buildfmain ? "mukey from #sdvmain" : "mapunit.mukey" + cmd + constraintjoin) + ")";
					// The two subqueries repeat the main From and Where, or read #sdvmain when it
					// exists. As a result only components absent from the main result are added,
					// and only for map units present in it.
					unionsql = unionsql + s2;
				}
			}

			//Union with the map units that are not in the selected set, using null placeholder columns.
			unionsql = unionsql + " union select legend.areasymbol, legend.areaname, sacatalog.saversion, sacatalog.saverest, mapunit.mukey, mapunit.musym, mapunit.muname, " + museqcol + ", null as attributevalue, null as tiebreakvalue" + nullconstraintreturn;
			// Map units in the key list with no qualifying rows at all still appear once, with a
			// null cokey, so every requested map unit gets a row. AggregateData later recognises
			// these rows by their null cokey.
			if (complevelattribflag == "1"){
                unionsql = unionsql + ", null as cokey, null as compname, null as comppct_r";
				if (attributetype == "interpretation" && (ruledesign == "1" || ruledesign == "2")){
					unionsql = unionsql + ", null as interphr";
				}
				if (attributetablename.ToLower() == "chorizon"){
					if (attributedatatype == "integer" || attributedatatype == "float"){
						if (AP.Layers != "surface layer"){
							unionsql = unionsql + ", null as hzdept_r, null as hzdepb_r, null as actualdepthtop, null as actualdepthbot";
						}
					}
				}
			}
			unionsql = unionsql + " from legend, sacatalog, mapunit";
			unionsql = unionsql + " where sacatalog.areasymbol=legend.areasymbol and mapunit.lkey=legend.lkey";
			if (mukeys.Length > 0){
				unionsql = unionsql + " and mapunit.mukey in (" + mukeys + ")";
			}
			unionsql = unionsql + " and mapunit.mukey not in (select " + (buildfmain ? "mukey from #sdvmain" : "mapunit.mukey" + cmd + constraintjoin) + ")";
			// The sort column is qualified by a table of the first select, which is #sdvmain when
			// that table is used and legend otherwise.
			unionsql = unionsql + " order by " + (buildfmain ? "#sdvmain" : "legend") + ".areasymbol, museq";

			//Collect the interpretation rows and the main select into temporary tables.
			if (buildfmain) {
				// For interpretations outside Jet, the cointerp rows of the selected map units,
				// limited to the named rule, are first copied into #sdvcointerp. Then every
				// occurrence of cointerp in the main query text is replaced by that name before it
				// fills #sdvmain. Both statements run with a 240-second timeout, and the main
				// query afterwards just reads #sdvmain.
				cmd = "select i.cokey, mrulekey, mrulename, ruledepth, interphr, interphrc, seqnum into #sdvcointerp from mapunit m, component c, cointerp i where m.mukey = c.mukey and c.cokey = i.cokey";
				if (mukeys.Length > 0){
					cmd = cmd + " and m.mukey in (" + mukeys + ")";
				}
				if (nasisrulename.Length > 0){
					cmd = cmd + " and i.mrulename = '" + nasisrulename + "'";
				}
				OleDbCommand cmdObj = new OleDbCommand(cmd, db);
				cmdObj.CommandTimeout = 240;
				cmdObj.ExecuteNonQuery();
				fromsql = fromsql.Replace("cointerp", "#sdvcointerp");
				cmdObj.CommandText = fromsql;
				cmdObj.ExecuteNonQuery();
				fromsql = "select * from #sdvmain ";
			}

			//Retrieve query results as a DataTable.
			DataSet ds = new DataSet();
			// The combined query runs with a timeout of 240 seconds outside Jet and 30 seconds on
			// Jet.
			ds.Tables.Add(SQLToDataTable(db, fromsql + unionsql, "Results", (notjet ? 240 : 30)));

			//Remove unnecessary columns and add rating column.
			ds.Tables["Results"].Columns.Remove("museq");
			// rating starts null for every row and is filled by AggregateData. AcceptChanges marks
			// all rows Unchanged, and the later stages rely on that when they use row state to
			// tell kept rows from the rest.
			ds.Tables["Results"].Columns.Add("rating", Type.GetType("System.String"));
			ds.AcceptChanges();

			return(ds);
		}

		//Build an XPath string literal for a value that may contain quotes.
		private static string XPathLiteral(string s){
			// An XPath 1.0 string literal has no escape character, so the value is wrapped in
			// whichever quote it lacks. When it holds both kinds of quote, it is split with
			// concat: a'b"c becomes concat('a',"'",'b"c').
			if (s.IndexOf("'") < 0){
				return("'" + s + "'");
			}
			if (s.IndexOf("\"") < 0){
				return("\"" + s + "\"");
			}
			return("concat('" + s.Replace("'", "',\"'\",'") + "')");
		}

		//Build the SQL literal for a constraint value: numbers as they are, text quoted.
		private static string ConstraintLiteral(string value, bool numeric){
			// Numeric values are only checked, not reformatted. The original text goes into the
			// SQL when it parses as a decimal under the invariant culture, so 1.5 passes and 1,5
			// is rejected.
			if (numeric){
				decimal parsed;
				if (! decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed)){
					throw new Exception("An invalid constraint value was specified.");
				}
				return(value);
			}
			// Text values are wrapped in apostrophes with any embedded ones doubled, so it's
			// becomes 'it''s'.
			return("'" + value.Replace("'", "''") + "'");
		}

		//Create an operator for month sequences that can be used for date comparison.
		private static int MonthSequence(string month){
			// Only lowercase English month names map to 1 to 12. Any other value throws, including
			// the empty string left when a month parameter is missing.
			switch (month){
				case "january":
					return(1);
				case "february":
					return(2);
				case "march":
					return(3);
				case "april":
					return(4);
				case "may":
					return(5);
				case "june":
					return(6);
				case "july":
					return(7);
				case "august":
					return(8);
				case "september":
					return(9);
				case "october":
					return(10);
				case "november":
					return(11);
				case "december":
					return(12);
			}
			throw new Exception("Invalid month specified.");
		}

		//The purpose of this method is to multiply the top and/or bottom depths by the percentages of each that are
		//covered by the overall selected range.
		private static DataSet InitiallyAggregateData(DataSet DSData, DataRow DRRule, SDVAggregationParameters AP){
			DataTable dResults = DSData.Tables["Results"];
			DataRow[] drows = null;
			DataRow[] drows2 = null;
			int i1, i2, actualdepth;
			double attributevalue;

			string attributetablename = GetAttributeValue(DRRule, "attributetablename");
			string attributedatatype = GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower();

			// Only numeric chorizon attributes over a depth range or all layers are weighted;
			// every other rule passes through unchanged.
			if (attributetablename.ToLower() == "chorizon"){
				if (attributedatatype == "integer" || attributedatatype == "float"){
					if (AP.Layers != "surface layer"){	//Only do the following for ranges and all horizons.
						//Remove layers that do not intersect the specified range.
						dResults.Columns.Add("keep");
						// Writing to the keep column is what changes a row's state to Modified;
						// rows still Unchanged after their component is processed are deleted.
						// Only main-query rows carry actualdepthtop, so components added with
						// nulls and map unit placeholder rows are never picked here and pass
						// through untouched.
						drows = dResults.Select("actualdepthtop is not null");
						foreach (DataRow r1 in drows){
							if (r1.RowState != DataRowState.Deleted){
								drows2 = dResults.Select("mukey='" + r1["mukey"].ToString() + "' and cokey='" + r1["cokey"].ToString() + "' and attributevalue is not null and hzdept_r is not null and hzdepb_r is not null");
								if (drows2.Length > 0){
									//Weight the depths by the percentages that each layer overlaps the overall range.
									if (AP.Layers == "all layers"){
										// For all layers, the weighting span is the component's
										// own top to bottom. For a depth range, it is the range
										// clipped to the component's horizons.
										i1 = Convert.ToInt32(r1["actualdepthtop"]);
										i2 = Convert.ToInt32(r1["actualdepthbot"]);
										actualdepth = i2 - i1;
									}
									else{
										i1 = Convert.ToInt32(AP.DepthTop);
										i2 = Convert.ToInt32(AP.DepthBot);
										actualdepth = Min(Convert.ToInt32(r1["actualdepthbot"]), i2) - Max(Convert.ToInt32(r1["actualdepthtop"]), i1);
									}
									attributevalue = 0;
									foreach (DataRow r2 in drows2){
										// Each horizon adds its value times the part of its
										// thickness inside the span, divided by the span. With a
										// range of 0 to 50 cm and horizons at 0 to 20 cm with
										// value 10 and 20 to 60 cm with value 30, actualdepth is
										// min(60,50) - max(0,0) = 50. The result is 10*20/50 +
										// 30*30/50 = 4 + 18 = 22.
										attributevalue = attributevalue + Convert.ToDouble(r2["attributevalue"]) * (Min(Convert.ToInt32(r2["hzdepb_r"]), i2) - Max(Convert.ToInt32(r2["hzdept_r"]), i1)) / actualdepth;
									}
									// The weighted value replaces both the attribute and the
									// tie-break of r1. This also marks r1 as Modified, making it
									// the row kept for the component.
									r1["attributevalue"] = r1["tiebreakvalue"] = attributevalue;
								}
								else{
									//Keep the component row if there are no usable horizons.
									r1["keep"] = "keep";
								}
								// Every other row of the component is deleted. Select skips rows
								// already deleted, and the state check in the outer loop skips
								// rows removed in an earlier pass.
								drows2 = dResults.Select("mukey='" + r1["mukey"].ToString() + "' and cokey='" + r1["cokey"].ToString() + "'");
								foreach (DataRow r2 in drows2){
									if (r2.RowState != DataRowState.Modified){
										r2.Delete();
									}
								}
							}
						}
						// The helper and horizon columns are dropped, and AcceptChanges commits
						// the deletions, leaving one row per weighted component.
						dResults.Columns.Remove("keep");
						dResults.Columns.Remove("hzdept_r");
						dResults.Columns.Remove("hzdepb_r");
						dResults.Columns.Remove("actualdepthtop");
						dResults.Columns.Remove("actualdepthbot");
						dResults.AcceptChanges();
					}
				}
			}

			return(DSData);
		}

		/// <summary>
		/// Integer minimum and maximum used by the overlap arithmetic of the depth weighting.
		/// </summary>
		private static int Min(int a, int b){
			if (a < b){
				return(a);
			}
			return(b);
		}

		private static int Max(int a, int b){
			if (a > b){
				return(a);
			}
			return(b);
		}

		//The purpose of this method is to remove duplicate components in each map unit due to soil layers that are above, 
		//below, or equal to the horizon layer range, but are still desired since they fall partially in the range.
		private static DataSet ReduceMultiples(DataSet DSData, DataRow DRRule, SDVAggregationParameters AP){
			DataTable dResults = DSData.Tables["Results"];
			DataRow[] drows = null;
			DataRow[] drows2 = null;
			bool complevelattribflag = GetAttributeValue(DRRule, "complevelattribflag") == "1";

			//Remove multiples that are not the winners.
			dResults.Columns.Add("keep");
			// Committing first makes every row Unchanged, so a row marked keep below is the only
			// Modified row in its group.
			dResults.AcceptChanges();
			// Rows are sorted by map unit, then by component for component-level rules, then by
			// tie-break, descending when the rule is 1. The first row met in each group is marked
			// keep and every other row of the group is deleted, including rows with a null
			// tie-break. For one component with tie-breaks 5, 7 and null under rule 1, the row
			// with 7 stays.
			drows = dResults.Select("tiebreakvalue is not null", "mukey" + (complevelattribflag ? ", cokey" : "") + ", tiebreakvalue " + (AP.TiebreakRule == "1" ? "desc" : ""));
			foreach (DataRow r1 in drows){
				if (r1.RowState != DataRowState.Deleted){
					r1["keep"] = "keep";
					drows2 = dResults.Select("mukey='" + r1["mukey"].ToString() + (complevelattribflag ? "' and cokey='" + r1["cokey"].ToString() + "'" : "'"));
					foreach (DataRow r2 in drows2){
						if (r2.RowState != DataRowState.Modified){
							r2.Delete();
						}
					}
				}
			}
			dResults.AcceptChanges();

			//Remove multiples among the rows with null tiebreak values.
			drows = dResults.Select("tiebreakvalue is null", "mukey" + (complevelattribflag ? ", cokey" : ""));
			// After the first pass, the only groups with several rows left are those whose rows
			// all have a null tie-break. The first row of each such group, in the order Select
			// returns it, is kept.
			foreach (DataRow r1 in drows){
				if (r1.RowState != DataRowState.Deleted){
					r1["keep"] = "keep";
					drows2 = dResults.Select("mukey='" + r1["mukey"].ToString() + (complevelattribflag ? "' and cokey='" + r1["cokey"].ToString() + "'" : "'"));
					foreach (DataRow r2 in drows2){
						if (r2.RowState != DataRowState.Modified){
							r2.Delete();
						}
					}
				}
			}
			dResults.Columns.Remove("keep");
			dResults.AcceptChanges();

			return(DSData);
		}

		//The purpose of this method is to convert null values into zeros.  However, it should take care not to convert
		//nulls to zeros that are due to a left outer join that flows into a condition for which there were no rows that
		//qualified for a given map unit (in this case, the left side of the union would match the right side of the union
		//with nulls on the right side).
		private static DataSet ConvertNullsToZeros(DataSet DSData){
			DataTable dResults = DSData.Tables["Results"];
			DataRow[] drows = null;
			DataRow[] drows2 = null;

			//Mark the rows of each map unit that has at least one non-null row.
			drows = dResults.Select("attributevalue is not null");
			foreach (DataRow r1 in drows){
				if (r1.RowState != DataRowState.Deleted){
					drows2 = dResults.Select("mukey='" + r1["mukey"].ToString() + "'");
					foreach (DataRow r2 in drows2){
						r2.Delete();
					}
				}
			}

			//Fill in nulls with zeros.
			foreach (DataRow r in dResults.Rows){
				// Marked rows are restored with RejectChanges, which works because the previous
				// stage committed all rows. Their nulls then become 0 in both value and tie-break.
				// Map units whose rows are all null were never marked and keep their nulls.
				// Components of 12, null and 8 become 12, 0 and 8, while a map unit holding only
				// nulls stays null.
				if (r.RowState == DataRowState.Deleted){
					r.RejectChanges();
					if (r["attributevalue"] == DBNull.Value){
						r["attributevalue"] = r["tiebreakvalue"] = 0;
					}
				}
			}

			dResults.AcceptChanges();

			return(DSData);
		}

		//Aggregate the single values for each component in the results DataTable.  Remove the rows that were
		//aggregated.
		private static DataSet AggregateData(DataSet DSData, DataRow DRRule, SDVAggregationParameters AP){
			DataTable dResults;
			DataTable dComps;
			DataRow[] drows = null;
			DataColumn[] keycolumns;
			DataColumn[] forkeycolumns;
			string conjunction2;
			string conjunction1;
			string conjunction3;
			string pcmargin;
			string scmargin;
			string maxpct;
			string t;
			int i;

			// The value is copied to rating as it stands, and the component columns are not
			// removed in this branch.
			if (AP.AggregationMethod == "no aggregation necessary"){
				//Simply transfer the single values for each map unit to the intermediary table.
				foreach (DataRow r in DSData.Tables["Results"].Rows){
					r["rating"] = r["attributevalue"];
				}
			}
			else{
				//Create a parent table for results that are aggregated to the map unit level.
				dResults = DSData.Tables["Results"];
				// dComps is copied before Results is reduced, so it keeps every component row
				// while Results ends with one row per map unit.
				dComps = DSData.Tables["Results"].Copy();
				drows = null;

				//Remove components from the results table.
				foreach (DataRow r in dResults.Rows){
					// Deleting every row of the map unit and then restoring r with RejectChanges
					// keeps only the first row met for each map unit. The later rows are already
					// deleted when the loop reaches them. This relies on all rows being Unchanged
					// beforehand.
					if (r.RowState != DataRowState.Deleted){
						drows = dResults.Select("mukey='" + r["mukey"].ToString() + "'");
						foreach (DataRow r2 in drows){
							r2.Delete();
						}
						r.RejectChanges();
					}
				}
				dResults.AcceptChanges();

				//Set up the component table, and define the relations.
				dComps.TableName = "Comps";
				DSData.Tables.Add(dComps);
				// The relation on mukey is created without constraints and marked nested.
				// GetChildRows then gives each map unit row its components, and XML written from
				// the DataSet places components inside their map unit.
				DSData.Relations.Add("MapunitComps", dResults.Columns["mukey"], dComps.Columns["mukey"], false);
				DSData.Relations["MapunitComps"].Nested = true;

				//Remove the placeholder rows of map units without components from the component table.
				drows = dComps.Select("cokey is null" + (AP.AggregationMethod == "absence/presence" ? "" : " and comppct_r is null"));
				foreach (DataRow r in drows){
					r.Delete();
				}
				dComps.AcceptChanges();

				// Text values need apostrophes in DataTable filter expressions while numbers do
				// not. tiebreakdelimiter also drops them for interpretations of rule design 1 or 2
				// and for rules with a tie-break domain.
				string attributedelimiter = GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower() == "integer" || GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower() == "float" ? "" : "'";
				string tiebreakdelimiter = (GetAttributeValue(DRRule, "attributetype").ToLower() == "interpretation" && (GetAttributeValue(DRRule, "ruledesign") == "1" || GetAttributeValue(DRRule, "ruledesign") == "2")) || GetAttributeValue(DRRule, "tiebreakdomainname").Length > 0 ? "" : attributedelimiter;

				//Calculate the ratings for the various rule design and attribute data types.
				switch (AP.AggregationMethod){
					case "absence/presence":
						foreach (DataRow r in dResults.Rows){
							// Example: three components valued Yes, No and null give a Yes count
							// of 1 and a No count of 1, neither equal to 3. Since at least one is
							// Yes, the map unit is Partially Hydric. Components that are all null
							// fall through to Unknown Hydric.
							i = dComps.Select("mukey='" + r["mukey"].ToString() + "'").Length;
							if (i == 0){
								r["rating"] = "Unknown Hydric";
							}
							else if (dComps.Select("mukey='" + r["mukey"].ToString() + "' and attributevalue='Yes'").Length == i){
								r["rating"] = "All Hydric";
							}
							else if (dComps.Select("mukey='" + r["mukey"].ToString() + "' and attributevalue='No'").Length == i){
								r["rating"] = "Not Hydric";
							}
							else if (dComps.Select("mukey='" + r["mukey"].ToString() + "' and attributevalue='Yes'").Length > 0){
								r["rating"] = "Partially Hydric";
							}
							else{
								r["rating"] = "Unknown Hydric";
							}
						}
						break;
					case "weighted average":
						// totalcomppct holds, on every component row, the percent sum of the map
						// unit's components that have a value.
						dComps.Columns.Add("totalcomppct", Type.GetType("System.Int32"));
						foreach (DataRow r in dComps.Rows){
							r["totalcomppct"] = dComps.Compute("sum(comppct_r)", "mukey='" + r["mukey"].ToString() + "' and attributevalue is not null");
						}
						// The rating sums each valued component's share of that total. With
						// components of 60 percent valued 10, 30 percent valued 20 and 10 percent
						// null, the total is 90, and the rating is 10*60/90 + 20*30/90, about
						// 13.33. Null components drop out, and the remaining percentages are
						// rescaled to a whole.
						dComps.Columns.Add("weightedattribute", Type.GetType("System.Double"), "attributevalue * comppct_r / totalcomppct");
						foreach (DataRow r in dResults.Rows){
							r["rating"] = dComps.Compute("sum(weightedattribute)", "mukey='" + r["mukey"].ToString() + "' and attributevalue is not null");
						}
						dComps.Columns.Remove("weightedattribute");
						dComps.Columns.Remove("totalcomppct");
						break;
					case "most limiting":
					case "least limiting":
						//For rule design 1 the highest tie-break value is the most limiting, otherwise the lowest is.
						//If no component has a tie-break value, the first component is used.
						t = AP.AggregationMethod == "most limiting" ? (GetAttributeValue(DRRule, "ruledesign") == "1" ? "desc" : "") : (GetAttributeValue(DRRule, "ruledesign") == "1" ? "" : "desc");
						// Example under rule design 1 with most limiting: tie-breaks 2, 5 and null
						// sort as 5, 2, so the component with 5 gives the rating. Under least
						// limiting the order is 2, 5, and the component with 2 wins.
						foreach (DataRow r in dResults.Rows){
							if (r.GetChildRows("MapunitComps").Length > 0){
								drows = dComps.Select("mukey='" + r["mukey"].ToString() + "' and tiebreakvalue is not null", "tiebreakvalue " + t);
								if (drows.Length == 0){
									drows = dComps.Select("mukey='" + r["mukey"].ToString() + "'");
								}
								r["rating"] = drows[0]["attributevalue"];
							}
						}
						break;
					case "all components":
						foreach (DataRow r in dResults.Rows){
							if (r.GetChildRows("MapunitComps").Length > 0){
								// The tie-break rule picks the component: 1 takes the highest
								// tie-break and anything else the lowest. When no component has a
								// tie-break, the first component row that Select returns is used.
								drows = dComps.Select("mukey='" + r["mukey"].ToString() + "' and tiebreakvalue is not null", "tiebreakvalue " + (AP.TiebreakRule == "1" ? "desc" : ""));
								//This case is executed when the tiebreak is null.
								if (drows.Length == 0){
									drows = dComps.Select("mukey='" + r["mukey"].ToString() + "'");
								}
								r["rating"] = drows[0]["attributevalue"];
							}
						}
						break;
					case "dominant component":
						//Use the component with the highest percent composition, resolving ties with the tie-break rule.
						foreach (DataRow r in dResults.Rows){
							if (r.GetChildRows("MapunitComps").Length > 0){
								// maxpct is the largest comppct_r in the map unit and is written
								// straight into the filter. With components at 40 percent and
								// tie-break 2, 40 percent and tie-break 5, and 20 percent, rule 1
								// sorts the two 40s as 5, 2. The rating then comes from the
								// component with tie-break 5; if neither 40 had a tie-break, the
								// first 40 row would be used.
								maxpct = dComps.Compute("max(comppct_r)", "mukey='" + r["mukey"].ToString() + "'").ToString();
								drows = dComps.Select("mukey='" + r["mukey"].ToString() + "' and comppct_r=" + maxpct + " and tiebreakvalue is not null", "tiebreakvalue " + (AP.TiebreakRule == "1" ? "desc" : ""));
								if (drows.Length == 0){
									drows = dComps.Select("mukey='" + r["mukey"].ToString() + "' and comppct_r=" + maxpct);
								}
								r["rating"] = drows[0]["attributevalue"];
							}
						}
						break;
					case "dominant condition":
						//Depending on whether the primary and secondary constraints are numeric or text, set up a 
						//delimiter to use when comparing the constraint values in the loops below.
						pcmargin = (GetAttributeValue(DRRule, "pcclogicaldatatype").ToLower() == "integer" || GetAttributeValue(DRRule, "pcclogicaldatatype").ToLower() == "float") ? "" : "'";
						scmargin = (GetAttributeValue(DRRule, "scclogicaldatatype").ToLower() == "integer" || GetAttributeValue(DRRule, "scclogicaldatatype").ToLower() == "float") ? "" : "'";

						//Copy the components table.
						DataTable dt1 = dComps.Copy();
						// Groups keeps every component row, while dComps is reduced below to one
						// row per distinct combination of map unit, value and constraints. The
						// ComponentGroups relation then links each remaining row to all of its
						// members.
						dt1.TableName = "Groups";

						//Set up a relation with the mapunit component results table based on the mukeys, the attribute values,
						//and the primary and secondary constraints.
						keycolumns = new DataColumn[] { dComps.Columns["mukey"], dComps.Columns["attributevalue"], dComps.Columns["primaryconstraint"], dComps.Columns["secondaryconstraint"] };
						forkeycolumns = new DataColumn[] { dt1.Columns["mukey"], dt1.Columns["attributevalue"], dt1.Columns["primaryconstraint"], dt1.Columns["secondaryconstraint"] };

						//Keep a single row for each group of components that share the same value and constraints.
						foreach (DataRow r in dComps.Rows){
							// Each filter term tests equality with the right delimiter, or tests
							// for null when the text is empty, so null values form their own
							// group. The same delete-then-RejectChanges step used for map units
							// keeps the first row of each group.
							if (r.RowState != DataRowState.Deleted){
								conjunction1 = " and attributevalue" + (r["attributevalue"].ToString().Length > 0 ? "=" + attributedelimiter + r["attributevalue"].ToString().Replace("'", "''") + attributedelimiter : " is null");
								conjunction2 = " and primaryconstraint" + (r["primaryconstraint"].ToString().Length > 0 ? "=" + pcmargin + r["primaryconstraint"].ToString().Replace("'", "''") + pcmargin : " is null");
								conjunction3 = " and secondaryconstraint" + (r["secondaryconstraint"].ToString().Length > 0 ? "=" + scmargin + r["secondaryconstraint"].ToString().Replace("'", "''") + scmargin : " is null");
								drows = dComps.Select("mukey='" + r["mukey"].ToString() + "'" + conjunction1 + conjunction2 + conjunction3);
								foreach (DataRow r2 in drows){
									r2.Delete();
								}
								r.RejectChanges();
							}
						}
						dComps.AcceptChanges();

						//Relate each group to all of its components.
						DSData.Tables.Add(dt1);
						DSData.Relations.Add("ComponentGroups", keycolumns, forkeycolumns, false);

						//Total the percent composition of each group and find its tie-break value.
						dComps.Columns.Add("dc_minmaxtiebreak", dComps.Columns["tiebreakvalue"].DataType, (AP.TiebreakRule == "1" ? "max" : "min") + "(Child(ComponentGroups).tiebreakvalue)");
						// The two expression columns aggregate over each group's members through
						// the relation: one is the group's percent total, the other its largest
						// tie-break under rule 1 or its smallest otherwise. For a map unit with
						// Good at 30 and 25 percent and Poor at 45, Good totals 55 and becomes the
						// rating, even though Poor is the largest single component.
						dComps.Columns.Add("dc_totalcomppct", Type.GetType("System.Int32"), "sum(Child(ComponentGroups).comppct_r)");
						dComps.AcceptChanges();

						//Use the group with the highest total, resolving ties with the tie-break rule.
						t = AP.TiebreakRule == "1" ? " desc" : "";
						foreach (DataRow r in dResults.Rows){
							if (r.GetChildRows("MapunitComps").Length > 0){
								maxpct = dComps.Compute("max(dc_totalcomppct)", "mukey='" + r["mukey"].ToString() + "'").ToString();
								// Groups with the highest total are sorted by their tie-break,
								// descending under rule 1. When every total is null, maxpct is
								// empty and all groups of the map unit are considered.
								drows = dComps.Select("mukey='" + r["mukey"].ToString() + (maxpct.Length == 0 ? "'" : "' and dc_totalcomppct=" + tiebreakdelimiter + maxpct + tiebreakdelimiter), "dc_minmaxtiebreak" + t);
								r["rating"] = drows[0]["attributevalue"];
								//If multiple tiebreaks exist, but the one chosen is null, default to the first non-null tiebreak.
								if (t == "" && drows[0]["dc_minmaxtiebreak"] == DBNull.Value){
									// An ascending sort puts null tie-breaks first, so in that
									// case the first group with a non-null tie-break is used
									// instead. If none has one, the first group stands.
									for (i = 1; i < drows.Length; i++){
										if (drows[i]["dc_minmaxtiebreak"] != DBNull.Value){
											r["rating"] = drows[i]["attributevalue"];
											break;
										}
									}
								}
							}
						}
						// Cleanup runs in this order: first the expression columns that read
						// through the relation, then the relation itself, then the Groups table.
						// The DataSet leaves this branch with Results and Comps.
						dComps.Columns.Remove(dComps.Columns["dc_minmaxtiebreak"]);
						dComps.Columns.Remove(dComps.Columns["dc_totalcomppct"]);
						DSData.Relations.Remove("ComponentGroups");
						DSData.Tables.Remove("Groups");
						break;
					default:
						// Any other method string ends the run here, including the empty default
						// left when the parameter XML has no Aggregation Method.
						throw new Exception("Invalid aggregation method specified.");
				}

				//Clean up the results table.
				dResults.Columns.Remove("cokey");
				dResults.Columns.Remove("compname");
				dResults.Columns.Remove("comppct_r");
				if (GetAttributeValue(DRRule, "attributetype").ToLower() == "interpretation"){
					if (GetAttributeValue(DRRule, "ruledesign") == "1" || GetAttributeValue(DRRule, "ruledesign") == "2"){
						dResults.Columns.Remove("interphr");
					}
				}
			}

			//Remove the working columns, keeping the rating.
			DSData.Tables["Results"].Columns.Remove("attributevalue");
			DSData.Tables["Results"].Columns.Remove("tiebreakvalue");
			DSData.Tables["Results"].Columns.Remove("primaryconstraint");
			DSData.Tables["Results"].Columns.Remove("secondaryconstraint");
			DSData.Tables["Results"].AcceptChanges();

			return(DSData);
		}

		//Format data properly for display, and pull in additional data as needed.
		private static DataSet FinishForDisplay(DataSet DSData, OleDbConnection db, DataRow DRRule, SDVAggregationParameters AP, string mukeys){
			string margin;
			StringBuilder sb;
            // usetemptables is true when the connection string contains database=SDM; and the rule
            // reads cointerp. In that case the queries below read #sdvcointerp instead of
            // cointerp.
            bool usetemptables = db.ConnectionString.IndexOf("database=SDM;") > -1 && GetAttributeValue(DRRule, "attributetablename") == "cointerp";

			//Remove the component results table.
			if (DSData.Tables.Contains("Comps")){
				// The relation is removed first because a DataTable that takes part in a relation
				// cannot be removed from the DataSet.
				DSData.Relations.Remove("MapunitComps");
				DSData.Tables.Remove("Comps");
				DSData.AcceptChanges();
			}

			//Add the components of each map unit for interpretations.
			if (GetAttributeValue(DRRule, "attributetype").ToLower() == "interpretation"){
				sb = new StringBuilder("");
				// For interpretations, every component of the selected map units is fetched with
				// its ruledepth 0 rating for the rule, highest percent first, under the
				// null-percent and cutoff filters.
				sb.Append("select mukey, c.cokey, compname, comppct_r, interphr, interphrc, localphase from component c, cointerp i where ").Append(mukeys.Length > 0 ? "mukey in (" + mukeys + ")" : "1=1");
				if (GetAttributeValue(DRRule, "fetchallcompsflag") != "1"){
					sb.Append(" and comppct_r is not null");
				}
				if (AP.ComponentPercentCutoff.Length > 0){
                    sb.Append(" and comppct_r >= ").Append(AP.ComponentPercentCutoff);
				}
				sb.Append(" and i.cokey = c.cokey and mrulename = '").Append(GetAttributeValue(DRRule, "nasisrulename")).Append("' and ruledepth = 0 order by mukey, comppct_r desc");
				if (usetemptables) {
					sb = sb.Replace("cointerp", "#sdvcointerp");
				}
				DSData.Tables.Add(SQLToDataTable(db, sb.ToString(), "Components"));

				//Create a relation.
				DSData.Relations.Add("MapunitComponents", DSData.Tables["Results"].Columns["mukey"], DSData.Tables["Components"].Columns["mukey"], false);
				DSData.Relations["MapunitComponents"].Nested = true;

				DataTable dResults = DSData.Tables["Results"];
				DataTable dComps = DSData.Tables["Components"];
				margin = GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower() == "integer" || GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower() == "float" ? "" : "'";

				//Remove the components whose rating class differs from the map unit rating.
				DataRow[] drows;
				foreach (DataRow r in dResults.Rows){
					// Only components whose rating class equals the map unit's rating stay under
					// it. The margin apostrophes are added for non-numeric attributes.
					drows = dComps.Select("mukey='" + r["mukey"].ToString() + "' and interphrc<>" + margin + r["rating"].ToString().Replace("'", "''") + margin);
					foreach (DataRow r2 in drows){
						r2.Delete();
					}
				}
				dComps.AcceptChanges();

				//Add local phase (if present) to the component name.
				foreach (DataRow r in dComps.Rows){
					// A local phase is appended after a comma, so a component named X with local
					// phase Y is shown as X, Y.
					if (r["localphase"] != DBNull.Value){
						r["compname"] = r["compname"].ToString() + ", " + r["localphase"].ToString();
					}
				}
				dComps.Columns.Remove("localphase");
				dComps.Columns.Remove("interphrc");
				dComps.AcceptChanges();

				//Fetch and add the rule explanation if possible.
				if (GetAttributeValue(DRRule, "ruledesign") == "1" || GetAttributeValue(DRRule, "ruledesign") == "2"){
					//Fetch all of the cokeys for all of the selected components.
					sb = new StringBuilder("");
					// Each cokey is written in apostrophes with no separator, so adjacent keys
					// meet as two apostrophes. The Replace below turns each such pair into ',' to
					// form a list: keys 11 and 12 become '11''12' and then '11','12'.
					foreach (DataRow r in dComps.Rows){
						sb.Append("'").Append(r["cokey"].ToString()).Append("'");
					}

					//Add the explanation.
					if (sb.Length > 0){
						// Reasons are the rule's ruledepth 1 rows for the listed components. They
						// are kept only when the component has a non-null ruledepth 0 rating for
						// the same rule key, and they come in seqnum order.
						sb = new StringBuilder("select cokey, interphrc, interphr from cointerp c where mrulename = '").Append(GetAttributeValue(DRRule, "nasisrulename")).Append("' and ruledepth = 1 and cokey in (").Append(sb.Replace("''", "','").ToString()).Append(") and exists (select * from cointerp where mrulekey = c.mrulekey and cokey = c.cokey and ruledepth = 0 and interphr is not null) order by seqnum");
                        if (usetemptables) {
							sb = sb.Replace("cointerp", "#sdvcointerp");
                        }
						DSData.Tables.Add(SQLToDataTable(db, sb.ToString(), "Reasons"));

						//Create a relation.
						DSData.Relations.Add("ComponentReasons", dComps.Columns["cokey"], DSData.Tables["Reasons"].Columns["cokey"], false);
						DSData.Relations["ComponentReasons"].Nested = true;
					}
				}
			}

            //Set the culture to a known culture and set up a number display format object to control rounding and some other options.
            //Set decimals to zero if the attribute is integer, otherwise base the decimals on the precision columns for the rule.
            CultureInfo ci = new CultureInfo("en-US", false);
            // A new en-US culture built without user overrides gives a fixed decimal point.
            // Clearing the group separator leaves thousands unmarked, so 12345.6 at precision 0
            // becomes 12346 rather than 12,346.
            NumberFormatInfo nfi = ci.NumberFormat;
            nfi.NumberGroupSeparator = "";
            bool attributeisint = GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower() == "integer";
            if (attributeisint || GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower() == "float") {
                DSData.AcceptChanges();
                string precisioncolumn = attributeisint ? "" : GetAttributeValue(DRRule, "attributeprecision");
                // Integers get no decimals; floats use the rule's attributeprecision, or none when
                // it is empty. Each rating is rounded with Math.Round, which rounds halves to
                // even, and then formatted with N, so 3.14159 at precision 2 becomes 3.14. rating
                // is a string column, so the text replaces the number.
                nfi.NumberDecimalDigits = precisioncolumn.Length == 0 ? 0 : Convert.ToInt32(precisioncolumn);
                foreach (DataRow r in DSData.Tables["Results"].Rows) {
                    if (r["rating"] != DBNull.Value) {
                        r["rating"] = Math.Round(Convert.ToDouble(r["rating"]), nfi.NumberDecimalDigits).ToString("N", nfi);
                    }
                }
            }
            DSData.AcceptChanges();

			return(DSData);
		}

		//Get an attribute value from a datarow.
		private static string GetAttributeValue(DataRow r, string s){
			// Returns the column's text, trimmed. A DBNull value yields an empty string, which is
			// why callers test Length rather than null. A name missing from the row's table
			// throws.
			return(r[s].ToString().Trim());
		}

		//Query the database and pull in a data set.
		private static DataTable SQLToDataTable(OleDbConnection db, string query, string table) {
			// Uses a 30-second command timeout.
			return(SQLToDataTable(db, query, table, 30));
		}

		//Query the database and pull in a data set.
		private static DataTable SQLToDataTable(OleDbConnection db, string query, string table, int timeout) {
			OleDbDataAdapter da = null;
			DataTable dt = null;

			try {
				// The adapter opens the connection if it is closed, closes it again after Fill,
				// and leaves an already open connection open. The table takes the given name,
				// which is how Results, Components and Reasons get theirs.
				dt = new DataTable(table);
				da = new OleDbDataAdapter(query, db);
				da.SelectCommand.CommandTimeout = timeout;
				da.Fill(dt);
			}
			catch (Exception e) {
				throw e;
			}
			finally {
				if (da != null) {
					da.Dispose();
				}
			}

			return (dt);
		}

        /// <summary>
        /// Carries the checked user choices from Aggregate to the stages of RunAggregation. Every
        /// field is a string. Defaults are empty except InterpretNullsAsZero, which is false, so an
        /// unset option matches none of the values the stages test for. Method, null handling,
        /// layers, units and months hold lowercase text, and TiebreakRule holds 1 or -1. After
        /// Aggregate, DepthTop and DepthBot are whole centimeters.
        /// </summary>
        public class SDVAggregationParameters {
            public string PrimaryConstraint = "";
            public string SecondaryConstraint = "";
            public string AggregationMethod = "";
            public string ComponentPercentCutoff = "";
            public string TiebreakRule = "";
            public string InterpretNullsAsZero = "false";
            public string Layers = "";
            public string DepthTop = "";
            public string DepthBot = "";
            public string DepthUOM = "";
            public string MonthBeg = "";
            public string MonthEnd = "";
        }
	}
}
