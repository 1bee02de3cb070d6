/*
 * Turns a soil rule plus the options a user picked into one rating per map unit. FinishRules reads
 * the algorithms and relationship metadata, writes the description rows and builds an XML option
 * form for each rule row. Aggregate reads a filled form back into SDVAggregationParameters and
 * calls RunAggregation. RunAggregation runs fixed stages over one DataSet, and each stage reshapes
 * its 'Results' table. Table joins come from GetDBRelationsSQL, which builds From and Where text
 * for each table by walking the relationship rows from the root table.
 */
using System;using System.Collections;using System.Data;using System.Data.Common;using System.Data.OleDb;using System.Data.SqlClient;using System.Text;using System.Text.RegularExpressions;using System.Xml;using System.Xml.Schema;
namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine {
    /// <summary>
    /// Holds only static members, the nested parameter class and the database-model enum. No
    /// instance state is kept, so every call works only from its arguments and from the connection
    /// it is given or opens.
    /// </summary>
    [Serializable()]
    public class SDVEngineUtilities{
        /// <summary>
        /// Creates a connection but never opens it: OleDb for MSAccess, SqlClient for every other
        /// model. The overload below reads through a DbDataAdapter, which opens a closed connection
        /// for the fill and closes it again. The finally block still closes the connection on every
        /// path, including when the inner call throws.
        /// </summary>
        public static XmlDocument GetDBRelationsSQL(string DBConnectString, SDVDatabaseModel DBModel) {
            DbConnection db=null;
            try{
                if(DBModel==SDVDatabaseModel.MSAccess)db=new OleDbConnection(DBConnectString);
                else db=new SqlConnection(DBConnectString);
                // The document is built entirely by the connection-based overload; this method
                // only owns the connection.
                return(GetDBRelationsSQL(db, DBModel));
            }finally{
                if(db!=null)db.Close();
            }
        }
// ------------------------------------------
        public static XmlDocument GetDBRelationsSQL(DbConnection db, SDVDatabaseModel DBModel) {
            // Returns an XmlDocument rooted at <xml> with one element per table reachable from the
            // root table, each holding a From and a Where child. For MSAccess the relationship
            // rows come from the flat mdstatrshipdet table. For other models the same four columns
            // come from joining MetadataRelationshipDetail to MetadataTable and
            // MetadataTableColumn twice, once for the left side and once for the right. Any
            // failure is rethrown as one exception that carries the inner cause.
            DataTable rawRelations=null;
            XmlDocument sqlRelations=null;
            try{
                if(DBModel==SDVDatabaseModel.MSAccess)rawRelations=SQLToDataTable(db, DBModel, "select ltabphyname, rtabphyname, ltabcolphyname, rtabcolphyname from mdstatrshipdet", "");
                else rawRelations=SQLToDataTable(db, DBModel, "select tl.TablePhysicalName as ltabphyname, tr.TablePhysicalName as rtabphyname, cl.ColumnPhysicalName as ltabcolphyname, cr.ColumnPhysicalName as rtabcolphyname from MetadataRelationshipDetail rd, MetadataTable tl, MetadataTable tr, MetadataTableColumn cl, MetadataTableColumn cr where tl.TableID = rd.LeftTableID and tr.TableID = rd.RightTableID and cl.TableID = rd.LeftTableID and cr.TableID = rd.RightTableID and cl.TableColumnSequence = rd.LeftTableColumnSequence and cr.TableColumnSequence = rd.RightTableColumnSequence", "");
                sqlRelations=new XmlDocument();
                sqlRelations.LoadXml("<xml></xml>");
                // MSAccess and SoilDataMart trees start at mapunit, and NASIS and Staging trees
                // start at datamapunit. The root element gets empty From and Where text, so
                // callers must list the root table and its joins themselves.
                if(DBModel==SDVDatabaseModel.MSAccess||DBModel==SDVDatabaseModel.SoilDataMart)GetDBChildRelationsSQL(rawRelations, sqlRelations, sqlRelations.SelectSingleNode("xml"), "mapunit", "", "", "", "");
                else GetDBChildRelationsSQL(rawRelations, sqlRelations, sqlRelations.SelectSingleNode("xml"), "datamapunit", "", "", "", "");
            }catch(Exception e){
                // On failure the partly read relationship table is disposed and the document
                // dropped before the wrapped exception is thrown.
                if(rawRelations!=null){
                    rawRelations.Dispose();
                    rawRelations=null;
                }
                if(sqlRelations!=null)sqlRelations=null;
                throw(new Exception("ERROR: Unable to generate the SQL to establish database table relations.", e));
            }
            // Reached only when the walk finished; the caller owns the returned document.
            return(sqlRelations);
        }
// -------------------------------------
        private static void GetDBChildRelationsSQL(DataTable rawRelations, XmlDocument sqlRelations, XmlNode xndParent, string CurrentTable, string CurrentKey, string ChildKey, string From, string Where){
            XmlNode currentTable=sqlRelations.CreateElement(CurrentTable);
            xndParent.AppendChild(currentTable);
            // An empty CurrentKey marks the root call, so nothing is added and the root's From and
            // Where stay empty.
            if(CurrentKey!=""){
                // Separators are added only once a list is non-empty, so the first child of the
                // root gets a plain table name and a single join.
                From+=(From.Length==0?"":", ")+CurrentTable;
                Where+=(Where.Length==0?"":" and ")+ChildKey+"="+CurrentKey;
            }
            AddXMLNode(sqlRelations, currentTable, "From", From);
            AddXMLNode(sqlRelations, currentTable, "Where", Where);

            string childTable="";
            // A table reachable along several paths gets one element per path. Later lookups with
            // SelectSingleNode('.//name') take the first one in document order.
            DataRow[] rawChildren=rawRelations.Select("ltabphyname='"+CurrentTable+"'");
            foreach(DataRow rawChild in rawChildren) {
                childTable=rawChild["rtabphyname"].ToString();
                // ChildKey and CurrentKey are overwritten for each row. They only feed the
                // recursive call, which appends them to its own copies of From and Where.
                ChildKey=childTable+"."+rawChild["rtabcolphyname"].ToString();
                CurrentKey=CurrentTable+"."+rawChild["ltabcolphyname"].ToString();
                GetDBChildRelationsSQL(rawRelations, sqlRelations, currentTable, childTable, CurrentKey, ChildKey, From, Where);
            }
        }
// -------------------------------------
        private static void AddXMLNode(XmlDocument d, XmlNode p, string name, string text){
            XmlNode n = d.CreateElement(name);
            n.InnerText=text;
            p.AppendChild(n);
        }
// -------------------------------------
        public static DataSet FinishRules(DataSet ds, bool ThemeSaving, bool ProvideConstraintQueries, string SoilDBConnectString, SDVDatabaseModel DBModel, string RuleDBConnectString, string SchemaLocation){
            DataTable drules=null;
            DataTable dalgorithms=null;
            XmlDocument prototypeParms=null;
            XmlDocument dbRelations=null;
            DataRow[] algorithms=null;
            StringBuilder constraints=null;
            object[] rule=null;
            DbConnection db=null;
            try{
                // The rule database uses the same provider choice as the soil database: OleDb for
                // MSAccess, SqlClient otherwise.
                if(DBModel==SDVDatabaseModel.MSAccess) db=new OleDbConnection(RuleDBConnectString);
                else db=new SqlConnection(RuleDBConnectString);
                // This connection is opened only to read the algorithm list. It is closed before
                // db is reused, because only the last connection held in db is closed by the
                // finally block.
                db.Open();
                dalgorithms=SQLToDataTable(db, DBModel, "select algorithmsequence, algorithmname, algorithmdescription from sdvalgorithm order by algorithmsequence", "");
                db.Close();

                if(DBModel==SDVDatabaseModel.MSAccess)db=new OleDbConnection(SoilDBConnectString);
                else db=new SqlConnection(SoilDBConnectString);
                db.Open();
                prototypeParms=new XmlDocument();
                // Relations are needed only for the constraint query text. Without
                // ProvideConstraintQueries dbRelations stays null, and it is read only inside that
                // branch.
                if(ProvideConstraintQueries)dbRelations=GetDBRelationsSQL(db, DBModel);
                // An existing Descriptions table is reused, so repeated calls add a second set of
                // rows with the same ids.
                if(!ds.Tables.Contains("Descriptions")){
                    ds.Tables.Add("Descriptions");
                    ds.Tables["Descriptions"].Columns.Add("id", Type.GetType("System.String"));
                    ds.Tables["Descriptions"].Columns.Add("description", Type.GetType("System.String"));
                }
                drules=ds.Tables["Descriptions"];
                // One object array is reused for every Add. DataRowCollection.Add(object[]) copies
                // the values into a new row, so changing the array afterwards leaves earlier rows
                // unchanged.
                rule=new object[]{null,null};
                foreach(DataRow algorithm in dalgorithms.Rows){
                    // Ids are 'A'+algorithmsequence, matching the DescriptionID that each
                    // aggregation ListItem carries below; sequence 3 gives 'A3'.
                    rule[0]="A"+algorithm["algorithmsequence"].ToString();
                    rule[1]=algorithm["algorithmdescription"].ToString();
                    drules.Rows.Add(rule);
                }
                // The fixed help texts are keyed V0–V5, and the option groups and parameters of
                // each form point at them through DescriptionID.
                rule[0]="V0";
                rule[1]="Aggregation is the process by which a set of component attribute values is reduced to a single value that represents the map unit as a whole.\n\n"+
                    "A map unit is typically composed of one or more &quot;components&quot;.  A component is either some type of soil or some nonsoil entity, e.g., rock outcrop.  For the attribute being aggregated, the first step of the aggregation process is to derive one attribute value for each of a map unit&apos;s components.  From this set of component attributes, the next step of the aggregation process derives a single value that represents the map unit as a whole.  Once a single value for each map unit is derived, a thematic map for soil map units can be rendered.  Aggregation must be done because, on any soil map, map units are delineated but components are not.\n\n"+
                    "For each of a map unit&apos;s components, a corresponding percent composition is recorded.  A percent composition of 60 indicates that the corresponding component typically makes up approximately 60% of the map unit.  Percent composition is a critical factor in some, but not all, aggregation methods.";
                drules.Rows.Add(rule);
                rule[0]="V1";
                rule[1]="Components whose percent composition is below the cutoff value will not be considered.  If no cutoff value is specified, all components in the database will be considered.  The data for some contrasting soils of minor extent may not be in the database, and therefore are not considered.";
                drules.Rows.Add(rule);
                rule[0]="V2";
                rule[1]="The tie-break rule indicates which value should be selected from a set of multiple candidate values, or which value should be selected in the event of a percent composition tie.";
                drules.Rows.Add(rule);
                rule[0]="V3";
                rule[1]="This option indicates if a null value for a component should be converted to zero before aggregation occurs.  This will be done only if a map unit has at least one component where this value is not null.";
                drules.Rows.Add(rule);
                rule[0]="V4";
                rule[1]="For an attribute of a soil horizon, a depth qualification must be specified.  In most cases it is probably most appropriate to specify a fixed depth range, either in centimeters or inches.  The Bottom Depth must be greater than the Top Depth, and the Top Depth can be greater than zero.  The choice of \"inches\" or \"centimeters\" only applies to the depth of soil to be evaluated.  It has no influence on the units of measure the data are presented in.\n\n"+
                    "When \"Surface Layer\" is specified as the depth qualifier, only the surface layer or horizon is considered when deriving a value for a component, but keep in mind that the thickness of the surface layer varies from component to component.\n\n"+
                    "When \"All Layers\" is specified as the depth qualifier, all layers recorded for a component are considered when deriving the value for that component.\n\n"+
                    "Whenever more than one layer or horizon is considered when deriving a value for a component, and the attribute being aggregated is a numeric attribute, a weighted average value is returned, where the weighting factor is the layer or horizon thickness.";
                drules.Rows.Add(rule);
                rule[0]="V5";
                rule[1]="For an attribute that is recorded by month, a month range must be specified.  To specify a single month, set beginning month and ending month to the same month.  Be aware that January to December includes all 12 months, whereas December to January includes only December and January.";
                drules.Rows.Add(rule);
                // From here drules is the 'Rules' table, which ds must already contain.
                drules=ds.Tables["Rules"];
                // The Rules table must not already have the parameterxml, compbreakdownavailable
                // or reasonsavailable columns, or Columns.Add throws.
                drules.Columns.Add("parameterxml");
                // Expression columns: compbreakdownavailable is true for interpretation rules.
                // reasonsavailable is true only for interpretations whose ruledesign is '1' or
                // '2', the same test FetchData and FinishForDisplay use for interphr and the
                // reasons query.
                drules.Columns.Add("compbreakdownavailable", Type.GetType("System.Boolean"), "attributetype='interpretation'");
                drules.Columns.Add("reasonsavailable", Type.GetType("System.Boolean"), "attributetype='interpretation' and (ruledesign='1' or ruledesign='2')");
                algorithms=null;
                // Each rule row gets a fresh form, because LoadXml replaces the whole prototype
                // and nothing from the previous rule carries over. Each group starts with
                // Enabled='False'. It is then either filled, and enabled by an option flag, or
                // removed when the rule has no such option.
                foreach(DataRow drule in drules.Rows){
                // Set up base XML
                    prototypeParms.LoadXml("<xml xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='"+SchemaLocation+"'>"+
                        "<Group Name='Basic Options' Mode='Basic'></Group>"+
                        "<Group Name='Advanced Options' Mode='Advanced'>"+
                            "<Group Name='Aggregation Method'></Group>"+
                            "<Group Name='Component Percent Cutoff'></Group>"+
                            "<Group Name='Tie-break Rule' Enabled='False'></Group>"+
                            "<Group Name='Interpret Nulls as Zero' Enabled='False'></Group>"+
                            "<Group Name='Layer Options' Enabled='False'></Group>"+
                            "<Group Name='Month Range' DescriptionID='V5' Enabled='False'></Group>"+
                        "</Group>"+
                    "</xml>");
                    // Content for Basic Options is collected here first, and the group is removed
                    // at the end if nothing was appended.
                    constraints=new StringBuilder("");
                    // ThemeSaving adds a name field for the result column; it must start with a
                    // letter and hold at most 10 letters, digits or underscores. Both Default and
                    // Value start as the rule's resultcolumnname.
                    if(ThemeSaving){
                        constraints.Append("<Parameter Name='Result Column Name' ControlType='Text' UseRegEx='Required' DataType='String' MaximumLength='10' RegEx='^[a-zA-Z][a-zA-Z0-9_]{0,9}$' ")
                                   .Append("ValidationMessage='The result column name must contain 10 characters or less, and cannot be null.  The name must start with a letter and contain only letters, digits and underscores.'");
                        constraints.Append(" Default='").Append(GetAttributeValue(drule, "resultcolumnname")).Append("' Value='").Append(GetAttributeValue(drule, "resultcolumnname")).Append("'/>");
                    }

                    // A primary constraint column means the rule needs one chosen value before it
                    // can run. The drop-down lists only values that occur for the selected map
                    // units.
                    if(GetAttributeValue(drule, "primaryconcolname").Length>0){
                        constraints.Append("<Group Name='Data Selection Options'>");
                        // Labels go inside single-quoted attributes, so apostrophes become &apos;
                        // to keep the XML well formed. Aggregate looks the parameter up by the same
                        // trimmed label.
                        constraints.Append("<Parameter Name='"+GetAttributeValue(drule, "primaryconstraintlabel").Replace("'", "&apos;")+"' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' ListType='Dynamic'");
                        if(ProvideConstraintQueries){
                            // tables and joins are the attribute table's From and Where path from
                            // the relation document, so the attribute table must appear there.
                            string pccdt=GetAttributeValue(drule, "pcclogicaldatatype").ToLower(),
                                attrib=GetAttributeValue(drule, "attributetablename"),
                                attribColumn=GetAttributeValue(drule, "attributecolumnname"),
                                tables=dbRelations.SelectSingleNode(".//"+attrib+"/From").InnerText,
                                joins=dbRelations.SelectSingleNode(".//"+attrib+"/Where").InnerText;
                            // Integer and float constraint columns are marked Number, and every
                            // other type String.
                            constraints.Append(" DataType='"+(pccdt=="integer"||pccdt=="float"?"Number":"String")+"'");
                            // The query lists the distinct primary values of rows where both the
                            // attribute and the constraint are filled, limited to the map units in
                            // [MUKEYS]. [MUKEYS] stays a literal token in the Query text and is
                            // never replaced here. mapunit is listed first because the root
                            // element's From is empty.
                            constraints.Append(" Value='' Query='select distinct "+attrib+"."+GetAttributeValue(drule, "primaryconcolname")+" from mapunit, "+tables+" where "+joins+(joins.Length==0?"":" and ")+"mapunit.mukey in ([MUKEYS]) and "+attrib+"."+attribColumn+" is not null and "+attrib+"."+GetAttributeValue(drule, "primaryconcolname")+" is not null ");
                            // With a secondary column, only rows that also have a secondary value
                            // count, so every primary value offered has at least one secondary
                            // value.
                            if(GetAttributeValue(drule, "secondaryconcolname").Length>0)constraints.Append("and "+attrib+"."+GetAttributeValue(drule, "secondaryconcolname")+" is not null ");
                            constraints.Append("order by "+attrib+"."+GetAttributeValue(drule, "primaryconcolname")+"'");
                            if(GetAttributeValue(drule, "secondaryconcolname").Length>0){
                                // '>' closes the primary Parameter start tag, and a nested
                                // secondary Parameter follows. Its text ends in '/', so the '>'
                                // appended after this block closes it as '<Parameter .../>'. Its
                                // query is narrowed to the chosen primary value through the
                                // literal [PARENT] token.
                                constraints.Append("><Parameter Name='"+GetAttributeValue(drule, "secondaryconstraintlabel").Replace("'", "&apos;")+"' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' ListType='Dynamic'");
                                constraints.Append(" Value='' Query='select distinct "+attrib+"."+GetAttributeValue(drule, "secondaryconcolname")+" from mapunit, "+tables+" where "+joins+(joins.Length==0?"":" and ")+attrib+"."+GetAttributeValue(drule, "primaryconcolname")+"=[PARENT] and mapunit.mukey in ([MUKEYS]) and "+attrib+"."+attribColumn+" is not null and "+attrib+"."+GetAttributeValue(drule, "secondaryconcolname")+" is not null order by "+attrib+"."+GetAttributeValue(drule, "secondaryconcolname")+"'/");
                            }
                        }
                        // Closes either the primary start tag or the nested secondary tag, then
                        // the primary Parameter and the group. Without constraint queries the
                        // primary Parameter carries only its label and its selection limits.
                        constraints.Append("></Parameter></Group>");
                    }
                    XmlNode n=prototypeParms.SelectSingleNode(".//Group[@Name='Basic Options']");
                    // InnerXml parses the fragment collected so far, so an unbalanced tag makes it
                    // throw and the whole call fails. An empty Basic Options group is removed from
                    // the tree.
                    if(constraints.Length>0)n.InnerXml=constraints.ToString();
                    else n.ParentNode.RemoveChild(n);
                    // The aggregation drop-down defaults to the rule's own algorithmname. The list
                    // offered depends on the attribute's level, type and tie-break domain.
                    constraints=new StringBuilder("<Parameter Name='Aggregation Method' DescriptionID='V0' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' Default='"+GetAttributeValue(drule, "algorithmname")+"' Value='"+GetAttributeValue(drule, "algorithmname")+"'>");
                    // Rules with complevelattribflag '0' offer only 'No Aggregation Necessary'. A
                    // rule stored as Percent Present, or as Weighted Average on an interpretation,
                    // is limited to that one method.
                    if(GetAttributeValue(drule, "complevelattribflag")=="0"){
                        algorithms=dalgorithms.Select("algorithmname='No Aggregation Necessary'");
                    }else if(GetAttributeValue(drule, "algorithmname").ToLower()=="percent present"){
                        algorithms=dalgorithms.Select("algorithmname='Percent Present'");
                    }else if(GetAttributeValue(drule, "algorithmname").ToLower()=="weighted average"&&GetAttributeValue(drule, "attributetype").ToLower()=="interpretation"){
                        algorithms=dalgorithms.Select("algorithmname='Weighted Average'");
                    }else{
                        // The remaining cases, in order: interpretations of rule design 1 or 2 get
                        // the four condition methods. Integer and float attributes add Weighted
                        // Average and Minimum or Maximum to the two dominant methods. Other
                        // attributes with a tie-break domain add only Minimum or Maximum. All
                        // others get only the two dominant methods. Every list is sorted by
                        // algorithmsequence.
                        if(GetAttributeValue(drule, "attributetype").ToLower()=="interpretation"&&(GetAttributeValue(drule, "ruledesign")=="1"||GetAttributeValue(drule, "ruledesign")=="2"))algorithms=dalgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component' or algorithmname='Most Limiting' or algorithmname='Least Limiting'", "algorithmsequence");
                        else if(GetAttributeValue(drule, "attributelogicaldatatype").ToLower()=="integer"||GetAttributeValue(drule, "attributelogicaldatatype").ToLower()=="float")algorithms=dalgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component' or algorithmname='Weighted Average' or algorithmname='Minimum or Maximum'", "algorithmsequence");
                        else if(GetAttributeValue(drule, "tiebreakdomainname").Length>0)algorithms=dalgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component' or algorithmname='Minimum or Maximum'", "algorithmsequence");
                        else algorithms=dalgorithms.Select("algorithmname='Dominant Condition' or algorithmname='Dominant Component'", "algorithmsequence");
                    }
                    // Each ListItem points at its 'A'+sequence description row added above.
                    foreach(DataRow algorithm in algorithms){
                        constraints.Append("<ListItem Name='"+algorithm["algorithmname"].ToString()+"' Value='"+algorithm["algorithmname"].ToString()+"' DescriptionID='A"+algorithm["algorithmsequence"].ToString()+"'/>");
                    }
                    constraints.Append("</Parameter>");
                    n=prototypeParms.SelectSingleNode(".//Group[@Name='Aggregation Method']");
                    // The Aggregation Method group is always kept and always enabled.
                    n.InnerXml=constraints.ToString();
                    n=prototypeParms.SelectSingleNode(".//Group[@Name='Component Percent Cutoff']");
                    // Only component-level attributes get a percent cutoff. It accepts 0 to 100
                    // with optional leading zeros, or empty for no cutoff; '050' and '100' pass
                    // and '101' fails.
                    if(GetAttributeValue(drule, "complevelattribflag")=="1"){
                        n.InnerXml="<Parameter Name='Component Percent Cutoff' DescriptionID='V1' ControlType='Text' UseRegEx='Optional' DataType='Integer' MaximumLength='3' RegEx='^0*(100|[0-9]{0,2})$' ValidationMessage='The component percent cutoff must be an integer value in the range 0 to 100, inclusive, or may be null.' MinimumValue='0' MaximumValue='100' Required='False' Default='"+GetAttributeValue(drule, "componentpercentcutoff")+"' Value='"+GetAttributeValue(drule, "componentpercentcutoff")+"'/>";
                    }else n.ParentNode.RemoveChild(n);
                    n=prototypeParms.SelectSingleNode(".//Group[@Name='Tie-break Rule']");
                    // Labels default to 'Lower' and 'Higher'. The radio values -1 and 1 are the
                    // only ones Aggregate accepts, and '1' later means descending order, so the
                    // higher tie-break value wins.
                    string labelLow=(GetAttributeValue(drule, "tiebreaklowlabel").Length==0?"Lower":GetAttributeValue(drule, "tiebreaklowlabel").Replace("'", "&apos;")),
                        labelHigh=(GetAttributeValue(drule, "tiebreakhighlabel").Length==0?"Higher":GetAttributeValue(drule, "tiebreakhighlabel").Replace("'", "&apos;"));
                    // This group is always kept. The rule's tiebreakruleoptionflag only decides
                    // whether it is enabled.
                    n.InnerXml="<Parameter Name='Tie-break Rule' DescriptionID='V2' ControlType='Radio' Default='"+GetAttributeValue(drule, "tiebreakrule")+"' Value='"+GetAttributeValue(drule, "tiebreakrule")+"'><ListItem Name='"+labelLow+"' Value='-1'/><ListItem Name='"+labelHigh+"' Value='1'/></Parameter>";
                    // Removing the Enabled attribute, not setting it to True, is what enables a
                    // group here.
                    if(GetAttributeValue(drule, "tiebreakruleoptionflag")=="1")n.Attributes.RemoveNamedItem("Enabled");
                    n=prototypeParms.SelectSingleNode(".//Group[@Name='Interpret Nulls as Zero']");
                    // Null-as-zero is offered only for component-level integer or float
                    // properties. Default and Value become 'True' when interpnullsaszeroflag is
                    // '1', and 'False' otherwise.
                    if(GetAttributeValue(drule, "complevelattribflag")=="1"&&GetAttributeValue(drule, "attributetype").ToLower()=="property"&&(GetAttributeValue(drule, "attributelogicaldatatype").ToLower()=="integer"||GetAttributeValue(drule, "attributelogicaldatatype").ToLower()=="float")){
                        n.InnerXml="<Parameter Name='Interpret Nulls as Zero' DescriptionID='V3' ControlType='Radio' Default='"+(GetAttributeValue(drule, "interpnullsaszeroflag")=="1"?"True":"False")+"' Value='"+(GetAttributeValue(drule, "interpnullsaszeroflag")=="1"?"True":"False")+"'><ListItem Name='Yes' Value='True'/><ListItem Name='No' Value='False'/></Parameter>";
                        if(GetAttributeValue(drule, "interpnullsaszerooptionflag")=="1")n.Attributes.RemoveNamedItem("Enabled");
                    }else n.ParentNode.RemoveChild(n);
                    n=prototypeParms.SelectSingleNode(".//Group[@Name='Layer Options']");
                    // Horizon-level rules get a choice of three layer options. The Depth Range
                    // item nests Top and Bottom depth fields (integers 0–9999, validated even when
                    // hidden) and a units radio. The horzaggmeth text appears in the Depth Range
                    // and All Layers labels.
                    if(GetAttributeValue(drule, "horzlevelattribflag")=="1"){
                        string aggMeth=GetAttributeValue(drule, "horzaggmeth");
                        // The parameter name starts with 'Layer Options', which is the prefix
                        // Aggregate searches for.
                        n.InnerXml="<Parameter Name='Layer Options (Horizon Aggregation Method)' DescriptionID='V4' ControlType='Radio' Default='"+GetAttributeValue(drule, "depthqualifiermode")+"' Value='"+GetAttributeValue(drule, "depthqualifiermode")+"'><ListItem Name='Surface Layer (Not applicable)' Value='Surface Layer'/><ListItem Name='Depth Range ("+aggMeth+")' Value='Depth Range'><Group Name='Depth Range'><Range Name='Depth Range' Type='Integer'><Parameter Name='Top Depth' ValidateWhenHidden='True' ControlType='Text' UseRegEx='Optional' DataType='Integer' MaximumLength='4' RegEx='^0*[0-9]{1,4}$' ValidationMessage='Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  Both an upper and lower depth must be provided.  The upper depth must be less than the lower depth.' MinimumValue='0' MaximumValue='9999' Required='True' Default='"+GetAttributeValue(drule, "layerdepthtotop")+"' Value='"+GetAttributeValue(drule, "layerdepthtotop")+"'/><Parameter Name='Bottom Depth' ValidateWhenHidden='True' ControlType='Text' UseRegEx='Optional' DataType='Integer' MaximumLength='4' RegEx='^0*[0-9]{1,4}$' ValidationMessage='Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  Both an upper and lower depth must be provided.  The upper depth must be less than the lower depth.' MinimumValue='0' MaximumValue='9999' Required='True' Default='"+GetAttributeValue(drule, "layerdepthtobottom")+"' Value='"+GetAttributeValue(drule, "layerdepthtobottom")+"'/></Range><Group Name='Units of Measure'><Parameter Name='Units of Measure' ControlType='Radio' Default='"+GetAttributeValue(drule, "layerdepthuom")+"' Value='"+GetAttributeValue(drule, "layerdepthuom")+"'><ListItem Name='Inches' Value='Inches'/><ListItem Name='Centimeters' Value='Centimeters'/></Parameter></Group></Group></ListItem><ListItem Name='All Layers ("+aggMeth+")' Value='All Layers'/></Parameter>";
                        if(GetAttributeValue(drule, "dqmodeoptionflag")=="1")n.Attributes.RemoveNamedItem("Enabled");
                    }else n.ParentNode.RemoveChild(n);
                    n=prototypeParms.SelectSingleNode(".//Group[@Name='Month Range']");
                    // Month-level rules get two drop-downs listing all twelve month names.
                    // Aggregate lower-cases the chosen names, and FetchData turns them into 1–12
                    // through MonthSequence.
                    if(GetAttributeValue(drule, "cmonthlevelattribflag")=="1"){
                        n.InnerXml="<Parameter Name='Beginning Month' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' Default='"+GetAttributeValue(drule, "beginningmonth")+"' Value='"+GetAttributeValue(drule, "beginningmonth")+"'><ListItem Name='January' Value='January'/><ListItem Name='February' Value='February'/><ListItem Name='March' Value='March'/><ListItem Name='April' Value='April'/><ListItem Name='May' Value='May'/><ListItem Name='June' Value='June'/><ListItem Name='July' Value='July'/><ListItem Name='August' Value='August'/><ListItem Name='September' Value='September'/><ListItem Name='October' Value='October'/><ListItem Name='November' Value='November'/><ListItem Name='December' Value='December'/></Parameter><Parameter Name='Ending Month' ControlType='DropDownList' MultipleSelect='False' MinimumSelected='1' MaximumSelected='1' Default='"+GetAttributeValue(drule, "endingmonth")+"' Value='"+GetAttributeValue(drule, "endingmonth")+"'><ListItem Name='January' Value='January'/><ListItem Name='February' Value='February'/><ListItem Name='March' Value='March'/><ListItem Name='April' Value='April'/><ListItem Name='May' Value='May'/><ListItem Name='June' Value='June'/><ListItem Name='July' Value='July'/><ListItem Name='August' Value='August'/><ListItem Name='September' Value='September'/><ListItem Name='October' Value='October'/><ListItem Name='November' Value='November'/><ListItem Name='December' Value='December'/></Parameter>";
                        if(GetAttributeValue(drule, "monthrangeoptionflag")=="1")n.Attributes.RemoveNamedItem("Enabled");
                    }else n.ParentNode.RemoveChild(n);
                    // The finished form is stored as text in the new parameterxml column.
                    drule["parameterxml"]=prototypeParms.OuterXml;
                }
                // Makes the new parameterxml values the rows' current, unchanged values.
                drules.AcceptChanges();
            }catch(Exception e){
                // On failure the Rules table is disposed and the wrapped exception is thrown, so
                // no partly filled ds is returned.
                if(drules!=null){
                    drules.Dispose();
                    drules=null;
                }
                throw(new Exception("ERROR: Unable to retrieve Soil Data Viewer rules.", e));
            }finally{
                // Closes whichever connection db holds last, which is the soil database once both
                // opens have happened.
                if(db!=null)db.Close();
                if(dalgorithms!=null)dalgorithms.Dispose();
                prototypeParms=null;
                dbRelations=null;
                dalgorithms=null;
                algorithms=null;
                constraints=null;
            }
            return(ds);
        }
// ------------------------------------------
        public static DataSet Aggregate(string DBConnectString, SDVDatabaseModel DBModel, DataRow DRRule, XmlDocument ParameterXML, int[] mukeys){
            XmlNode node=null;
            SDVAggregationParameters AP;
            try{
                AP=new SDVAggregationParameters();
                // A rule with a primary constraint column needs a non-blank choice. The lookup
                // uses the same trimmed label that FinishRules wrote.
                if(GetAttributeValue(DRRule, "primaryconcolname").Length>0){
                    if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name="+XPathLiteral(GetAttributeValue(DRRule, "primaryconstraintlabel"))+"]")) != null){
                        // One-element arrays: FetchData supports several constraint pairs ORed
                        // together, but a form carries one choice.
                        AP.PrimaryConstraint=new string[1];
                        AP.PrimaryConstraint[0]=node.Attributes["Value"].Value.Trim();
                        if(AP.PrimaryConstraint[0].Length==0)
                            throw(new Exception("No Primary Constraint was specified."));
                        if(GetAttributeValue(DRRule, "secondaryconcolname").Length>0){
                            // The secondary value is read from below the primary Parameter. It
                            // takes the child whose Value equals the chosen primary value, then
                            // the Value of that child's first child. If no child matches, or the
                            // match has no children, SecondaryConstraint stays null and the call
                            // fails.
                            foreach(XmlNode child in node.ChildNodes){
                                if(child.Attributes["Value"].Value==AP.PrimaryConstraint[0]){
                                    if(child.ChildNodes.Count>0){
                                        AP.SecondaryConstraint=new string[1];
                                        AP.SecondaryConstraint[0]=child.FirstChild.Attributes["Value"].Value.Trim();
                                    }
                                    break;
                                }
                            }
                            if(AP.SecondaryConstraint==null)throw(new Exception("No Secondary Constraint was specified."));
                        }
                    }else{
                        throw(new Exception("No Primary Constraint was specified."));
                    }
                }
                if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Aggregation Method']")) != null){
                    // Kept lower-case because the stages after this compare against lower-case
                    // names such as 'dominant condition'.
                    AP.AggregationMethod=node.Attributes["Value"].Value.Trim().ToLower();
                }
                if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Component Percent Cutoff']")) != null){
                    AP.ComponentPercentCutoff=node.Attributes["Value"].Value.Trim();
                    // Same rule as the form: 0 to 100 with leading zeros allowed, or empty. Empty
                    // means no comppct_r floor. For min/max and the limiting methods it also lets
                    // components with null or zero percent be fetched.
                    if(!Regex.IsMatch(AP.ComponentPercentCutoff, "^0*(100|[0-9]{0,2})$"))
                        throw(new Exception("An invalid Component Percent Cutoff was specified."));
                }
                if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Tie-break Rule']")) != null){
                    AP.TiebreakRule=node.Attributes["Value"].Value.Trim();
                    // Only '1' and '-1' pass. Without a Tie-break Rule parameter TiebreakRule
                    // stays empty, and the sorts below then run ascending, the same as '-1'.
                    if(AP.TiebreakRule!="1"&&AP.TiebreakRule!="-1")
                        throw(new Exception("An invalid Tie-break Rule was specified."));
                }
                if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Interpret Nulls as Zero']")) != null){
                    // Stored as 'true' or 'false'; RunAggregation tests for the exact lower-case
                    // 'true'.
                    AP.InterpretNullsAsZero=node.Attributes["Value"].Value.Trim().ToLower();
                    if(AP.InterpretNullsAsZero!="true"&&AP.InterpretNullsAsZero!="false")
                        throw(new Exception("An invalid Interpret Nulls as Zero was specified."));
                }
                // Matched by prefix because the form names this parameter 'Layer Options (Horizon
                // Aggregation Method)'.
                if((node=ParameterXML.SelectSingleNode(".//Parameter[starts-with(@Name,'Layer Options')]")) != null){
                    AP.Layers=node.Attributes["Value"].Value.Trim().ToLower();
                    if(AP.Layers!="surface layer"&&AP.Layers!="depth range"&&AP.Layers!="all layers")
                        throw(new Exception("An invalid Layer Option was specified."));
                    // Depths are read and checked only for a depth range. Surface layer and all
                    // layers leave DepthTop and DepthBot empty.
                    if(AP.Layers=="depth range"){
                        if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Units of Measure']")) != null){
                            AP.DepthUOM=node.Attributes["Value"].Value.Trim().ToLower();
                            if(AP.DepthUOM!="inches"&&AP.DepthUOM!="centimeters")
                                throw(new Exception("An invalid Units of Measure was specified."));
                        }
                        if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Top Depth']")) != null){
                            AP.DepthTop=node.Attributes["Value"].Value.Trim();
                            if(!Regex.IsMatch(AP.DepthTop, "^0*[0-9]{1,4}$"))
                                throw(new Exception("An invalid Top Depth was specified."));
                            if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Bottom Depth']")) != null){
                                AP.DepthBot=node.Attributes["Value"].Value.Trim();
                                if(!Regex.IsMatch(AP.DepthBot, "^0*[0-9]{1,4}$"))
                                    throw(new Exception("An invalid Bottom Depth was specified."));
                                // The bottom must be deeper than the top while both are still in
                                // the user's units. Top 0 and bottom 12 pass; top 12 and bottom 12
                                // throw.
                                if(Convert.ToInt32(AP.DepthBot)<=Convert.ToInt32(AP.DepthTop))
                                    throw(new Exception("An invalid Depth Range was specified."));
                                // Convert.ToInt32 on a double rounds to the nearest integer, with
                                // halves going to the even neighbour. 12 inches gives 30.48→30,
                                // and 5 inches gives 12.7→13.
                                if(AP.DepthUOM=="inches")AP.DepthBot=Convert.ToInt32(Convert.ToInt32(AP.DepthBot)*2.54).ToString();
                            }
                            // The top is converted outside the bottom block so the comparison
                            // above still sees both values in inches. Without a Units of Measure
                            // parameter DepthUOM stays empty and the depths are used as given.
                            if(AP.DepthUOM=="inches")AP.DepthTop=Convert.ToInt32(Convert.ToInt32(AP.DepthTop)*2.54).ToString();
                        }
                    }
                }
                // Month names are kept lower-case because MonthSequence recognises only lower-case
                // names.
                if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Beginning Month']")) != null){
                    AP.MonthBeg=node.Attributes["Value"].Value.Trim().ToLower();
                }
                if((node=ParameterXML.SelectSingleNode(".//Parameter[@Name='Ending Month']")) != null){
                    AP.MonthEnd=node.Attributes["Value"].Value.Trim().ToLower();
                }
            }catch(Exception e){
                throw(new Exception("ERROR: Unable to perform aggregation.", e));
            }
            // Sits outside the try: RunAggregation already wraps its own failures with the same
            // message.
            return(RunAggregation(DBConnectString, DBModel, DRRule, AP, mukeys));
        }
