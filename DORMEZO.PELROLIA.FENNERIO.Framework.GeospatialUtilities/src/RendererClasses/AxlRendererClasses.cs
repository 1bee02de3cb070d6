#pragma warning disable 1591

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class AXLRenderer : global::System.Data.DataSet {
        public partial class HASHLINESYMBOL_SRDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// base.Clone builds the copy through CreateInstance and then copies this table's
            /// schema into it. InitVars must run afterwards so the copy's column fields point at
            /// the columns the copy actually holds, found by name. Without it, the typed row
            /// properties of the clone would not read the clone's own columns.
            /// </summary>
            public override global::System.Data.DataTable Clone() {
                DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses.AXLRenderer.HASHLINESYMBOL_SRDataTable cln = ((DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses.AXLRenderer.HASHLINESYMBOL_SRDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Returning this exact type means copies made through the base DataTable stay
            /// HASHLINESYMBOL_SRDataTable instances. The cast in Clone depends on this and would
            /// throw if a plain DataTable came back.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses.AXLRenderer.HASHLINESYMBOL_SRDataTable();
            }
            
            /// <summary>
            /// Each lookup is by column name, so these names must match the ones used in InitClass.
            /// A name that is absent from Columns leaves the field null, and the row property that
            /// uses it then fails.
            /// </summary>
            internal void InitVars() {
                this.columncolor = base.Columns["color"];
                this.columnlinethickness = base.Columns["linethickness"];
                this.columntickthickness = base.Columns["tickthickness"];
                this.columntransparency = base.Columns["transparency"];
                this.columninterval = base.Columns["interval"];
                this.columnwidth = base.Columns["width"];
                this.columntype = base.Columns["type"];
                this.columnantialiasing = base.Columns["antialiasing"];
                this.columnoverlap = base.Columns["overlap"];
                this.columnSIMPLERENDERER_Id = base.Columns["SIMPLERENDERER_Id"];
            }
            
            /// <summary>
            /// Nine columns map to XML attributes and SIMPLERENDERER_Id is hidden. transparency is
            /// double, antialiasing and overlap are bool, SIMPLERENDERER_Id is int, and the other
            /// six are strings. Each column is added to Columns before its AllowDBNull and
            /// Namespace are set.
            /// </summary>
            private void InitClass() {
                this.columncolor = new global::System.Data.DataColumn("color", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columncolor);
                this.columnlinethickness = new global::System.Data.DataColumn("linethickness", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnlinethickness);
                this.columntickthickness = new global::System.Data.DataColumn("tickthickness", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columntickthickness);
                this.columntransparency = new global::System.Data.DataColumn("transparency", typeof(double), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columntransparency);
                this.columninterval = new global::System.Data.DataColumn("interval", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columninterval);
                this.columnwidth = new global::System.Data.DataColumn("width", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnwidth);
                this.columntype = new global::System.Data.DataColumn("type", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columntype);
                this.columnantialiasing = new global::System.Data.DataColumn("antialiasing", typeof(bool), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnantialiasing);
                this.columnoverlap = new global::System.Data.DataColumn("overlap", typeof(bool), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnoverlap);
                // The hidden SIMPLERENDERER_Id column is the key that the
                // SIMPLERENDERER_HASHLINESYMBOL_SR relation in SIMPLERENDERERRow uses to find a
                // row's parent. It is the one column that is not made non-null below, so a row may
                // have no parent.
                this.columnSIMPLERENDERER_Id = new global::System.Data.DataColumn("SIMPLERENDERER_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnSIMPLERENDERER_Id);
                // With AllowDBNull false, a row whose cell in any of these nine columns is still
                // DBNull is refused when it is added or its edit ends. The empty Namespace keeps
                // the attributes unqualified in XML.
                this.columncolor.AllowDBNull = false;
                this.columncolor.Namespace = "";
                this.columnlinethickness.AllowDBNull = false;
                this.columnlinethickness.Namespace = "";
                this.columntickthickness.AllowDBNull = false;
                this.columntickthickness.Namespace = "";
                this.columntransparency.AllowDBNull = false;
                this.columntransparency.Namespace = "";
                this.columninterval.AllowDBNull = false;
                this.columninterval.Namespace = "";
                this.columnwidth.AllowDBNull = false;
                this.columnwidth.Namespace = "";
                this.columntype.AllowDBNull = false;
                this.columntype.Namespace = "";
                this.columnantialiasing.AllowDBNull = false;
                this.columnantialiasing.Namespace = "";
                this.columnoverlap.AllowDBNull = false;
                this.columnoverlap.Namespace = "";
            }
            
            /// <summary>
            /// NewRow goes through NewRowFromBuilder, so this cast always holds. The row is
            /// detached until it is added to Rows, and its cells hold column defaults until they
            /// are set.
            /// </summary>
            public HASHLINESYMBOL_SRRow NewHASHLINESYMBOL_SRRow() {
                return ((HASHLINESYMBOL_SRRow)(this.NewRow()));
            }

            /// <summary>
            /// This is the single place rows are built, which is why every row in the table is a
            /// HASHLINESYMBOL_SRRow and the casts in the event overrides hold.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses.AXLRenderer.HASHLINESYMBOL_SRRow(builder);
            }
            
            /// <summary>
            /// DataTable uses this type when it has to create arrays of rows, such as from Select,
            /// so those arrays can be cast to the typed row.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses.AXLRenderer.HASHLINESYMBOL_SRRow);
            }
            
            /// <summary>
            /// Base handling runs first, so ordinary RowChanged handlers see the change before the
            /// typed argument is built. That argument is built and passed to gv only when gv is not
            /// null, with this table as the sender and the same row and action.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.gv != null)) {
                    this.gv(this, new HASHLINESYMBOL_SRRowChangeEvent(((HASHLINESYMBOL_SRRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// The same pattern applies before a change is committed. An exception thrown from
            /// base.OnRowChanging or from gw stops the change.
            /// </summary>
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.gw != null)) {
                    this.gw(this, new HASHLINESYMBOL_SRRowChangeEvent(((HASHLINESYMBOL_SRRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// By this point the row is already marked deleted. Code that receives the typed
            /// argument can still hold the row, but reading its current values through the typed
            /// properties throws.
            /// </summary>
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.gx != null)) {
                    this.gx(this, new HASHLINESYMBOL_SRRowChangeEvent(((HASHLINESYMBOL_SRRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// This fires while the row still has its values, so it is the last point where the
            /// typed properties can be read before deletion. gy is only called when it is not null.
            /// </summary>
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.gy != null)) {
                    this.gy(this, new HASHLINESYMBOL_SRRowChangeEvent(((HASHLINESYMBOL_SRRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove detaches the row at once rather than marking it deleted. Because of
            /// this, no pending deletion is left for AcceptChanges or a later update to see.
            /// </summary>
            public void RemoveHASHLINESYMBOL_SRRow(HASHLINESYMBOL_SRRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        public class HASHLINESYMBOL_SRRow : global::System.Data.DataRow {

            /// <summary>
            /// This field caches the owning table with its typed column fields. It is set once in
            /// the constructor so each property avoids recasting Table.
            /// </summary>
            private HASHLINESYMBOL_SRDataTable tableHASHLINESYMBOL_SR;

            /// <summary>
            /// The constructor is internal, so rows are created only through the table's
            /// NewRowFromBuilder, and Table is always a HASHLINESYMBOL_SRDataTable here.
            /// </summary>
            internal HASHLINESYMBOL_SRRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableHASHLINESYMBOL_SR = ((HASHLINESYMBOL_SRDataTable)(this.Table));
            }
            
            /// <summary>
            /// The getter casts the raw cell value. On a new row whose color has not been set, the
            /// cell holds DBNull and the cast to string throws InvalidCastException.
            /// </summary>
            public string color {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_SR.colorColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.colorColumn] = value;
                }
            }
            
            public string linethickness {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_SR.linethicknessColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.linethicknessColumn] = value;
                }
            }
            
            public string tickthickness {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_SR.tickthicknessColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.tickthicknessColumn] = value;
                }
            }
            
            /// <summary>
            /// transparency is the only double column. Reading it before a value is set throws,
            /// because DBNull cannot be unboxed to double.
            /// </summary>
            public double transparency {
                get {
                    return ((double)(this[this.tableHASHLINESYMBOL_SR.transparencyColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.transparencyColumn] = value;
                }
            }
            
            public string interval {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_SR.intervalColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.intervalColumn] = value;
                }
            }
            
            public string width {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_SR.widthColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.widthColumn] = value;
                }
            }
            
            public string type {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_SR.typeColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.typeColumn] = value;
                }
            }
            
            /// <summary>
            /// The cell is unboxed to bool, so an unset value throws rather than reading as false.
            /// </summary>
            public bool antialiasing {
                get {
                    return ((bool)(this[this.tableHASHLINESYMBOL_SR.antialiasingColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.antialiasingColumn] = value;
                }
            }
            
            /// <summary>
            /// This behaves like antialiasing: a bool column that is non-null once the row is in
            /// the table.
            /// </summary>
            public bool overlap {
                get {
                    return ((bool)(this[this.tableHASHLINESYMBOL_SR.overlapColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_SR.overlapColumn] = value;
                }
            }
            
            /// <summary>
            /// GetParentRow looks up the SIMPLERENDERER row whose key matches this row's
            /// SIMPLERENDERER_Id. It returns null when the id is DBNull or has no match. The setter
            /// copies the parent's key into SIMPLERENDERER_Id.
            /// </summary>
            public SIMPLERENDERERRow SIMPLERENDERERRow {
                get {
                    return ((SIMPLERENDERERRow)(this.GetParentRow(this.Table.ParentRelations["SIMPLERENDERER_HASHLINESYMBOL_SR"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SIMPLERENDERER_HASHLINESYMBOL_SR"]);
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        public class HASHLINESYMBOL_SRRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// This field is set only by the constructor, so the argument always reports the same
            /// row it was built with.
            /// </summary>
            private HASHLINESYMBOL_SRRow eventRow;

            /// <summary>
            /// The action is copied from the underlying DataRowChangeEventArgs, for example Add,
            /// Change or Delete.
            /// </summary>
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// The typed overrides pass e.Row cast to the typed row and e.Action unchanged. A null
            /// row is never passed from those overrides.
            /// </summary>
            public HASHLINESYMBOL_SRRowChangeEvent(HASHLINESYMBOL_SRRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public HASHLINESYMBOL_SRRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses {
    public partial class AXLRenderer {
    
        /// <summary>
        /// Each delegate takes the sender and a table-specific event argument. The table overrides
        /// call their handlers with the table itself as the sender.
        /// </summary>
        public delegate void EXACTRowChangeEventHandler(object sender, EXACTRowChangeEvent e);
    
        public delegate void GRADIENTFILLSYMBOL_EXACTRowChangeEventHandler(object sender, GRADIENTFILLSYMBOL_EXACTRowChangeEvent e);
    
        public delegate void GRADIENTFILLSYMBOL_OTHERRowChangeEventHandler(object sender, GRADIENTFILLSYMBOL_OTHERRowChangeEvent e);
    
        public delegate void GRADIENTFILLSYMBOL_RANGERowChangeEventHandler(object sender, GRADIENTFILLSYMBOL_RANGERowChangeEvent e);
    
        public delegate void GRADIENTFILLSYMBOL_SRRowChangeEventHandler(object sender, GRADIENTFILLSYMBOL_SRRowChangeEvent e);
    
        public delegate void HASHLINESYMBOL_EXACTRowChangeEventHandler(object sender, HASHLINESYMBOL_EXACTRowChangeEvent e);
    
        public delegate void HASHLINESYMBOL_OTHERRowChangeEventHandler(object sender, HASHLINESYMBOL_OTHERRowChangeEvent e);
    
        public delegate void HASHLINESYMBOL_RANGERowChangeEventHandler(object sender, HASHLINESYMBOL_RANGERowChangeEvent e);
    
        public delegate void HASHLINESYMBOL_SRRowChangeEventHandler(object sender, HASHLINESYMBOL_SRRowChangeEvent e);
    
        public delegate void OTHERRowChangeEventHandler(object sender, OTHERRowChangeEvent e);
    
        public delegate void RANGERowChangeEventHandler(object sender, RANGERowChangeEvent e);
    
        public delegate void SIMPLELINESYMBOL_EXACTRowChangeEventHandler(object sender, SIMPLELINESYMBOL_EXACTRowChangeEvent e);
    
        public delegate void SIMPLELINESYMBOL_OTHERRowChangeEventHandler(object sender, SIMPLELINESYMBOL_OTHERRowChangeEvent e);
    
        public delegate void SIMPLELINESYMBOL_RANGERowChangeEventHandler(object sender, SIMPLELINESYMBOL_RANGERowChangeEvent e);
    
        public delegate void SIMPLELINESYMBOL_SRRowChangeEventHandler(object sender, SIMPLELINESYMBOL_SRRowChangeEvent e);
    
        public delegate void SIMPLEMARKERSYMBOL_EXACTRowChangeEventHandler(object sender, SIMPLEMARKERSYMBOL_EXACTRowChangeEvent e);
    
        public delegate void SIMPLEMARKERSYMBOL_OTHERRowChangeEventHandler(object sender, SIMPLEMARKERSYMBOL_OTHERRowChangeEvent e);
    
        public delegate void SIMPLEMARKERSYMBOL_RANGERowChangeEventHandler(object sender, SIMPLEMARKERSYMBOL_RANGERowChangeEvent e);
    
        public delegate void SIMPLEMARKERSYMBOL_SRRowChangeEventHandler(object sender, SIMPLEMARKERSYMBOL_SRRowChangeEvent e);
    
        public delegate void SIMPLEPOLYGONSYMBOL_EXACTRowChangeEventHandler(object sender, SIMPLEPOLYGONSYMBOL_EXACTRowChangeEvent e);
    
        public delegate void SIMPLEPOLYGONSYMBOL_OTHERRowChangeEventHandler(object sender, SIMPLEPOLYGONSYMBOL_OTHERRowChangeEvent e);
    
        public delegate void SIMPLEPOLYGONSYMBOL_RANGERowChangeEventHandler(object sender, SIMPLEPOLYGONSYMBOL_RANGERowChangeEvent e);
    
        public delegate void SIMPLEPOLYGONSYMBOL_SRRowChangeEventHandler(object sender, SIMPLEPOLYGONSYMBOL_SRRowChangeEvent e);
    
        /// <summary>
        /// The SIMPLERENDERER handler type matches the parent table that HASHLINESYMBOL_SR rows
        /// reach through their SIMPLERENDERERRow property.
        /// </summary>
        public delegate void SIMPLERENDERERRowChangeEventHandler(object sender, SIMPLERENDERERRowChangeEvent e);
    
        public delegate void VALUEMAPRENDERERRowChangeEventHandler(object sender, VALUEMAPRENDERERRowChangeEvent e);
    }
}

#pragma warning restore 1591
