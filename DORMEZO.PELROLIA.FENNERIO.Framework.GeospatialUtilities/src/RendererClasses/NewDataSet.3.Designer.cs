namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses {
    using System.Xml.Serialization;


    public partial class NewDataSet : System.Data.DataSet {
        
        public partial class SIMPLEMARKERSYMBOL_OTHERRow : System.Data.DataRow {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OTHER_Id {
                get {
                    try {
                        return ((int)(this[this.tableSIMPLEMARKERSYMBOL_OTHER.OTHER_IdColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'OTHER_Id\' in table \'SIMPLEMARKERSYMBOL_OTHER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_OTHER.OTHER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NewDataSet.OTHERRow OTHERRow {
                get {
                    return ((NewDataSet.OTHERRow)(this.GetParentRow(this.Table.ParentRelations["OTHER_SIMPLEMARKERSYMBOL_OTHER"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OTHER_SIMPLEMARKERSYMBOL_OTHER"]);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOTHER_IdNull() {
                return this.IsNull(this.tableSIMPLEMARKERSYMBOL_OTHER.OTHER_IdColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOTHER_IdNull() {
                this[this.tableSIMPLEMARKERSYMBOL_OTHER.OTHER_IdColumn] = System.Convert.DBNull;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SIMPLELINESYMBOL_OTHERRow : System.Data.DataRow {
            
            private SIMPLELINESYMBOL_OTHERDataTable tableSIMPLELINESYMBOL_OTHER;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SIMPLELINESYMBOL_OTHERRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSIMPLELINESYMBOL_OTHER = ((SIMPLELINESYMBOL_OTHERDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double transparency {
                get {
                    return ((double)(this[this.tableSIMPLELINESYMBOL_OTHER.transparencyColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.transparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string type {
                get {
                    return ((string)(this[this.tableSIMPLELINESYMBOL_OTHER.typeColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.typeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool width {
                get {
                    return ((bool)(this[this.tableSIMPLELINESYMBOL_OTHER.widthColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.widthColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string color {
                get {
                    return ((string)(this[this.tableSIMPLELINESYMBOL_OTHER.colorColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.colorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool antialiasing {
                get {
                    return ((bool)(this[this.tableSIMPLELINESYMBOL_OTHER.antialiasingColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.antialiasingColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool overlap {
                get {
                    return ((bool)(this[this.tableSIMPLELINESYMBOL_OTHER.overlapColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.overlapColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string captype {
                get {
                    return ((string)(this[this.tableSIMPLELINESYMBOL_OTHER.captypeColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.captypeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string jointype {
                get {
                    return ((string)(this[this.tableSIMPLELINESYMBOL_OTHER.jointypeColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.jointypeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OTHER_Id {
                get {
                    try {
                        return ((int)(this[this.tableSIMPLELINESYMBOL_OTHER.OTHER_IdColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'OTHER_Id\' in table \'SIMPLELINESYMBOL_OTHER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_OTHER.OTHER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NewDataSet.OTHERRow OTHERRow {
                get {
                    return ((NewDataSet.OTHERRow)(this.GetParentRow(this.Table.ParentRelations["OTHER_SIMPLELINESYMBOL_OTHER"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OTHER_SIMPLELINESYMBOL_OTHER"]);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOTHER_IdNull() {
                return this.IsNull(this.tableSIMPLELINESYMBOL_OTHER.OTHER_IdColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOTHER_IdNull() {
                this[this.tableSIMPLELINESYMBOL_OTHER.OTHER_IdColumn] = System.Convert.DBNull;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SIMPLEPOLYGONSYMBOL_OTHERRow : System.Data.DataRow {
            
            private SIMPLEPOLYGONSYMBOL_OTHERDataTable tableSIMPLEPOLYGONSYMBOL_OTHER;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SIMPLEPOLYGONSYMBOL_OTHERRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSIMPLEPOLYGONSYMBOL_OTHER = ((SIMPLEPOLYGONSYMBOL_OTHERDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool antialiasing {
                get {
                    return ((bool)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.antialiasingColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.antialiasingColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string fillcolor {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.fillcolorColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.fillcolorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string fillinterval {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.fillintervalColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.fillintervalColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string filltype {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.filltypeColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.filltypeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double filltransparency {
                get {
                    return ((double)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.filltransparencyColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.filltransparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string boundarywidth {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarywidthColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarywidthColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string boundarycolor {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarycolorColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarycolorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string boundarytype {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarytypeColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarytypeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string boundarycaptype {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarycaptypeColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarycaptypeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string boundaryjointype {
                get {
                    return ((string)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundaryjointypeColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundaryjointypeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double boundarytransparency {
                get {
                    return ((double)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarytransparencyColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundarytransparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool boundary {
                get {
                    return ((bool)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundaryColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.boundaryColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool overlap {
                get {
                    return ((bool)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.overlapColumn]));
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.overlapColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OTHER_Id {
                get {
                    try {
                        return ((int)(this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.OTHER_IdColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'OTHER_Id\' in table \'SIMPLEPOLYGONSYMBOL_OTHER\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.OTHER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NewDataSet.OTHERRow OTHERRow {
                get {
                    return ((NewDataSet.OTHERRow)(this.GetParentRow(this.Table.ParentRelations["OTHER_SIMPLEPOLYGONSYMBOL_OTHER"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OTHER_SIMPLEPOLYGONSYMBOL_OTHER"]);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOTHER_IdNull() {
                return this.IsNull(this.tableSIMPLEPOLYGONSYMBOL_OTHER.OTHER_IdColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOTHER_IdNull() {
                this[this.tableSIMPLEPOLYGONSYMBOL_OTHER.OTHER_IdColumn] = System.Convert.DBNull;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class GRADIENTFILLSYMBOL_OTHERRow : System.Data.DataRow {
            
            private GRADIENTFILLSYMBOL_OTHERDataTable tableGRADIENTFILLSYMBOL_OTHER;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal GRADIENTFILLSYMBOL_OTHERRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableGRADIENTFILLSYMBOL_OTHER = ((GRADIENTFILLSYMBOL_OTHERDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double transparency {
                get {
                    return ((double)(this[this.tableGRADIENTFILLSYMBOL_OTHER.transparencyColumn]));
                }
                set {
                    this[this.tableGRADIENTFILLSYMBOL_OTHER.transparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string type {
                get {
                    return ((string)(this[this.tableGRADIENTFILLSYMBOL_OTHER.typeColumn]));
                }
                set {
                    this[this.tableGRADIENTFILLSYMBOL_OTHER.typeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string startcolor {
                get {
                    return ((string)(this[this.tableGRADIENTFILLSYMBOL_OTHER.startcolorColumn]));
                }
                set {
                    this[this.tableGRADIENTFILLSYMBOL_OTHER.startcolorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string finishcolor {
                get {
                    return ((string)(this[this.tableGRADIENTFILLSYMBOL_OTHER.finishcolorColumn]));
                }
                set {
                    this[this.tableGRADIENTFILLSYMBOL_OTHER.finishcolorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool overlap {
                get {
                    return ((bool)(this[this.tableGRADIENTFILLSYMBOL_OTHER.overlapColumn]));
                }
                set {
                    this[this.tableGRADIENTFILLSYMBOL_OTHER.overlapColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OTHER_Id {
                get {
                    try {
                        return ((int)(this[this.tableGRADIENTFILLSYMBOL_OTHER.OTHER_IdColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'OTHER_Id\' in table \'GRADIENTFILLSYMBOL_OTHER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGRADIENTFILLSYMBOL_OTHER.OTHER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NewDataSet.OTHERRow OTHERRow {
                get {
                    return ((NewDataSet.OTHERRow)(this.GetParentRow(this.Table.ParentRelations["OTHER_GRADIENTFILLSYMBOL_OTHER"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OTHER_GRADIENTFILLSYMBOL_OTHER"]);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOTHER_IdNull() {
                return this.IsNull(this.tableGRADIENTFILLSYMBOL_OTHER.OTHER_IdColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOTHER_IdNull() {
                this[this.tableGRADIENTFILLSYMBOL_OTHER.OTHER_IdColumn] = System.Convert.DBNull;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class HASHLINESYMBOL_OTHERRow : System.Data.DataRow {
            
            private HASHLINESYMBOL_OTHERDataTable tableHASHLINESYMBOL_OTHER;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HASHLINESYMBOL_OTHERRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableHASHLINESYMBOL_OTHER = ((HASHLINESYMBOL_OTHERDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string color {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_OTHER.colorColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.colorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string linethickness {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_OTHER.linethicknessColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.linethicknessColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string tickthickness {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_OTHER.tickthicknessColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.tickthicknessColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double transparency {
                get {
                    return ((double)(this[this.tableHASHLINESYMBOL_OTHER.transparencyColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.transparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string interval {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_OTHER.intervalColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.intervalColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string width {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_OTHER.widthColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.widthColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string type {
                get {
                    return ((string)(this[this.tableHASHLINESYMBOL_OTHER.typeColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.typeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool antialiasing {
                get {
                    return ((bool)(this[this.tableHASHLINESYMBOL_OTHER.antialiasingColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.antialiasingColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool overlap {
                get {
                    return ((bool)(this[this.tableHASHLINESYMBOL_OTHER.overlapColumn]));
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.overlapColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OTHER_Id {
                get {
                    try {
                        return ((int)(this[this.tableHASHLINESYMBOL_OTHER.OTHER_IdColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'OTHER_Id\' in table \'HASHLINESYMBOL_OTHER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHASHLINESYMBOL_OTHER.OTHER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NewDataSet.OTHERRow OTHERRow {
                get {
                    return ((NewDataSet.OTHERRow)(this.GetParentRow(this.Table.ParentRelations["OTHER_HASHLINESYMBOL_OTHER"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OTHER_HASHLINESYMBOL_OTHER"]);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOTHER_IdNull() {
                return this.IsNull(this.tableHASHLINESYMBOL_OTHER.OTHER_IdColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOTHER_IdNull() {
                this[this.tableHASHLINESYMBOL_OTHER.OTHER_IdColumn] = System.Convert.DBNull;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SIMPLERENDERERRow : System.Data.DataRow {
            
            private SIMPLERENDERERDataTable tableSIMPLERENDERER;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SIMPLERENDERERRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSIMPLERENDERER = ((SIMPLERENDERERDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SIMPLERENDERER_Id {
                get {
                    return ((int)(this[this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn]));
                }
                set {
                    this[this.tableSIMPLERENDERER.SIMPLERENDERER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SIMPLEMARKERSYMBOL_SRRow[] GetSIMPLEMARKERSYMBOL_SRRows() {
                return ((SIMPLEMARKERSYMBOL_SRRow[])(this.GetChildRows(this.Table.ChildRelations["SIMPLERENDERER_SIMPLEMARKERSYMBOL_SR"])));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SIMPLELINESYMBOL_SRRow[] GetSIMPLELINESYMBOL_SRRows() {
                return ((SIMPLELINESYMBOL_SRRow[])(this.GetChildRows(this.Table.ChildRelations["SIMPLERENDERER_SIMPLELINESYMBOL_SR"])));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SIMPLEPOLYGONSYMBOL_SRRow[] GetSIMPLEPOLYGONSYMBOL_SRRows() {
                return ((SIMPLEPOLYGONSYMBOL_SRRow[])(this.GetChildRows(this.Table.ChildRelations["SIMPLERENDERER_SIMPLEPOLYGONSYMBOL_SR"])));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public GRADIENTFILLSYMBOL_SRRow[] GetGRADIENTFILLSYMBOL_SRRows() {
                return ((GRADIENTFILLSYMBOL_SRRow[])(this.GetChildRows(this.Table.ChildRelations["SIMPLERENDERER_GRADIENTFILLSYMBOL_SR"])));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HASHLINESYMBOL_SRRow[] GetHASHLINESYMBOL_SRRows() {
                return ((HASHLINESYMBOL_SRRow[])(this.GetChildRows(this.Table.ChildRelations["SIMPLERENDERER_HASHLINESYMBOL_SR"])));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SIMPLEMARKERSYMBOL_SRRow : System.Data.DataRow {
            
            private SIMPLEMARKERSYMBOL_SRDataTable tableSIMPLEMARKERSYMBOL_SR;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SIMPLEMARKERSYMBOL_SRRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSIMPLEMARKERSYMBOL_SR = ((SIMPLEMARKERSYMBOL_SRDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double transparency {
                get {
                    return ((double)(this[this.tableSIMPLEMARKERSYMBOL_SR.transparencyColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.transparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string color {
                get {
                    return ((string)(this[this.tableSIMPLEMARKERSYMBOL_SR.colorColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.colorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string type {
                get {
                    return ((string)(this[this.tableSIMPLEMARKERSYMBOL_SR.typeColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.typeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string width {
                get {
                    return ((string)(this[this.tableSIMPLEMARKERSYMBOL_SR.widthColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.widthColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string shadow {
                get {
                    return ((string)(this[this.tableSIMPLEMARKERSYMBOL_SR.shadowColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.shadowColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string outline {
                get {
                    return ((string)(this[this.tableSIMPLEMARKERSYMBOL_SR.outlineColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.outlineColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool antialiasing {
                get {
                    return ((bool)(this[this.tableSIMPLEMARKERSYMBOL_SR.antialiasingColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.antialiasingColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool overlap {
                get {
                    return ((bool)(this[this.tableSIMPLEMARKERSYMBOL_SR.overlapColumn]));
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.overlapColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SIMPLERENDERER_Id {
                get {
                    try {
                        return ((int)(this[this.tableSIMPLEMARKERSYMBOL_SR.SIMPLERENDERER_IdColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'SIMPLERENDERER_Id\' in table \'SIMPLEMARKERSYMBOL_SR\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSIMPLEMARKERSYMBOL_SR.SIMPLERENDERER_IdColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SIMPLERENDERERRow SIMPLERENDERERRow {
                get {
                    return ((SIMPLERENDERERRow)(this.GetParentRow(this.Table.ParentRelations["SIMPLERENDERER_SIMPLEMARKERSYMBOL_SR"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SIMPLERENDERER_SIMPLEMARKERSYMBOL_SR"]);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSIMPLERENDERER_IdNull() {
                return this.IsNull(this.tableSIMPLEMARKERSYMBOL_SR.SIMPLERENDERER_IdColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSIMPLERENDERER_IdNull() {
                this[this.tableSIMPLEMARKERSYMBOL_SR.SIMPLERENDERER_IdColumn] = System.Convert.DBNull;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class SIMPLELINESYMBOL_SRRow : System.Data.DataRow {
            
            private SIMPLELINESYMBOL_SRDataTable tableSIMPLELINESYMBOL_SR;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SIMPLELINESYMBOL_SRRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSIMPLELINESYMBOL_SR = ((SIMPLELINESYMBOL_SRDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double transparency {
                get {
                    return ((double)(this[this.tableSIMPLELINESYMBOL_SR.transparencyColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_SR.transparencyColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string type {
                get {
                    return ((string)(this[this.tableSIMPLELINESYMBOL_SR.typeColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_SR.typeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool width {
                get {
                    return ((bool)(this[this.tableSIMPLELINESYMBOL_SR.widthColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_SR.widthColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string color {
                get {
                    return ((string)(this[this.tableSIMPLELINESYMBOL_SR.colorColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_SR.colorColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool antialiasing {
                get {
                    return ((bool)(this[this.tableSIMPLELINESYMBOL_SR.antialiasingColumn]));
                }
                set {
                    this[this.tableSIMPLELINESYMBOL_SR.antialiasingColumn] = value;
                }
            }
        }
    }
}