// ------------------------------------------
        public static DataSet RunAggregation(string DBConnectString, SDVDatabaseModel DBModel, DataRow DRRule, SDVAggregationParameters AP, int[] mukeys){
            DbConnection db=null;
            try{
                if(DBModel==SDVDatabaseModel.MSAccess)db=new OleDbConnection(DBConnectString);
                else db=new SqlConnection(DBConnectString);
                db.Open();
                return(RunAggregation(db, DBModel, DRRule, AP, mukeys, string.Empty));
            }finally{
                if(db!=null && db.State != ConnectionState.Closed)db.Close();
            }
        }
// ------------------------------------------
        public static DataSet RunAggregation(DbConnection db, SDVDatabaseModel DBModel, DataRow DRRule, SDVAggregationParameters AP, int[] mukeys){
            return(RunAggregation(db, DBModel, DRRule, AP, mukeys, string.Empty));
        }
// ------------------------------------------
        public static DataSet RunAggregation(DbConnection db, SDVDatabaseModel DBModel, DataRow DRRule, SDVAggregationParameters AP, int distmdID){
            return(RunAggregation(db, DBModel, DRRule, AP, new int[]{}, distmdID.ToString()));
        }
// ------------------------------------------
        private static DataSet RunAggregation(DbConnection db, SDVDatabaseModel DBModel, DataRow DRRule, SDVAggregationParameters AP, int[] mukeys, string distmdID){
            DataSet ds=null;
            try{
                ds=FetchData(db, DBModel, DRRule, AP, mukeys, distmdID);
                ds=InitiallyAggregateData(ds, DRRule, AP);
                ds=ReduceMultiples(ds, DRRule, AP);
                // Runs after ReduceMultiples, so each component adds a single value, and before
                // AggregateData, so the zeros count in averages and percent sums.
                if(AP.InterpretNullsAsZero=="true")ds=ConvertNullsToZeros(ds);
                ds=AggregateData(ds, DRRule, DBModel, AP);
                ds=FinishForDisplay(ds, db, DBModel, DRRule, AP, mukeys, distmdID);
            }catch(Exception e){
                // A DataSet from a failed stage is disposed, so callers get either a complete
                // result or an exception.
                if(ds!=null){
                    ds.Dispose();
                    ds=null;
                }
                throw(new Exception("ERROR: Unable to perform aggregation.", e));
            }
            return(ds);
        }
