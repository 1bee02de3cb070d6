/*
 * Wraps ArcObjects geodatabase calls for tables: creating a table in a shapefile workspace,
 * building IFields from column descriptions, dropping columns, writing values through update and
 * insert cursors, indexing, sorting and deleting rows. Column type names pass through
 * GetFieldType, and values written by the update methods pass through ConvertColumnAttribute, so
 * descriptions and data must fit those mappings. The update and insert methods release their
 * cursors in finally blocks, through Marshal.ReleaseComObject or GeneralUtilities.GCComObject.
 * Failures are mostly rethrown as ApplicationException or Exception, some carrying the original as
 * inner exception.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.GeoDatabaseUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;

using DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	public class TableUtility
	{
		public TableUtility()
		{
		}

		/// <summary>
		/// Returns null without creating anything when the file already exists. A null featWorksp
		/// makes the method open filePath itself as a shapefile workspace, so filePath must then be
		/// a folder that factory can open.
		/// </summary>
		public ITable CreateTable(string dbfFileName, string filePath, IFields fields, IFeatureWorkspace featWorksp)
		{
            if ((dbfFileName == null) || (fields == null) || (filePath == null)) { throw new ArgumentNullException(); }
            // The check looks for exactly filePath + "/" + dbfFileName, so the name is compared as
            // given, extension included.
            FileInfo tableDBF = new FileInfo(filePath + "/" + dbfFileName);
            if (tableDBF.Exists) { return null; }
			ITable table = null;
            try
            {
                if (featWorksp == null)
                {
                    IWorkspaceFactory wkspcFact = new ESRI.ArcGIS.DataSourcesFile.ShapefileWorkspaceFactoryClass();
                    featWorksp = (IFeatureWorkspace)wkspcFact.OpenFromFile(filePath, 0);
                }

                // No class ID, extension class ID or configuration keyword is passed, so the
                // workspace defaults apply.
                table = featWorksp.CreateTable(dbfFileName, fields, null, null, "");
            }
            catch(Exception ex) { throw new ApplicationException("An error occurred creating the table.", ex); }
			return table;
		}

		/// <summary>
		/// Returns true both when the column is removed and when it was absent; it returns false
		/// only for null arguments. The field handed to DeleteField is a new FieldClass carrying
		/// just the name.
		/// </summary>
		public bool DropTableColumn(ITable table, string columnName)
		{
            if ((table == null) || (columnName == null)) { return false; }
            IField delField = new FieldClass();
            try
            {
                if (table.FindField(columnName) == -1) { return true; }

                IFieldEdit delEdit2 = (IFieldEdit)delField;
                delEdit2.Name = columnName;
                table.DeleteField((IField)delEdit2);
            }
            catch (Exception) { throw new ApplicationException("An error occurred dropping the table column."); }
            return true;
		}

		/// <summary>
		/// Each ArrayList entry must be an object[] with at least three items in the order name,
		/// length, type. For example, {"NAME", "50", "string"} gives a string field of length 50,
		/// while {"AREA", "", "double"} gives a double field with no length set. A null list
		/// returns null.
		/// </summary>
		public IFields CreateFieldsObject(ArrayList columnStructures)
		{
            IFields fields = new FieldsClass();
            IFieldsEdit fieldsEdit = (IFieldsEdit)fields;
			if (columnStructures == null) { return null; }
			// FieldCount is sized up front so that each column can be stored at the next index in
			// turn.
			fieldsEdit.FieldCount = columnStructures.Count;
            int fldsIdx = 0, articleCnt = 0;
            try
            {
                foreach (Object[] column in columnStructures)
                {
                    IField field = new FieldClass();
                    IFieldEdit fieldEdit = (IFieldEdit)field;

                    // articleCnt walks positions 0, 1 and 2 of the current array and is reset to 0
                    // after each column.
                    string fldName = column.GetValue(articleCnt++).ToString();

                    string fldLength = column.GetValue(articleCnt++).ToString();
                    int fldLen = -1;
                    // Convert.ToInt32 throws on text such as "abc"; the catch turns that into
                    // ApplicationException.
                    if ((fldLength != null) && (fldLength != ""))
                    {
                        fldLen = Convert.ToInt32(fldLength);
                    }

                    fieldEdit.Name = fldName;
                    if (fldLen != -1) { fieldEdit.Length_2 = fldLen; }

                    string fldType = column.GetValue(articleCnt++).ToString();
                    fieldEdit.Type_2 = this.GetFieldType(fldType);
                    // Every geometry column is defined as a 2D polygon with no M or Z values.
                    if (this.GetFieldType(fldType) == esriFieldType.esriFieldTypeGeometry)
                    {
                        IGeometryDef geomDef = new GeometryDefClass();
                        IGeometryDefEdit geomDefEdit = (IGeometryDefEdit)geomDef;
                        geomDefEdit.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
                        geomDefEdit.AvgNumPoints_2 = 0;
                        geomDefEdit.GridCount_2 = 0;
                        geomDefEdit.HasM_2 = false;
                        geomDefEdit.HasZ_2 = false;
                        fieldEdit.GeometryDef_2 = (IGeometryDef)geomDefEdit;
                    }

                    fieldsEdit.set_Field(fldsIdx++, (IField)fieldEdit);
                    articleCnt = 0;
                }
            }
            catch (Exception ex) { throw new ApplicationException("An error occurred creating the object.", ex); }
			return fields;
		}

		/// <summary>
		/// Resizes fieldsOut to columns.Length and copies the fields into it in array order; the
		/// returned object is that same fieldsOut instance. Null columns return null and leave
		/// fieldsOut unchanged.
		/// </summary>
		public IFields GetFieldsObj(ref IFields fieldsOut, IField[] columns)
		{
            IFieldsEdit fldsEdItx = (IFieldsEdit)fieldsOut;
			if(columns == null){ return null; }
			fldsEdItx.FieldCount = columns.Length;
            int fldsIdx = 0;
            try
            {
                foreach(IField fld in columns){ fldsEdItx.set_Field(fldsIdx++, fld); }
            }
            catch(Exception) { throw new ApplicationException("An error occurred populating the fields collection."); }
			
			return fieldsOut;
		}

		/// <summary>
		/// Writes dataCollection into columnName in cursor order, so item n goes to the n-th row of
		/// an unfiltered update cursor. A null item moves past its row without writing. An empty
		/// string is stored as is in string columns and as null in other types. Any other value
		/// goes through ConvertColumnAttribute, so "3" into an integer column is stored as 3.
		/// </summary>
		public bool Update(ITable table, string columnName, ArrayList dataCollection)
		{
			if((table == null) || (columnName == null) || (dataCollection == null)){ throw new ArgumentNullException(); }
			if (dataCollection.Count <= 0) { throw new Exception("Collection cannot be empty."); }
			ICursor updCursor = null;
            IFieldEdit fldEdit = null;
            try
            {
                int fldsIndx = table.FindField(columnName);
                if (fldsIndx == -1)
                { throw new RowNotInTableException("Column: '" + columnName + "' could not be found in the dataset!"); }
                fldEdit = table.Fields.get_Field(fldsIndx) as IFieldEdit;
                if (fldEdit.Editable == false) { throw new Exception("Column: '" + columnName + "' cannot be updated!"); }
                
                esriFieldType colType = table.Fields.get_Field(fldsIndx).Type;
				// A null filter selects every row; with recycling off, each NextRow returns a
				// separate IRow object.
				updCursor = table.Update(null, false);
                IRow row = updCursor.NextRow();
				foreach(object item in dataCollection)
				{
                    if (item != null)
                    {
                        if (item.ToString() != "")
                        {
                            row.set_Value(fldsIndx, ConvertColumnAttribute(item, colType));
                        }
                        else
                        {
                            if (colType == esriFieldType.esriFieldTypeString)
                            {
                                row.set_Value(fldsIndx, item);
                            }
                            else
                            {
                                row.set_Value(fldsIndx, null);
                            }
                        }
                    }
                    if (item != null) { updCursor.UpdateRow(row); }
					row = updCursor.NextRow();
				}
             }
             catch(Exception ex) { throw new Exception("An error occurred adding data to a table column", ex); }
             finally
             {
                // Releasing the COM cursor in finally frees it whether the loop completed or
                // threw.
                if (updCursor != null) { Marshal.ReleaseComObject(updCursor); }
             }
			return true;
		}

		/// <summary>
		/// Writes value only into the first row the cursor returns. An empty string is accepted
		/// only for string columns; for other types it raises an error, whereas the collection
		/// overload stores null.
		/// </summary>
		public bool Update(ITable table, string columnName, String value)
		{
			if((table == null) || (columnName == null) || (value == null)){ throw new ArgumentNullException(); }
			ICursor updCursor = null;
            IFieldEdit fldEdit = null;
            try
            {
				int fldsIndx = table.FindField(columnName);
                if (fldsIndx == -1)
                { throw new RowNotInTableException("Column: '" + columnName + "' could not be found in the dataset."); }
                fldEdit = table.Fields.get_Field(fldsIndx) as IFieldEdit;
                if (fldEdit.Editable == false) { throw new Exception("Column: '" + columnName + "' cannot be updated."); }
                
                esriFieldType colType = table.Fields.get_Field(fldsIndx).Type;
                updCursor = table.Update(null, false);
                IRow row = updCursor.NextRow();
                if (value.ToString() != "")
                {
                    row.set_Value(fldsIndx, ConvertColumnAttribute(value, colType));
                }
                else
                {
                    if (colType == esriFieldType.esriFieldTypeString)
                    {
                        row.set_Value(fldsIndx, value);
                    }
                    else { throw new Exception("Data is not of correct data type."); }
                }
                updCursor.UpdateRow(row);
                row = updCursor.NextRow();
            }
			catch(Exception ex) { throw new Exception("An error occurred adding data to a table column.", ex); }
			finally
			{
                if (updCursor != null) { Marshal.ReleaseComObject(updCursor); }
			}
			return true;
		}

		/// <summary>
		/// Inserts one new row per collection item, each row holding only that item in columnName;
		/// the other columns keep the row buffer's defaults. A missing or read-only column is
		/// reported in a message box and returns false rather than throwing.
		/// </summary>
		public bool Insert(ITable table, string columnName, ArrayList columnAttributeCollection) 
		{
			ICursor insertCursor = null;
			if((table == null) || (columnName == null) || (columnAttributeCollection == null)){ return false; }
			try
			{
				int fldsIndx = table.FindField(columnName);
				if(fldsIndx == -1){ MessageBox.Show("Column '"+columnName+"' does not exist in the table."); return false; }

                IFieldEdit fldEdit = table.Fields.get_Field(fldsIndx) as IFieldEdit;
                if (fldEdit.Editable == false) { MessageBox.Show("Column '" + columnName + "' cannot be updated."); return false; }

				// Insert(true) requests a buffered insert cursor; unlike the other Insert
				// overloads, this one does not call Flush itself.
				insertCursor = table.Insert(true);
                System.Collections.IEnumerator articles = columnAttributeCollection.GetEnumerator();
                // The enumerator is advanced once before the loop so that Current holds the first
                // item; each pass then reads Current and advances again.
                articles.MoveNext();
                IRowBuffer rowBuffer = null;
				for(int i = 0; i != columnAttributeCollection.Count; i++)
				{
                    object attributesRow = articles.Current;
                    articles.MoveNext();
                    rowBuffer = table.CreateRowBuffer();
					rowBuffer.set_Value(fldsIndx, attributesRow);
					insertCursor.InsertRow(rowBuffer);
				}
			}
			catch(COMException comExcept)// LET THE EXCEPTION BUBBLE UP - Customized Exception Message
			{ throw new Exception(comExcept.Message + '\n' + comExcept.Source, comExcept.InnerException); }
            finally
            {
                GeneralUtilities.GCComObject(insertCursor);
            }
			return true;
		}

		/// <summary>
		/// Builds a single row in which columnNames[i] receives attributeCollection[i], and a null
		/// attribute leaves that column at its buffer default. An unknown or read-only column
		/// throws ApplicationException before InsertRow, so that row is never written. Only
		/// COMException is rewrapped here; other exceptions propagate as thrown.
		/// </summary>
		public bool Insert(ITable table, string [] columnNames, Object [] attributeCollection) 
		{
            ICursor insertCursor = null;
			if(table == null){ throw new ArgumentNullException("table"); }
			if(columnNames == null){ throw new ArgumentNullException("columnNames"); }
			if(attributeCollection == null){ throw new ArgumentNullException("attributeCollection"); }
			try
			{
                insertCursor = table.Insert(true);
                IRowBuffer rowBuffer = table.CreateRowBuffer();
				int counter = 0;
				foreach(string colName in columnNames)
				{
					int idx = -1;
                    // The lookup matches the alias name, which can differ from the field name used
                    // by FindField elsewhere in this class.
                    idx = rowBuffer.Fields.FindFieldByAliasName(colName);
                    if (idx == -1)
                    {
                        throw new ApplicationException("Attribute column was not found. Column name: " + colName);
                    }
                    IFieldEdit fldEdit = rowBuffer.Fields.get_Field(idx) as IFieldEdit;
                    if (fldEdit.Editable == false)
                    {
                        throw new ApplicationException("The specific column in the table is not editable. Column name: " + colName);
                    }
					object attribute = attributeCollection.GetValue(counter++);
                    if (attribute != null)
                    {
                        if (attribute is IGeometry)
                        {
                            rowBuffer.set_Value(idx, attribute as IGeometry);
                        }
                        else
                        {
                            rowBuffer.set_Value(idx, attribute);
                        }
                    }
				}
				// InsertRow followed by Flush pushes the single buffered row to the table before
				// the finally block releases the cursor.
				insertCursor.InsertRow(rowBuffer);
                insertCursor.Flush();
			}
			catch(COMException comExcept)// LET THE EXCEPTION BUBBLE UP - Customized Exception Message
			{ 
                throw new Exception("An error occurred adding a row to a table. A unique value constraint or data type mismatch may be the cause."
                + '\n' + comExcept.Source, comExcept.InnerException); 
            }
            finally
            {
                GeneralUtilities.GCComObject(insertCursor);
            }
			return true;
		}

		/// <summary>
		/// Inserts several rows from one flat pair of arrays: columns and attributes run in
		/// parallel, and every uniqueColumnCnt entries close a row. With uniqueColumnCnt 2, columns
		/// {A, B, A, B} and attributes {1, 2, 3, 4} insert (A=1, B=2) and then (A=3, B=4). Trailing
		/// entries that do not fill a whole row are not inserted, and a uniqueColumnCnt of 0 or
		/// less never closes a row.
		/// </summary>
		public bool Insert(ITable table, string[] columns, object[] attributes, int uniqueColumnCnt)
		{
			if((table == null) || (columns == null) || (attributes == null)){ return false; }
            ICursor insertCursor = null;
            try
            {
                insertCursor = table.Insert(true);
                IRowBuffer rowBuffer = table.CreateRowBuffer();
				int dataIndex = 0;
                int colCnt = 1;
				foreach(string column in columns)
				{
					int idx = -1;
                    idx = rowBuffer.Fields.FindFieldByAliasName(column);
					// A missing or read-only column returns false at once, skipping the Flush
					// below; the finally block still releases the cursor.
					if(idx == -1){ return false; }
                    IFieldEdit fldEdit = rowBuffer.Fields.get_Field(idx) as IFieldEdit;
                    if (fldEdit.Editable == false) { return false; }
					object attribute = attributes.GetValue(dataIndex++);
                    if (attribute != null)
                    {
                        if (attribute is IGeometry)
                        {
                            rowBuffer.set_Value(idx, attribute as IGeometry);
                        }
                        else
                        {
                            rowBuffer.set_Value(idx, attribute);
                        }
                    }
					// colCnt is compared before it is incremented, so it counts the columns filled
					// in the current row, from 1 up to uniqueColumnCnt.
					if(colCnt++ == uniqueColumnCnt) 
					{
						insertCursor.InsertRow(rowBuffer);
						rowBuffer = table.CreateRowBuffer();
						colCnt = 1; // RESET COLUMN COUNTER FOR EACH ROW DATA!
					}
				}
                insertCursor.Flush();
            }
            catch (Exception ex) { throw new ApplicationException("An error occurred adding a row to a table." + '\n' + ex.Source, ex.InnerException); }
            finally
            {
                GeneralUtilities.GCComObject(insertCursor);
            }
			return true;
		}

		/// <summary>
		/// Returns null for a null layer; otherwise it returns the Fields collection of the layer's
		/// feature class.
		/// </summary>
		public IFields GetLayerFields(IFeatureLayer featureLayer)
		{
			IFields fields = null;
			if(featureLayer != null){ fields = featureLayer.FeatureClass.Fields; }
			return fields;
		}

		/// <summary>
		/// Converts only double, integer and small-integer columns; every other type, strings and
		/// dates included, gets the value back unchanged. For example, "12" for a small-integer
		/// column becomes (short)12, while "12.5" for an integer column makes Convert.ToInt32 throw
		/// FormatException.
		/// </summary>
		public static object ConvertColumnAttribute(object attribute, esriFieldType columnType)
		{
			switch(columnType)
			{
				case esriFieldType.esriFieldTypeDouble: return Convert.ToDouble(attribute);
				case esriFieldType.esriFieldTypeInteger: return Convert.ToInt32(attribute);
				case esriFieldType.esriFieldTypeSmallInteger: return Convert.ToInt16(attribute);
				default: return attribute;
			}
		}

        /// <summary>
        /// Maps a type name, ignoring case, to an esriFieldType; any unrecognised name becomes a
        /// string type, so "Float" gives double and "text" gives string. A null name makes ToLower
        /// throw, which surfaces as ApplicationException.
        /// </summary>
        public esriFieldType GetFieldType(string type)
        {
            esriFieldType fldType = esriFieldType.esriFieldTypeSmallInteger;
            try
            {
                switch (type.ToLower())
                {
                    case "vtext":
                    case "choice":
                    case "string":
                        fldType = esriFieldType.esriFieldTypeString;
                        break;
                    case "number":
                    case "integer":
                    case "int":
                        fldType = esriFieldType.esriFieldTypeInteger;
                        break;
                    case "smallint":
                    case "smallinteger":
                        fldType = esriFieldType.esriFieldTypeSmallInteger;
                        break;
                    case "float":
                    case "double":
                        fldType = esriFieldType.esriFieldTypeDouble;
                        break;
                    case "date":
                        fldType = esriFieldType.esriFieldTypeDate;
                        break;
                    case "geom":
                    case "geometry":
                    case "esrifieldtypegeometry":
                        fldType = esriFieldType.esriFieldTypeGeometry;
                        break;
                    case "blob":
                        fldType = esriFieldType.esriFieldTypeBlob;
                        break;
                    case "oid":
                        fldType = esriFieldType.esriFieldTypeOID;
                        break;
                    default:
                        fldType = esriFieldType.esriFieldTypeString;
                        break;
                }
            }
            catch (Exception ex) { throw new ApplicationException("An error occurred retrieving the column data type.", ex); }

            return fldType;
        }

        /// <summary>
        /// Adds a one-field index on columnName to the layer's feature class, reading the field
        /// through the layer cast to ITable. Every call uses the same index name, idx_1.
        /// </summary>
        public void CreateIndex(ref ESRI.ArcGIS.Carto.IFeatureLayer featLayer, string columnName)
        {
            if ((featLayer == null) || (columnName == null)) { throw new ArgumentNullException(); }
            IIndex index = new IndexClass();
            IIndexEdit indexEdit = (IIndexEdit)index;
            ITable tbl = featLayer as ITable;
            IField fld = tbl.Fields.get_Field(tbl.FindField(columnName));
            IFields flds = new FieldsClass();
            IFieldsEdit fldsEdit = (IFieldsEdit)flds;
            fldsEdit.FieldCount = 1;
            fldsEdit.set_Field(0, fld);
            indexEdit.Fields = flds;
            indexEdit.Name = "idx_1";
            featLayer.FeatureClass.AddIndex(index);
        }

        /// <summary>
        /// Sets up a TableSort on the table with the column ascending when direction is true and
        /// descending otherwise. Null arguments return without setting anything.
        /// </summary>
        public void Sort(ITable table, string columnName, bool direction)
        {
            ITableSort tblSort = new TableSortClass();
            if ((table == null) || (columnName == null)) { return; }
            tblSort.Table = table;
            if (direction)
            {
                tblSort.set_Ascending(columnName, direction);
            }
            else
            {
                tblSort.set_Ascending(columnName, false);
            }
        }

        /// <summary>
        /// Builds a standalone field definition whose type comes from GetFieldType. Length is
        /// applied only when type is literally "string" in any case, so aliases such as "vtext" map
        /// to a string column without the length. Precision and decimals apply only when positive,
        /// and a geometry type without geomDef throws ArgumentNullException.
        /// </summary>
        public IField CreateField(string name, string type, int length, int precision, int decimals, bool required, bool editable, bool nullable, IGeometryDef geomDef)
        {
            if ((name == null) || (type == null)) { throw new ArgumentNullException(); }
            IField field = new FieldClass();
            IFieldEdit fieldEdit = (IFieldEdit)field;
            esriFieldType eType = this.GetFieldType(type);
            fieldEdit.Name = name;
            fieldEdit.Type = eType;
            if (type.ToLower() == "string") { fieldEdit.Length = length; }
            if (precision > 0) { fieldEdit.Precision = precision; }
            if (decimals > 0) { fieldEdit.Scale = decimals; }
            if (eType == esriFieldType.esriFieldTypeGeometry)
            {
                if (geomDef != null)
                {
                    fieldEdit.GeometryDef = geomDef;
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            fieldEdit.Required = required;
            fieldEdit.Editable = editable;
            fieldEdit.IsNullable = nullable;
            return field;
        }

        /// <summary>
        /// Deletes every row matching query in a single DeleteSearchedRows call, and skips that
        /// call when RowCount finds none. A null table does nothing.
        /// </summary>
        public static void DeleteTableRows(ITable table, IQueryFilter query)
        {
            try
            {
                if (table != null)
                {
                    int recCnt = table.RowCount(query);
                    if (recCnt > 0) { table.DeleteSearchedRows(query); }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Deletes matching rows in batches of at most deleteInterval, collecting each batch in an
        /// ISet and removing it through DeleteSet on the batch's first row. With 250 matches and
        /// deleteInterval 100, the batches hold 100, 100 and 50 rows, after which RowCount returns
        /// 0. A deleteInterval of 0 collects nothing and leaves on the first pass.
        /// </summary>
        public static void DeleteTableRows(ITable table, IQueryFilter query, long deleteInterval)
        {
            ICursor searchCursor = null;
            try
            {
                if (table != null)
                {
                    int recCnt = table.RowCount(query);
                    // The count is read again after each batch, so the loop ends when no rows match
                    // the query, or when a pass finds none to delete.
                    while (recCnt != 0)
                    {
                        // A fresh search cursor is opened on each pass because the previous
                        // batch's rows are gone and its cursor has been released.
                        searchCursor = table.Search(query, false);
                        IRow row = searchCursor.NextRow();
                        IRowEdit rowEdit = (IRowEdit)row;
                        ESRI.ArcGIS.esriSystem.ISet rowSet = new ESRI.ArcGIS.esriSystem.SetClass();
                        for (int rowTotal = 0; ((row != null) && (rowTotal != deleteInterval)); rowTotal++)
                        {
                            rowSet.Add(row);
                            row = searchCursor.NextRow();
                        }
                        if (rowSet.Count > 0) { rowEdit.DeleteSet(rowSet); GeneralUtilities.GCComObject(rowSet); GeneralUtilities.GCComObject(searchCursor); }
                        else break;
                        recCnt = table.RowCount(query);
                    }
                }
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                GeneralUtilities.GCComObject(searchCursor);
            }
        }
    }
}
