#pragma warning disable 1591

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Diagnostics.DebuggerStepThrough()]
    public partial class AXLRenderer : System.Data.DataSet {
        private void InitClass() {
            this.DataSetName = "GROUPRENDERER";
            this.Prefix = "";
            this.Namespace = "";
            this.Locale = new System.Globalization.CultureInfo("en-US");
            this.CaseSensitive = false;
            this.EnforceConstraints = true;
            this.tableVALUEMAPRENDERER = new VALUEMAPRENDERERDataTable();
            base.Tables.Add(this.tableVALUEMAPRENDERER);
            this.tableRANGE = new RANGEDataTable();
            base.Tables.Add(this.tableRANGE);
            this.tableSIMPLEMARKERSYMBOL_RANGE = new SIMPLEMARKERSYMBOL_RANGEDataTable();
            base.Tables.Add(this.tableSIMPLEMARKERSYMBOL_RANGE);
            this.tableSIMPLELINESYMBOL_RANGE = new SIMPLELINESYMBOL_RANGEDataTable();
            base.Tables.Add(this.tableSIMPLELINESYMBOL_RANGE);
            this.tableSIMPLEPOLYGONSYMBOL_RANGE = new SIMPLEPOLYGONSYMBOL_RANGEDataTable();
            base.Tables.Add(this.tableSIMPLEPOLYGONSYMBOL_RANGE);
            this.tableGRADIENTFILLSYMBOL_RANGE = new GRADIENTFILLSYMBOL_RANGEDataTable();
            base.Tables.Add(this.tableGRADIENTFILLSYMBOL_RANGE);
            this.tableHASHLINESYMBOL_RANGE = new HASHLINESYMBOL_RANGEDataTable();
            base.Tables.Add(this.tableHASHLINESYMBOL_RANGE);
            this.tableEXACT = new EXACTDataTable();
            base.Tables.Add(this.tableEXACT);
            this.tableSIMPLEMARKERSYMBOL_EXACT = new SIMPLEMARKERSYMBOL_EXACTDataTable();
            base.Tables.Add(this.tableSIMPLEMARKERSYMBOL_EXACT);
            this.tableSIMPLELINESYMBOL_EXACT = new SIMPLELINESYMBOL_EXACTDataTable();
            base.Tables.Add(this.tableSIMPLELINESYMBOL_EXACT);
            this.tableSIMPLEPOLYGONSYMBOL_EXACT = new SIMPLEPOLYGONSYMBOL_EXACTDataTable();
            base.Tables.Add(this.tableSIMPLEPOLYGONSYMBOL_EXACT);
            this.tableGRADIENTFILLSYMBOL_EXACT = new GRADIENTFILLSYMBOL_EXACTDataTable();
            base.Tables.Add(this.tableGRADIENTFILLSYMBOL_EXACT);
            this.tableHASHLINESYMBOL_EXACT = new HASHLINESYMBOL_EXACTDataTable();
            base.Tables.Add(this.tableHASHLINESYMBOL_EXACT);
            this.tableOTHER = new OTHERDataTable();
            base.Tables.Add(this.tableOTHER);
            this.tableSIMPLEMARKERSYMBOL_OTHER = new SIMPLEMARKERSYMBOL_OTHERDataTable();
            base.Tables.Add(this.tableSIMPLEMARKERSYMBOL_OTHER);
            this.tableSIMPLELINESYMBOL_OTHER = new SIMPLELINESYMBOL_OTHERDataTable();
            base.Tables.Add(this.tableSIMPLELINESYMBOL_OTHER);
            this.tableSIMPLEPOLYGONSYMBOL_OTHER = new SIMPLEPOLYGONSYMBOL_OTHERDataTable();
            base.Tables.Add(this.tableSIMPLEPOLYGONSYMBOL_OTHER);
            this.tableGRADIENTFILLSYMBOL_OTHER = new GRADIENTFILLSYMBOL_OTHERDataTable();
            base.Tables.Add(this.tableGRADIENTFILLSYMBOL_OTHER);
            this.tableHASHLINESYMBOL_OTHER = new HASHLINESYMBOL_OTHERDataTable();
            base.Tables.Add(this.tableHASHLINESYMBOL_OTHER);
            this.tableSIMPLERENDERER = new SIMPLERENDERERDataTable();
            base.Tables.Add(this.tableSIMPLERENDERER);
            this.tableSIMPLEMARKERSYMBOL_SR = new SIMPLEMARKERSYMBOL_SRDataTable();
            base.Tables.Add(this.tableSIMPLEMARKERSYMBOL_SR);
            this.tableSIMPLELINESYMBOL_SR = new SIMPLELINESYMBOL_SRDataTable();
            base.Tables.Add(this.tableSIMPLELINESYMBOL_SR);
            this.tableSIMPLEPOLYGONSYMBOL_SR = new SIMPLEPOLYGONSYMBOL_SRDataTable();
            base.Tables.Add(this.tableSIMPLEPOLYGONSYMBOL_SR);
            this.tableGRADIENTFILLSYMBOL_SR = new GRADIENTFILLSYMBOL_SRDataTable();
            base.Tables.Add(this.tableGRADIENTFILLSYMBOL_SR);
            this.tableHASHLINESYMBOL_SR = new HASHLINESYMBOL_SRDataTable();
            base.Tables.Add(this.tableHASHLINESYMBOL_SR);
            System.Data.ForeignKeyConstraint fkc;
            fkc = new System.Data.ForeignKeyConstraint("VALUEMAPRENDERER_RANGE", new System.Data.DataColumn[] {
                        this.tableVALUEMAPRENDERER.VALUEMAPRENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableRANGE.VALUEMAPRENDERER_IdColumn});
            this.tableRANGE.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("RANGE_SIMPLEMARKERSYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_RANGE.RANGE_IdColumn});
            this.tableSIMPLEMARKERSYMBOL_RANGE.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("RANGE_SIMPLELINESYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_RANGE.RANGE_IdColumn});
            this.tableSIMPLELINESYMBOL_RANGE.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("RANGE_SIMPLEPOLYGONSYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_RANGE.RANGE_IdColumn});
            this.tableSIMPLEPOLYGONSYMBOL_RANGE.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("RANGE_GRADIENTFILLSYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_RANGE.RANGE_IdColumn});
            this.tableGRADIENTFILLSYMBOL_RANGE.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("RANGE_HASHLINESYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_RANGE.RANGE_IdColumn});
            this.tableHASHLINESYMBOL_RANGE.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("VALUEMAPRENDERER_EXACT", new System.Data.DataColumn[] {
                        this.tableVALUEMAPRENDERER.VALUEMAPRENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableEXACT.VALUEMAPRENDERER_IdColumn});
            this.tableEXACT.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("EXACT_SIMPLEMARKERSYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_EXACT.EXACT_IdColumn});
            this.tableSIMPLEMARKERSYMBOL_EXACT.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("EXACT_SIMPLELINESYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_EXACT.EXACT_IdColumn});
            this.tableSIMPLELINESYMBOL_EXACT.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("EXACT_SIMPLEPOLYGONSYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_EXACT.EXACT_IdColumn});
            this.tableSIMPLEPOLYGONSYMBOL_EXACT.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("EXACT_GRADIENTFILLSYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_EXACT.EXACT_IdColumn});
            this.tableGRADIENTFILLSYMBOL_EXACT.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("EXACT_HASHLINESYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_EXACT.EXACT_IdColumn});
            this.tableHASHLINESYMBOL_EXACT.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("VALUEMAPRENDERER_OTHER", new System.Data.DataColumn[] {
                        this.tableVALUEMAPRENDERER.VALUEMAPRENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableOTHER.VALUEMAPRENDERER_IdColumn});
            this.tableOTHER.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("OTHER_SIMPLEMARKERSYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_OTHER.OTHER_IdColumn});
            this.tableSIMPLEMARKERSYMBOL_OTHER.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("OTHER_SIMPLELINESYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_OTHER.OTHER_IdColumn});
            this.tableSIMPLELINESYMBOL_OTHER.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("OTHER_SIMPLEPOLYGONSYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_OTHER.OTHER_IdColumn});
            this.tableSIMPLEPOLYGONSYMBOL_OTHER.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("OTHER_GRADIENTFILLSYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_OTHER.OTHER_IdColumn});
            this.tableGRADIENTFILLSYMBOL_OTHER.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("OTHER_HASHLINESYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_OTHER.OTHER_IdColumn});
            this.tableHASHLINESYMBOL_OTHER.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("SIMPLERENDERER_SIMPLEMARKERSYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_SR.SIMPLERENDERER_IdColumn});
            this.tableSIMPLEMARKERSYMBOL_SR.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("SIMPLERENDERER_SIMPLELINESYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_SR.SIMPLERENDERER_IdColumn});
            this.tableSIMPLELINESYMBOL_SR.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("SIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_SR.SIMPLERENDERER_IdColumn});
            this.tableSIMPLEPOLYGONSYMBOL_SR.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("SIMPLERENDERER_GRADIENTFILLSYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_SR.SIMPLERENDERER_IdColumn});
            this.tableGRADIENTFILLSYMBOL_SR.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("SIMPLERENDERER_HASHLINESYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_SR.SIMPLERENDERER_IdColumn});
            this.tableHASHLINESYMBOL_SR.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            this.relationRANGE_SIMPLEMARKERSYMBOL_RANGE = new System.Data.DataRelation("RANGE_SIMPLEMARKERSYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_RANGE.RANGE_IdColumn}, false);
            this.relationRANGE_SIMPLEMARKERSYMBOL_RANGE.Nested = true;
            this.Relations.Add(this.relationRANGE_SIMPLEMARKERSYMBOL_RANGE);
            this.relationRANGE_SIMPLELINESYMBOL_RANGE = new System.Data.DataRelation("RANGE_SIMPLELINESYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_RANGE.RANGE_IdColumn}, false);
            this.relationRANGE_SIMPLELINESYMBOL_RANGE.Nested = true;
            this.Relations.Add(this.relationRANGE_SIMPLELINESYMBOL_RANGE);
            this.relationRANGE_SIMPLEPOLYGONSYMBOL_RANGE = new System.Data.DataRelation("RANGE_SIMPLEPOLYGONSYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_RANGE.RANGE_IdColumn}, false);
            this.relationRANGE_SIMPLEPOLYGONSYMBOL_RANGE.Nested = true;
            this.Relations.Add(this.relationRANGE_SIMPLEPOLYGONSYMBOL_RANGE);
            this.relationRANGE_GRADIENTFILLSYMBOL_RANGE = new System.Data.DataRelation("RANGE_GRADIENTFILLSYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_RANGE.RANGE_IdColumn}, false);
            this.relationRANGE_GRADIENTFILLSYMBOL_RANGE.Nested = true;
            this.Relations.Add(this.relationRANGE_GRADIENTFILLSYMBOL_RANGE);
            this.relationRANGE_HASHLINESYMBOL_RANGE = new System.Data.DataRelation("RANGE_HASHLINESYMBOL_RANGE", new System.Data.DataColumn[] {
                        this.tableRANGE.RANGE_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_RANGE.RANGE_IdColumn}, false);
            this.relationRANGE_HASHLINESYMBOL_RANGE.Nested = true;
            this.Relations.Add(this.relationRANGE_HASHLINESYMBOL_RANGE);
            this.relationEXACT_SIMPLEMARKERSYMBOL_EXACT = new System.Data.DataRelation("EXACT_SIMPLEMARKERSYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_EXACT.EXACT_IdColumn}, false);
            this.relationEXACT_SIMPLEMARKERSYMBOL_EXACT.Nested = true;
            this.Relations.Add(this.relationEXACT_SIMPLEMARKERSYMBOL_EXACT);
            this.relationEXACT_SIMPLELINESYMBOL_EXACT = new System.Data.DataRelation("EXACT_SIMPLELINESYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_EXACT.EXACT_IdColumn}, false);
            this.relationEXACT_SIMPLELINESYMBOL_EXACT.Nested = true;
            this.Relations.Add(this.relationEXACT_SIMPLELINESYMBOL_EXACT);
            this.relationEXACT_SIMPLEPOLYGONSYMBOL_EXACT = new System.Data.DataRelation("EXACT_SIMPLEPOLYGONSYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_EXACT.EXACT_IdColumn}, false);
            this.relationEXACT_SIMPLEPOLYGONSYMBOL_EXACT.Nested = true;
            this.Relations.Add(this.relationEXACT_SIMPLEPOLYGONSYMBOL_EXACT);
            this.relationEXACT_GRADIENTFILLSYMBOL_EXACT = new System.Data.DataRelation("EXACT_GRADIENTFILLSYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_EXACT.EXACT_IdColumn}, false);
            this.relationEXACT_GRADIENTFILLSYMBOL_EXACT.Nested = true;
            this.Relations.Add(this.relationEXACT_GRADIENTFILLSYMBOL_EXACT);
            this.relationEXACT_HASHLINESYMBOL_EXACT = new System.Data.DataRelation("EXACT_HASHLINESYMBOL_EXACT", new System.Data.DataColumn[] {
                        this.tableEXACT.EXACT_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_EXACT.EXACT_IdColumn}, false);
            this.relationEXACT_HASHLINESYMBOL_EXACT.Nested = true;
            this.Relations.Add(this.relationEXACT_HASHLINESYMBOL_EXACT);
            this.relationOTHER_SIMPLEMARKERSYMBOL_OTHER = new System.Data.DataRelation("OTHER_SIMPLEMARKERSYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_OTHER.OTHER_IdColumn}, false);
            this.relationOTHER_SIMPLEMARKERSYMBOL_OTHER.Nested = true;
            this.Relations.Add(this.relationOTHER_SIMPLEMARKERSYMBOL_OTHER);
            this.relationOTHER_SIMPLELINESYMBOL_OTHER = new System.Data.DataRelation("OTHER_SIMPLELINESYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_OTHER.OTHER_IdColumn}, false);
            this.relationOTHER_SIMPLELINESYMBOL_OTHER.Nested = true;
            this.Relations.Add(this.relationOTHER_SIMPLELINESYMBOL_OTHER);
            this.relationOTHER_SIMPLEPOLYGONSYMBOL_OTHER = new System.Data.DataRelation("OTHER_SIMPLEPOLYGONSYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_OTHER.OTHER_IdColumn}, false);
            this.relationOTHER_SIMPLEPOLYGONSYMBOL_OTHER.Nested = true;
            this.Relations.Add(this.relationOTHER_SIMPLEPOLYGONSYMBOL_OTHER);
            this.relationOTHER_GRADIENTFILLSYMBOL_OTHER = new System.Data.DataRelation("OTHER_GRADIENTFILLSYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_OTHER.OTHER_IdColumn}, false);
            this.relationOTHER_GRADIENTFILLSYMBOL_OTHER.Nested = true;
            this.Relations.Add(this.relationOTHER_GRADIENTFILLSYMBOL_OTHER);
            this.relationOTHER_HASHLINESYMBOL_OTHER = new System.Data.DataRelation("OTHER_HASHLINESYMBOL_OTHER", new System.Data.DataColumn[] {
                        this.tableOTHER.OTHER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_OTHER.OTHER_IdColumn}, false);
            this.relationOTHER_HASHLINESYMBOL_OTHER.Nested = true;
            this.Relations.Add(this.relationOTHER_HASHLINESYMBOL_OTHER);
            this.relationVALUEMAPRENDERER_RANGE = new System.Data.DataRelation("VALUEMAPRENDERER_RANGE", new System.Data.DataColumn[] {
                        this.tableVALUEMAPRENDERER.VALUEMAPRENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableRANGE.VALUEMAPRENDERER_IdColumn}, false);
            this.relationVALUEMAPRENDERER_RANGE.Nested = true;
            this.Relations.Add(this.relationVALUEMAPRENDERER_RANGE);
            this.relationVALUEMAPRENDERER_EXACT = new System.Data.DataRelation("VALUEMAPRENDERER_EXACT", new System.Data.DataColumn[] {
                        this.tableVALUEMAPRENDERER.VALUEMAPRENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableEXACT.VALUEMAPRENDERER_IdColumn}, false);
            this.relationVALUEMAPRENDERER_EXACT.Nested = true;
            this.Relations.Add(this.relationVALUEMAPRENDERER_EXACT);
            this.relationVALUEMAPRENDERER_OTHER = new System.Data.DataRelation("VALUEMAPRENDERER_OTHER", new System.Data.DataColumn[] {
                        this.tableVALUEMAPRENDERER.VALUEMAPRENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableOTHER.VALUEMAPRENDERER_IdColumn}, false);
            this.relationVALUEMAPRENDERER_OTHER.Nested = true;
            this.Relations.Add(this.relationVALUEMAPRENDERER_OTHER);
            this.relationSIMPLERENDERER_SIMPLEMARKERSYMBOL_SR = new System.Data.DataRelation("SIMPLERENDERER_SIMPLEMARKERSYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEMARKERSYMBOL_SR.SIMPLERENDERER_IdColumn}, false);
            this.relationSIMPLERENDERER_SIMPLEMARKERSYMBOL_SR.Nested = true;
            this.Relations.Add(this.relationSIMPLERENDERER_SIMPLEMARKERSYMBOL_SR);
            this.relationSIMPLERENDERER_SIMPLELINESYMBOL_SR = new System.Data.DataRelation("SIMPLERENDERER_SIMPLELINESYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLELINESYMBOL_SR.SIMPLERENDERER_IdColumn}, false);
            this.relationSIMPLERENDERER_SIMPLELINESYMBOL_SR.Nested = true;
            this.Relations.Add(this.relationSIMPLERENDERER_SIMPLELINESYMBOL_SR);
            this.relationSIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR = new System.Data.DataRelation("SIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableSIMPLEPOLYGONSYMBOL_SR.SIMPLERENDERER_IdColumn}, false);
            this.relationSIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR.Nested = true;
            this.Relations.Add(this.relationSIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR);
            this.relationSIMPLERENDERER_GRADIENTFILLSYMBOL_SR = new System.Data.DataRelation("SIMPLERENDERER_GRADIENTFILLSYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableGRADIENTFILLSYMBOL_SR.SIMPLERENDERER_IdColumn}, false);
            this.relationSIMPLERENDERER_GRADIENTFILLSYMBOL_SR.Nested = true;
            this.Relations.Add(this.relationSIMPLERENDERER_GRADIENTFILLSYMBOL_SR);
            this.relationSIMPLERENDERER_HASHLINESYMBOL_SR = new System.Data.DataRelation("SIMPLERENDERER_HASHLINESYMBOL_SR", new System.Data.DataColumn[] {
                        this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn}, new System.Data.DataColumn[] {
                        this.tableHASHLINESYMBOL_SR.SIMPLERENDERER_IdColumn}, false);
            this.relationSIMPLERENDERER_HASHLINESYMBOL_SR.Nested = true;
            this.Relations.Add(this.relationSIMPLERENDERER_HASHLINESYMBOL_SR);
        }
    }
}

#pragma warning restore 1591