// ------------------------------------------
        private static DataSet FetchData(DbConnection db, SDVDatabaseModel DBModel, DataRow DRRule, SDVAggregationParameters AP, int[] mukeys, string distmdID){
            string query;
            string overallQuery="";
            // Query fragments: j is the fixed select list for map units, m the base FROM list, n
            // the base WHERE joins. d is the attribute value expression, k the tie-break
            // expression, and g and h the constraint columns, with h all nulls. i is the full
            // select list, l the full WHERE, p each UNION part and o the temp-table query.
            string d, g, h, i, j, k, l, m, n, o, p,
                interpTable, mukeyColumn, cokeyColumn, cokeyRef, choiceColumn, tcp, tcs;
            string whereConstraint="";
            string attrib=GetAttributeValue(DRRule, "attributetablename"),
                attribColumn=GetAttributeValue(DRRule, "attributecolumnname"),
                attributetype=GetAttributeValue(DRRule, "attributetype").ToLower(),
                ruleDesign=GetAttributeValue(DRRule, "ruledesign"),
                tiebreakDomainName=GetAttributeValue(DRRule, "tiebreakdomainname"),
                CompLevelAttrib=GetAttributeValue(DRRule, "complevelattribflag"),
                attribdt=GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower(),
                whereClause=GetAttributeValue(DRRule, "sqlwhereclause"),
                primaryColName=GetAttributeValue(DRRule, "primaryconcolname"),
                primaryColLogDt=GetAttributeValue(DRRule, "pcclogicaldatatype").ToLower(),
                secondaryColName=GetAttributeValue(DRRule, "secondaryconcolname"),
                secondaryColLogDt=GetAttributeValue(DRRule, "scclogicaldatatype").ToLower(),
                nasisRuleName=GetAttributeValue(DRRule, "nasisrulename"),
                cmonthLevelAttrib=GetAttributeValue(DRRule, "cmonthlevelattribflag"),
                horzLevelAttrib=GetAttributeValue(DRRule, "horzlevelattribflag");
            // SoilDataMart rules on cointerp take the temp-table route below instead of running
            // one plain statement.
            bool SDMCointerp=(DBModel==SDVDatabaseModel.SoilDataMart && attrib=="cointerp");
            // The relation document is rebuilt on every call, and the attribute table's From and
            // Where path comes from it.
            XmlDocument dbRelations=GetDBRelationsSQL(db, DBModel);
            string mukeyList=string.Empty;
            string fromTables, joins;
            DbCommand cmd;
            DataSet ds;

            // Keys are quoted and joined by commas, so {5, 7} gives "'5','7'". An empty array
            // gives an empty list, and every mukey filter below is then skipped.
            for(int mk=0; mk<mukeys.Length; mk++){
                if(mk>0)mukeyList+=",";
                mukeyList+="'"+mukeys[mk]+"'";
            }

            // Per-model names: the interpretation table, the map unit and component key columns,
            // the horizon's reference to its component, and the choice column used by the
            // tie-break domain lookup.
            switch(DBModel){
                case SDVDatabaseModel.MSAccess:
                    interpTable="cointerp";
                    mukeyColumn="mapunit.mukey";
                    cokeyColumn="component.cokey";
                    cokeyRef="cokey";
                    choiceColumn="choice";
                    // MSAccess has no nationalmusym and reads museq from a sort table keyed by
                    // legend and map unit.
                    j="select legend.areasymbol, legend.areaname, sacatalog.saversion, sacatalog.saverest, "+
                        "mapunit.mukey, "+
                        "mapunit.musym, "+
                        "null as nationalmusym, "+
                        "mapunit.muname, "+
                        "(select museq from [SYSTEM - Mapunit Sort Specifications] mss where mss.lkey=legend.lkey and mss.mukey=mapunit.mukey) as museq, ";
                    m=" from sacatalog, legend, mapunit";
                    n=" where sacatalog.areasymbol=legend.areasymbol and mapunit.lkey=legend.lkey";
                    break;

                case SDVDatabaseModel.NASIS:
                    interpTable="#icomponent";
                    mukeyColumn="lmapunit.lmapunitiid";
                    cokeyColumn="component.coiid";
                    cokeyRef="coiidref";
                    choiceColumn="ChoiceValue";
                    // NASIS has no separate sort column, so museq repeats the map unit id and the
                    // final order falls back to it.
                    j="select area.areasymbol, area.areaname, 0 as saversion, null as saverest, "+
                        "lmapunit.lmapunitiid as mukey, "+
                        "lmapunit.musym, "+
                        "mapunit.nationalmusym, "+
                        "mapunit.muname, "+
                        "lmapunit.lmapunitiid as museq, ";
                    m=" from area, legend, lmapunit, mapunit, datamapunit";
                    // With distmdID, legend, map unit and data map unit are linked through the
                    // dist* rows for that id; otherwise through correlation rows with repdmu=1.
                    if(distmdID.Length>0)m+=", distlegendmd, distmapunitmd";
                    else m+=", correlation";
                    n=" where area.areaiid=legend.areaiidref and legend.liid=lmapunit.liidref and lmapunit.muiidref=mapunit.muiid";
                    if(distmdID.Length>0)n+=" and mapunit.muiid=distmapunitmd.muiidref and datamapunit.dmuiid=distmapunitmd.dmuiidref and distlegendmd.distlegendmdiid=distmapunitmd.distlegendmdiidref and legend.liid=distlegendmd.liidref and distlegendmd.distmdiidref="+distmdID;
                    else n+=" and mapunit.muiid=correlation.muiidref and datamapunit.dmuiid=correlation.dmuiidref and correlation.repdmu=1";
                    // The rule's where clause is written with 'yes' literals, and here they become
                    // 1; for example "x = 'yes'" becomes "x = 1".
                    whereClause=whereClause.Replace("'yes'", "1");
                    break;

                case SDVDatabaseModel.Staging:
                    interpTable="icomponent";
                    mukeyColumn="lmapunit.mukey";
                    cokeyColumn="component.coiid";
                    cokeyRef="coiidref";
                    choiceColumn="ChoiceValue";
                    j="select area.areasymbol, area.areaname, 0 as saversion, null as saverest, "+
                        "lmapunit.mukey, "+
                        "lmapunit.musym, "+
                        "mapunit.nationalmusym, "+
                        "mapunit.muname, "+
                        "lmapunit.mukey as museq, ";
                    m=" from area, legend, lmapunit, mapunit, correlation, datamapunit";
                    n=" where area.areaiid=legend.areaiidref and legend.liid=lmapunit.liidref and lmapunit.muiidref=mapunit.muiid and mapunit.muiid=correlation.muiidref and correlation.dmuiidref=datamapunit.dmuiid";
                    whereClause=whereClause.Replace("'yes'", "1");
                    break;

                default:
                    interpTable="cointerp";
                    mukeyColumn="mapunit.mukey";
                    cokeyColumn="component.cokey";
                    cokeyRef="cokey";
                    choiceColumn="ChoiceLabel";
                    j="select legend.areasymbol, legend.areaname, sacatalog.saversion, sacatalog.saverest, "+
                        "mapunit.mukey, "+
                        "mapunit.musym, "+
                        "mapunit.nationalmusym, "+
                        "mapunit.muname, "+
                        "mapunit.museq, ";
                    m=" from sacatalog, legend, mapunit";
                    n=" where sacatalog.areasymbol=legend.areasymbol and mapunit.lkey=legend.lkey";
                    break;
            }
            // Rules written against cointerp are pointed at the model's interpretation table, so
            // later relation lookups and column references use that name.
            if(attrib=="cointerp")attrib=interpTable;

            if(DBModel==SDVDatabaseModel.NASIS || DBModel==SDVDatabaseModel.Staging){
                // Choice-typed constraints arrive as labels, and ConvertNasisCodes replaces them
                // in AP's arrays with stored codes before they reach the SQL.
                if(primaryColName.Length>0 && primaryColLogDt=="choice")ConvertNasisCodes(db, DBModel, primaryColName, AP.PrimaryConstraint);
                if(secondaryColName.Length>0 && secondaryColLogDt=="choice")ConvertNasisCodes(db, DBModel, secondaryColName, AP.SecondaryConstraint);
            }

            // #icomponent is joined straight to component and datamapunit, without a relation
            // lookup.
            if(attrib=="#icomponent"){
                fromTables="component, #icomponent";
                joins="datamapunit.dmuiid=component.dmuiidref and component.coiid=#icomponent.coiidref";
            }else{
                XmlNode fromNode=dbRelations.SelectSingleNode(".//"+attrib+"/From"),
                    whereNode=dbRelations.SelectSingleNode(".//"+attrib+"/Where");
                // An attribute table absent from the relation tree cannot be joined, so the call
                // stops here with its name.
                if(fromNode!=null && whereNode!=null){
                    fromTables=fromNode.InnerText;
                    joins=whereNode.InnerText;
                }else throw(new ApplicationException("Unrecognized attribute table: "+attrib));
            }

            // vtext values are cut to their first 255 characters with left().
            if(attribdt=="vtext"){
                d="left("+attrib+"."+attribColumn+", 255)";
            }else if(attributetype=="interpretation" && AP.AggregationMethod=="weighted average"){
                d=interpTable+".interphr";
            }else{
                d=attrib+"."+attribColumn;
            }
            h=", null as primaryconstraint, null as secondaryconstraint";
            // Constraint values are selected as primaryconstraint and secondaryconstraint so that
            // dominant condition can group on them; without a primary column both are null.
            if(primaryColName.Length>0){
                g=", "+attrib+"."+primaryColName+" as primaryconstraint";
                g+=", "+(secondaryColName.Length>0?attrib+"."+secondaryColName:"null")+" as secondaryconstraint";
            }else g=h;
            // The tie-break value is interphr for interpretations of rule design 1 or 2. With a
            // tie-break domain it is the choicesequence of the domain entry whose choice column
            // equals the attribute value. Otherwise it is the attribute value itself, so higher or
            // lower values win directly.
            if(attributetype=="interpretation" && (ruleDesign=="1"||ruleDesign=="2")){
                k=interpTable+".interphr";
            }else if(tiebreakDomainName.Length>0){
                if(DBModel==SDVDatabaseModel.MSAccess){
                    k="(select choicesequence from mdstatdomdet where domainname = '"+SqlLiteral(tiebreakDomainName)+"' and "+choiceColumn+" = "+attrib+"."+attribColumn+")";
                }else k="(select ChoiceSequence from MetadataDomainMaster dm, MetadataDomainDetail dd where DomainName = '"+SqlLiteral(tiebreakDomainName)+"' and dd.DomainID = dm.DomainID and "+choiceColumn+" = "+attrib+"."+attribColumn+")";
            }else{
                k=d;
            }
            // Every UNION part below must list columns in this same order and count.
            i=j+d+" as attributevalue, "+k+" as tiebreakvalue"+g;
            // Component-level rules also return the component key, name and comppct_r, which
            // AggregateData groups and weights by.
            if(CompLevelAttrib=="1"){
                i+=", "+cokeyColumn+" as cokey, component.compname, component.comppct_r";
                // With distmdID, components are limited to those listed for the same distribution
                // map unit.
                if(!string.IsNullOrEmpty(distmdID)){
                    fromTables+=(fromTables.Length==0?"":", ")+"distcompmd";
                    joins+=(joins.Length==0?"":" and ")+"component.coiid=distcompmd.coiidref and distcompmd.distmumdiidref=distmapunitmd.distmumdiid";
                }
                if(attributetype=="interpretation"){
                    if(ruleDesign=="1"||ruleDesign=="2"){
                        i+=", "+interpTable+".interphr";
                    }
                }
                // Integer and float horizon attributes also carry each horizon's depths and the
                // span covered by the component, in actualdepthtop and actualdepthbot. The span
                // subqueries yield a value only when the component has a horizon with a non-null
                // value inside the chosen layers. InitiallyAggregateData works only on rows where
                // actualdepthtop is not null.
                if(attrib.ToLower()=="chorizon"){
                    if(attribdt=="integer"||attribdt=="float"){
                        i+=", chorizon.hzdept_r, chorizon.hzdepb_r";
                        if(AP.Layers=="all layers"){
                            i+=", (select min(hzdept_r) from chorizon where chorizon."+cokeyRef+" = "+cokeyColumn+" and "+attrib+"."+attribColumn+" is not null and hzdept_r is not null and hzdepb_r is not null) as actualdepthtop";
                            i+=", (select max(hzdepb_r) from chorizon where chorizon."+cokeyRef+" = "+cokeyColumn+" and "+attrib+"."+attribColumn+" is not null and hzdept_r is not null and hzdepb_r is not null) as actualdepthbot";
                        }else if(AP.Layers=="depth range"){
                            // A horizon counts for a depth range when it starts above the range
                            // bottom and ends below the range top. Horizons 0–25 and 40–60 in
                            // range 20–50 give a span of 0–60.
                            i+=", (select min(hzdept_r) from chorizon where chorizon."+cokeyRef+" = "+cokeyColumn+" and "+attrib+"."+attribColumn+" is not null and hzdept_r is not null and hzdepb_r is not null and hzdept_r < "+AP.DepthBot+" and hzdepb_r > "+AP.DepthTop+") as actualdepthtop";
                            i+=", (select max(hzdepb_r) from chorizon where chorizon."+cokeyRef+" = "+cokeyColumn+" and "+attrib+"."+attribColumn+" is not null and hzdept_r is not null and hzdepb_r is not null and hzdept_r < "+AP.DepthBot+" and hzdepb_r > "+AP.DepthTop+") as actualdepthbot";
                        }else{
                            // Every other option, surface layer included, counts only horizons
                            // that start at depth 0.
                            i+=", (select min(hzdept_r) from chorizon where chorizon."+cokeyRef+" = "+cokeyColumn+" and "+attrib+"."+attribColumn+" is not null and hzdept_r = 0 and hzdepb_r is not null) as actualdepthtop";
                            i+=", (select max(hzdepb_r) from chorizon where chorizon."+cokeyRef+" = "+cokeyColumn+" and "+attrib+"."+attribColumn+" is not null and hzdept_r = 0 and hzdepb_r is not null) as actualdepthbot";
                        }
                    }
                }
            }
            // l joins the base WHERE to the attribute table's path. The same l is reused in the
            // later UNION parts to test which components and map units matched.
            l=n+(string.IsNullOrEmpty(joins)?"":" and "+joins);
            // Without map unit keys the query covers every map unit that the base joins reach.
            if(mukeyList.Length>0)l+=" and "+mukeyColumn+" in ("+mukeyList+")";
            if(whereClause.Length>0)l+=" and "+whereClause;
            // Interpretation rows are limited to the rule's name and to ruledepth 0.
            if(nasisRuleName.Length>0)l+=" and "+interpTable+".mrulename = '"+SqlLiteral(nasisRuleName)+"' and "+interpTable+".ruledepth = 0";
            if(primaryColName.Length>0){
                l+=" and (";
                // tcp and tcs are the quote characters: empty for integer or float columns, an
                // apostrophe otherwise.
                tcp=(primaryColLogDt=="integer"||primaryColLogDt=="float"?"":"'");
                tcs=(secondaryColLogDt=="integer"||secondaryColLogDt=="float"?"":"'");
                for(int type=0; type<AP.PrimaryConstraint.Length; type++){
                    if(type>0)l+=" or ";
                    // One term per constraint entry, ORed together. A string value it's gives
                    // "t.c='it''s'". A numeric secondary 2.5 makes the term "(t.c='it''s' and
                    // t.s=2.5)". Numbers go through SqlNumber, so non-numeric text throws.
                    whereConstraint=attrib+"."+primaryColName+"="+tcp+(tcp.Length>0?SqlLiteral(AP.PrimaryConstraint[type]):SqlNumber(AP.PrimaryConstraint[type]))+tcp;
                    if(secondaryColName.Length>0){
                        l+="("+whereConstraint+" and "+attrib+"."+secondaryColName+"="+tcs+(tcs.Length>0?SqlLiteral(AP.SecondaryConstraint[type]):SqlNumber(AP.SecondaryConstraint[type]))+tcs+")";
                    }else{
                        l+=whereConstraint;
                    }
                }
                l+=")";
            }

            // Components with null or zero comppct_r, or below the cutoff, are dropped.
            // FetchAllComps lifts this for min/max and the limiting methods when no cutoff is set.
            if(CompLevelAttrib=="1"&&!FetchAllComps(AP)){
                l+=" and component.comppct_r is not null and component.comppct_r > 0";
                if(AP.ComponentPercentCutoff.Length>0)l+=" and component.comppct_r >= "+AP.ComponentPercentCutoff;
            }
            // Months are compared as 1–12. Equal months select one month. Begin before end selects
            // the span. Begin after end wraps across the year end, so December to January gives
            // '>= 12 or <= 1'.
            if(cmonthLevelAttrib=="1"){
                int attribB=MonthSequence(AP.MonthBeg);
                int attribE=MonthSequence(AP.MonthEnd);
                // SoilDataMart and MSAccess keep the month number in comonth.monthseq; the other
                // models keep it in comonth.month.
                string comonthcol=(DBModel==SDVDatabaseModel.SoilDataMart||DBModel==SDVDatabaseModel.MSAccess?"comonth.monthseq":"comonth.month");
                if(attribB==attribE)l+=" and "+comonthcol+" = "+attribB;
                else if(attribB<attribE)l+=" and "+comonthcol+" >= "+attribB+" and "+comonthcol+" <= "+attribE;
                else if(attribB>attribE)l+=" and ("+comonthcol+" >= "+attribB+" or "+comonthcol+" <= "+attribE+")";
            }
            if(horzLevelAttrib=="1"){
                if(AP.Layers=="surface layer")l+=" and chorizon.hzdept_r = 0";
                else if(AP.Layers=="depth range")l+=" and chorizon.hzdept_r < "+AP.DepthBot+" and hzdepb_r > "+AP.DepthTop;
                if(attrib.ToLower()=="chorizon")
                    if(attribdt=="integer"||attribdt=="float")
                        if(AP.Layers!="surface layer")l+=" and "+attrib+"."+attribColumn+" is not null and chorizon.hzdept_r is not null and chorizon.hzdepb_r is not null";
            }
            // On the temp-table route the first SELECT becomes SELECT … INTO #sdvmain and runs on
            // its own. The later UNION parts then test membership against #sdvmain instead of
            // repeating the FROM and WHERE.
            query=i+(SDMCointerp?" into #sdvmain ":"")+m+(fromTables.Length==0?"":", "+fromTables)+l;
            if(CompLevelAttrib=="1"){
                // Second part: nulls-as-zero and the dominant methods need every other component
                // of a matched map unit, so that its percent counts. Those components are added
                // with null value and tie-break. The NOT IN leaves out components that already
                // matched, and the IN limits this to map units with at least one match.
                if(AP.InterpretNullsAsZero=="true" || AP.AggregationMethod=="dominant component" || AP.AggregationMethod=="dominant condition"){
                    p=" union "+j+"null as attributevalue, null as tiebreakvalue"+h+", "+cokeyColumn+", component.compname, component.comppct_r";
                    if(attributetype=="interpretation"){
                        if(ruleDesign=="1"||ruleDesign=="2")p+=", null as interphr";
                    }
                    if(attrib.ToLower()=="chorizon"){
                        if(attribdt=="integer"||attribdt=="float")p+=", null as hzdept_r, null as hzdepb_r, null as actualdepthtop, null as actualdepthbot";
                    }
                    p+=m+", component";
                    if(!string.IsNullOrEmpty(distmdID))p+=", distcompmd";
                    p+=n;
                    // Components join on mukey in MSAccess and SoilDataMart, and on the data map
                    // unit in the other models.
                    if(DBModel==SDVDatabaseModel.MSAccess || DBModel==SDVDatabaseModel.SoilDataMart)p+=" and component.mukey=mapunit.mukey";
                    else p+=" and component.dmuiidref=datamapunit.dmuiid";
                    if(!string.IsNullOrEmpty(distmdID))p+=" and component.coiid=distcompmd.coiidref and distcompmd.distmumdiidref=distmapunitmd.distmumdiid";
                    if(mukeyList.Length>0)p+=" and "+mukeyColumn+" in ("+mukeyList+")";
                    // The same percent filter as the first part, so added components obey the same
                    // cutoff.
                    if(!FetchAllComps(AP)){
                        p+=" and component.comppct_r is not null and component.comppct_r > 0";
                        if(AP.ComponentPercentCutoff.Length>0)p+=" and component.comppct_r >= "+AP.ComponentPercentCutoff;
                    }
                    p+=" and "+cokeyColumn+" not in (select "+(SDMCointerp?"cokey from #sdvmain":cokeyColumn+m+(fromTables.Length==0?"":", "+fromTables)+l)+")";
                    p+=" and "+mukeyColumn+" in (select "+(SDMCointerp?"mukey from #sdvmain":mukeyColumn+m+(fromTables.Length==0?"":", "+fromTables)+l)+")";
                    overallQuery+=p;
                }
            }
            // Last part: one all-null row for each map unit in scope that had no match, so every
            // map unit appears in Results and ends with a null rating.
            p=" union "+j+"null as attributevalue, null as tiebreakvalue"+h;
            if(CompLevelAttrib=="1"){
                p+=", null as cokey, null as compname, null as comppct_r";
                if(attributetype=="interpretation"){
                    if(ruleDesign=="1"||ruleDesign=="2")p+=", null as interphr";
                }
                if(attrib.ToLower()=="chorizon"){
                    if(attribdt=="integer"||attribdt=="float")p+=", null as hzdept_r, null as hzdepb_r, null as actualdepthtop, null as actualdepthbot";
                }
            }
            p+=m;
            p+=n;
            if(mukeyList.Length>0)p+=" and "+mukeyColumn+" in ("+mukeyList+")";
            p+=" and "+mukeyColumn+" not in (select "+(SDMCointerp?"mukey from #sdvmain":mukeyColumn+m+(string.IsNullOrEmpty(fromTables)?"":", "+fromTables)+l)+")";
            overallQuery+=p;
            // UNION also removes duplicate rows across all parts, so identical rows from the first
            // part arrive only once.
            overallQuery+=" order by areasymbol, museq";
            // Temp-table route: the cointerp rows for these map units, and for the rule name when
            // given, are copied into #sdvcointerp. The main SELECT then runs against that copy,
            // because every 'cointerp' in its text is renamed, and stores its rows in #sdvmain.
            // Last, #sdvmain is read with the UNION parts appended. These tables live only in this
            // connection's session.
            try{
            if(SDMCointerp){
                o="select i.cokey, mrulekey, mrulename, ruledepth, interphr, interphrc, seqnum into #sdvcointerp from mapunit m, component c, cointerp i where m.mukey = c.mukey and c.cokey = i.cokey";
                if(mukeyList.Length>0)o+=" and m.mukey in ("+mukeyList+")";
                if(nasisRuleName.Length>0)o+=" and i.mrulename = '"+SqlLiteral(nasisRuleName)+"'";
                if(db is SqlConnection) cmd = new SqlCommand(o, (SqlConnection)db);
                    else cmd = new OleDbCommand(o, (OleDbConnection)db);
                // The copy and the INTO statement each get 240 seconds, the same as the final
                // fill.
                cmd.CommandTimeout=240;
                cmd.ExecuteNonQuery();
                query=query.Replace("cointerp", "#sdvcointerp");
                cmd.CommandText=query;
                cmd.ExecuteNonQuery();
                // The final read starts from the stored rows; overallQuery still adds the other
                // UNION parts and the ORDER BY.
                query="select * from #sdvmain ";
            }

            ds=new DataSet();
            // The main fill also gets 240 seconds instead of the 30-second default.
            ds.Tables.Add(SQLToDataTable(db, DBModel, query+overallQuery, "Results", 240));
            // museq is needed only for the ORDER BY and is dropped once the rows are in order. The
            // string rating and the int pctofmapunit start empty for AggregateData to fill.
            ds.Tables["Results"].Columns.Remove("museq");
            ds.Tables["Results"].Columns.Add("rating", Type.GetType("System.String"));
            ds.Tables["Results"].Columns.Add("pctofmapunit", Type.GetType("System.Int32"));
            ds.AcceptChanges();
            }finally{
            if(SDMCointerp && db.State==ConnectionState.Open){
                // The temp tables are dropped once the fill has copied their rows into the
                // DataSet, or when a step fails, so none stay in the session.
                string dropQuery="if object_id('tempdb..#sdvmain') is not null drop table #sdvmain; if object_id('tempdb..#sdvcointerp') is not null drop table #sdvcointerp";
                if(db is SqlConnection) cmd = new SqlCommand(dropQuery, (SqlConnection)db);
                    else cmd = new OleDbCommand(dropQuery, (OleDbConnection)db);
                cmd.ExecuteNonQuery();
            }
            }
            return(ds);
        }

