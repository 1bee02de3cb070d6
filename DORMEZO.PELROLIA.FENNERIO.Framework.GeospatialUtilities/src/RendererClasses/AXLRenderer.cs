/*
 * Re-binds the typed table and relation fields of a strongly typed DataSet partial class to the
 * objects currently held in its base Tables and Relations collections, looking each one up by its
 * exact string name. Twenty-five tables are bound in five groups: VALUEMAPRENDERER, then RANGE,
 * EXACT and OTHER, each followed by five symbol tables (marker, line, polygon, gradient fill, hash
 * line), and finally SIMPLERENDERER with its five _SR symbol tables. Tables are bound before the
 * twenty-three relations. Every table that is found also has its own InitVars called, so nested
 * typed state is refreshed in the same pass.
 */
namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses {
    
    
    public partial class AXLRenderer : global::System.Data.DataSet {

        /// <summary>
        /// Holds no state of its own and gets its result only by name lookup, so every string here
        /// must match the schema's table or relation name exactly. A renamed table whose string is
        /// not updated leaves its field null instead of failing, and later typed access through
        /// that field then meets null.
        /// </summary>
        internal void InitVars() {
            // A missing table gives null, which the cast passes through as null. A table under
            // this name that is not a VALUEMAPRENDERERDataTable makes the explicit cast throw
            // InvalidCastException, stopping the rest of the binding.
            this.tableVALUEMAPRENDERER = ((VALUEMAPRENDERERDataTable)(base.Tables["VALUEMAPRENDERER"]));
            // Each guard lets a DataSet that lacks some tables still bind the rest. Without it, a
            // missing table would throw NullReferenceException on the nested InitVars call and
            // leave all later fields stale.
            if ((this.tableVALUEMAPRENDERER != null)) {
                this.tableVALUEMAPRENDERER.InitVars();
            }
            // RANGE is the parent of the five *_RANGE symbol tables that follow. The same
            // parent-plus-five pattern repeats for EXACT and OTHER, so a new symbol kind needs one
            // block in each of the four groups.
            this.tableRANGE = ((RANGEDataTable)(base.Tables["RANGE"]));
            if ((this.tableRANGE != null)) {
                this.tableRANGE.InitVars();
            }
            this.tableSIMPLEMARKERSYMBOL_RANGE = ((SIMPLEMARKERSYMBOL_RANGEDataTable)(base.Tables["SIMPLEMARKERSYMBOL_RANGE"]));
            if ((this.tableSIMPLEMARKERSYMBOL_RANGE != null)) {
                this.tableSIMPLEMARKERSYMBOL_RANGE.InitVars();
            }
            this.tableSIMPLELINESYMBOL_RANGE = ((SIMPLELINESYMBOL_RANGEDataTable)(base.Tables["SIMPLELINESYMBOL_RANGE"]));
            if ((this.tableSIMPLELINESYMBOL_RANGE != null)) {
                this.tableSIMPLELINESYMBOL_RANGE.InitVars();
            }
            this.tableSIMPLEPOLYGONSYMBOL_RANGE = ((SIMPLEPOLYGONSYMBOL_RANGEDataTable)(base.Tables["SIMPLEPOLYGONSYMBOL_RANGE"]));
            if ((this.tableSIMPLEPOLYGONSYMBOL_RANGE != null)) {
                this.tableSIMPLEPOLYGONSYMBOL_RANGE.InitVars();
            }
            this.tableGRADIENTFILLSYMBOL_RANGE = ((GRADIENTFILLSYMBOL_RANGEDataTable)(base.Tables["GRADIENTFILLSYMBOL_RANGE"]));
            if ((this.tableGRADIENTFILLSYMBOL_RANGE != null)) {
                this.tableGRADIENTFILLSYMBOL_RANGE.InitVars();
            }
            this.tableHASHLINESYMBOL_RANGE = ((HASHLINESYMBOL_RANGEDataTable)(base.Tables["HASHLINESYMBOL_RANGE"]));
            if ((this.tableHASHLINESYMBOL_RANGE != null)) {
                this.tableHASHLINESYMBOL_RANGE.InitVars();
            }
            // The EXACT group mirrors the RANGE group table for table, differing only in the
            // _EXACT suffix of each name string and type.
            this.tableEXACT = ((EXACTDataTable)(base.Tables["EXACT"]));
            if ((this.tableEXACT != null)) {
                this.tableEXACT.InitVars();
            }
            this.tableSIMPLEMARKERSYMBOL_EXACT = ((SIMPLEMARKERSYMBOL_EXACTDataTable)(base.Tables["SIMPLEMARKERSYMBOL_EXACT"]));
            if ((this.tableSIMPLEMARKERSYMBOL_EXACT != null)) {
                this.tableSIMPLEMARKERSYMBOL_EXACT.InitVars();
            }
            this.tableSIMPLELINESYMBOL_EXACT = ((SIMPLELINESYMBOL_EXACTDataTable)(base.Tables["SIMPLELINESYMBOL_EXACT"]));
            if ((this.tableSIMPLELINESYMBOL_EXACT != null)) {
                this.tableSIMPLELINESYMBOL_EXACT.InitVars();
            }
            this.tableSIMPLEPOLYGONSYMBOL_EXACT = ((SIMPLEPOLYGONSYMBOL_EXACTDataTable)(base.Tables["SIMPLEPOLYGONSYMBOL_EXACT"]));
            if ((this.tableSIMPLEPOLYGONSYMBOL_EXACT != null)) {
                this.tableSIMPLEPOLYGONSYMBOL_EXACT.InitVars();
            }
            this.tableGRADIENTFILLSYMBOL_EXACT = ((GRADIENTFILLSYMBOL_EXACTDataTable)(base.Tables["GRADIENTFILLSYMBOL_EXACT"]));
            if ((this.tableGRADIENTFILLSYMBOL_EXACT != null)) {
                this.tableGRADIENTFILLSYMBOL_EXACT.InitVars();
            }
            this.tableHASHLINESYMBOL_EXACT = ((HASHLINESYMBOL_EXACTDataTable)(base.Tables["HASHLINESYMBOL_EXACT"]));
            if ((this.tableHASHLINESYMBOL_EXACT != null)) {
                this.tableHASHLINESYMBOL_EXACT.InitVars();
            }
            // The OTHER group uses the same five symbol kinds with the _OTHER suffix.
            this.tableOTHER = ((OTHERDataTable)(base.Tables["OTHER"]));
            if ((this.tableOTHER != null)) {
                this.tableOTHER.InitVars();
            }
            this.tableSIMPLEMARKERSYMBOL_OTHER = ((SIMPLEMARKERSYMBOL_OTHERDataTable)(base.Tables["SIMPLEMARKERSYMBOL_OTHER"]));
            if ((this.tableSIMPLEMARKERSYMBOL_OTHER != null)) {
                this.tableSIMPLEMARKERSYMBOL_OTHER.InitVars();
            }
            this.tableSIMPLELINESYMBOL_OTHER = ((SIMPLELINESYMBOL_OTHERDataTable)(base.Tables["SIMPLELINESYMBOL_OTHER"]));
            if ((this.tableSIMPLELINESYMBOL_OTHER != null)) {
                this.tableSIMPLELINESYMBOL_OTHER.InitVars();
            }
            this.tableSIMPLEPOLYGONSYMBOL_OTHER = ((SIMPLEPOLYGONSYMBOL_OTHERDataTable)(base.Tables["SIMPLEPOLYGONSYMBOL_OTHER"]));
            if ((this.tableSIMPLEPOLYGONSYMBOL_OTHER != null)) {
                this.tableSIMPLEPOLYGONSYMBOL_OTHER.InitVars();
            }
            this.tableGRADIENTFILLSYMBOL_OTHER = ((GRADIENTFILLSYMBOL_OTHERDataTable)(base.Tables["GRADIENTFILLSYMBOL_OTHER"]));
            if ((this.tableGRADIENTFILLSYMBOL_OTHER != null)) {
                this.tableGRADIENTFILLSYMBOL_OTHER.InitVars();
            }
            this.tableHASHLINESYMBOL_OTHER = ((HASHLINESYMBOL_OTHERDataTable)(base.Tables["HASHLINESYMBOL_OTHER"]));
            if ((this.tableHASHLINESYMBOL_OTHER != null)) {
                this.tableHASHLINESYMBOL_OTHER.InitVars();
            }
            // SIMPLERENDERER and its _SR tables form the fifth group. Unlike RANGE, EXACT and
            // OTHER, this parent is not tied to VALUEMAPRENDERER by any relation bound below.
            this.tableSIMPLERENDERER = ((SIMPLERENDERERDataTable)(base.Tables["SIMPLERENDERER"]));
            if ((this.tableSIMPLERENDERER != null)) {
                this.tableSIMPLERENDERER.InitVars();
            }
            this.tableSIMPLEMARKERSYMBOL_SR = ((SIMPLEMARKERSYMBOL_SRDataTable)(base.Tables["SIMPLEMARKERSYMBOL_SR"]));
            if ((this.tableSIMPLEMARKERSYMBOL_SR != null)) {
                this.tableSIMPLEMARKERSYMBOL_SR.InitVars();
            }
            this.tableSIMPLELINESYMBOL_SR = ((SIMPLELINESYMBOL_SRDataTable)(base.Tables["SIMPLELINESYMBOL_SR"]));
            if ((this.tableSIMPLELINESYMBOL_SR != null)) {
                this.tableSIMPLELINESYMBOL_SR.InitVars();
            }
            this.tableSIMPLEPOLYGONSYMBOL_SR = ((SIMPLEPOLYGONSYMBOL_SRDataTable)(base.Tables["SIMPLEPOLYGONSYMBOL_SR"]));
            if ((this.tableSIMPLEPOLYGONSYMBOL_SR != null)) {
                this.tableSIMPLEPOLYGONSYMBOL_SR.InitVars();
            }
            this.tableGRADIENTFILLSYMBOL_SR = ((GRADIENTFILLSYMBOL_SRDataTable)(base.Tables["GRADIENTFILLSYMBOL_SR"]));
            if ((this.tableGRADIENTFILLSYMBOL_SR != null)) {
                this.tableGRADIENTFILLSYMBOL_SR.InitVars();
            }
            this.tableHASHLINESYMBOL_SR = ((HASHLINESYMBOL_SRDataTable)(base.Tables["HASHLINESYMBOL_SR"]));
            if ((this.tableHASHLINESYMBOL_SR != null)) {
                this.tableHASHLINESYMBOL_SR.InitVars();
            }
            // Relation lookups come after all tables and have no null guards, since nothing is
            // called on them here. A missing name simply leaves the field null. Each name follows
            // the form parent_child, for example RANGE_SIMPLEMARKERSYMBOL_RANGE links RANGE to
            // SIMPLEMARKERSYMBOL_RANGE.
            this.relationRANGE_SIMPLEMARKERSYMBOL_RANGE = base.Relations["RANGE_SIMPLEMARKERSYMBOL_RANGE"];
            this.relationRANGE_SIMPLELINESYMBOL_RANGE = base.Relations["RANGE_SIMPLELINESYMBOL_RANGE"];
            this.relationRANGE_SIMPLEPOLYGONSYMBOL_RANGE = base.Relations["RANGE_SIMPLEPOLYGONSYMBOL_RANGE"];
            this.relationRANGE_GRADIENTFILLSYMBOL_RANGE = base.Relations["RANGE_GRADIENTFILLSYMBOL_RANGE"];
            this.relationRANGE_HASHLINESYMBOL_RANGE = base.Relations["RANGE_HASHLINESYMBOL_RANGE"];
            // These five relations link EXACT to its symbol tables, and the next five do the same
            // for OTHER, matching the RANGE relations one for one.
            this.relationEXACT_SIMPLEMARKERSYMBOL_EXACT = base.Relations["EXACT_SIMPLEMARKERSYMBOL_EXACT"];
            this.relationEXACT_SIMPLELINESYMBOL_EXACT = base.Relations["EXACT_SIMPLELINESYMBOL_EXACT"];
            this.relationEXACT_SIMPLEPOLYGONSYMBOL_EXACT = base.Relations["EXACT_SIMPLEPOLYGONSYMBOL_EXACT"];
            this.relationEXACT_GRADIENTFILLSYMBOL_EXACT = base.Relations["EXACT_GRADIENTFILLSYMBOL_EXACT"];
            this.relationEXACT_HASHLINESYMBOL_EXACT = base.Relations["EXACT_HASHLINESYMBOL_EXACT"];
            this.relationOTHER_SIMPLEMARKERSYMBOL_OTHER = base.Relations["OTHER_SIMPLEMARKERSYMBOL_OTHER"];
            this.relationOTHER_SIMPLELINESYMBOL_OTHER = base.Relations["OTHER_SIMPLELINESYMBOL_OTHER"];
            this.relationOTHER_SIMPLEPOLYGONSYMBOL_OTHER = base.Relations["OTHER_SIMPLEPOLYGONSYMBOL_OTHER"];
            this.relationOTHER_GRADIENTFILLSYMBOL_OTHER = base.Relations["OTHER_GRADIENTFILLSYMBOL_OTHER"];
            this.relationOTHER_HASHLINESYMBOL_OTHER = base.Relations["OTHER_HASHLINESYMBOL_OTHER"];
            // These three relations give VALUEMAPRENDERER a two-level hierarchy, renderer to value
            // class (RANGE, EXACT, OTHER) to symbol. A path from a VALUEMAPRENDERER row to a
            // symbol row therefore passes through two relations.
            this.relationVALUEMAPRENDERER_RANGE = base.Relations["VALUEMAPRENDERER_RANGE"];
            this.relationVALUEMAPRENDERER_EXACT = base.Relations["VALUEMAPRENDERER_EXACT"];
            this.relationVALUEMAPRENDERER_OTHER = base.Relations["VALUEMAPRENDERER_OTHER"];
            // SIMPLERENDERER reaches its symbol tables through a single level of relations, one
            // for each of the five _SR tables.
            this.relationSIMPLERENDERER_SIMPLEMARKERSYMBOL_SR = base.Relations["SIMPLERENDERER_SIMPLEMARKERSYMBOL_SR"];
            this.relationSIMPLERENDERER_SIMPLELINESYMBOL_SR = base.Relations["SIMPLERENDERER_SIMPLELINESYMBOL_SR"];
            this.relationSIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR = base.Relations["SIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR"];
            this.relationSIMPLERENDERER_GRADIENTFILLSYMBOL_SR = base.Relations["SIMPLERENDERER_GRADIENTFILLSYMBOL_SR"];
            // Each relation field is named "relation" plus the relation name. A new relation added
            // to the schema needs both its field and a lookup line here, or the field stays
            // unassigned after rebinding.
            this.relationSIMPLERENDERER_HASHLINESYMBOL_SR = base.Relations["SIMPLERENDERER_HASHLINESYMBOL_SR"];
        }
    }
}

#pragma warning restore 1591
