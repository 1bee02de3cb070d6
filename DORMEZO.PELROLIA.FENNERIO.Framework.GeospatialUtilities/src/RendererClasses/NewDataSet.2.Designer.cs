namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Collections;

    public partial class NewDataSet : DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeVALUEMAPRENDERER() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRANGE() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEMARKERSYMBOL_RANGE() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLELINESYMBOL_RANGE() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEPOLYGONSYMBOL_RANGE() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeGRADIENTFILLSYMBOL_RANGE() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHASHLINESYMBOL_RANGE() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeEXACT() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEMARKERSYMBOL_EXACT() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLELINESYMBOL_EXACT() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEPOLYGONSYMBOL_EXACT() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeGRADIENTFILLSYMBOL_EXACT() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHASHLINESYMBOL_EXACT() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeOTHER() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEMARKERSYMBOL_OTHER() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLELINESYMBOL_OTHER() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEPOLYGONSYMBOL_OTHER() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeGRADIENTFILLSYMBOL_OTHER() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHASHLINESYMBOL_OTHER() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLERENDERER() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEMARKERSYMBOL_SR() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLELINESYMBOL_SR() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSIMPLEPOLYGONSYMBOL_SR() {
            return false;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeGRADIENTFILLSYMBOL_SR() {
            return false;
        }
      
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHASHLINESYMBOL_SR() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs) {
            NewDataSet ds = new NewDataSet();
            XmlSchemaComplexType type = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            xs.Add(ds.GetSchemaSerializable());
            XmlSchemaAny any = new XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            return type;
        }
        
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class VALUEMAPRENDERERDataTable : DataTable, global::System.Collections.IEnumerable {
            
            private DataColumn columnlookupfield;
            
            private DataColumn columnVALUEMAPRENDERER_Id;
            
            private VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowChangingEvent;
            
            private VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowChangedEvent;

            private VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowDeletingEvent;
            
            private VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowDeletedEvent;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VALUEMAPRENDERERDataTable() {
                this.TableName = "VALUEMAPRENDERER";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal VALUEMAPRENDERERDataTable(DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected VALUEMAPRENDERERDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn lookupfieldColumn {
                get {
                    return this.columnlookupfield;
                }
            }
         
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn VALUEMAPRENDERER_IdColumn {
                get {
                    return this.columnVALUEMAPRENDERER_Id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VALUEMAPRENDERERRow this[int index] {
                get {
                    return ((VALUEMAPRENDERERRow)(this.Rows[index]));
                }
            }
            
            public event VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowChanging {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.VALUEMAPRENDERERRowChangingEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.VALUEMAPRENDERERRowChangingEvent -= value;
                }
            }
           
            public event VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowChanged {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.VALUEMAPRENDERERRowChangedEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.VALUEMAPRENDERERRowChangedEvent -= value;
                }
            }
            
            public event VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.VALUEMAPRENDERERRowDeletingEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.VALUEMAPRENDERERRowDeletingEvent -= value;
                }
            }
            
            public event VALUEMAPRENDERERRowChangeEventHandler VALUEMAPRENDERERRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.VALUEMAPRENDERERRowDeletedEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.VALUEMAPRENDERERRowDeletedEvent -= value;
                }
            }
        
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddVALUEMAPRENDERERRow(VALUEMAPRENDERERRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VALUEMAPRENDERERRow AddVALUEMAPRENDERERRow(string lookupfield) {
                VALUEMAPRENDERERRow rowVALUEMAPRENDERERRow = ((VALUEMAPRENDERERRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        lookupfield,
                        null};
                rowVALUEMAPRENDERERRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowVALUEMAPRENDERERRow);
                return rowVALUEMAPRENDERERRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override DataTable Clone() {
                VALUEMAPRENDERERDataTable cln = ((VALUEMAPRENDERERDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataTable CreateInstance() {
                return new VALUEMAPRENDERERDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnlookupfield = base.Columns["lookupfield"];
                this.columnVALUEMAPRENDERER_Id = base.Columns["VALUEMAPRENDERER_Id"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnlookupfield = new DataColumn("lookupfield", typeof(string), null, MappingType.Attribute);
                base.Columns.Add(this.columnlookupfield);
                this.columnVALUEMAPRENDERER_Id = new DataColumn("VALUEMAPRENDERER_Id", typeof(int), null, MappingType.Hidden);
                base.Columns.Add(this.columnVALUEMAPRENDERER_Id);
                this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
                                this.columnVALUEMAPRENDERER_Id}, true));
                this.columnlookupfield.Namespace = "";
                this.columnVALUEMAPRENDERER_Id.AutoIncrement = true;
                this.columnVALUEMAPRENDERER_Id.AllowDBNull = false;
                this.columnVALUEMAPRENDERER_Id.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VALUEMAPRENDERERRow NewVALUEMAPRENDERERRow() {
                return ((VALUEMAPRENDERERRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new VALUEMAPRENDERERRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(VALUEMAPRENDERERRow);
            }
           
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.VALUEMAPRENDERERRowChangedEvent != null)) {
                    this.VALUEMAPRENDERERRowChangedEvent(this, new VALUEMAPRENDERERRowChangeEvent(((VALUEMAPRENDERERRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.VALUEMAPRENDERERRowChangingEvent != null)) {
                    this.VALUEMAPRENDERERRowChangingEvent(this, new VALUEMAPRENDERERRowChangeEvent(((VALUEMAPRENDERERRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.VALUEMAPRENDERERRowDeletedEvent != null)) {
                    this.VALUEMAPRENDERERRowDeletedEvent(this, new VALUEMAPRENDERERRowChangeEvent(((VALUEMAPRENDERERRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.VALUEMAPRENDERERRowDeletingEvent != null)) {
                    this.VALUEMAPRENDERERRowDeletingEvent(this, new VALUEMAPRENDERERRowChangeEvent(((VALUEMAPRENDERERRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveVALUEMAPRENDERERRow(VALUEMAPRENDERERRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                NewDataSet ds = new NewDataSet();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "VALUEMAPRENDERERDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }

        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RANGEDataTable : DataTable, global::System.Collections.IEnumerable {
            
            private DataColumn columnlower;
            
            private DataColumn columnupper;
            
            private DataColumn columnequality;
            
            private DataColumn columnlabel;
            
            private DataColumn columnRANGE_Id;
            
            private DataColumn columnVALUEMAPRENDERER_Id;
            
            private RANGERowChangeEventHandler RANGERowChangingEvent;
            
            private RANGERowChangeEventHandler RANGERowChangedEvent;
            
            private RANGERowChangeEventHandler RANGERowDeletingEvent;
            
            private RANGERowChangeEventHandler RANGERowDeletedEvent;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RANGEDataTable() {
                this.TableName = "RANGE";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RANGEDataTable(DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected RANGEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn lowerColumn {
                get {
                    return this.columnlower;
                }
            }
       
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn upperColumn {
                get {
                    return this.columnupper;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn equalityColumn {
                get {
                    return this.columnequality;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn labelColumn {
                get {
                    return this.columnlabel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn RANGE_IdColumn {
                get {
                    return this.columnRANGE_Id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn VALUEMAPRENDERER_IdColumn {
                get {
                    return this.columnVALUEMAPRENDERER_Id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RANGERow this[int index] {
                get {
                    return ((RANGERow)(this.Rows[index]));
                }
            }
            
            public event RANGERowChangeEventHandler RANGERowChanging {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.RANGERowChangingEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.RANGERowChangingEvent -= value;
                }
            }
            
            public event RANGERowChangeEventHandler RANGERowChanged {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.RANGERowChangedEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.RANGERowChangedEvent -= value;
                }
            }
           
            public event RANGERowChangeEventHandler RANGERowDeleting {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.RANGERowDeletingEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.RANGERowDeletingEvent -= value;
                }
            }
           
            public event RANGERowChangeEventHandler RANGERowDeleted {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.RANGERowDeletedEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.RANGERowDeletedEvent -= value;
                }
            }
        
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddRANGERow(RANGERow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RANGERow AddRANGERow(string lower, string upper, string equality, string label, VALUEMAPRENDERERRow parentVALUEMAPRENDERERRowByVALUEMAPRENDERER_RANGE) {
                RANGERow rowRANGERow = ((RANGERow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        lower,
                        upper,
                        equality,
                        label,
                        null,
                        parentVALUEMAPRENDERERRowByVALUEMAPRENDERER_RANGE[1]};
                rowRANGERow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRANGERow);
                return rowRANGERow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override DataTable Clone() {
                RANGEDataTable cln = ((RANGEDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataTable CreateInstance() {
                return new RANGEDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnlower = base.Columns["lower"];
                this.columnupper = base.Columns["upper"];
                this.columnequality = base.Columns["equality"];
                this.columnlabel = base.Columns["label"];
                this.columnRANGE_Id = base.Columns["RANGE_Id"];
                this.columnVALUEMAPRENDERER_Id = base.Columns["VALUEMAPRENDERER_Id"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnlower = new DataColumn("lower", typeof(string), null, MappingType.Attribute);
                base.Columns.Add(this.columnlower);
                this.columnupper = new DataColumn("upper", typeof(string), null, MappingType.Attribute);
                base.Columns.Add(this.columnupper);
                this.columnequality = new DataColumn("equality", typeof(string), null, MappingType.Attribute);
                base.Columns.Add(this.columnequality);
                this.columnlabel = new DataColumn("label", typeof(string), null, MappingType.Attribute);
                base.Columns.Add(this.columnlabel);
                this.columnRANGE_Id = new DataColumn("RANGE_Id", typeof(int), null, MappingType.Hidden);
                base.Columns.Add(this.columnRANGE_Id);
                this.columnVALUEMAPRENDERER_Id = new DataColumn("VALUEMAPRENDERER_Id", typeof(int), null, MappingType.Hidden);
                base.Columns.Add(this.columnVALUEMAPRENDERER_Id);
                this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
                                this.columnRANGE_Id}, true));
                this.columnlower.AllowDBNull = false;
                this.columnlower.Namespace = "";
                this.columnupper.AllowDBNull = false;
                this.columnupper.Namespace = "";
                this.columnequality.AllowDBNull = false;
                this.columnequality.Namespace = "";
                this.columnlabel.AllowDBNull = false;
                this.columnlabel.Namespace = "";
                this.columnRANGE_Id.AutoIncrement = true;
                this.columnRANGE_Id.AllowDBNull = false;
                this.columnRANGE_Id.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RANGERow NewRANGERow() {
                return ((RANGERow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RANGERow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(RANGERow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RANGERowChangedEvent != null)) {
                    this.RANGERowChangedEvent(this, new RANGERowChangeEvent(((RANGERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RANGERowChangingEvent != null)) {
                    this.RANGERowChangingEvent(this, new RANGERowChangeEvent(((RANGERow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RANGERowDeletedEvent != null)) {
                    this.RANGERowDeletedEvent(this, new RANGERowChangeEvent(((RANGERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RANGERowDeletingEvent != null)) {
                    this.RANGERowDeletingEvent(this, new RANGERowChangeEvent(((RANGERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveRANGERow(RANGERow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                NewDataSet ds = new NewDataSet();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "RANGEDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class SIMPLEMARKERSYMBOL_RANGEDataTable : DataTable, global::System.Collections.IEnumerable {
            
            private DataColumn columntransparency;
            
            private DataColumn columncolor;
            
            private DataColumn columntype;
            
            private DataColumn columnwidth;
            
            private DataColumn columnshadow;
            
            private DataColumn columnoutline;
            
            private DataColumn columnantialiasing;
            
            private DataColumn columnoverlap;
            
            private DataColumn columnRANGE_Id;
            
            private SIMPLEMARKERSYMBOL_RANGERowChangeEventHandler SIMPLEMARKERSYMBOL_RANGERowChangingEvent;
            
            private SIMPLEMARKERSYMBOL_RANGERowChangeEventHandler SIMPLEMARKERSYMBOL_RANGERowChangedEvent;

            private SIMPLEMARKERSYMBOL_RANGERowChangeEventHandler SIMPLEMARKERSYMBOL_RANGERowDeletingEvent;
           
            private SIMPLEMARKERSYMBOL_RANGERowChangeEventHandler SIMPLEMARKERSYMBOL_RANGERowDeletedEvent;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SIMPLEMARKERSYMBOL_RANGEDataTable() {
                this.TableName = "SIMPLEMARKERSYMBOL_RANGE";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
        }
    }
}