//------------------------------------
        private static int MonthSequence(string month){
            switch(month){
                case "january": return(1);
                case "february": return(2);
                case "march": return(3);
                case "april": return(4);
                case "may": return(5);
                case "june": return(6);
                case "july": return(7);
                case "august": return(8);
                case "september": return(9);
                case "october": return(10);
                case "november": return(11);
                case "december": return(12);
                default: throw(new Exception("Invalid month specified."));
            }
        }

// ------------------------------------------
        private static DataSet InitiallyAggregateData(DataSet DSData, DataRow DRRule, SDVAggregationParameters AP){
            DataTable drs=DSData.Tables["Results"];
            DataRow[] parents=null, children=null;
            int top, bot, layerCovered, totalCovered;
            double total;
            string attrib=GetAttributeValue(DRRule, "attributetablename"),
                attribdt=GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower(),
                horzaggmeth=GetAttributeValue(DRRule, "horzaggmeth").ToLower();

            if(attrib.ToLower()=="chorizon"){
                if(attribdt=="integer"||attribdt=="float"){
                    // 'keep' exists only so a row can be marked Modified. The deletion step below
                    // removes every row of the component that is not Modified.
                    drs.Columns.Add("keep");
                    // Empty depths become 0. A bottom of 0, as with surface layer or all layers,
                    // makes every horizon count at full thickness.
                    int depthTop=(AP.DepthTop.Length==0?0:Convert.ToInt32(AP.DepthTop));
                    int depthBot=(AP.DepthBot.Length==0?0:Convert.ToInt32(AP.DepthBot));
                    // Only rows whose component has at least one usable horizon carry
                    // actualdepthtop; all-null rows from the UNION are left alone.
                    parents=drs.Select("actualdepthtop is not null");
                    foreach(DataRow parentRow in parents){
                        // Rows already deleted as part of an earlier component are skipped.
                        if(parentRow.RowState==DataRowState.Deleted)continue;
                        // Within one component these are the same rows the depth subqueries
                        // counted, the parent row itself included.
                        children=drs.Select("mukey='"+parentRow["mukey"].ToString()+"' and cokey='"+parentRow["cokey"].ToString()+"' and attributevalue is not null and hzdept_r is not null and hzdepb_r is not null");
                        if(children.Length>0){
                            totalCovered=0;
                            total=0;
                            foreach(DataRow childRow in children){
                                top=Convert.ToInt32(childRow["hzdept_r"]);
                                bot=Convert.ToInt32(childRow["hzdepb_r"]);
                                if(AP.Layers=="all layers" || depthBot==0)layerCovered=bot-top;
                                else layerCovered=Min(bot, depthBot)-Max(top, depthTop);
                                layerCovered=Max(0, layerCovered);
                                totalCovered+=layerCovered;
                                total+=Convert.ToDouble(childRow["attributevalue"])*layerCovered;
                            }
                            if(totalCovered>0){
                                // Writing into attributevalue and tiebreakvalue marks the parent
                                // Modified, so it survives. With no covered thickness the value
                                // becomes null, and the row is still Modified.
                                if(horzaggmeth=="weighted average")parentRow["attributevalue"]=parentRow["tiebreakvalue"]=total/totalCovered;
                                else parentRow["attributevalue"]=parentRow["tiebreakvalue"]=total;
                            }else parentRow["attributevalue"]=DBNull.Value;
                        }else{
                            // With no usable horizon, the row is marked so it survives as it is.
                            parentRow["keep"]="keep";
                        }
                        children=drs.Select("mukey='"+parentRow["mukey"].ToString()+"' and cokey='"+parentRow["cokey"].ToString()+"'");
                        // Deletes every row of the component except the Modified one, leaving one
                        // row per component. Later parents of the same component are already
                        // deleted and get skipped.
                        foreach(DataRow r in children)if(r.RowState!=DataRowState.Modified)r.Delete();
                    }
                    drs.Columns.Remove("keep");
                    // The horizon columns are removed so later stages see the same shape as
                    // non-horizon rules.
                    drs.Columns.Remove("hzdept_r");
                    drs.Columns.Remove("hzdepb_r");
                    drs.Columns.Remove("actualdepthtop");
                    drs.Columns.Remove("actualdepthbot");
                    drs.AcceptChanges();
                }
            }
            return(DSData);
        }

