using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    /// <summary>
    /// Provides functionality for processing attribute tables in ArcGIS.
    /// </summary>
    public class TableUtility
    {
        #region Constructor
        public TableUtility() 
        { 
        }
        #endregion

        /// <summary>
        /// Creates a table within a workspace
        /// </summary>
        /// <param name="dbfFileName">The dBASE file name in which to create the new table.</param>
        /// <param name="filePath">The path to where the new table is to be created.</param>
        /// <param name="fields">The fields that define the table's schema.</param>
        /// <param name="featWorksp">The workspace that the new table is to be created in.</param>
        public ITable CreateTable(string dbfFileName, string filePath, IFields fields, IFeatureWorkspace featWorksp)
        {
            // Uses the non-short-circuit | operator, so all three null checks are evaluated.
            // featWorksp may be null and is opened from filePath further down.
            if (dbfFileName == null | fields == null | filePath == null)
                throw new ArgumentNullException();

            // An existing file of the same name makes the method return null rather than throw, so
            // callers must check for null before using the table.
            FileInfo fi = new FileInfo(filePath + @"/" + dbfFileName);
            if (fi.Exists)
                return null;

            IWorkspaceFactory workspaceFactory;
            ITable tbl = null;
            if (fields != null || dbfFileName != null)
            {
                try
                {
                    // With no workspace given, the folder is opened as a shapefile workspace,
                    // which stores a new table as a dBASE file in that folder.
                    if (featWorksp == null)
                    {
                        workspaceFactory = new ShapefileWorkspaceFactoryClass();
                        featWorksp = workspaceFactory.OpenFromFile(filePath, 0) as IFeatureWorkspace;
                    }
                    //create the new table in the features workspace
                    tbl = featWorksp.CreateTable(dbfFileName, fields, null, null, "");
                }
                catch (Exception e)
                {
                    // The COM or IO error is kept as the inner exception.
                    throw new ApplicationException("An error occurred creating the table.", e);
                }
            }
            else
                return null;
            return tbl;

        }

        /// <summary>
        /// Deletes a table column.
        /// </summary>
        /// <param name="table">The table containing the colunm to be deleted.</param>
        /// <param name="columnName">The name of the column to be deleted from the table.</param>
        /// <returns>True if the table column was deleted successfully. Otherwise, false.</returns>
        public bool DropTableColumn(ITable table, string columnName)
        {
            if (table == null || columnName == null)
                return false;

            IField field = new FieldClass();
            try
            {
                // A column that is already missing counts as dropped and the method returns true.
                int columnIndex = table.FindField(columnName);
                if (columnIndex == -1)
                {
                    return true;
                }

                // DeleteField receives a new field that carries only the name, not the field taken
                // from the table.
                IFieldEdit fieldEdit = field as IFieldEdit;
                fieldEdit.Name_2 = columnName;
                table.DeleteField(fieldEdit);
            }
            catch (Exception e)
            {
               // The original exception is not attached, so its details are lost to the caller.
               throw new ApplicationException("An error occurred dropping the table column.");
            }
            
            return true;
        }

        /// <summary>
        /// Populates the IFields interface with the fields of the table.
        /// </summary>
        /// <param name="columnStructure">An ArrayList containing column definition structures.</param>
        public IFields CreateFieldsObject(ArrayList columnStructures)
        {
            IFields fields = new FieldsClass();
            IFieldsEdit fieldsEdit = fields as IFieldsEdit;
            // The null check comes after a FieldsClass has been created, so a null list returns
            // null and that object is never used.
            if (columnStructures == null)
                return null;
            // The field count is set up front to the list length, and each column fills the next
            // slot through count.
            fieldsEdit.FieldCount_2 = columnStructures.Count;
            int count = 0;
            int ndx = 0;

            try
            {
                //Loop through each column structure
                foreach (object[] column in columnStructures)
                {
                    IField field = new FieldClass();
                    IFieldEdit fieldEdit = field as IFieldEdit;
                    // ndx indexes into the current column array and is set back to 0 at the end of
                    // every iteration. A null entry in the array throws NullReferenceException on
                    // ToString.
                    string columnName = column.GetValue(ndx++).ToString(); //name
                    string length = column.GetValue(ndx++).ToString(); //length)
                    int len = -1;
                    // An empty length string leaves len at -1, so the field's default length is
                    // kept.
                    if (length != null && length != "")
                    {
                        len = Convert.ToInt32(length);
                    }
                    string dataType = column.GetValue(ndx++).ToString(); //data type
                    fieldEdit.Name_2 = columnName;
                    if (len != -1)
                        fieldEdit.Length_2 = len;
                    fieldEdit.Type_2 = GetFieldType(dataType);
                    //Check if field is a geometry
                    if (GetFieldType(dataType) == esriFieldType.esriFieldTypeGeometry) 
                    {
                        IGeometryDef def = new GeometryDefClass();
                        IGeometryDefEdit defEdit = def as IGeometryDefEdit;
                        //Create default geometry field.
                        //From Geoprocessing help on AddField
                        defEdit.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
                        defEdit.AvgNumPoints_2 = 0;
                        defEdit.GridCount_2 = 0;
                        defEdit.HasM_2 = false;
                        defEdit.HasZ_2 = false;
                        fieldEdit.GeometryDef_2 = def;
                    }


                    fieldsEdit.set_Field(count++, fieldEdit);
                    ndx = 0;
                }

            }
            catch (Exception e)
            {
                throw new ApplicationException("An error occurred creating the object.", e);
            }

            return fields;
        }

        /// <summary>
        /// Populates the IFields interface with the fields of the table.
        /// </summary>
        /// <param name="columns">An Array of IField objects that specifies the table's columns.</param>
        public IFields GetFieldsObj(ref IFields fieldsOut, IField[] columns)
        {
            IFieldsEdit fieldsEdit = fieldsOut as IFieldsEdit;
            // A null array returns null and leaves fieldsOut as it was. A fieldsOut that is not
            // IFieldsEdit gives a null fieldsEdit and then a NullReferenceException.
            if (columns == null)
                return null;
            // Resizes the caller's collection to the array length, so any fields it held before
            // are replaced slot by slot.
            fieldsEdit.FieldCount_2 = columns.Length;
            int count = 0;

            try
            {
                foreach (IField field in columns)
                {
                    fieldsEdit.set_Field(count++, field);
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("An error occurred populating the fields collection.");
            }

            return fieldsOut;
        }

        /// <summary>
        /// Updates an existing table column with a collection of data.
        /// </summary>
        /// <param name="table">The table containing the column to be populated.</param>
        /// <param name="columnName">The name of the column to be populated in the table.</param>
        /// <param name="dataCollection">An ArrayList of data to be inserted into the column.</param>
        public bool Update(ITable table, string columnName, ArrayList dataCollection)
        {
            if (table == null || columnName == null || dataCollection == null)
                throw new ArgumentNullException();

            // An empty list is refused, so the method always writes to at least one row.
            if (dataCollection.Count <= 0)
                throw new Exception("Collection cannot be empty.");

            ICursor updateCursor = null;
            IFieldEdit colEdit = null;
            try
            {
                int index = table.FindField(columnName);
                if (index == -1)
                    throw new RowNotInTableException("Column: '" + columnName + "' could not be found in the dataset!");

                colEdit = table.Fields.get_Field(index) as IFieldEdit;
                //Make sure the column is updatable.
                if (!colEdit.Editable)
                    throw new Exception("Column: '" + columnName + "' cannot be updated!");

                esriFieldType colType = table.Fields.get_Field(index).Type;
                // The cursor walks every row of the table in storage order, and the nth item of
                // the list goes to the nth row. Having more items than rows leaves row null and
                // throws NullReferenceException inside the loop.
                updateCursor = table.Update(null, false);
                IRow row = updateCursor.NextRow();

                foreach (Object obj in dataCollection)
                {
                    //check to see if the attribute is empty
                    if (obj != null)
                    {
                        // ConvertColumnAttribute cannot change obj, because its parameter is
                        // passed by value. Its only effect is to throw FormatException or
                        // OverflowException when the value does not convert, so bad data stops the
                        // update before anything is written.
                        if (obj.ToString() != "")
                        {
                            ConvertColumnAttribute(obj, colType); //may cause errors with regards to Database type
                            row.set_Value(index, obj);
                        }
                        else
                        {
                           //check to see if the column is a string. If so
                           //it can be null or empty.
                            if (colType == esriFieldType.esriFieldTypeString)
                                row.set_Value(index, obj);
                            else
                                //all other types must have a value
                                row.set_Value(index, null);
                        }
                    }

                    // A null item writes nothing, but the cursor still moves forward, so that row
                    // keeps its old value.
                    if (obj != null)
                        updateCursor.UpdateRow(row);

                    row = updateCursor.NextRow();
                }
                // The cursor is released in the finally block on both the success and the
                // exception paths.
            }
            catch (Exception e)
            {
                throw new Exception("An error occurred adding data to a table column", e);
            }
            finally
            {
                if (updateCursor != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(updateCursor);
            }

            return true; 
        }

        public bool Update(ITable table, string columnName, string value)
        {
            if (table == null || columnName == null || value == null)
                throw new ArgumentNullException();

            ICursor updateCursor = null;
            IFieldEdit colEdit = null;
            try
            {
                try
                {
                    int index = table.FindField(columnName);
                    if (index == -1)
                        throw new RowNotInTableException("Column: '" + columnName + "' could not be found in the dataset.");

                    colEdit = table.Fields.get_Field(index) as IFieldEdit;
                    //Make sure the column is updatable.
                    if (!colEdit.Editable)
                        throw new Exception("Column: '" + columnName + "' cannot be updated.");

                    esriFieldType colType = table.Fields.get_Field(index).Type;
                    // Only the first row the cursor returns is changed, so on a table with several
                    // rows the others are left as they were.
                    updateCursor = table.Update(null, false);
                    IRow row = updateCursor.NextRow();

                    // Calling ToString on a string returns the same string, so the test is simply
                    // whether value is empty.
                    if (value.ToString() != "")
                    {
                        ConvertColumnAttribute(value, colType); //may cause errors with regards to Database type
                        row.set_Value(index, value);
                    }
                    else
                    {
                        //check to see if the column is a string. If so
                        //it can be null or empty.
                        if (colType == esriFieldType.esriFieldTypeString)
                            row.set_Value(index, value);
                        else
                            //all other types must have a value
                            throw new Exception("Data is not of correct data type.");
                    }

                    updateCursor.UpdateRow(row);
                    row = updateCursor.NextRow();
                }
                catch (Exception e)
                {
                    throw new Exception("An error occurred adding data to a table column.", e);
                }
            }
            finally
            {
                // free the object reference
                if (updateCursor != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(updateCursor);
            }

            return true;
        }

        /// <summary>
        /// Inserts an attribute record to an existing table based on a specific field.
        /// </summary>
        /// <param name="table">The table where the record is to be added to.</param>
        /// <param name="columnName">The column name in the table that the data belongs to.</param>
        /// <param name="columnAttributeCollection">The data to inserted.</param>
        public bool Insert(ITable table, string columnName, ArrayList columnAttributeCollection)
        {
            ICursor insertCursor = null;
            
            if (table == null || columnName == null || columnAttributeCollection == null)
                return false;
            try
            {
                try
                {
                    int index = table.FindField(columnName);
                    if (index == -1)
                    {
                        MessageBox.Show("Column '" + columnName + "' does not exist in the table.");
                        return false;
                    }
                    IFieldEdit editField = table.Fields.get_Field(index) as IFieldEdit;
                    if (!editField.Editable)
                    {
                        MessageBox.Show("Column '" + columnName + "' cannot be updated.");
                        return false;
                    }

                    // The buffered insert cursor creates one new row per list item, and each row
                    // sets only the named column.
                    insertCursor = table.Insert(true);

                    System.Collections.IEnumerator enumerator = columnAttributeCollection.GetEnumerator();
                    // The enumerator is moved to the first item before the loop. It is moved again
                    // after every read, so Current always holds the item for index j.
                    enumerator.MoveNext();
                    IRowBuffer rowBuffer = null;
                    for (int j = 0; j != columnAttributeCollection.Count; j++)
                    {
                        Object obj = enumerator.Current;
                        enumerator.MoveNext();
                        rowBuffer = table.CreateRowBuffer();
                        rowBuffer.set_Value(index, obj);
                        insertCursor.InsertRow(rowBuffer);
                    }
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    // Only COM errors are re-wrapped, and the new exception takes the COM error's
                    // inner exception rather than the error itself.
                    throw new Exception(e.Message + '\n' + e.Source, e.InnerException);
                }
            }
            finally // cleanup after insert (or exception)
            {
                // free the object reference
                GeneralUtilities.GCComObject(insertCursor);
            }
      
            return true;
        }

        public bool Insert(ITable table, string[] columnNames, object[] attributeCollection)
        {
            ICursor insertCursor = null;

            if (table == null)
                throw new ArgumentNullException("table");
            if (columnNames == null)
                throw new ArgumentNullException("columnNames");
            if (attributeCollection == null)
                throw new ArgumentNullException("attributeCollection");

            try
            {
                insertCursor =  table.Insert(true);
                IRowBuffer rowBuffer = table.CreateRowBuffer();
                int count = 0;
                foreach (string columnName in columnNames)
                {
                    int index = -1;
                    // Columns are matched by alias name, not by field name. When an alias differs
                    // from the name, the field name will not be found.
                    index = rowBuffer.Fields.FindFieldByAliasName(columnName);
                    if (index == -1)
                    {
                        throw new ApplicationException("Attribute column was not found. Column name: " + columnName);
                    }

                    IFieldEdit editField = rowBuffer.Fields.get_Field(index) as IFieldEdit;
                    if (!editField.Editable)
                    {
                        throw new ApplicationException("The specific column in the table is not editable. Column name: " + columnName); 
                    }

                    //retrieve the attribute from the corresponding index
                    object attribute = attributeCollection.GetValue(count++);

                    //store the object -- however if it's a geometry, store it as such.
                    //ESRI COM objects don't support automatic conversion well (e.g. they throw
                    //"Type mismatch" errors when passing object to methods). Making this type
                    //check and explicit cast prevents these errors.
                    if (attribute != null && !"".Equals(attribute))
                    {
                        if (attribute is IGeometry)
                            rowBuffer.set_Value(index, (attribute as IGeometry));
                        else
                            rowBuffer.set_Value(index, attribute);
                    }
                }

                // All the columns go into a single row, which Flush then commits.
                insertCursor.InsertRow(rowBuffer);
                insertCursor.Flush();
  
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Only COM errors are wrapped here. The ApplicationExceptions thrown above reach
                // the caller unchanged.
                throw new Exception("An error occurred adding a row to a table. A unique value constraint or data type mismatch may be the cause." + '\n' + e.Source, e.InnerException);
            }
            finally
            {
                GeneralUtilities.GCComObject(insertCursor);
            }
      
            return true;
        }

        /// <summary>
        /// Inserts and attribute record to an existing table based on multiple columns.
        /// </summary>
        /// <param name="table">The table where the record is to be added to.</param>
        /// <param name="columns">The column names in the table.</param>
        /// <param name="attributes">the data to insert into the table.</param>
        /// <returns>True if the record was successfully added to the table. Otherwise,false.</returns>
        public bool Insert(ITable table, string[] columns, string[] attributes, int uniqueColumnCnt)
        {
            if (table == null || columns == null || attributes == null)
                return false;

            ICursor insertCursor = null;
      
            try
            {
                insertCursor = table.Insert(true);
                IRowBuffer rowBuffer = table.CreateRowBuffer();
                int count = 0;
                //intialize the counter           
                int colCnt = 1;

                foreach (string column in columns)
                {

                    int index = -1;
                    index = rowBuffer.Fields.FindFieldByAliasName(column);
                    if (index == -1)
                    {
                        // Returning here can leave rows from earlier groups sitting in the insert
                        // buffer, because Flush is never reached on this path.
                        return false;
                    }
          
                    IFieldEdit editField = rowBuffer.Fields.get_Field(index) as IFieldEdit;
                    if (!editField.Editable)
                    {
                        return false;
                    }
          
                    //retrieve the attribute from the corresponding index
                    object attribute = attributes.GetValue(count++);

                    //store the object -- however if it's a geometry, store it as such.
                    //ESRI COM objects don't support automatic conversion well (e.g. they throw
                    //"Type mismatch" errors when passing object to methods). Making this type
                    //check and explicit cast prevents these errors.
                    if (attribute != "" && attribute != null) 
                    {
                        if (attribute is IGeometry)
                            rowBuffer.set_Value(index, (attribute as IGeometry));
                        else
                            rowBuffer.set_Value(index, attribute);
                    }

                    if (colCnt++ == uniqueColumnCnt)
                    {
                        insertCursor.InsertRow(rowBuffer);
                        //the number of the column defines one record
                        //so create a new row and intialize the counter
                        rowBuffer = table.CreateRowBuffer();
                        // A uniqueColumnCnt of zero or less never matches colCnt, so no rows are
                        // inserted at all.
                        colCnt = 1;
                    }
                }

                insertCursor.Flush();
            }
            catch (Exception e)
            {
                throw new ApplicationException("An error occurred adding a row to a table." +  '\n' + e.Source,e.InnerException);
            }
            finally //cleanup after insert (or exception)
            {
                GeneralUtilities.GCComObject(insertCursor);
            }
            return true;
        }

        /// <summary>
        /// Gets the fields of a layer.
        /// </summary>
        /// <param name="featureLayer">The layer from which the fields are returned.</param>
        /// <returns>The field layer if the layer is a valid layer. Otherwise, returns null.</returns>
        public IFields GetLayerFields(IFeatureLayer featureLayer)
        {
            IFields fields = null;
            if (featureLayer != null)
            {
                // Throws NullReferenceException when the layer has no feature class.
                fields = featureLayer.FeatureClass.Fields;
            }

            return fields;
        }


        /// <summary>
        /// Lets the consumer know what data type of attribute they were passing in updates. .
        /// </summary>
        public static void ConvertColumnAttribute(object attribute, esriFieldType columnType)
        {
            switch (columnType)
            {
                case esriFieldType.esriFieldTypeInteger:
                    // Each conversion only checks the value, because changing the by-value
                    // parameter does not reach the caller. Bad input throws FormatException or
                    // InvalidCastException, and out-of-range input throws OverflowException.
                    attribute = Convert.ToInt32(attribute);
                    break;
                case esriFieldType.esriFieldTypeSmallInteger:
                    attribute = Convert.ToInt16(attribute);
                    break;
                case esriFieldType.esriFieldTypeDouble:
                    attribute = Convert.ToDouble(attribute);
                    break;
                default:
                    attribute = attribute;
                    break;
            }
        }

        public esriFieldType GetFieldType(string type)
        {
            // Unknown names fall back to a string field. A null type throws NullReferenceException
            // from ToLower, which is wrapped.
            esriFieldType esriType = esriFieldType.esriFieldTypeString;
            try
            {
                switch (type.ToLower())
                {
                    case "vtext":
                    case "choice":
                    case "string":
                        esriType = esriFieldType.esriFieldTypeString;
                        break;
                    case "number":
                    case "integer":
                    case "int":
                        esriType = esriFieldType.esriFieldTypeInteger;
                        break;
                    case "smallint":
                    case "smallinteger":
                        esriType = esriFieldType.esriFieldTypeSmallInteger;
                        break;
                    case "float":
                    case "double":
                        esriType = esriFieldType.esriFieldTypeDouble;
                        break;
                    case "date":
                        esriType = esriFieldType.esriFieldTypeDate;
                        break;
                    case "geom":
                    case "geometry":
                    case "esrifieldtypegeometry":
                        esriType = esriFieldType.esriFieldTypeGeometry;
                        break;
                    case "blob":
                        esriType = esriFieldType.esriFieldTypeBlob;
                        break;
                    case "oid":
                        esriType = esriFieldType.esriFieldTypeOID;
                        break;
                    default:
                        esriType = esriFieldType.esriFieldTypeString;
                        break;
                }

                return esriType;

            }
            catch (Exception e)
            {
                throw new ApplicationException("An error occurred retrieving the column data type.", e);
            }
        }

        /// <summary>
        /// Create an index for the specified field.
        /// </summary>
        /// <param name="featLayer">The feature layer that the field belongs to.</param>
        /// <param name="columnName">The field name to create the index on.</param>
        public void CreateIndex(ref IFeatureLayer featLayer, string columnName)
        {
            if (featLayer == null || columnName == null)
                throw new ArgumentNullException();

            IIndex indx = new IndexClass();
            IIndexEdit indxEdit = indx as IIndexEdit;
            // A feature layer is cast directly to ITable. When it does not support that interface,
            // tbl is null and the next line throws.
            ITable tbl = featLayer as ITable;

            // A column that is not found gives index -1, which makes get_Field fail.
            IField field = tbl.Fields.get_Field(tbl.FindField(columnName));

            IFields fields = new FieldsClass();
            IFieldsEdit fieldsEdit = fields as IFieldsEdit;
            fieldsEdit.FieldCount_2 = 1;
            fieldsEdit.set_Field(0, field);
            indxEdit.Fields_2 = fields;
            // The index name is fixed, so adding a second index to the same feature class may
            // clash with an existing "idx_1".
            indxEdit.Name_2 = "idx_1";
            featLayer.FeatureClass.AddIndex(indx);
        }

        /// <summary>
        /// Creates a sorted table.
        /// </summary>
        /// <param name="table">The table in which to sort.</param>
        /// <param name="columnName">The column name to sort on.</param>
        /// <param name="direction">tells whether sort is ascending or descending.</param>
        public void Sort(ITable table, string columnName, bool direction)
        {
            ITableSort tblSort = new TableSortClass();
            if (table == null || columnName == null)
                return;
            tblSort.Table = table;
            // The direction flag selects ascending or descending order. Sort is never
            // called here, so no sorted output is produced.
            if (direction)
                tblSort.set_Ascending(columnName, direction);
            else
                tblSort.set_Ascending(columnName, false);
        }

      /// <summary>
      /// Creates a field object.
      /// </summary>
        public IField CreateField(string name, string type, int length,
            int precision, int decimals, bool required,
            bool editable, bool nullable, IGeometryDef geomDef)
        {
            if (name == null || type == null)
                throw new ArgumentNullException();

            IField field = new FieldClass();
            IFieldEdit fieldEdit = field as IFieldEdit;
            esriFieldType fieldType = GetFieldType(type);

            fieldEdit.Name_2 = name;
            fieldEdit.Type_2 = fieldType;

            // The length is set only when the type text is exactly "string" in any case, not for
            // its aliases such as "vtext" or "choice".
            if (type.ToLower() == "string")
                fieldEdit.Length_2 = length;
            if (precision > 0)
                fieldEdit.Precision_2 = precision;
            if (decimals > 0)
                fieldEdit.Scale_2 = decimals;
            // A geometry field needs a geometry definition, so a null geomDef throws for the
            // "geom", "geometry" and "esrifieldtypegeometry" types.
            if (fieldType == esriFieldType.esriFieldTypeGeometry)
            {
                if (geomDef != null)
                    fieldEdit.GeometryDef_2 = geomDef;
                else
                    throw new ArgumentNullException();
            }

            fieldEdit.Required_2 = required;
            fieldEdit.Editable_2 = editable;
            fieldEdit.IsNullable_2 = nullable;
            
            return field;
        }

      /// <summary>
      /// A sophisticatd delete method that performs well.  It only gets row-level
      /// references when an interval is specified.
      /// </summary>
      public static void DeleteTableRows(ITable table, IQueryFilter query)
      {
          try
          {
              if (table != null)
              {
                  // The delete is skipped when nothing matches the filter. A null query counts and
                  // deletes every row of the table.
                  int rowCnt = table.RowCount(query);
                  if (rowCnt > 0)
                  {

                      table.DeleteSearchedRows(query);
                  }
              }

          }
          catch (System.Exception error)
          {
              // Rethrowing the caught variable this way resets the exception's stack trace to this
              // line.
              throw error;
          }
      }

      /// <summary>
      /// A sophisticatd delete method that performs well.  It only gets row-level
      /// references when an interval is specified.
      /// </summary>
      public static void DeleteTableRows(ITable table, IQueryFilter query, long deleteInterval)
      {
         ICursor cursor = null;
        
         try
         {
            if (table != null)
            {
               int rowCnt = table.RowCount(query);

               //when rowCount is zero there are not records for the query parameters.
               while (rowCnt != 0)
               {
                  //open a cursor to determine the number of selected records.
                  cursor = table.Search(query, false);
                  IRow row = cursor.NextRow();
                  // DeleteSet is called through the first row's IRowEdit, so the whole set is
                  // deleted through that one row. When the first NextRow gives null, rowEdit is
                  // null and the set stays empty, so nothing is deleted in that pass.
                  IRowEdit rowEdit = row as IRowEdit;
                  ISet set = new SetClass();
                  int x = 0;

                  // Stops after deleteInterval rows or at the end of the cursor. For example, 2500
                  // matching rows with an interval of 1000 take three passes of 1000, 1000 and
                  // 500.
                  while ((row != null) && (x != deleteInterval))
                  {
                     set.Add(row);
                     row = cursor.NextRow();
                     x++;
                  }

                  if (set.Count > 0)
                  {
                     rowEdit.DeleteSet(set);
                     GeneralUtilities.GCComObject(set);
                     GeneralUtilities.GCComObject(cursor);
                  }
                  else
                     break;

                  // The count is read again after every pass, so rows added or removed by others
                  // during the loop change how many passes run.
                  rowCnt = table.RowCount(query);
               }
            }

         }
         catch (System.Exception error)
         {
            throw error;
         }
         finally
         {
            GeneralUtilities.GCComObject(cursor);
         }
      }

   }
}