//------------------------------------
        private static int Min(int a, int b) {if(a<b) return(a); else return(b);}
        private static int Max(int a, int b) {if(a>b) return(a); else return(b);}


// -------------------------------------
        private static DataSet ReduceMultiples(DataSet DSData, DataRow DRRule, SDVAggregationParameters AP){
            DataTable drs=DSData.Tables["Results"];
            DataRow[] parents, children;
            bool bCompLevelAttrib=GetAttributeValue(DRRule, "complevelattribflag")=="1";
            drs.Columns.Add("keep");
            // Accepting first makes every row Unchanged, so a row is Modified only once it has
            // been marked.
            drs.AcceptChanges();
            children=drs.Select("tiebreakvalue is not null", "mukey"+(bCompLevelAttrib?", cokey":"")+", tiebreakvalue "+(AP.TiebreakRule=="1"?"desc":""));
            foreach(DataRow child in children){
                // Rows deleted under an earlier key are skipped.
                if(child.RowState==DataRowState.Deleted)continue;
                child["keep"]="keep";
                // The current row is Modified after marking, so it is the one row of its key that
                // the delete below spares.
                parents=drs.Select((bCompLevelAttrib?"mukey='"+child["mukey"].ToString()+"' and cokey='"+child["cokey"].ToString()+"'":"mukey='"+child["mukey"].ToString()+"'"));
                foreach(DataRow parent in parents)if(parent.RowState!=DataRowState.Modified)parent.Delete();
            }
            // Commits the deletions and resets the marks to Unchanged, so pass two protects only
            // the rows it marks itself.
            drs.AcceptChanges();
            // Only keys whose rows all had null tie-breaks still have null rows here; keys settled
            // in pass one have no null rows left.
            children=drs.Select("tiebreakvalue is null", "mukey"+(bCompLevelAttrib?", cokey":""));
            foreach(DataRow child in children){
                if(child.RowState==DataRowState.Deleted)continue;
                child["keep"]="keep";
                parents=drs.Select((bCompLevelAttrib?"mukey='"+child["mukey"].ToString()+"' and cokey='"+child["cokey"].ToString()+"'":"mukey='"+child["mukey"].ToString()+"'"));
                foreach(DataRow parent in parents)if(parent.RowState!=DataRowState.Modified)parent.Delete();
            }
            drs.Columns.Remove("keep");
            drs.AcceptChanges();
            return(DSData);
        }


// -------------------------------------
        private static DataSet ConvertNullsToZeros(DataSet DSData){
            DataTable drs=DSData.Tables["Results"];
            DataRow[] children, parents;
            children=drs.Select("attributevalue is not null");
            foreach(DataRow child in children){
                if(child.RowState==DataRowState.Deleted)continue;
                // Select skips deleted rows, so a map unit already handled for an earlier row is
                // not deleted twice.
                parents=drs.Select("mukey='"+child["mukey"].ToString()+"'");
                foreach(DataRow parent in parents)parent.Delete();
            }
            foreach(DataRow parent in drs.Rows){
                if(parent.RowState==DataRowState.Deleted){
                    parent.RejectChanges();
                    // Both value and tie-break become 0, so a zero also takes part in the
                    // tie-break ordering.
                    if(parent["attributevalue"]==DBNull.Value)parent["attributevalue"]=parent["tiebreakvalue"]=0;
                }
            }
            drs.AcceptChanges();
            return(DSData);
        }

// ------------------------------------------
        private static DataSet AggregateData(DataSet DSData, DataRow DRRule, SDVDatabaseModel DBModel, SDVAggregationParameters AP){
            if(AP.AggregationMethod=="no aggregation necessary"){
                foreach(DataRow dr in DSData.Tables["Results"].Rows){
                    dr["rating"]=dr["attributevalue"];
                    dr["pctofmapunit"]=100;
                }
            }else{
                DataTable dr=DSData.Tables["Results"];
                // Copied before the reduction below, so Comps keeps every component row.
                DataTable dr2=DSData.Tables["Results"].Copy();
                DataRow[] parents=null;
                // Deleting every row of the map unit and then calling RejectChanges on the current
                // one restores only that row. The first row reached for each map unit stays, and
                // the others are committed as deleted.
                foreach(DataRow parent in dr.Rows){
                    if(parent.RowState!=DataRowState.Deleted){
                        parents=dr.Select("mukey='"+parent["mukey"].ToString()+"'");
                        foreach(DataRow r in parents)r.Delete();
                        parent.RejectChanges();
                    }
                }
                dr.AcceptChanges();
                dr2.TableName="Comps";
                DSData.Tables.Add(dr2);
                // Passing false creates no constraints, so mukey need not be unique in Results and
                // no foreign key is enforced. Nested places Comps rows inside their map unit in
                // XML output.
                DSData.Relations.Add("MapunitComps", dr.Columns["mukey"], dr2.Columns["mukey"], false);
                DSData.Relations["MapunitComps"].Nested=true;
                // Removes the all-null rows of unmatched map units from Comps. Without
                // FetchAllComps the test also requires a null comppct_r.
                parents=dr2.Select("cokey is null"+(FetchAllComps(AP)?"":" and comppct_r is null"));
                foreach(DataRow r in parents)r.Delete();
                dr2.AcceptChanges();
                string s, totalpct, order;
                double limitValue;
                DataRow[] nullTiebreaks, conditionGroup;
                DataTable groups;
                DataColumn[] parentColumns, childColumns;
                switch(AP.AggregationMethod){
                    case "percent present":
                        foreach(DataRow parent in dr.Rows){
                            // Percent present: the sum of comppct_r over components that have a
                            // value, or 0 if none. Components at 60% with a value and 25% null
                            // give 60.
                            parent["rating"]=dr2.Compute("sum(comppct_r)", "mukey='"+parent["mukey"].ToString()+"' and attributevalue is not null");
                            if(parent["rating"]==DBNull.Value)parent["rating"]=0;
                            parent["pctofmapunit"]=parent["rating"];
                        }
                        break;
                    case "most limiting":
                    case "least limiting":
                        // The limiting value depends on the rule design. With design '1', most
                        // limiting looks for 1 and least limiting for 0; otherwise the other way
                        // round. A descending sort when the target is 1 puts the target first.
                        if(AP.AggregationMethod=="most limiting")limitValue=(GetAttributeValue(DRRule, "ruledesign")=="1"?1:0);
                        else limitValue=(GetAttributeValue(DRRule, "ruledesign")=="1"?0:1);
                        order=(limitValue==0?"":"desc");
                        foreach(DataRow parent in dr.Rows){
                            // Map units without components keep a null rating; their percent is
                            // computed below over null-valued rows.
                            if(parent.GetChildRows("MapunitComps").Length>0){
                                parents=dr2.Select("mukey='"+parent["mukey"].ToString()+"' and tiebreakvalue is not null", "tiebreakvalue "+order);
                                nullTiebreaks=dr2.Select("mukey='"+parent["mukey"].ToString()+"' and tiebreakvalue is null");
                                if(parents.Length>0){
                                    // If the best tie-break is not exactly the limiting value and
                                    // some component has a null tie-break, that component's value
                                    // is taken. With design '1', most limiting, tie-breaks 0.4 and
                                    // 1.0 give the 1.0 value, while 0.4 and null give the null
                                    // one's value.
                                    if(nullTiebreaks.Length>0 && Convert.ToDouble(parents[0]["tiebreakvalue"])!=limitValue)parent["rating"]=nullTiebreaks[0]["attributevalue"];
                                    else parent["rating"]=parents[0]["attributevalue"];
                                }else parent["rating"]=nullTiebreaks[0]["attributevalue"];
                            }
                            // pctofmapunit sums the percent of components whose value equals the
                            // rating, compared as text; a null rating sums the null-valued
                            // components.
                            s=(parent["rating"]==DBNull.Value?" is null":"='"+parent["rating"].ToString()+"'");
                            parent["pctofmapunit"]=dr2.Compute("sum(comppct_r)", "mukey='"+parent["mukey"].ToString()+"' and attributevalue"+s);
                        }
                        break;
                    case "weighted average":
                        // Weighted average: each weight is the component's comppct_r over the map
                        // unit's total percent of components with a value. Example: 60% valued 10,
                        // 30% valued 20 and 10% null give a total of 90 and a rating of
                        // 10×60/90+20×30/90≈13.33, with pctofmapunit 90.
                        dr2.Columns.Add("totalcomppct", Type.GetType("System.Int32"));
                        foreach(DataRow r in dr2.Rows)
                            r["totalcomppct"]=dr2.Compute("sum(comppct_r)", "mukey='"+r["mukey"].ToString()+"' and attributevalue is not null");
                        // doubleattribute converts the value through an expression column, so the
                        // weighting arithmetic runs in doubles.
                        dr2.Columns.Add("doubleattribute", Type.GetType("System.Double"), "attributevalue");
                        dr2.Columns.Add("weightedattribute", Type.GetType("System.Double"), "doubleattribute * comppct_r / totalcomppct");
                        foreach(DataRow parent in dr.Rows){
                            // Components with null values are excluded both from the sum and from
                            // the total used as divisor.
                            parent["rating"]=dr2.Compute("sum(weightedattribute)", "mukey='"+parent["mukey"].ToString()+"' and attributevalue is not null");
                            parent["pctofmapunit"]=dr2.Compute("sum(comppct_r)", "mukey='"+parent["mukey"].ToString()+"' and attributevalue is not null");
                        }
                        // The weighted column is removed first because it refers to
                        // doubleattribute and totalcomppct.
                        dr2.Columns.Remove("weightedattribute");
                        dr2.Columns.Remove("doubleattribute");
                        dr2.Columns.Remove("totalcomppct");
                        break;
                    case "minimum or maximum":
                        foreach(DataRow parent in dr.Rows){
                            if(parent.GetChildRows("MapunitComps").Length>0){
                                // Minimum or maximum: the highest tie-break when TiebreakRule is
                                // '1', otherwise the lowest.
                                parents=dr2.Select("mukey='"+parent["mukey"].ToString()+"' and tiebreakvalue is not null", "tiebreakvalue "+(AP.TiebreakRule=="1"?"desc":""));
                                // When no component has a tie-break, the map unit's first
                                // component row is used.
                                if(parents.Length==0)parents=dr2.Select("mukey='"+parent["mukey"].ToString()+"'");
                                parent["rating"]=parents[0]["attributevalue"];
                                s=(parent["rating"]==DBNull.Value?" is null":"='"+parent["rating"].ToString()+"'");
                                parent["pctofmapunit"]=dr2.Compute("sum(comppct_r)", "mukey='"+parent["mukey"].ToString()+"' and attributevalue"+s);
                            }
                        }
                        break;
                    case "dominant component":
                        foreach(DataRow parent in dr.Rows){
                            if(parent.GetChildRows("MapunitComps").Length>0){
                                // Dominant component: the largest comppct_r wins, and among
                                // components tied at that percent the tie-break order decides,
                                // falling back to the first tied row. Two 40% components with
                                // tie-breaks 3 and 5 under '1' give the one with 5. pctofmapunit
                                // is that component's own percent.
                                totalpct=dr2.Compute("max(comppct_r)", "mukey='"+parent["mukey"].ToString()+"'").ToString();
                                parents=dr2.Select("mukey='"+parent["mukey"].ToString()+"' and comppct_r="+totalpct+" and tiebreakvalue is not null", "tiebreakvalue "+(AP.TiebreakRule=="1"?"desc":""));
                                if(parents.Length==0)parents=dr2.Select("mukey='"+parent["mukey"].ToString()+"' and comppct_r="+totalpct);
                                parent["rating"]=parents[0]["attributevalue"];
                                parent["pctofmapunit"]=parents[0]["comppct_r"];
                            }
                        }
                        break;
                    case "dominant condition":
                        // Dominant condition: groups keeps every component. Comps is cut to one
                        // row per distinct combination of mukey, value, primary and secondary. A
                        // relation from those rows to groups then gives each condition its total
                        // percent and best tie-break through expression columns.
                        groups=dr2.Copy();
                        groups.TableName="Groups";
                        parentColumns=new DataColumn[]{dr2.Columns["mukey"], dr2.Columns["attributevalue"], dr2.Columns["primaryconstraint"], dr2.Columns["secondaryconstraint"]};
                        childColumns=new DataColumn[]{groups.Columns["mukey"], groups.Columns["attributevalue"], groups.Columns["primaryconstraint"], groups.Columns["secondaryconstraint"]};
                        foreach(DataRow r in dr2.Rows){
                            if(r.RowState!=DataRowState.Deleted){
                                // Filter literals double their apostrophes. An empty value, null
                                // or blank, is matched with 'is null'.
                                s=" and attributevalue"+(r["attributevalue"].ToString().Length>0?"='"+r["attributevalue"].ToString().Replace("'", "''")+"'":" is null");
                                string s2=" and primaryconstraint"+(r["primaryconstraint"].ToString().Length>0?"='"+r["primaryconstraint"].ToString().Replace("'", "''")+"'":" is null");
                                string s3=" and secondaryconstraint"+(r["secondaryconstraint"].ToString().Length>0?"='"+r["secondaryconstraint"].ToString().Replace("'", "''")+"'":" is null");
                                conditionGroup=dr2.Select("mukey='"+r["mukey"].ToString()+"'"+s+s2+s3);
                                foreach(DataRow r2 in conditionGroup)r2.Delete();
                                // Deleting the whole combination and restoring the current row
                                // keeps the first row of each combination.
                                r.RejectChanges();
                            }
                        }
                        dr2.AcceptChanges();
                        DSData.Tables.Add(groups);
                        DSData.Relations.Add("ComponentGroups", parentColumns, childColumns, false);
                        // dc_minmaxtiebreak is the largest tie-break of the condition's components
                        // when TiebreakRule is '1', otherwise the smallest. dc_totalcomppct is
                        // their summed percent.
                        dr2.Columns.Add("dc_minmaxtiebreak", dr2.Columns["tiebreakvalue"].DataType, (AP.TiebreakRule=="1"?"max":"min")+"(Child(ComponentGroups).tiebreakvalue)");
                        dr2.Columns.Add("dc_totalcomppct", Type.GetType("System.Int32"), "sum(Child(ComponentGroups).comppct_r)");
                        dr2.AcceptChanges();
                        order=(AP.TiebreakRule=="1"?" desc":"");
                        foreach(DataRow parent in dr.Rows){
                            if(parent.GetChildRows("MapunitComps").Length>0){
                                totalpct=dr2.Compute("max(dc_totalcomppct)", "mukey='"+parent["mukey"].ToString()+"'").ToString();
                                // Conditions with the largest total percent are sorted by
                                // dc_minmaxtiebreak. Components at 30% and 25% valued A and 45%
                                // valued B give totals A 55 and B 45, so A wins with pctofmapunit
                                // 55. If every total is null the percent filter is dropped.
                                parents=dr2.Select("mukey='"+parent["mukey"].ToString()+(totalpct.Length==0?"'":"' and dc_totalcomppct='"+totalpct+"'"), "dc_minmaxtiebreak"+order);
                                parent["rating"]=parents[0]["attributevalue"];
                                // Ascending DataTable sorts put nulls first, so in ascending order
                                // the first condition with a non-null tie-break is taken when
                                // there is one. Descending order already puts nulls last.
                                if(order=="" && parents[0]["dc_minmaxtiebreak"]==DBNull.Value){
                                    for(int c=1; c<parents.Length; c++){
                                        if(parents[c]["dc_minmaxtiebreak"]!=DBNull.Value){
                                            parent["rating"]=parents[c]["attributevalue"];
                                            break;
                                        }
                                    }
                                }
                                s=(parent["rating"]==DBNull.Value?" is null":"='"+parent["rating"].ToString()+"'");
                                // The percent is summed from groups, which still holds every
                                // component.
                                parent["pctofmapunit"]=groups.Compute("sum(comppct_r)", "mukey='"+parent["mukey"].ToString()+"' and attributevalue"+s);
                            }
                        }
                        // Cleanup goes columns, then relation, then table: the expression columns
                        // refer to the relation, and the relation refers to groups.
                        dr2.Columns.Remove(dr2.Columns["dc_minmaxtiebreak"]);
                        dr2.Columns.Remove(dr2.Columns["dc_totalcomppct"]);
                        DSData.Relations.Remove("ComponentGroups");
                        DSData.Tables.Remove("Groups");
                        break;
                    // Any other method name, including an empty AggregationMethod, throws.
                    default: throw(new Exception("Invalid aggregation method specified."));
                }
                // Results keeps only map unit columns; interphr exists only for interpretations of
                // rule design 1 or 2.
                dr.Columns.Remove("cokey");
                dr.Columns.Remove("compname");
                dr.Columns.Remove("comppct_r");
                if(GetAttributeValue(DRRule, "attributetype").ToLower()=="interpretation"){
                    if(GetAttributeValue(DRRule, "ruledesign")=="1" || GetAttributeValue(DRRule, "ruledesign")=="2"){
                        dr.Columns.Remove("interphr");
                    }
                }
            }
            // Both branches drop the raw value and constraint columns, leaving the map unit
            // fields, rating and pctofmapunit.
            DSData.Tables["Results"].Columns.Remove("attributevalue");
            DSData.Tables["Results"].Columns.Remove("tiebreakvalue");
            DSData.Tables["Results"].Columns.Remove("primaryconstraint");
            DSData.Tables["Results"].Columns.Remove("secondaryconstraint");
            DSData.Tables["Results"].AcceptChanges();
            return(DSData);
        }

// ------------------------------------------
        private static DataSet FinishForDisplay(DataSet DSData, DbConnection db, SDVDatabaseModel DBModel, DataRow DRRule, SDVAggregationParameters AP, int[] mukeys, string distmdID){
            string sAttribDataType;
            StringBuilder sbPartialQuery=new StringBuilder("");

            // Same quoted, comma-separated key list as in FetchData; empty means no map unit
            // filter.
            string where="";
            foreach(int mukey in mukeys){
                if(where.Length>0)where+=",";
                where+="'"+mukey+"'";
            }

            string h, i, k, keyColumn, l, m;
            switch(DBModel){
                case SDVDatabaseModel.MSAccess:
                    k="cointerp";
                    h="mapunit.mukey";
                    i="component.cokey";
                    keyColumn="cokey";
                    l=" from mapunit, component, cointerp";
                    m=" where mapunit.mukey=component.mukey and component.cokey=cointerp.cokey";
                    break;


                case SDVDatabaseModel.NASIS:
                    k="#icomponent";
                    h="lmapunit.lmapunitiid";
                    i="component.coiid";
                    keyColumn="coiidref";
                    l=" from lmapunit, mapunit, datamapunit, component, #icomponent, distlegendmd, distmapunitmd, distcompmd";
                    m=" where lmapunit.muiidref=mapunit.muiid and lmapunit.liidref=distlegendmd.liidref and mapunit.muiid=distmapunitmd.muiidref and datamapunit.dmuiid=distmapunitmd.dmuiidref and distlegendmd.distlegendmdiid=distmapunitmd.distlegendmdiidref and distlegendmd.distmdiidref="+distmdID+" and component.coiid=distcompmd.coiidref and distcompmd.distmumdiidref=distmapunitmd.distmumdiid and component.coiid=#icomponent.coiidref";
                    break;

                case SDVDatabaseModel.Staging:
                    k="icomponent";
                    h="lmapunit.mukey";
                    i="component.coiid";
                    keyColumn="coiidref";
                    l=" from lmapunit, mapunit, correlation, component, icomponent";
                    m=" where lmapunit.muiidref=mapunit.muiid and mapunit.muiid=correlation.muiidref and correlation.dmuiidref=component.dmuiidref and component.coiid=icomponent.coiidref";
                    break;

                default:
                    k="cointerp";
                    h="mapunit.mukey";
                    i="component.cokey";
                    keyColumn="cokey";
                    l=" from mapunit, component, cointerp";
                    m=" where mapunit.mukey=component.mukey and component.cokey=cointerp.cokey";
                    break;
            }
            // The relation is removed before its child table, because a table that is still in a
            // relation cannot be removed.
            if(DSData.Tables.Contains("Comps")){
                DSData.Relations.Remove("MapunitComps");
                DSData.Tables.Remove("Comps");
                DSData.AcceptChanges();
            }
            if(GetAttributeValue(DRRule, "attributetype").ToLower()=="interpretation" && DBModel!=SDVDatabaseModel.NASIS){
                sbPartialQuery=new StringBuilder("");
                // Rows are the rule's ruledepth 0 ratings for each component, ordered by map unit
                // and then by descending percent.
                sbPartialQuery.Append("select "+h+" as mukey, "+i+" as cokey, component.compname, component.comppct_r, interphr, interphrc, component.localphase "+l+m);
                if(where.Length>0)sbPartialQuery.Append(" and "+h+" in (" + where + ")");
                // Null percents are dropped unless FetchAllComps, and the cutoff is applied when
                // one is set. Zero percents are not dropped here.
                if(!FetchAllComps(AP))sbPartialQuery.Append(" and component.comppct_r is not null");
                if(AP.ComponentPercentCutoff.Length>0)sbPartialQuery.Append(" and component.comppct_r >= "+AP.ComponentPercentCutoff);
                sbPartialQuery.Append(" and mrulename = '"+SqlLiteral(GetAttributeValue(DRRule, "nasisrulename"))+"' and ruledepth = 0 order by "+h+", component.comppct_r desc");
                DSData.Tables.Add(SQLToDataTable(db, DBModel, sbPartialQuery.ToString(), "Components"));
                // createConstraints false and Nested true place component rows inside their map
                // unit in XML output, without key checks.
                DSData.Relations.Add("MapunitComponents", DSData.Tables["Results"].Columns["mukey"], DSData.Tables["Components"].Columns["mukey"], false);
                DSData.Relations["MapunitComponents"].Nested=true;
                DataTable dtMapunits=DSData.Tables["Results"], dtComponents=DSData.Tables["Components"];
                // Ratings of integer or float attributes are compared unquoted, others quoted with
                // apostrophes doubled.
                sAttribDataType=GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower()=="integer" || GetAttributeValue(DRRule, "attributelogicaldatatype").ToLower()=="float"?"":"'";
                foreach(DataRow drChild in dtMapunits.Rows){
                    string s="mukey='"+drChild["mukey"].ToString()+"' and ";
                    // Deletes components that do not share the map unit rating. A null rating
                    // deletes those with any class; otherwise those with a null or different class
                    // go. A rating of 'Very limited' keeps only components whose interphrc is
                    // 'Very limited'.
                    if(drChild["rating"]==DBNull.Value){
                        s+="interphrc is not null";
                    }else{
                        s+="(interphrc is null or interphrc<>"+sAttribDataType+drChild["rating"].ToString().Replace("'", "''")+sAttribDataType+")";
                    }
                    DataRow[] componentChildren=dtComponents.Select(s);
                    foreach(DataRow dr in componentChildren) dr.Delete();
                }
                // Commits the deletions, so the loop below sees only the kept components.
                dtComponents.AcceptChanges();
                foreach(DataRow componentChild in dtComponents.Rows){
                    // A local phase is added after the name with a comma, so name N and phase P
                    // become 'N, P'.
                    if(componentChild["localphase"]!=DBNull.Value){
                        componentChild["compname"]=componentChild["compname"].ToString()+", "+componentChild["localphase"].ToString();
                    }
                }
                dtComponents.Columns.Remove("localphase");
                dtComponents.Columns.Remove("interphrc");
                dtComponents.AcceptChanges();
                if(GetAttributeValue(DRRule, "ruledesign")=="1" || GetAttributeValue(DRRule, "ruledesign")=="2"){
                    sbPartialQuery=new StringBuilder("");
                    // Keys are written back to back, and the Replace turns each '' into ','.
                    // Cokeys 11 and 12 give "'11''12'" and then "'11','12'". With no components
                    // left the reasons query is skipped.
                    foreach(DataRow dr in dtComponents.Rows)sbPartialQuery.Append("'"+dr["cokey"].ToString()+"'");
                    if(sbPartialQuery.Length>0){
                        // Reasons are the rule's ruledepth 1 rows for these components, limited to
                        // components whose ruledepth 0 rating is not null, in seqnum order.
                        string query="select "+keyColumn+" as cokey, interphrc, interphr from "+k+" c where mrulename = '"+SqlLiteral(GetAttributeValue(DRRule, "nasisrulename"))+"' and ruledepth = 1 and "+keyColumn+" in ("+sbPartialQuery.Replace("''", "','").ToString()+") and exists (select * from "+k+" where mrulename = c.mrulename and "+keyColumn+" = c."+keyColumn+" and ruledepth = 0 and interphr is not null) order by seqnum";
                        DSData.Tables.Add(SQLToDataTable(db, DBModel, query, "Reasons"));
                        // Reasons nest under their component on cokey, so the XML shows each
                        // component followed by its own reasons.
                        DSData.Relations.Add("ComponentReasons", dtComponents.Columns["cokey"], DSData.Tables["Reasons"].Columns["cokey"], false);
                        DSData.Relations["ComponentReasons"].Nested=true;
                    }
                }
            }

            // An en-US NumberFormat with no group separator, so output uses '.' for decimals and
            // no thousands commas whatever the current culture.
            System.Globalization.NumberFormatInfo nfi=new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            nfi.NumberGroupSeparator="";
            bool rDataTypeIsInt=GetAttributeValue(DRRule, "effectivelogicaldatatype").ToLower()=="integer";
            bool aggMethIsWeightAvg=AP.AggregationMethod=="weighted average" && GetAttributeValue(DRRule, "attributetype").ToLower()=="interpretation";
            // Only integer results, float results and interpretation weighted averages are
            // reformatted; other ratings stay as they are.
            if(rDataTypeIsInt||aggMethIsWeightAvg||GetAttributeValue(DRRule, "effectivelogicaldatatype").ToLower()=="float"){
                DSData.AcceptChanges();
                // Decimals are 0 for integer results, 3 for interpretation weighted averages, and
                // otherwise the rule's attributeprecision, which must parse as an integer.
                string decimals=(rDataTypeIsInt?"0":aggMethIsWeightAvg?"3":GetAttributeValue(DRRule, "attributeprecision"));
                nfi.NumberDecimalDigits=Convert.ToInt32(decimals);
                foreach(DataRow drFromSet in DSData.Tables["Results"].Rows){
                    if(drFromSet["rating"]!=DBNull.Value){
                        // Halves round away from zero before formatting: 2.3456 at 2 decimals
                        // gives '2.35', and 12345.5 at 0 gives '12346'.
                        drFromSet["rating"]=Math.Round(Convert.ToDouble(drFromSet["rating"]), nfi.NumberDecimalDigits, MidpointRounding.AwayFromZero).ToString("N", nfi);
                    }
                }
            }
            DSData.AcceptChanges();
            return(DSData);
        }
// ------------------------------------------
        private static string GetAttributeValue(DataRow r, string s){
            return(r[s].ToString().Trim());
        }

// ------------------------------------------
        private static string SqlLiteral(string value){
            return(value==null?null:value.Replace("'", "''"));
        }

// ------------------------------------------
        private static string XPathLiteral(string value){
            if(value.IndexOf('\'')<0)return("'"+value+"'");
            if(value.IndexOf('"')<0)return("\""+value+"\"");
            return("concat('"+value.Replace("'", "',\"'\",'")+"')");
        }

// ------------------------------------------
        private static string SqlNumber(string value){
            string v=(value==null?"":value.Trim());
            if(!Regex.IsMatch(v, "^[-+]?([0-9]+(\\.[0-9]*)?|\\.[0-9]+)([eE][-+]?[0-9]+)?$"))
                throw(new Exception("An invalid numeric constraint value was specified."));
            return(v);
        }

// ------------------------------------------
        private static bool FetchAllComps(SDVAggregationParameters AP) {
            return((AP.AggregationMethod == "minimum or maximum" ||
                AP.AggregationMethod == "most limiting" || AP.AggregationMethod == "least limiting") && AP.ComponentPercentCutoff.Length == 0);
        }

// ------------------------------------------
        private static void ConvertNasisCodes(DbConnection db, SDVDatabaseModel DBModel, string columnName, string[] choices){
            string query="select distinct ChoiceValue, ChoiceLabel from MetadataDomainDetail d join MetadataTableColumn c on d.DomainID = c.DomainID and c.ColumnPhysicalName = '"+SqlLiteral(columnName)+"'";
            DataTable dt=SQLToDataTable(db, DBModel, query, "choices");
            for(int i=0; i<choices.Length; i++){
                // Labels are quoted with apostrophes doubled, so a label containing an apostrophe
                // still matches.
                DataRow[] drOut=dt.Select("ChoiceLabel='"+SqlLiteral(choices[i])+"'");
                if(drOut.Length>0){
                    choices[i]=drOut[0]["ChoiceValue"].ToString();
                }else choices[i]="0";
            }
        }

//------------------------------------
        private static DataTable SQLToDataTable(DbConnection db, SDVDatabaseModel DBModel, string query, string table){
            return(SQLToDataTable(db, DBModel, query, table, 30));
        }

//------------------------------------
        private static DataTable SQLToDataTable(DbConnection db, SDVDatabaseModel DBModel, string query, string table, int timeout){
            DbDataAdapter adapter=null;
            DataTable d=null;
            try{
                d=new DataTable(table);
                if(DBModel==SDVDatabaseModel.MSAccess) adapter=new OleDbDataAdapter(query, (OleDbConnection)db);
                else adapter=new SqlDataAdapter(query, (SqlConnection)db);
                adapter.SelectCommand.CommandTimeout=timeout;
                adapter.Fill(d);
            }catch(Exception e){
                throw(e);
            }finally{
                // The adapter is disposed on every path; the filled table is not tied to it.
                if(adapter!=null) adapter.Dispose();
            }
            return(d);
        }
// ------------------------------------------
        public class SDVAggregationParameters{
            /// <summary>
            /// Method name in lower case as picked in the form. Empty means none was given, and
            /// AggregateData then throws.
            /// </summary>
            public string AggregationMethod="";
            /// <summary>
            /// Read pairwise by index with SecondaryConstraint, so when the rule has a secondary
            /// column that array must be at least as long. For NASIS and Staging, choice labels are
            /// replaced with codes in place.
            /// </summary>
            public string[] PrimaryConstraint;
            public string[] SecondaryConstraint;
            /// <summary>
            /// Digits from 0 to 100, or empty for no cutoff; written as is into SQL comparisons.
            /// </summary>
            public string ComponentPercentCutoff="";
            /// <summary>
            /// '1' sorts descending so the higher tie-break wins; '-1' or empty sorts ascending.
            /// </summary>
            public string TiebreakRule="";
            /// <summary>
            /// Only 'true' turns on zero-filling and the extra component rows in FetchData.
            /// </summary>
            public string InterpretNullsAsZero="false";
            /// <summary>
            /// 'surface layer', 'depth range', 'all layers' or empty.
            /// </summary>
            public string Layers="";
            /// <summary>
            /// In centimeters once Aggregate has converted inch values; empty when no depth range
            /// is used.
            /// </summary>
            public string DepthTop="";
            public string DepthBot="";
            /// <summary>
            /// 'inches', 'centimeters' or empty; read only during Aggregate's conversion.
            /// </summary>
            public string DepthUOM="";
            /// <summary>
            /// Lower-case month names, which MonthSequence requires for month-level rules.
            /// </summary>
            public string MonthBeg="";
            public string MonthEnd="";
        }
// ------------------------------------------
        public enum SDVDatabaseModel{MSAccess, SoilDataMart, NASIS, Staging, Access=MSAccess};
    }
}
