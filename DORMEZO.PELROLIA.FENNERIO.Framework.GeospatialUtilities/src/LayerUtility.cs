using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Data;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;


namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    /// <summary>
    /// A class that contains utility methods for simple or complex layer editing (e.g, operation)
    /// methods, spatial analysis methods, creating, setting and obtaining a layer's properties, and
    /// methods for creating and obtaining a layer's feature selection.
    /// </summary>
    public class LayerUtility
    {       
        // Layer type UID strings.
        private const string geoFeatureLayerUID = "E156D7E5-22AF-11D3-9F99-00C04F6BC78E";
        private const string graphicsLayerUID = "34B2EF81-F4AC-11D1-A245-080009B6F22B";
        private const string dataLayerUID = "6CA416B1-E160-11D2-9F4E-00C04F6BC78E";
        private const string groupLayerUID = "EDAD6644-1810-11D1-86AE-0000F8751720";
        private const string fdoGraphicsLayerUID = "5CEAE408-4C0A-437F-9DB3-054D83919850";
        private const string coverageAnnotationLayerUID = "0C22A4C7-DAFD-11D2-9F46-00C04F6BC78E";
        private const string defaultLayerUID = "6CA416B1-E160-11D2-9F4E-00C04F6BC78E";

        public LayerUtility() { }

        /// <summary>
        /// Creates an instance of a new feature class according the input parameter values.
        /// </summary>
        /// <param name="outputName">Name to assign newly created feature class.</param>
        /// <param name="outputDir">Directory where feature class will reside.</param>
        /// <param name="fields">Fields collection for new feature class.</param>
        /// <param name="geomColumnName">Column name for geometry column.</param>
        /// <returns>IFeatureClass new IFeatureClass object.</returns>
        public static IFeatureClass CreateFeatureClass(string outputName, string outputDir, IFields fields, string geomColumnName)
        {
            GeneralUtilities genUtil = new GeneralUtilities();
            // Open the workspace for the feature class/shapefile.
            IFeatureWorkspace featWorkspace = genUtil.GetFeatureWorkSpace(null, outputDir);

            IFeatureClass featClass = null;
            try
            {
                // Create feature class.
                featClass = featWorkspace.CreateFeatureClass(outputName, fields, null, null,
                    esriFeatureType.esriFTSimple, geomColumnName, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }            

            return featClass;
        }

        /// <summary>
        /// Copy features from one layer to another.
        /// </summary>
        /// <param name="inputLayer">ILayer input layer.</param> 
        /// <param name="outputLayer">ILayer output layer.</param> 
        /// <param name="whereClause">String where clause to filter specific features from the input layer.</param> 
        /// <param name="columns">String array of inputLayer column names. Each value of attributes will be set within
        /// the outputLayer of columns.</param> 
        /// <param name="attributes">Array of values to assign to inputLayer columns.</param> 
        /// <returns>Operation was successful.</returns>
        public static bool CopyFeatures(ILayer inputLayer, ILayer outputLayer, string whereClause,
                                        string[] columns, object[] attributes)
        {
            // The output shape field name is also used to find the shape column in the input rows,
            // so both layers must use the same shape field name.
            string outInsertShapeFieldName = (outputLayer as IFeatureLayer).FeatureClass.ShapeFieldName;           

            ICursor cursor = null;
            ICursor insert = null;
            try
            {
                IQueryFilter queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = whereClause;

                // Obtain the cursor for the input layer.
                ITable inTable = inputLayer as ITable;
                // A recycling cursor reuses one row object, so inRow is valid only until the next
                // NextRow call.
                cursor = inTable.Search(queryFilter, true);

                // move to the first record within the cursor
                IRow inRow = cursor.NextRow();
                ITable outTable = outputLayer as ITable;
                insert = outTable.Insert(true);
                // A single row buffer is reused for every insert; each pass overwrites only the
                // listed columns and the shape.
                IRowBuffer rowBuff = outTable.CreateRowBuffer();

                int numFeatures = 0;

                // grab index of shape column if cursor is not empty
                int insertShapeFieldIndex = -1;
                int inShapeFieldIndex = -1;
                if (inRow != null)
                {
                    // Shape indices are looked up by alias name, once, from the first row; an
                    // empty cursor inserts nothing and still returns true.
                    insertShapeFieldIndex = rowBuff.Fields.FindFieldByAliasName(outInsertShapeFieldName);
                    inShapeFieldIndex = inRow.Fields.FindFieldByAliasName(outInsertShapeFieldName);
                }

                while (inRow != null)
                {
                    object geomObj = null;
                    if (inShapeFieldIndex != -1)
                        geomObj = inRow.get_Value(inShapeFieldIndex);
                    else                        
                        throw new Exception("Geometry column could not be found.");

                    // Set column values within the output feature buffer.
                    int colIteration = 0;
                    // columns and attributes are paired by position; attributes needs at least as
                    // many entries as columns.
                    foreach (string colName in columns)
                    {
                        // Get column indices.
                        int outputInsertCursor = outTable.Fields.FindFieldByAliasName(colName);
                        int outputInsertRowBuffer = rowBuff.Fields.FindFieldByAliasName(colName);
                        int inputInsertRowBuffer = inRow.Fields.FindFieldByAliasName(colName);

                        // A column must exist in the output; it must also exist in the input only
                        // when its attribute entry is null and so the value is copied from the
                        // input row.
                        if (outputInsertCursor == -1 || (attributes[colIteration] == null &&
                            inputInsertRowBuffer == -1))
                                throw new Exception("Copy process cannot proceed. Column: " +
                                    colName + " does not exist within the specified dataset.");

                        object coValue = null;

                        // if the object value in index is null then insert value from user input, else grab the attribute
                        // value from the inRow value
                        if (attributes[colIteration] == null)
                        {
                            coValue = inRow.get_Value(inputInsertRowBuffer);
                        }
                        else 
                        {
                            coValue = attributes[colIteration];
                        }

                        // insert corresponding value into rowBuff
                        rowBuff.set_Value(outputInsertRowBuffer, coValue);

                        colIteration++;
                    } // end foreach

                    // The shape is written on every row, null for a shape that is not an
                    // IGeometry (for example DBNull), because the buffer is reused between rows.
                    // true | IPoint, IPolygon, IGeometry, IEnvelope2, IPolycurve
                    rowBuff.set_Value(insertShapeFieldIndex, geomObj as IGeometry);
                    insert.InsertRow(rowBuff);                                         

                    // release the current row and get the next one
                    Marshal.ReleaseComObject(inRow);
                    inRow = cursor.NextRow();
                    numFeatures++;
                }
                // Flush writes out rows buffered by the insert cursor opened with buffering set to
                // true; without it the last rows may not be written.
                insert.Flush();               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally 
            {
                GeneralUtilities.GCComObject(cursor);
                GeneralUtilities.GCComObject(insert);
            }

            return true;
        }

        /// <summary>
        /// Obtains the input layer with the attribute table for features selected.
        /// </summary>
        /// <param name="map">The input map composition.</param> 
        /// <param name="columnNamePresent">Attribute column to search within layer.</param> 
        /// <returns>Layer within the map that has selected features defined.</returns>
        public ILayer GetLayerWithSelectedFeatures(IMap map, string columnNamePresent)
        {
            ILayer layerSelFeats = null;
            try
            {
                if (map != null)
                {
                    // obtain all layers of the map.
                    IEnumLayer enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);

                    layerSelFeats = enumLayer.Next();
                    while (layerSelFeats != null)
                    {
                        IGroupLayer groupLayer = (layerSelFeats as IGroupLayer);
                        // skip group layers.
                        if (groupLayer == null)
                        {
                            IFeatureLayer currFeatLayer = (layerSelFeats as IFeatureLayer);

                            // feature class object of current feature layer; none for a layer
                            // that is not a feature layer.
                            IFeatureClass currFeatClass = currFeatLayer != null ? currFeatLayer.FeatureClass : null;

                            int columnIndex = -1;
                            if (currFeatClass != null)
                            {
                                columnIndex = currFeatClass.FindField(columnNamePresent);
                                // The loop stops at the first non-group layer that both has a
                                // selection and contains the column; with no such layer the
                                // enumeration ends and null is returned.
                                if (FeaturesSelected(layerSelFeats) && columnIndex > -1)
                                    break;
                            }
                            else
                                layerSelFeats = null;
                        }
                        layerSelFeats = enumLayer.Next();
                    }
                }
            }
            catch (COMException comExc)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred creating an object.", comExc);
            }

            return layerSelFeats;
        }

        /// <summary>
        /// Determines whether a feature Layer has selected features.
        /// </summary>
        /// <param name="layer">Feature Layer to check.</param> 
        /// <returns>True for layer having selected features; False, otherwise.</returns>
        public bool FeaturesSelected(ILayer layer)
        {
            if (layer == null)
                return false;

            IFeatureSelection featSel;
            bool isSelected = false;
            try
            {
                featSel = layer as IFeatureSelection;

                if (featSel != null)
                {
                    ISelectionSet set = featSel.SelectionSet;

                    if(set != null)
                    {
                        int count = set.Count;
                        // True only for a layer exposing IFeatureSelection with at least one
                        // selected feature; a null layer or a non-selectable layer returns false.
                        if (set.Count > 0) 
                            isSelected = true;
                    }
                }
            }
            catch (COMException comExc)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException(
                    "An error occurred locating selected features for layer: " + layer.Name, comExc);
            }

            return isSelected;
        }

        /// <summary>
        /// Selects features within a layer according to the input where clause if specified.
        /// </summary>
        /// <param name="mapLayer">Feature layer in which features are to be selected.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        /// <returns>Number of features selected.</returns>
        public int SelectFeatures(ILayer mapLayer, string whereClause) 
        {
            if (mapLayer == null)
                throw new ArgumentNullException();

            if (!mapLayer.Valid)
                throw new ApplicationException(
                    "The layer used in selecting features is now not valid.");

            string name = mapLayer.Name;

            // esriSelectionResultEnum.esriSelectionResultNew: clears any previous selection and selects features.
            // saves time in that we don't explicitly clear the feature selection.
            esriSelectionResultEnum addSel = 
                esriSelectionResultEnum.esriSelectionResultNew; 

            int numFeatSelected = -1;
            try
            {   
                IFeatureSelection mapFeatSelection = mapLayer as IFeatureSelection;
                IQueryFilter queryFilter = new QueryFilterClass();
                // A null where clause passes a null filter, which selects every feature in the
                // layer; an empty string is passed on as a clause.
                if (whereClause == null)
                    queryFilter = null;
                else
                    queryFilter.WhereClause = whereClause;

                // select attributes into feature set that satisfy whereclause criteria
                mapFeatSelection.SelectFeatures(queryFilter, addSel, false);

                numFeatSelected = mapFeatSelection.SelectionSet.Count;
            }
            catch (Exception exc)
            {
                throw new ApplicationException(
                    "An error occurred while selecting features from a layer. Layer: " + name, exc);
            }

            return numFeatSelected;
        }

        /// <summary>
        /// Selects features within a layer according to the input where clause if specified.
        /// </summary>
        /// <param name="mapLayer">Feature layer in which features are to be selected.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        /// <param name="oneFeature">True - only one feature is selected, else there may more than one feature selected.</param>
        /// <returns>IFeatureSelection layer instance.</returns>
        public static IFeatureSelection SelectFeatures(ILayer mapLayer, string whereClause, bool oneFeature)
        {
            if (mapLayer == null)
                throw new ArgumentNullException();

            if (!mapLayer.Valid)
                throw new ApplicationException(
                    "Feature selection process cannot continue. The layer used in selecting features is not valid.");

            IFeatureSelection mapFeatSelection = null;

            // esriSelectionResultEnum.esriSelectionResultNew: clears any previous selection and selects features.
            // saves time in that we don't explicitly clear the feature selection.
            esriSelectionResultEnum addSel =
                esriSelectionResultEnum.esriSelectionResultNew;

            int numFeatures = -1;
            string name = mapLayer.Name;

            try
            {
                mapFeatSelection = mapLayer as IFeatureSelection;

                IQueryFilter queryFilter = new QueryFilterClass();
                if (whereClause == null)
                    queryFilter = null;
                else
                    queryFilter.WhereClause = whereClause;

                // select attributes into feature set that satisfy whereclause criteria
                mapFeatSelection.SelectFeatures(queryFilter, addSel, oneFeature);

                numFeatures = mapFeatSelection.SelectionSet.Count;
            }
            catch (Exception exc)
            {
                throw new ApplicationException(
                   "An error occurred while selecting features from a layer. Layer: " + name, exc);
            }

            return mapFeatSelection;
        }

        /// <summary>
        /// Selects features within a layer according to the input where clause if specified.
        /// </summary>
        /// <param name="table">Table in which features are to be selected.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        /// <param name="oneFeature">True - only one feature is selected, else there may more than one feature selected.</param>
        /// <returns>IFeatureSelection layer instance.</returns>
        public static IFeatureSelection SelectFeatures(ITable table, string whereClause, bool oneFeature)
        {
            if (table == null)
                throw new ArgumentNullException();

            // The table is treated as a feature class, which is wrapped in a feature layer to
            // obtain IFeatureSelection for the selection below.
            IFeatureClass layer = table as IFeatureClass;
            IFeatureSelection mapFeatSelection = null;

            // esriSelectionResultEnum.esriSelectionResultNew: clears any previous selection and selects features.
            // saves time in that we don't explicitly clear the feature selection.
            esriSelectionResultEnum addSel =
                esriSelectionResultEnum.esriSelectionResultNew;

            string name = layer.AliasName;

            try
            {
                IFeatureLayer featLayer = new FeatureLayerClass();
                featLayer.FeatureClass = layer;
                mapFeatSelection = featLayer as IFeatureSelection;

                IQueryFilter queryFilter = new QueryFilterClass();
                if (whereClause == null)
                    queryFilter = null;
                else
                    queryFilter.WhereClause = whereClause;

                // select attributes into feature set that satisfy whereclause criteria
                mapFeatSelection.SelectFeatures(queryFilter, addSel, oneFeature);
            }
            catch (Exception exc)
            {
                throw new ApplicationException(
                   "An error occurred while selecting features from a layer. Layer: " + name, exc);
            }

            return mapFeatSelection;
        }

        /// <summary>
        /// Selects geometries within a layer according to the input where clause if specified.
        /// </summary>
        /// <param name="table">Table in which features are to be selected.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        /// <param name="multipleFeatures">Passed as the single-feature flag of the selection.</param>
        /// <returns>Copy of the first selected feature's shape, null if none is selected.</returns>
        public static IGeometry SelectGeometry(ITable table, string whereClause, bool multipleFeatures)
        {
            // The flag is passed straight on as the select-one-feature flag: true selects at most
            // one feature.
            IFeatureSelection mapFeatSelection = SelectFeatures(table, whereClause, multipleFeatures);

            ICursor cursor = null;
            try
            {
                // ICursor cursor - If you plan to edit any of the rows in the cursor,
                // you must pass false in recycling (the second parameter).
                mapFeatSelection.SelectionSet.Search(null, false, out cursor);

                IFeatureCursor featCursor = cursor as IFeatureCursor;
                IFeature feature = featCursor.NextFeature();

                if (feature != null)
                    return (feature.ShapeCopy);
                else
                    return null;
            }
            finally 
            {
                // release the cursor
                GeneralUtilities.GCComObject(cursor);
            }
        }

        /// <summary>
        /// Selects geometries within a layer according to the input where clause if specified.
        /// </summary>
        /// <param name="mapLayer">Feature layer in which features are to be selected.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        /// <param name="multipleFeatures">Passed as the single-feature flag of the selection.</param>
        /// <returns>Copy of the first selected feature's shape, null if none is selected.</returns>
        public static IGeometry SelectGeometry(ILayer mapLayer, string whereClause, bool multipleFeatures)
        {
            IFeatureSelection mapFeatSelection = SelectFeatures(mapLayer, whereClause, multipleFeatures);

            ICursor cursor = null;
            try
            {
                // ICursor cursor - If you plan to edit any of the rows in the cursor,
                // you must pass false in recycling (the second parameter).
                mapFeatSelection.SelectionSet.Search(null, false, out cursor);

                IFeatureCursor featCursor = cursor as IFeatureCursor;
                IFeature feature = featCursor.NextFeature();

                if (feature != null)
                    return (feature.ShapeCopy);
                else
                    return null;
            }
            finally
            {
                // release the cursor
                GeneralUtilities.GCComObject(cursor);
            }
        }

        /// <summary>
        /// Selects features within a layer according to the input where clause if specified.
        /// </summary>
        /// <param name="mapLayer">Feature layer in which features are to be selected.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        /// <param name="recyclingCursor">Indicates whether the same chunk of memory should be used to store each row.</param>
        /// <param name="cursor">Cursor output parameter of selected features.</param>
        public static void SelectFeatures(ILayer mapLayer, string whereClause, bool recyclingCursor, out ICursor cursor)
        {
            cursor = null;

            if (mapLayer == null)
                throw new ArgumentNullException("mapLayer");

            if (!mapLayer.Valid)
                throw new ApplicationException(
                    "The layer used in selecting features is not valid.");

            string name = mapLayer.Name;

            try
            {
                // Any earlier selection on the layer is replaced, and the cursor covers every
                // selected feature; the caller owns the cursor and must release it.
                IFeatureSelection featSelection = SelectFeatures(mapLayer, whereClause, false);
                featSelection.SelectionSet.Search(null, recyclingCursor, out cursor);
            }
            catch (Exception exc)
            {
                throw new ApplicationException(
                    "An error occurred while selecting features from a layer. Layer: " + name, exc);
            }
        }

        /// <summary>
        /// Removes an established selection from a mapped feature layer.
        /// </summary>
        /// <param name="mapLayer">Layer with selected features.</param>
        /// <param name="whereClause">Used to constrain selection within a layer.</param>
        public static void UnSelectFeatures(ILayer mapLayer, string whereClause)
        {
            if(mapLayer == null)
                throw new ArgumentNullException();

            string name = mapLayer.Name;
            int numFeatSelected = -1;
            try
            {
                IFeatureSelection mapFeatSelection = mapLayer as IFeatureSelection;
                IQueryFilter queryFilter = new QueryFilterClass();
                if (whereClause == null)
                    queryFilter = null;
                else
                    queryFilter.WhereClause = whereClause;

                // Subtract removes the matching features from the current selection; a null clause
                // matches every feature and so clears the selection.
                mapFeatSelection.SelectFeatures(queryFilter, esriSelectionResultEnum.esriSelectionResultSubtract, false);
                numFeatSelected = mapFeatSelection.SelectionSet.Count;
            }
            catch (Exception exc)
            {
                throw new ApplicationException(
                    "An error occurred while unselecting features from this layer: " + name, exc);
            }
        }

        /// <summary>
        /// Removes layers from a map by layer name and layer source name.
        /// </summary>
        /// <param name="map">Map object</param>
        /// <param name="layerTOCNames">The layer names used within the map's TOC.</param>
        /// <param name="layerSourcePathNames">The layer name's layer path.</param>        
        public static void RemoveLayer(IMap map, string[] layerTOCNames, string[] layerSourcePathNames)
        {
            if (map == null || layerTOCNames == null || layerSourcePathNames == null)
                throw new ArgumentNullException();

            if (layerTOCNames.Length != layerSourcePathNames.Length)
                throw new Exception("The layers name array and the layers source name array are not equal.");

            int cnt = 0;

            // only remove layers from the map whose name and data source name both match.
            IEnumLayer enumLayers = GetEnumLayer(map, esriLayerProgID.IDataLayer);

            foreach (string layerName in layerTOCNames)
            {
                // The two arrays are paired by position: the n-th TOC name is checked against the
                // n-th source name.
                string filePath = layerSourcePathNames[cnt++];

                ILayer mapLayer = enumLayers.Next();
                while (mapLayer != null)
                {
                    if (mapLayer.Name == layerName && 
                        LayerUtility.GetDataSourceName(mapLayer) == filePath)
                            map.DeleteLayer(mapLayer);

                    mapLayer = enumLayers.Next();
                }

                // Reset rewinds the enumerator so each requested name scans the whole layer list
                // from the start.
                enumLayers.Reset();
            }
        }

        /// <summary>
        /// Gets the current map feature selection attributes delimited by a character if desired.
        /// </summary>
        /// <param name="map">The map object from which to obtain selected column values from.</param>
        /// <param name="columnName">The column name from which to get attribute values with selected features.</param>
        /// <param name="uniqueAttributes">Flag for get unique attributes from one or more layers selected features.</param>
        /// <param name="listDelineator">A delimiting character for seperation in an attribute list.</param>
        /// <returns>A string attribute list.</returns>
        public string GetMapSelectset(IMap map, string columnName, bool uniqueAttributes, char listDelineator)
        {
            if(map == null || columnName == null)
                throw new ArgumentNullException();

            IFeature feature = null;
            int numFeat = 0;

            // The object used to build strings for the return value.
            System.Text.StringBuilder attList = new System.Text.StringBuilder();

            ArrayList uniqueList = null;

            try
            {
                // IMap.SelectionCount property returns the total number of features
                // selected within this map
                numFeat = map.SelectionCount;
                if (numFeat > 0)
                {
                    // Create an object to track unique attribute entries.
                    if (uniqueAttributes)
                        uniqueList = new ArrayList(numFeat);

                    // Holds selected layers.
                    IEnumFeature enumFeat = map.FeatureSelection as IEnumFeature;
                    IEnumFeatureSetup enumFeatSetup = enumFeat as IEnumFeatureSetup;

                    // Get all fields depending on property setting.
                    enumFeatSetup.AllFields = true;

                    feature = enumFeat.Next();
                    while (feature != null)
                    {
                        // Get the field index from the input column name
                        int columnIndexPresent = feature.Fields.FindField(columnName);
                        // Features whose layer lacks the column are skipped silently and add
                        // nothing to the list.
                        if (columnIndexPresent > -1)
                        {
                            string currAttValue =  feature.get_Value(columnIndexPresent).ToString();

                            if (uniqueAttributes)
                            {
                                if (uniqueList.Contains(currAttValue) == false)
                                {
                                    // prevent leading delimiter.
                                    if (attList.Length > 0)
                                        attList.Append(listDelineator + currAttValue);
                                    else
                                        attList.Append(currAttValue);
                                    uniqueList.Add(currAttValue);
                                }
                            }
                            else
                            {
                                // prevent leading delimiter.
                                if (attList.Length > 0)
                                    attList.Append(listDelineator + currAttValue);
                                else
                                    attList.Append(currAttValue);
                            }                                                                                   
                        }
                        feature = enumFeat.Next();
                    }
                }
            }
            catch (Exception)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred populating an attribute list.");
            }

            return attList.ToString();
        }
       
        /// <summary>
        /// Gets the current map feature selection attributes via user defined parameters. Returned values are made
        /// into a delimited string.
        /// </summary>
        /// <param name="map">The current map where select sets are to be grabbed from.</param>
        /// <param name="columnName">The column name where selected feature attribute values are to be grabbed from.</param>
        /// <param name="uniqueAttributes">Flag representing whether to process unique attribute values.</param>
        /// <param name="listDelineator">Character used to delimit the attribute return string.</param>
        /// <param name="dataSourceTypes">Layer data source type. i.e., shapefile feature class, local gdb feature class.</param>
        /// <param name="geomType">Geometry type of layer.</param>
        /// <returns>Delimited string of the selected attribute values of all matching feature layers within a map.</returns>
        /// <remarks>USE WITH CAUTION!! Process can loop through many feature layers. It is recommended 
        /// to use get selectset for a layer. It allows more parameters to take action upon and make sure 
        /// data is in proper schema.</remarks>
        public string GetMapSelectset_2(IMap map, string columnName, bool uniqueAttributes,
           char listDelineator, string[] dataSourceTypes, esriGeometryType geomType)
        {
            if (map == null || columnName == null)
                throw new ArgumentNullException();

            int numFeat = 0;

            // The object used to build strings for the return value.
            System.Text.StringBuilder attList = new System.Text.StringBuilder();

            ArrayList uniqueList = null;

            try
            {
                // IMap.SelectionCount property returns the total number of features
                // selected within this map
                numFeat = map.SelectionCount;
                if (numFeat > 0)
                {
                    // Create an object to track unique attribute entries.
                    if (uniqueAttributes)
                        uniqueList = new ArrayList(numFeat);

                    IEnumLayer enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);

                    ILayer layer = enumLayer.Next();
                    while (layer != null)
                    {
                        IFeatureLayer featLayer = layer as IFeatureLayer;

                        bool layerSupported = false;
                        foreach (string dType in dataSourceTypes)
                        {
                            // Get shapefile reference
                            string shpStr = dType;
                            // Layers that are not feature layers are passed over; the others are
                            // treated as having a feature class.
                            if (featLayer == null)
                                break;
                            esriGeometryType layerGeomType = featLayer.FeatureClass.ShapeType;

                            // The layer is used when its data source type string equals any entry
                            // and its shape type matches geomType.
                            if (featLayer.DataSourceType == shpStr && layerGeomType == geomType)
                            {
                                layerSupported = true;
                                break;
                            }
                        }

                        if (layerSupported)
                        {
                            // Determine if any features within this layer have been selected.
                            if (FeaturesSelected(layer))
                            {
                                // Get current layers feature selection.
                                IFeatureSelection featSel = featLayer as IFeatureSelection;

                                // Create a cursor to initiate a search of selected features.
                                ICursor featCursor = null;
                                // A non-recycling cursor is used, so each returned row stays valid
                                // after the next call.
                                featSel.SelectionSet.Search(null, false, out featCursor);

                                IRow currFeat = featCursor.NextRow();
                                while (currFeat != null)
                                {
                                    if (currFeat != null)
                                    {
                                        // Get the field index from the input column name
                                        int columnIndexPresent = currFeat.Fields.FindField(columnName);
                                        if (columnIndexPresent > -1)
                                        {
                                            string currAttValue = currFeat.get_Value(columnIndexPresent).ToString();

                                            if (uniqueAttributes)
                                            {
                                                if (uniqueList.Contains(currAttValue) == false)
                                                {
                                                    // prevent leading delimiter.
                                                    if (attList.Length > 0)
                                                        attList.Append(listDelineator + currAttValue);
                                                    else
                                                        attList.Append(currAttValue);
                                                    uniqueList.Add(currAttValue);
                                                }
                                            }
                                            else
                                            {
                                                // prevent leading delimiter.
                                                if (attList.Length > 0)
                                                    attList.Append(listDelineator + currAttValue);
                                                else
                                                    attList.Append(currAttValue);
                                            }
                                        }
                                    }

                                    currFeat = featCursor.NextRow();
                                } // end cursor

                                if (featCursor != null)
                                    Marshal.ReleaseComObject(featCursor);
                            } // end feature selected.
                        } // end shapefile layer contained.

                        layer = enumLayer.Next();
                    } // end of layer loop.
                }
            }
            catch (Exception)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred populating an attribute list.");
            }

            return attList.ToString();
        }

        /// <summary>
        /// Gets the attribute selection set of a polygon layer. This process is more efficient than GetMapSelectset in that
        /// a layer has less feature layers to loop through to get a selectset from.
        /// </summary>
        /// <param name="layer">The selected layer from which selected feature's attributes are to be obtained.</param>
        /// <param name="columnName">The column name that contains desired attribute values.</param>
        /// <param name="uniqueAttributes">Flag representing whether to process unique attribute values.</param>
        /// <param name="listDelineator">Character used to delimit the attribute return string.</param>
        /// <param name="dataSourceTypes">Layer data source types. i.e., shapefile feature class, local gdb feature class.</param>
        /// <param name="geomType">Geometry type of layer.</param>
        /// <param name="selectAll">If the layer has "no" features selected, select all features. Great when needing a feature table of all features.</param>
        /// <returns>Delimited string of the selected attribute values of the layer.</returns>
        public string GetLayerSelectset(ILayer layer, string columnName, bool uniqueAttributes,
            char listDelineator, string[] dataSourceTypes, esriGeometryType geomType, bool selectAll)
        {
            if (layer == null || columnName == null)
                throw new ArgumentNullException();

            // The object used to build strings for the return value.
            System.Text.StringBuilder attList = new System.Text.StringBuilder();

            // Always created here, whether or not unique values are requested, so the unique
            // branch below never sees null.
            ArrayList uniqueList = new ArrayList();

            ICursor featCursor = null;

            IQueryFilter qFilter = new QueryFilterClass();

            try
            {
                IFeatureSelection featSel;
                // With selectAll the layer's selection is replaced by all its features and cleared
                // again afterwards, so any earlier selection on the layer is lost.
                if (selectAll)
                    featSel = SelectFeatures(layer, null, false);
                else
                    featSel = layer as IFeatureSelection;

                // A layer that does not expose IFeatureSelection returns null rather than an empty
                // string.
                if (featSel == null)
                    return null;

                // Create a cursor to initiate a search of selected features.
                featSel.SelectionSet.Search(null, false, out featCursor);

                IRow currFeat = featCursor.NextRow();
                while (currFeat != null)
                {
                    if (currFeat != null)
                    {
                        // Get the field index from the input column name
                        int columnIndexPresent = currFeat.Fields.FindField(columnName);
                        if (columnIndexPresent > -1)
                        {
                            string currAttValue = currFeat.get_Value(columnIndexPresent).ToString();

                            if (uniqueAttributes)
                            {
                                if (uniqueList.Contains(currAttValue) == false)
                                {
                                    // prevent leading delimiter.
                                    if (attList.Length > 0)
                                        attList.Append(listDelineator + currAttValue);
                                    else
                                        attList.Append(currAttValue);
                                    uniqueList.Add(currAttValue);
                                }
                            }
                            else
                            {
                                // prevent leading delimiter.
                                if (attList.Length > 0)
                                    attList.Append(listDelineator + currAttValue);
                                else
                                    attList.Append(currAttValue);
                            }
                        }
                    }

                    currFeat = featCursor.NextRow();
                } // end cursor

                if (selectAll)
                    featSel.Clear();                
            }
            catch (Exception)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred populating an attribute list.");
            }
            finally
            {
                // release the cursor
                GeneralUtilities.GCComObject(featCursor);
            }

            return attList.ToString();
        }

        /// <summary>
        /// Groups a map's feature selection to a new group layer.
        /// </summary>
        /// <param name="map">The map object from which to obtain selected features from.</param>
        /// <param name="groupedLayerName">Name to assign to new grouped layer.</param>
        /// <param name="geomTypeToGroup">Feature type to group within new grouped layer.</param>
        /// <returns>New IGroupLayer object containing current map feature selection set.</returns>
        public IGroupLayer GroupSelectedFeatures(IMap map, string groupedLayerName,
            esriGeometryType geomTypeToGroup)
        {
            bool featuresSelected = false;
            IFeatureLayer featLayer;
            IFeatureSelection featSel;
            IGroupLayer groupedFeatLayer = null;
            IEnumLayer enumLayer = null;

            try
            {
                if (map != null)
                {
                    // The enumeration covers all layer types; group layers and other non-feature
                    // layers are passed over.
                    enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);
                    groupedFeatLayer = new GroupLayerClass();

                    ILayer typeLayer = enumLayer.Next();
                    while (typeLayer != null)
                    {
                        // The type test compares the runtime class name text and skips group
                        // layers.
                        if (typeLayer.ToString() != "ESRI.ArcGIS.Carto.GroupLayerClass")
                        {
                            // typecast layer object to feature layer.
                            featLayer = typeLayer as IFeatureLayer;
                            // get featureselection from feature layer.
                            if (featLayer != null && featLayer.FeatureClass.ShapeType == geomTypeToGroup)
                            {
                                featSel = featLayer as IFeatureSelection;
                                if (featSel.SelectionSet.Count > 0)
                                {
                                    featuresSelected = true;
                                    // Each layer whose shape type matches and that has selected
                                    // features contributes one new selection layer named after it.
                                    groupedFeatLayer.Add((ILayer)CreateFeatureLayer(featLayer.Name, featSel));
                                }
                            }
                        }
                        typeLayer = enumLayer.Next();
                    }

                    // The name is set only when something was grouped; an empty group layer is
                    // still returned whenever the map is not null.
                    if (featuresSelected && groupedLayerName != null)
                        groupedFeatLayer.Name = groupedLayerName;
                }
            }
            catch (COMException comExc)
            {
                throw new ApplicationException("An error occurred grouping layer features.", comExc);
            }

            return groupedFeatLayer;
        }

        /// <summary>
        /// Creates a feature layer from a feature selection.
        /// </summary>
        /// <param name="newFeatureLayerName">The new feature layer name.</param>
        /// <param name="featureSelection">The feature selection object from which to 
        /// create a new feature layer.</param>
        /// <returns>New feature layer.</returns>
        public IFeatureLayer CreateFeatureLayer(string newFeatureLayerName, IFeatureSelection featureSelection)
        {
            IFeatureLayer newFeatureLayer = null;
            try
            {
                if (featureSelection != null)
                {
                    // Create a new feature layer from a feature selection object.
                    IFeatureLayerDefinition featureLayerDef = featureSelection
                        as IFeatureLayerDefinition;

                    if (featureLayerDef != null)
                        newFeatureLayer = featureLayerDef.CreateSelectionLayer(
                            newFeatureLayerName, true, null, null);
                }
            }
            catch (COMException comExc)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new Exception("An error occurred creating the feature layer.\n\n", comExc);
            }

            return newFeatureLayer;
        }

        /// <summary>
        /// Obtains the GeometryDef object of a layer.
        /// </summary>
        /// <param name="layer">Layer from which to obtain a GeometryDef from.</param>
        /// <returns>IGeometryDef object from the input layer.</returns>
        public static IGeometryDef GetLayerGeometryDef(ILayer layer)
        {
            if (layer == null)
                throw new ArgumentException();

            IGeometryDef geomDef = null;

            try
            {
                IFeatureLayer featLayer = layer as IFeatureLayer;

                IFields iFields = featLayer.FeatureClass.Fields;

                int shapeFieldIndex = iFields.FindField(featLayer.FeatureClass.ShapeFieldName);
                IField geomField = iFields.get_Field(shapeFieldIndex);
                geomDef = geomField.GeometryDef;
            }
            catch (Exception)
            {
                // Do not throw an exception because it is assumed the caller wants the layer
                // information no matter what.
            }

            return geomDef;
        }

        /// <summary>
        /// Determines whether a column exists within a layer.
        /// </summary>
        /// <param name="layer">Layer in which to look for the column.</param> 
        /// <param name="columnName">Column name to search within layer.</param>
        /// <returns>True if the column exists, False otherwise.</returns>
        public bool ColumnExists(ILayer layer, string columnName)
        {
            if (layer == null || columnName == null)
                throw new ArgumentNullException();

            bool columnExists = false;

            ILayerFields layerFields = layer as ILayerFields;

            if (layerFields != null)
            {
                int index = layerFields.FindField(columnName);

                if (index != -1)
                    columnExists = true;
            }
            else
            {
                // Thrown when the layer has no field collection at all, to keep that case apart
                // from a missing column, which returns false.
                throw new NullReferenceException();
            }

            return columnExists;
        }
        
        /// <summary>
        /// Locates a layer within a displayed map.
        /// </summary>
        /// <param name="map">Map object.</param>
        /// <param name="name">Name of table.</param>
        /// <param name="layerIdx">Unique layer index within display.</param>                
        /// <param name="layerType">esriLayerProgID Layer enumeration.</param>
        /// <returns>ILayer instance when found, null otherwise.</returns>
        public static ILayer GetMapLayer (IMap map, string name, int layerIdx, esriLayerProgID layerType)
        {
            if (map == null || name == null)
                throw new ArgumentNullException();

            // Only -1 is rejected here; any other out-of-range index simply finds nothing and
            // returns null.
            if (layerIdx == -1)
                throw new ArgumentOutOfRangeException(layerIdx.ToString());

            ILayer layer = null;
            int iterator = 0;
            int position = 0;
            bool found = false;

            IEnumLayer layerLoader = GetEnumLayer(map, layerType);
            try
            {
                if (layerLoader != null)
                {                
                    layer = layerLoader.Next();
                    while (layer != null)
                    {
                        if (layer.Valid)
                        {
                            // Case insensitive searching.
                            string layerName = layer.Name.ToLower();

                            // The index counts only valid layers, matching or not, so layerIdx is
                            // the layer's position among valid layers and the name must also match
                            // there; the name comparison ignores case.
                            if (layerName == name.ToLower() && iterator == layerIdx)
                            {
                                found = true;
                                break;
                            }
                            iterator++;
                        }                       
                        layer = layerLoader.Next();
                    }

                    // Return the layer object located within the map composition.
                    if (found)
                        return layer as ILayer;

                    return null;
                }
                
                return null;
            }
            catch (Exception)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new Exception("An unknown error occurred locating the layer.");
            }
        }

        /// <summary>
        /// Get the zero-based indexed position of the layer within a map.
        /// </summary>
        /// <param name="map">Map instance.</param>
        /// <param name="layer">Layer instance.</param>
        /// <param name="layerType">esriLayerProgID Layer enumeration.</param>
        /// <returns>Zero based indexed layer position. -1 otherwise.</returns>
        public int GetLayerIndex(IMap map, ILayer layer, esriLayerProgID layerType)
        {
            int index = 0;
            bool layerFound = false;
            ILayer mapLayer = null;
            IEnumLayer mapLayers = null;
            try
            {
                if ((map != null) && (layer != null))
                {
                    mapLayers = GetEnumLayer(map, layerType);                   

                    if (mapLayers == null)
                        return -1;

                    mapLayer = mapLayers.Next();
                    while (mapLayer != null)
                    {
                        // Invalid layers are neither compared nor counted, so the index is a
                        // position among valid layers of the requested type.
                        if (mapLayer.Valid)
                        {
                            if (mapLayer.Equals(layer))
                            {
                                layerFound = true;
                                break;
                            }
                            index++;
                        }
                        mapLayer = mapLayers.Next();
                    }
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            catch (COMException comExc)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred locating the layer index on the map.\n\n", comExc);
            }

            if (!layerFound)
                return -1;

            return index;
        }

        /// <summary>
        /// Get the zero-based indexed position of the layer within a map (i.e. indexed at the IMap.Layer method level). NOTE: does not determine layer 
        /// names residing within group layers.
        /// </summary>
        /// <param name="map">Map instance.</param>
        /// <param name="layer">Layer instance.</param>
        /// <returns>Zero based indexed layer position. -1 otherwise.</returns>
        public int GetLayerIndex(IMap map, ILayer layer)
        {
            int index = 0;
            bool layerFound = false;
            ILayer mapLayer = null;
            IEnumLayer mapLayers = null;
            try
			{
				if ((map != null) && (layer != null))
				{
					mapLayers = GetEnumLayer(map, esriLayerProgID.UNKNOWN);
					if (mapLayers == null)
						return -1;

					mapLayer = mapLayers.Next();
					while(mapLayer != null)
					{
						// Group layers are skipped without being counted, so the index counts only
						// non-group layers in the recursive enumeration.
						if (mapLayer is IGroupLayer)
							layerFound = false;
						else
						{
							if (mapLayer.Equals(layer))
							{
								layerFound = true;
								break;
							}
							index++;
						}
						mapLayer = mapLayers.Next();
					}
				}
				else
				{
					throw new ArgumentNullException();
				}
			}
			catch (COMException comExc)
			{
				// Throw an exception for this process. Catching and handling exceptions should
				// be handled by the method that calls this process.
				throw new ApplicationException("An error occurred locating the layer index on the map.\n\n", comExc);
			}

			if (!layerFound)
				return -1;

            return index;            
        }

        /// <summary>
        /// Get the zero-based indexed position of the layer within a map (i.e. indexed at the IMap.Layer method level). NOTE: does not determine layer 
        /// names residing within group layers.
        /// </summary>
        /// <param name="map">Map instance.</param>
        /// <param name="layerName">Name of layer.</param>
        /// <returns>Zero based indexed layer position. -1 otherwise.</returns>
        public int GetLayerIndex(IMap map, string layerName)
        {
            int index = 0;
            bool layerFound = false;
            ILayer mapLayer = null;
            IEnumLayer mapLayers = null;
            try
            {
                if ((map != null) && (layerName != null))
                {
                    mapLayers = GetEnumLayer(map, esriLayerProgID.UNKNOWN);

                    mapLayer = mapLayers.Next();
                    while(mapLayer != null)
                    {
                        if (mapLayer is IGroupLayer)
                            layerFound = false;
                        else
                        {
                            if (mapLayer.Name.ToLower() == layerName.ToLower())
                            {
                                layerFound = true;
                                break;
                            }
                        }
                        // Unlike the overload above, this counter also advances past group layers,
                        // so group layers take up index positions here.
                        index++;
                        mapLayer = mapLayers.Next();
                    }
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            catch (COMException comExc)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred locating the layer index on the map.\n\n", comExc);
            }

            if (!layerFound)
                return -1;

            return index;
        }

        /// <summary>
        /// Get the zero-based indexed position of the group layer within a map.
        /// </summary>
        /// <param name="map">Map instance.</param>
        /// <param name="groupLayerName">Name of group layer.</param>
        /// <returns>Zero based indexed layer position. -1 otherwise.</returns>
        public int GetGroupLayerIndex(IMap map, string groupLayerName)
        {
            int index = 0;
            bool layerFound = false;
            ILayer mapLayer = null;
            IEnumLayer mapLayers = null;
            try
            {
                if ((map != null) && (groupLayerName != null))
                {
                    mapLayers = GetEnumLayer(map, esriLayerProgID.IGroupLayer);

                    mapLayer = mapLayers.Next();
                    while(mapLayer != null)
                    {
                        if (mapLayer is IGroupLayer)
                        {
                            if (mapLayer.Name.ToLower() == groupLayerName.ToLower())
                            {
                                layerFound = true;
                                break;
                            }
                        }
                        // The enumeration is already limited to group layers, so the index is a
                        // position among group layers only.
                        index++;
                        mapLayer = mapLayers.Next();
                    }
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            catch (COMException comExc)
            {
                // Throw an exception for this process. Catching and handling exceptions should
                // be handled by the method that calls this process.
                throw new ApplicationException("An error occurred locating the grouplayer index on the map.\n\n", comExc);
            }

            if (!layerFound)
                return -1;

            return index;
        }

        /// <summary>
        /// Gets a feature layer's data source workspace path.
        /// </summary>
        /// <param name="layer">Layer from which to obtain the path for.</param>
        /// <returns>String path for layer.</returns>
        public static string GetDataSourceWorkspace(ILayer layer)
        {
            if (layer == null)
                throw new ArgumentNullException();

            string dataSourcePath = null;

            IDataset layerDataSet = null;
            // Only feature layers yield a path; other layer types, or a dataset with no workspace,
            // return null.
            if (layer is IFeatureLayer)
            {
                IFeatureLayer featLayer = layer as IFeatureLayer;
                if (featLayer != null)
                    layerDataSet = featLayer as IDataset;
            }

            if (layerDataSet != null)
            {
                IWorkspace inWorkspace = null;
                // get workspace info
                inWorkspace = layerDataSet.Workspace;

                if (inWorkspace != null)
                    dataSourcePath = inWorkspace.PathName;
            }

            return dataSourcePath;
        }

        /// <summary>
        /// Gets a feature layer's data source type: i.e., shapefile feature class, gdb feature class, 
        /// coverage feature class...
        /// </summary>
        /// <param name="layer">Layer object with datatype to get</param>
        /// <returns>Data source type as string.</returns>
        public static string GetDataSourceType(ILayer layer)
        {
            if (layer == null)
                throw new ArgumentNullException();

            string type = null;

            if (layer is IFeatureLayer == true)
                type = (layer as IFeatureLayer).DataSourceType;
            
            return type;
        }

        /// <summary>
        /// Gets a feature layer's data source.
        /// </summary>
        /// <param name="layer">Layer object with name to get</param>
        /// <returns>Data source name as string.</returns>
        public static string GetDataSourceName(ILayer layer)
        {
            if (layer == null)
                throw new ArgumentNullException();

            string dataSourceName = null;

            IDataLayer dataSourceLayer = (layer as IFeatureLayer) as IDataLayer;
            IName name;
            IDatasetName datasetName;

            if (dataSourceLayer != null)
            {
                name = dataSourceLayer.DataSourceName;
                // name is paths of gdb feature and shapefile name of feature location
                datasetName = null;
                
                if (name != null)
                    datasetName = name as IDatasetName;

                dataSourceName = datasetName.Name;
            }
            else
                return null;

            string prefix = LayerUtility.GetDataSourcePrefix(LayerUtility.GetDataSourceType(layer));

            // Geodatabase and SDE types map to a null prefix, so their result ends in a bare dot,
            // e.g. "parcels."; a shapefile gives "parcels.shp" and coverage classes "name.cov".
            return dataSourceName + "." + prefix;
        }
        
        /// <summary>
        /// Gets a collection of layers within the table of contents of an application.
        /// </summary>
        /// <param name="map">Map object.</param>        
        /// <param name="layerType">esriLayerProgID Layer enumeration.</param>
        /// <returns>IEnumLayer of layers within map.</returns>
        public static IEnumLayer GetEnumLayer(IMap map, esriLayerProgID layerType)
        {
            UID uid = null;
            // Determine the UID to match with the layer TypeName to use for searching.
            uid = GetLayerTypeGUID(layerType);

            // Get the new layer to be added. Note that this layer could be a group layer.
            IEnumLayer layerLoader = null;

            // Only enumerate when the map contains layers.
            if (map != null)
            {
                if (map.LayerCount > 0)
                {
                    // A null UID returns all layers; otherwise only layers of the UID's type are returned.
                    layerLoader = map.get_Layers(uid, true);
                    layerLoader.Reset();
                }
            }

            // Null when the map is null or has no layers; callers that call Next on the result
            // must check for null first.
            return layerLoader;
        }

        /// <summary>
        /// Gets layers from a map whose properties match the input parameters.
        /// </summary>
        /// <param name="map">Map object.</param>
        /// <param name="geomType">Layer query geometry type.</param>
        /// <param name="validationColumns">A string array of column names that a layer must have.</param>
        /// <param name="validationColumnsDatatypes">A string array of column datatypes that is in accordance with a layer field collection.</param> 
        /// <param name="validationColumnsLengths">An int array of column lengths that is in accordance to a layer field collection.</param> 
        /// <param name="layerType">esriLayerProgID Layer enumeration.</param>         
        /// <param name="dataSourceType">Type of data source the layer has (i.e. FGDB.FeatureClass).</param>
        /// <returns>ArrayList containing features meeting the parameter requirements.</returns>
        public static ArrayList GetMapLayers(IMap map, esriGeometryType geomType,
            string[] validationColumns, string[] validationColumnsDatatypes,
            int[] validationColumnsLengths,esriLayerProgID layerType, string dataSourceType)
        {
            if (map == null || validationColumns == null || dataSourceType == null)
                throw new ArgumentNullException();

            bool isValid = true;
            ArrayList validLayerCollection = new ArrayList();

            IEnumLayer mapLayers = GetEnumLayer(map, layerType);
            if (mapLayers == null)             
                return validLayerCollection; 
            
            ILayer mapLayer = mapLayers.Next();
            TableUtility tableUtil = new TableUtility();
            while (mapLayer != null)
            {
                if (mapLayer.Valid)
                {
                    IFeatureLayer featLayer = mapLayer as IFeatureLayer;
                    if (featLayer == null)
                        isValid = false;

                    // Check the layer's data source type.
                    if (dataSourceType != null)
                        if (LayerUtility.GetDataSourceType(mapLayer) != dataSourceType)
                            isValid = false;

                    // Check feature geometry type.
                    IFeatureClass currLayerFeatClass = featLayer.FeatureClass;
                    if (currLayerFeatClass != null)
                    {
                        if (currLayerFeatClass.ShapeType != geomType)
                            isValid = false;
                    }
                    else
                        isValid = false;


                    // Check to see if the layer has correct column names.
                    if (isValid && validationColumns != null)
                    {
                        int iter = 0;

                        // The datatype and length arrays are read at the same position as each
                        // column name, so when given they need at least as many entries as
                        // validationColumns.
                        foreach (string currCol in validationColumns)
                        {
                            // verify column exists
                            int attrColIndex = featLayer.FeatureClass.Fields.FindField(currCol);
                            if (attrColIndex == -1)
                            {
                                isValid = false;
                                break;
                            }

                            // check if data types are valid
                            if (validationColumnsDatatypes != null)
                            {
                                IField currField = featLayer.FeatureClass.Fields.get_Field(attrColIndex);

                                // get type to check of column datatype value
                                string testColType = validationColumnsDatatypes[iter];

                                // check whether dataype is equal to desired datatype
                                if (currField.Type != tableUtil.GetFieldType(testColType))
                                {
                                    isValid = false;
                                    break;
                                }

                                // check whether length of data type field is the same as the check length
                                if (validationColumnsLengths != null)
                                {
                                    int currFieldLength = currField.Length;
                                    int validColTypeLength = validationColumnsLengths[iter];

                                    if (currFieldLength != validColTypeLength)
                                    {
                                        isValid = false;
                                        break;
                                    }
                                }
                            }

                            iter++;
                        }                       
                    }                    
                    
                    if (isValid)
                    {
                        // add the layer that is valid to the collection.
                        validLayerCollection.Add(mapLayer);
                    }
                    // Reset for the next layer so one failed layer does not reject the layers
                    // after it.
                    isValid = true;
                }
                mapLayer = mapLayers.Next();
            }

            return validLayerCollection;
        }
        
        /// <summary>
        /// Clips a layer within the shape of another layer.
        /// </summary>
        /// <param name="inputLayer">Layer to clip from.</param>
        /// <param name="clipGeom">Geometry to clip upon.</param>
        /// <param name="outputLayer">Clipped map layer.</param> 
        /// <param name="outColumns">String array of outputLayer attribute columns to clip.</param> 
        /// <param name="inColumns">String array of inputLayer attribute corresponding to outColumns array.</param> 
        /// <param name="attributes">Object array of values to place in respective outputLayer columns.</param> 
        /// <returns>Number of clipped features inserted into the output layer.</returns>
        public static int ClipLayer(ILayer inputLayer, IGeometry clipGeom, ILayer outputLayer,
                                    string[] outColumns, string[] inColumns, string[] attributes)
        {
            int cnt = 0;
            // The result of the intersection is a two dimensional (polygon) geometry.
            esriGeometryDimension geomDimen = esriGeometryDimension.esriGeometry2Dimension;            

            // The recycling cursor reuses one row object, so each input row is read fully before
            // NextRow.
            ICursor inCursor = LayerUtility.SpatialSelection(clipGeom, inputLayer as IFeatureLayer, 
                                                esriSpatialRelEnum.esriSpatialRelIntersects,
                                                true);

            // The clip polygon performs the topological intersection.
            IPolygon poly = clipGeom as IPolygon;

            ITopologicalOperator2 topoOperator = poly as ITopologicalOperator2;

            // The output shape field name is also used to find the shape in the input rows, so
            // both must share that name.
            string outInsertShapeFieldName = (outputLayer as IFeatureLayer).FeatureClass.ShapeFieldName;

            ITable outTable = outputLayer as ITable;

            // Main objects for inserting any features within the clip feature layer.
            ICursor insert = outTable.Insert(true);
            IRowBuffer rowBuff = outTable.CreateRowBuffer();

            // move to the first record within the cursor
            IRow inRow = inCursor.NextRow();
            try
            {
                while (inRow != null)
                {
                    // Set column values within the output feature buffer.
                    int colIteration = 0;
                    foreach (string colName in outColumns)
                    {
                        // Check whether names exists in output clipping feature
                        if (outTable.FindField(colName) == -1 || (attributes[colIteration] == null &&
                            inRow.Fields.FindField(inColumns[colIteration]) == -1))
                                throw new ApplicationException("Clip process cannot proceed. Column: " +
                                    colName + " does not exist within the specified dataset.");

                        // insert corresponding value into rowBuff
                        int outputInsertRowBuff = rowBuff.Fields.FindField(colName);
                        // The input value is read by the matching inColumns name, needed only when
                        // the attribute entry is null.
                        int inputInsertCursor = attributes[colIteration] == null ?
                            inRow.Fields.FindField(inColumns[colIteration]) : -1;

                        // Non-editable output fields such as the object ID are skipped, so their
                        // values are never written.
                        if (rowBuff.Fields.get_Field(outputInsertRowBuff).Editable)
                        {
                            object coValue = null;

                            /*
                             * if the object value in index is null then insert value from user input, else grab the attribute
                             * value from the inRow value
                             */
                            if (attributes[colIteration] == null)
                                coValue = inRow.get_Value(inputInsertCursor);
                            else
                                coValue = attributes[colIteration];

                            // insert corresponding value into rowBuff
                            rowBuff.set_Value(outputInsertRowBuff, coValue);
                        }
                        colIteration++;
                    }

                    IGeometry newGeom = null;
                    IGeometry inGeom = null;
                    try
                    {
                        // Intersect the input feature's shape with the clip geometry and insert
                        // the result into the output feature set.
                        int outputGeometryField = rowBuff.Fields.FindField(outInsertShapeFieldName);
                        int inGeomIndex = inRow.Fields.FindField(outInsertShapeFieldName);

                        // true | IPoint, IPolygon, IGeometry, IEnvelope2, IPolycurve
                        object geomObj = inRow.get_Value(inGeomIndex);
                        if (geomObj is IGeometry)
                        {
                            inGeom = geomObj as IGeometry;
                            // Intersect with 2-dimension output returns the polygon overlap of the
                            // input shape with the clip polygon, so clipGeom must be a polygon.
                            newGeom = topoOperator.Intersect(inGeom, geomDimen);
                        }

                        // Every intersected feature is inserted, including one whose result may be
                        // an empty geometry; cnt counts these inserts.
                        if (newGeom != null)
                        {
                            rowBuff.set_Value(outputGeometryField, newGeom);
                            insert.InsertRow(rowBuff);
                            cnt++;
                        }
                    }
                    finally
                    {
                        // Release the COM objects used to clip the input feature.
                        GeneralUtilities.GCComObject(inGeom);
                        GeneralUtilities.GCComObject(newGeom);                        
                    }

                    // Releasing each row before NextRow keeps COM references from piling up over
                    // large inputs.
                    GeneralUtilities.GCComObject(inRow);
                    inRow = inCursor.NextRow();
                }
                insert.Flush();
            }
            finally
            {
                // Close clipping cursors: always close cursors in finally block.
                GeneralUtilities.GCComObject(inCursor);
                GeneralUtilities.GCComObject(insert);
            }
            
            return cnt;
        }

        /// <summary>
        /// Clips a table within a geometry.
        /// </summary>
        /// <param name="inputTable">Table to clip from.</param>
        /// <param name="clipGeom">Geometry to clip upon.</param>
        /// <param name="outputTable">Clipped output table.</param> 
        /// <param name="outColumns">String array of outputTable attribute columns to clip.</param> 
        /// <param name="inColumns">String array of inputTable attribute corresponding to outColumns array.</param> 
        /// <param name="attributes">Object array of values to place in respective outputTable columns.</param> 
        /// <param name="spRef">Spatial reference of the input table.</param>
        /// <param name="geomColumnName">Geometry column name.</param>
        /// <returns>Number of clipped features inserted into the output table.</returns>
        public static int ClipLayer(ITable inputTable, IGeometry clipGeom, ITable outputTable, 
            string[] outColumns, string[] inColumns, string[] attributes,
            ISpatialReference spRef, string geomColumnName)
        {
            int cnt = 0;
            // The result of the intersection is a two dimensional (polygon) geometry.
            esriGeometryDimension geomDimen = esriGeometryDimension.esriGeometry2Dimension;         

            // The clip geometry is given the passed spatial reference before filtering, which
            // changes the caller's geometry object.
            ICursor inCursor = LayerUtility.SpatialSelection(clipGeom, inputTable,
                                                esriSpatialRelEnum.esriSpatialRelIntersects,
                                                true, spRef, geomColumnName);

            // The clip polygon performs the topological intersection.
            IPolygon poly = clipGeom as IPolygon;

            ITopologicalOperator2 topoOperator = poly as ITopologicalOperator2;            

            ICursor insert = outputTable.Insert(true);
            IRowBuffer rowBuff = outputTable.CreateRowBuffer();

            // move to the first record within the cursor
            IRow inRow = inCursor.NextRow();
            try
            {
                while (inRow != null)
                {
                    // Set column values within the output feature buffer.
                    int colIteration = 0;
                    foreach (string colName in outColumns)
                    {
                        // Check whether names exists in output clipping feature
                        if (outputTable.FindField(colName) == -1 || (attributes[colIteration] == null &&
                            inRow.Fields.FindField(inColumns[colIteration]) == -1))
                            throw new ApplicationException("Clip process cannot proceed. Column: " +
                                colName + " does not exist within the specified dataset.");

                        // insert corresponding value into rowBuff
                        int outputInsertRowBuff = rowBuff.Fields.FindField(colName);
                        // The input value is read by the matching inColumns name, needed only when
                        // the attribute entry is null.
                        int inputInsertCursor = attributes[colIteration] == null ?
                            inRow.Fields.FindField(inColumns[colIteration]) : -1;

                        if (rowBuff.Fields.get_Field(outputInsertRowBuff).Editable)
                        {
                            object coValue = null;

                            /*
                             * if the object value in index is null then insert value from user input, else grab the attribute
                             * value from the inRow value
                             */
                            if (attributes[colIteration] == null)
                                coValue = inRow.get_Value(inputInsertCursor);
                            else
                                coValue = attributes[colIteration];

                            // insert corresponding value into rowBuff
                            rowBuff.set_Value(outputInsertRowBuff, coValue);
                        }
                        colIteration++;
                    }

                    IGeometry newGeom = null;
                    IGeometry inGeom = null;
                    try
                    {
                        // Intersect the input feature's shape with the clip geometry and insert
                        // the result into the output feature set.
                        int outputGeometryField = rowBuff.Fields.FindField(geomColumnName);
                        int inGeomIndex = inRow.Fields.FindField(geomColumnName);

                        // true | IPoint, IPolygon, IGeometry, IEnvelope2, IPolycurve
                        object geomObj = inRow.get_Value(inGeomIndex);
                        if (geomObj is IGeometry)
                        {
                            inGeom = geomObj as IGeometry;
                            newGeom = topoOperator.Intersect(inGeom, geomDimen);
                        }

                        if (newGeom != null)
                        {
                            rowBuff.set_Value(outputGeometryField, newGeom);
                            insert.InsertRow(rowBuff);
                            cnt++;
                        }
                    }
                    finally
                    {
                        // Release the COM objects used to clip the input feature.
                        GeneralUtilities.GCComObject(inGeom);
                        GeneralUtilities.GCComObject(newGeom);
                    }

                    GeneralUtilities.GCComObject(inRow);
                    inRow = inCursor.NextRow();
                }
            }
            finally
            {
                // Close clipping cursors: always close cursors in finally block.
                GeneralUtilities.GCComObject(inCursor);
                GeneralUtilities.GCComObject(insert);
            }

            return cnt;
        }

        /// <summary>
        /// Clips a layer within the shape of another layer.
        /// </summary>
        /// <param name="inputLayer">Layer to clip from.</param>
        /// <param name="useInputSelectset">Whether to use an input selection set for clipping select input by the user.</param>
        /// <param name="clipLayer">Clip layer.</param>
        /// <param name="clipSelect">Whether to use the selected input of the clipLayer for performing a clip.</param>
        /// <param name="outputName">The new output layer filename to clip to.</param> 
        /// <param name="outputPath">The new output layer path to clip to.</param> 
        /// <param name="outputWorkspaceName">The new output workspace to clip to.</param> 
        /// <param name="featClassName">The new feature class to clip to.</param> 
        /// <param name="outputFeatLayer">Clipped output layer.</param> 
        /// <param name="sde">Whether to use an ArcSDE workspace or not.</param> 
        /// <returns>The clipped output layer.</returns>
        public IFeatureLayer ClipLayer(ILayer inputLayer, bool useInputSelectset, ILayer clipLayer,
                                       bool clipSelect, string outputName, string outputPath,
                                       IWorkspaceName outputWorkspaceName, IFeatureClassName featClassName,
                                       ref IFeatureLayer outputFeatLayer, bool sde)
        {
            if (inputLayer == null || clipLayer == null || outputPath == null)
                throw new ArgumentNullException();

            IFeatureLayer inputFeatLayer = inputLayer as IFeatureLayer;
            IFeatureClass outClippedFeatClass = null;

            // Without an output name, the name becomes "clip_result" plus GetUniqFileID's number,
            // which is checked against files in outputPath.
            string fileName = "clip_result";
            if (outputName == null)
                outputName = fileName +
                    GetUniqFileID(fileName, outputPath, null);

            IDatasetName datasetName = null;
            if (outputWorkspaceName == null)
            {
                outputWorkspaceName = new WorkspaceNameClass();
                if (sde)
                    outputWorkspaceName.WorkspaceFactoryProgID = "esriDataSourcesGDB.SdeWorkspaceFactory";
                else
                    outputWorkspaceName.WorkspaceFactoryProgID = "esriDataSourcesFile.ShapefileWorkspaceFactory";

                outputWorkspaceName.PathName = outputPath;
            }
            
            // A caller-supplied feature class name is used as given, with no name or workspace
            // assigned here.
            if (featClassName == null)
            {
                featClassName = new FeatureClassNameClass();
                featClassName.FeatureType = esriFeatureType.esriFTSimple;
                featClassName.ShapeType = inputFeatLayer.FeatureClass.ShapeType;
                featClassName.ShapeFieldName = inputFeatLayer.FeatureClass.ShapeFieldName;

                datasetName = featClassName as IDatasetName;
                datasetName.Name = outputName;
                datasetName.WorkspaceName = outputWorkspaceName;
            }

            // An XY resolution of 0.0 is passed to the geoprocessor as the tolerance value.
            double xyRes = 0.0;
            IBasicGeoprocessor bGP = new BasicGeoprocessorClass();

            try
            {
                IGeoDataset inDS = inputLayer as IGeoDataset;
                // The output takes the input layer's spatial reference.
                bGP.SpatialReference = inDS.SpatialReference;
                outClippedFeatClass = bGP.Clip(inputLayer as ITable,
                                               useInputSelectset,
                                               clipLayer as ITable,
                                               clipSelect,
                                               xyRes,
                                               featClassName);
            }
            catch (COMException comExc)
            {
                throw new COMException(comExc.Message + " " + comExc.StackTrace);
            }
            // outputFeatLayer must be created by the caller; this method fills in its feature
            // class and name and returns it.
            outputFeatLayer.FeatureClass = outClippedFeatClass;
            outputFeatLayer.Name = outputName;

            return outputFeatLayer;
        }

        /// <summary>
        /// Intersects a layer with another layer.
        /// </summary>
        /// <param name="inputLayer">Layer to intersect.</param>
        /// <param name="clipLayer">Intersecting layer.</param>
        /// <param name="clipSelect">Whether to use the selected input of the clipLayer for performing the intersection.</param>
        /// <param name="outputName">The new output layer filename.</param> 
        /// <param name="outputPath">The new output layer path.</param> 
        /// <param name="outputWorkspaceName">The new output workspace.</param> 
        /// <param name="featClassName">The new feature class.</param> 
        /// <param name="outputFeatLayer">Intersected output layer.</param> 
        /// <param name="sde">Whether to use an ArcSDE workspace or not.</param> 
        /// <returns>The intersected output layer.</returns>
        public IFeatureLayer Intersect(ILayer inputLayer, ILayer clipLayer,
                                       bool clipSelect, string outputName, string outputPath,
                                       IWorkspaceName outputWorkspaceName, IFeatureClassName featClassName,
                                       ref IFeatureLayer outputFeatLayer, bool sde)
        {
            if (inputLayer == null || clipLayer == null || outputPath == null)
                throw new ArgumentNullException();

            IFeatureLayer inputFeatLayer = inputLayer as IFeatureLayer;
            IFeatureClass outClippedFeatClass = null;

            string fileName = "clip_result";
            if (outputName == null)
                outputName = fileName +
                    GetUniqFileID(fileName, outputPath, null);

            IDatasetName datasetName = null;
            if (outputWorkspaceName == null)
            {
                outputWorkspaceName = new WorkspaceNameClass();
                if (sde)
                    outputWorkspaceName.WorkspaceFactoryProgID = "esriDataSourcesGDB.SdeWorkspaceFactory";
                else
                    outputWorkspaceName.WorkspaceFactoryProgID = "esriDataSourcesFile.ShapefileWorkspaceFactory";

                outputWorkspaceName.PathName = outputPath;
            }

            if (featClassName == null)
            {
                featClassName = new FeatureClassNameClass();
                featClassName.FeatureType = esriFeatureType.esriFTSimple;
                featClassName.ShapeType = inputFeatLayer.FeatureClass.ShapeType;
                featClassName.ShapeFieldName = inputFeatLayer.FeatureClass.ShapeFieldName;                
                datasetName = featClassName as IDatasetName;
            }

            // The name and workspace are set on the feature class name when not SDE, or when it
            // was made here.
            if (!sde || datasetName != null)
            {
                datasetName = featClassName as IDatasetName;
                datasetName.Name = outputName;
                datasetName.WorkspaceName = outputWorkspaceName;
            }                      

            double xyRes = 0.0;            
            IBasicGeoprocessor bGP = new BasicGeoprocessorClass();

            try
            {
                IGeoDataset inDS = inputLayer as IGeoDataset;
                bGP.SpatialReference = inDS.SpatialReference;
                // false means the whole input layer is used, never its selection; only the
                // intersecting layer's selection can be applied.
                outClippedFeatClass = bGP.Intersect(inputLayer as ITable,
                                                false,
                                               clipLayer as ITable,
                                               clipSelect,
                                               xyRes,
                                               featClassName);
            }
            catch (COMException comExc)
            {
                throw new COMException(comExc.Message + " " + comExc.StackTrace);
            }

            // The output layer is left unchanged when the geoprocessor returns no feature class.
            if (outClippedFeatClass != null)
            {
                outputFeatLayer.FeatureClass = outClippedFeatClass;
                outputFeatLayer.Name = outputName;
            }
            return outputFeatLayer;
        }

        /// <summary>
        /// Returns the 2-dimension (polygon) overlap of geom with geom2; geom must be a polygon.
        /// </summary>
        public IGeometry TopoIntersect(IGeometry geom, IGeometry geom2)
        {
            IPolygon poly = geom as IPolygon;
            ITopologicalOperator topoOp = poly as ITopologicalOperator;
            IGeometry newGeom222G = topoOp.Intersect(geom2, esriGeometryDimension.esriGeometry2Dimension);

            return newGeom222G;
        }

        /// <summary>
        /// Produce spatial selection of attributes within a layer according to a spatial comparison.
        /// </summary>
        /// <param name="selectorGeometry">The geometry used to select data spatially from another feature layer.</param>
        /// <param name="queryLayer">Feature layer object that attributes queried from.</param>
        /// <param name="attributeColumns">Coma delimited string of fields to obtain within the output dataset.</param>
        /// <param name="outputDataTableName">Name of output data table in dataset with attributes queried spatially.</param>
        /// <returns>DataSet holding the queried attribute values.</returns>
        public static DataSet SpatialSelection(IGeometry selectorGeometry, IFeatureLayer queryLayer, string attributeColumns, string outputDataTableName)
        {
            if (selectorGeometry == null || queryLayer == null || attributeColumns == null || outputDataTableName == null)
                throw new ArgumentNullException();

            if(selectorGeometry.IsEmpty)
				throw new ApplicationException("The geometry used for the spatial selection was an empty geometry.");

            esriSpatialRelEnum spatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            string layerName = queryLayer.Name;

            string shapeFieldName = queryLayer.FeatureClass.ShapeFieldName;
            if(shapeFieldName == null)
                throw new ApplicationException(
                    "Could not identify the geometry column for layer: '" + layerName + "'.");
            IFeatureCursor selectDataCursor = null;
            ISpatialFilter sFilter = new SpatialFilterClass();

            DataSet dSet = new DataSet();
            dSet.Tables.Add(outputDataTableName);

            try
            {
                sFilter.GeometryField = shapeFieldName;
                sFilter.Geometry = selectorGeometry;
                sFilter.SpatialRel = spatialRel;
                // SubFields limits the fetched fields to the requested list, so only those columns
                // can be read from each feature.
                sFilter.SubFields = attributeColumns;

                // Split does not trim, so "A, B" looks for a column named " B"; names need no
                // spaces after commas.
                string[] splitAttrCol = attributeColumns.Split(',');  // the requested attribute columns array
                int[] ColIndex = new int[splitAttrCol.Length]; //the array for column index
                int iterator = 0;
                foreach (string splitAttCol in splitAttrCol)
                {                    
                    int indexCol = queryLayer.FeatureClass.FindField(splitAttCol);
                    if (indexCol > -1)
                    {
                        ColIndex.SetValue(indexCol, iterator++);
                        dSet.Tables[outputDataTableName].Columns.Add(splitAttCol);
                    }
                    else
                    {
                        throw new Exception("Layer: '" + layerName + "' does not contain column: '" + splitAttCol + "'.");
                    }
                }

                IFeature query = null;
                
                selectDataCursor = queryLayer.FeatureClass.Search(sFilter, false);
                query = selectDataCursor.NextFeature();
                iterator = 0;
                while (query != null)
                {                    
                    DataRow newRow = dSet.Tables[outputDataTableName].NewRow();

                    // Every value is stored as text via ToString, in the order the columns were
                    // requested.
                    foreach (int colInd in ColIndex)
                    {
                        newRow[iterator++] = query.get_Value(colInd).ToString();
                    }

                    dSet.Tables[outputDataTableName].Rows.Add(newRow);
                    // Each feature is released before the next is fetched, so COM references do
                    // not build up over the cursor.
                    GeneralUtilities.GCComObject(query);
                    query = null;
                    query = selectDataCursor.NextFeature();
                    iterator = 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally 
            {
                // release COM objects
                GeneralUtilities.GCComObject(sFilter);
                GeneralUtilities.GCComObject(selectDataCursor);                 
            }
            
            return dSet;
        }

        /// <summary>
        /// Produce spatial selection of attributes within a layer according to a spatial comparison.
        /// </summary>
        /// <param name="selectorGeometry">The geometry used to select data spatially from another feature layer.</param>
        /// <param name="queryTable">Table object that attributes queried from.</param>
        /// <param name="attributeColumns">Coma delimited string of fields to obtain within the output dataset.</param>
        /// <param name="outputDataTableName">Name of output data table in dataset with attributes queried spatially.</param>
        /// <returns>DataSet holding the queried attribute values.</returns>
        public static DataSet SpatialSelection(IGeometry selectorGeometry, ITable queryTable, string attributeColumns, string outputDataTableName)
        {
            if (selectorGeometry == null || queryTable == null || attributeColumns == null || outputDataTableName == null)
                throw new ArgumentNullException();

            if (selectorGeometry.IsEmpty)
                throw new ApplicationException("The geometry used for the spatial selection was an empty geometry.");

            esriSpatialRelEnum spatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            string layerName = ((IDataset)queryTable).Name;
            
            string shapeFieldName = ((IFeatureClass)queryTable).ShapeFieldName;
            if (shapeFieldName == null)
                throw new ApplicationException(
                    "Could not identify the geometry column for layer: '" + layerName + "'.");
            IFeatureCursor selectDataCursor = null;
            ISpatialFilter sFilter = new SpatialFilterClass();

            DataSet dSet = new DataSet();
            dSet.Tables.Add(outputDataTableName);

            try
            {
                sFilter.GeometryField = shapeFieldName;
                sFilter.Geometry = selectorGeometry;
                sFilter.SpatialRel = spatialRel;
                sFilter.SubFields = attributeColumns;

                string[] splitAttrCol = attributeColumns.Split(',');  // the requested attribute columns array
                int[] ColIndex = new int[splitAttrCol.Length]; //the array for column index
                int iterator = 0;
                foreach (string splitAttCol in splitAttrCol)
                {
                    int indexCol = ((IFeatureClass)queryTable).FindField(splitAttCol);
                    if (indexCol > -1)
                    {
                        ColIndex.SetValue(indexCol, iterator++);
                        dSet.Tables[outputDataTableName].Columns.Add(splitAttCol);
                    }
                    else
                    {
                        throw new Exception("Layer: '" + layerName + "' does not contain column: '" + splitAttCol + "'.");
                    }
                }

                IFeature query = null;

                selectDataCursor = ((IFeatureClass)queryTable).Search(sFilter, false);
                query = selectDataCursor.NextFeature();
                iterator = 0;
                while (query != null)
                {
                    DataRow newRow = dSet.Tables[outputDataTableName].NewRow();

                    foreach (int colInd in ColIndex)
                    {
                        newRow[iterator++] = query.get_Value(colInd).ToString();
                    }

                    dSet.Tables[outputDataTableName].Rows.Add(newRow);
                    GeneralUtilities.GCComObject(query); 
                    query = null;
                    query = selectDataCursor.NextFeature();
                    iterator = 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally 
            {
                // release COM objects
                GeneralUtilities.GCComObject(sFilter);
                GeneralUtilities.GCComObject(selectDataCursor);
            }

            return dSet;
        }

        /// <summary>
        /// Spatial selection of features within a layer. 
        /// </summary>
        /// <param name="selectorGeometry">The input geometry for making a spatial selection within a feature layer.</param>
        /// <param name="queryLayer">Feature layer to perform spatial selection within.</param>
        /// <param name="spatialRelationshipType">Indicates the spatial relationship used to evaluate the spatial overlap by the filter.</param>
        /// <param name="recyclingCursor">Indicates whether the same chunk of memory should be used to store each row.</param>
        /// <returns>A cursor to the spatially selected set of records.</returns>
        public static ICursor SpatialSelection(IGeometry selectorGeometry, IFeatureLayer queryLayer, esriSpatialRelEnum spatialRelationshipType,
            bool recyclingCursor)
        {
            if (selectorGeometry == null || queryLayer == null )
                throw new ArgumentNullException();

            ICursor selCursor = null;
            ISpatialReference queryLayerSpatialReference = null;
            ISpatialFilter SFilter = new SpatialFilterClass();

            string shapeFieldName = queryLayer.FeatureClass.ShapeFieldName;            
            if (shapeFieldName == null)
                throw new ApplicationException(
                    "Could not identify the geometry column for layer: '" + queryLayer + "'.");

            try
            {                
                queryLayerSpatialReference = SpatialRefUtility.GetSpatialReference(queryLayer);
                // The selector geometry is projected into the layer's spatial reference in place,
                // which changes the caller's object.
                selectorGeometry.Project(queryLayerSpatialReference);

                SFilter.GeometryField = shapeFieldName;
                SFilter.Geometry = selectorGeometry;
                SFilter.SpatialRel = spatialRelationshipType;
                // Output geometries are returned in the layer's spatial reference.
                SFilter.set_OutputSpatialReference(shapeFieldName, queryLayerSpatialReference);
                
                ITable queryLayerTable = queryLayer as ITable;
                // The caller owns the returned cursor and must release it.
                selCursor = queryLayerTable.Search(SFilter, recyclingCursor);                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally 
            {
                // release COM objects
                if (queryLayerSpatialReference != null)
                    GeneralUtilities.GCComObject(queryLayerSpatialReference);                
            }

            return selCursor;
        }

        /// <summary>
        /// Spatial selection of features within a table. 
        /// </summary>
        /// <param name="selectorGeometry">The input geometry for making a spatial selection within a feature layer.</param>
        /// <param name="queryTable">Instance of a table.</param>
        /// <param name="spatialRelationshipType">Indicates the spatial relationship used to evaluate the spatial overlap by the filter.</param>
        /// <param name="recyclingCursor">Indicates whether the same chunk of memory should be used to store each row.</param>
        /// <param name="spRef">Spatial reference of table.</param>
        /// <param name="geomColumnName">Geometry column name. Checks that the input geometry contains a valid geometry for the process.</param>
        /// <returns>A cursor to the spatially selected set of records.</returns>
        public static ICursor SpatialSelection(IGeometry selectorGeometry, ITable queryTable, esriSpatialRelEnum spatialRelationshipType,
            bool recyclingCursor, ISpatialReference spRef, string geomColumnName)
        {
            if (selectorGeometry == null || queryTable == null)
                throw new ArgumentNullException();

            ICursor selCursor = null;            
            ISpatialFilter SFilter = new SpatialFilterClass();
                        
            if (geomColumnName == null)
                throw new ApplicationException(
                    "Could not identify the geometry column for layer: '" + queryTable + "'.");

            try
            {
                selectorGeometry.SpatialReference = spRef;

                SFilter.GeometryField = geomColumnName;
                SFilter.Geometry = selectorGeometry;
                SFilter.SpatialRel = spatialRelationshipType;
                SFilter.set_OutputSpatialReference(geomColumnName, spRef);
                selCursor = queryTable.Search(SFilter, recyclingCursor);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }

            return selCursor;
        }

        /// <summary>
        /// Sets the area within a base layer attribute column.
        /// </summary>
        /// <param name="featLayer">Feature layer that the area values are to be inserted into.</param>
        /// <param name="areaColName">Name of column within a feature layer within which to insert calculated area.</param>
        public static void SetArea(IFeatureLayer featLayer, string areaColName)
        {
            if(featLayer == null)
                throw new ArgumentNullException();
            IFeature feature = null;
            IFeatureCursor featCursor = null;

            try
            {
                // get column values
                int areaCol = featLayer.FeatureClass.FindField(areaColName);
                // The area column must exist and be a double; otherwise nothing is written.
                if (areaCol == -1)
                    throw new RowNotInTableException("Area column not found!");

                // make sure data types are correct
                esriFieldType colType = featLayer.FeatureClass.Fields.get_Field(areaCol).Type;
                if (colType != esriFieldType.esriFieldTypeDouble)
                    throw new Exception("Data is not of correct data type!");

                featCursor = featLayer.Search(null, false);
                feature = featCursor.NextFeature();
                while (feature != null)
                {
                    // Any non-polygon feature stops the run, and features stored before it keep
                    // their new areas.
                    if (feature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon)
                    {
                        // calculate and store area column
                        IArea area = feature.Shape as IArea;
                        // Area is in the units of the layer's own coordinate system, with no
                        // conversion.
                        feature.set_Value(areaCol, (area.Area));
                        feature.Store();
                    }
                    else
                        throw new Exception("Geometry not correct type for this operation.");
                    feature = featCursor.NextFeature();
                }                    
                    
            }
            catch (Exception ex)
            {                    
                throw ex;
            }
            finally 
            {
                // release COM objects
                if (featCursor != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(featCursor);
            }
        }

        /// <summary>
        /// Obtains the area of a geometry.
        /// </summary>
        /// <param name="geom">Geometry object to obtain area.</param>
        /// <param name="spRef">Spatial reference object.</param>
        public static double GetArea(IGeometry geom, ISpatialReference spRef)
        {
            if (geom == null)
                throw new ArgumentNullException();

            double area = -1;
            IGeometry clonedGeom = null;
            try
            {
                // Projecting a clone leaves the caller's geometry unchanged.
                IClone clonable = geom as IClone;
                clonedGeom = clonable.Clone() as IGeometry;

                if (spRef != null)
                {
                    clonedGeom.Project(spRef);
                }

                // Non-polygon geometries return -1 rather than throwing.
                if (geom.GeometryType == esriGeometryType.esriGeometryPolygon)
                {
                    IArea geomArea = clonedGeom as IArea;
                    area = geomArea.Area;
                }
            }
            finally
            {
                if (clonedGeom != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(clonedGeom);
            }

            return area;
        }

        /// <summary>
        /// Calculates the acreage in a layer column.
        /// </summary>
        /// <param name="featLayer">Feature layer within which acres are to be set.</param>
        /// <param name="columnName">Name of column within a feature layer within which to insert calculated acre values.</param>
        /// <param name="units">The esriSystem enumeration for area measurements.</param>
        /// <example>>obtain the attribute column "acres_ol" from an input feature layer named: "in_map_fLayer".<code>CalculateAcres(in_map_fLayer, "acres_ol");</code></example>
        public static void CalculateAcres(IFeatureLayer featLayer, string columnName, esriUnits units)
        {
            if (featLayer == null || columnName == null)
                throw new ArgumentNullException();

            IFeature feature = null;
            IFeatureCursor featCursor = null;
            
            // get column values
            int colIndex = featLayer.FeatureClass.FindField(columnName);
            if (colIndex == -1)
                throw new RowNotInTableException("Column not found.");

            // make sure data types are correct
            esriFieldType colType = featLayer.FeatureClass.Fields.get_Field(colIndex).Type;
            if (colType != esriFieldType.esriFieldTypeDouble)
                throw new Exception("Data is not of correct data type.");

            try
            {
            featCursor = featLayer.Search(null, false);
            feature = featCursor.NextFeature();
            while (feature != null)
            {
                if (feature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon)
                {
                    // calculate and store acres column
                    IArea area = feature.Shape as IArea;
                    double acreArea = area.Area;

                    // units names the linear unit of the layer's coordinates. For meters, 8093.746
                    // square meters / 4046.873 = 2 acres.
                    switch (units)
                    {
                        case esriUnits.esriMeters:
                            acreArea = area.Area / 4046.873;
                            break;
                        case esriUnits.esriMiles:
                            acreArea = area.Area / 0.001562506;
                            break;
                        case esriUnits.esriFeet:
                            acreArea = area.Area / 43560.17;
                            break;
                        case esriUnits.esriKilometers:
                            acreArea = area.Area / 0.004046873;
                            break;
                        // Any unlisted unit is treated as meters.
                        default:
                            // default to square meters
                            acreArea = area.Area / 4046.873;
                            break;
                    }

                    feature.set_Value(colIndex, (acreArea));
                    feature.Store();
                }
                else
                    throw new Exception("Geometry not correct type for this operation.");

                feature = featCursor.NextFeature();
            }
            }
            finally
            {
                // release COM objects
                if (featCursor != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(featCursor);
            }
        }

        /// <summary>
        /// Obtains the area of a geometry in acres.
        /// </summary>
        /// <param name="geom">Geometry object to obtain area.</param>
        /// <param name="spRef">Spatial reference object.</param>
        /// <param name="outUnits">The esriSystem enumeration for the area measurement units of the geometry.</param>
        public static double CalculateAcres(IGeometry geom, ISpatialReference spRef, esriUnits outUnits)
        {
            if (geom == null)
                throw new ArgumentNullException();

            double calculatedAcres;
            IGeometry clonedGeom = null;
            try
            {
                IClone clonable = geom as IClone;
                clonedGeom = clonable.Clone() as IGeometry;

                if (spRef != null)
                {
                    clonedGeom.Project(spRef);
                }

                if (geom.GeometryType == esriGeometryType.esriGeometryPolygon)
                {
                    IArea geomArea = clonedGeom as IArea;

                    double area = geomArea.Area;
                    // For meters, 20234.365 square meters / 4046.873 = 5 acres; the other units
                    // divide by their own constant.
                    switch (outUnits)
                    {
                        case esriUnits.esriMeters:
                            calculatedAcres = area / 4046.873;
                            break;
                        case esriUnits.esriMiles:
                            calculatedAcres = area / 0.001562506;
                            break;
                        case esriUnits.esriFeet:
                            calculatedAcres = area / 43560.17;
                            break;
                        case esriUnits.esriKilometers:
                            calculatedAcres = area / 0.004046873;
                            break;
                        default:
                            // default to square meters
                            calculatedAcres = area / 4046.873;
                            break;
                    }
                }
                else
                    throw new Exception("Geometry not correct type for this operation.");

            }
            finally
            {                
                if (clonedGeom != null)
                    GeneralUtilities.GCComObject(clonedGeom);
            }

            return calculatedAcres;
        }

        /// <summary>
        /// Calculate acreage and area within input polygon layer.
        /// </summary>
        /// <param name="layer">Layer with selected features.</param>
        /// <param name="acres">Reference double array to populate with acreage.</param>
        /// <param name="areas">Reference double array to populate with area.</param>
        /// <param name="spRef">Spatial reference object.</param>
        /// <param name="whereClause">Subset of features of layer to calculate acreage within a layer.</param>
        public static void CalcAcreageAndArea(ILayer layer, 
            out double[] acres, out double[] areas, ISpatialReference spRef,
            string whereClause)
        {
            // Every feature that matches is selected, and both arrays take the selection's count.
            IFeatureSelection featSel = SelectFeatures(layer, whereClause, false);

            ICursor cursor = null;
            // Returns a cursor to the set of selected records. 
            featSel.SelectionSet.Search(null, true, out cursor);

            int selectionCount = featSel.SelectionSet.Count;            
            acres = new double[selectionCount];
            areas = new double[selectionCount];

            if (selectionCount > 0)
            {
                IRow currRow = cursor.NextRow();

                // The geometry column is expected to be named "Shape".
                string shapeField = "Shape";
                int fieldIndex = currRow.Fields.FindField(shapeField);

                for (int x = 0; x != selectionCount; x++)
                {
                    IGeometry currGeom = currRow.get_Value(fieldIndex) as IGeometry;
                    // The stored feature's geometry object is projected in place before measuring.
                    currGeom.Project(spRef);
                    IArea geomArea = currGeom as IArea;
                    double area = geomArea.Area;                    

                    // Acres assume square meters after projection: 4046.873 square meters gives 1
                    // acre.
                    acres[x] = area / 4046.873;
                    areas[x] = area;
                    
                    currRow = cursor.NextRow();
                }
            }

            if (cursor != null)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
        }

        /// <summary>
        /// Modifies the opacity of a base layer.
        /// </summary>
        /// <param name="featLayer">Feature layer.</param>
        /// <param name="percentTransparent">Percent transparent. Range 0-100. 0 is fully opaque.</param>
        public static void SetTransparency(ref IFeatureLayer featLayer, short percentTransparent)
        {
            ILayerEffects layerEffects = featLayer as ILayerEffects;

            // The transparency is set only when the layer's renderer supports it; otherwise the
            // call does nothing.
            if (layerEffects.SupportsTransparency)
                layerEffects.Transparency = percentTransparent;
        }

        // Methods below are helper methods.

        private int GetUniqFileID(string fileNam, string filePath, string fileExt)
        {
            // A null extension stands for the shapefile extension. The first probe is the name a
            // -1 return produces, since callers append the returned number directly.
            if (fileExt == null)
                fileExt = ".shp";
            System.IO.FileInfo fi = new System.IO.FileInfo(filePath + "/" + fileNam + "-1" + fileExt);
            
            int i = 2;
            string fileNameFull = fileNam;
            int fileNameIterator = -1;

            // if the file within the path being tested exists, then iterate a value
            // in the file name tested until a non existent file path can be formed.
            // else there is no file within the path so return -1.
            if (fi.Exists)
            {
                // When that name is taken, numbering starts at 2: with "clip_result-1" and
                // "clip_result2" present, the loop stops at 3 and returns 3.
                do
                {
                    fileNameIterator = i;
                    fileNameFull = fileNam + i++;
                    fi = new System.IO.FileInfo(filePath + "/" + fileNameFull + fileExt);
                } while (fi.Exists == true);
            }
            else
                return -1;

            // Callers append this number directly with no separator, so a return of 3 gives
            // "clip_result3", and the -1 returned when that name is free gives
            // "clip_result-1".
            return fileNameIterator;
        }

        /// <summary>
        /// Keys must match IFeatureLayer.DataSourceType exactly; any unlisted type returns null.
        /// </summary>
        private static string GetDataSourcePrefix(string dataSourceType)
        {
            string sourcePrefix = null;
            switch (dataSourceType)
            {
                case "Personal Geodatabase Feature Class":
                    sourcePrefix = null;
                    break;
                case "SDE Feature Class":
                    sourcePrefix = null;
                    break;
                case "Shapefile Feature Class":
                    sourcePrefix = "shp";
                    break;
                case "Annotation Feature Class":
                case "Point Feature Class":
                case "Arc Feature Class":
                case "Polygon Feature Class":
                    sourcePrefix = "cov";
                    break;
            }

            return sourcePrefix;
        }

        /// <summary>
        /// Sets the definition of a feature layer. When using a definition query on a layer, the set 
        /// of features in the selection set is trimmed to only those features that satisfy the query, and the 
        /// selection set is removed.
        /// </summary>
        /// <param name="fLayer">Feature layer object.</param>
        /// <param name="defExpression">Layer definition expression.</param>
        /// <remarks>Set fLayer definition expression to empty string to eliminate.</remarks>
        public static void SetFeatureLayerDef(IFeatureLayer fLayer, string defExpression)
        {
            try
            {
                if(fLayer != null)
                {
                    IFeatureLayerDefinition fLayerDef = fLayer as IFeatureLayerDefinition;
                    // An empty expression removes the definition query; the layer then shows all
                    // features.
                    fLayerDef.DefinitionExpression = defExpression;
                }
                else
                {
                    throw new ArgumentNullException("fLayer");
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Obtains a layer TypeName object for layer enumeration by layer type name of a layer.
        /// </summary>
        /// <param name="layerTypeName">A layer type name. If layer type names have the same functionality,
        /// return the first layer type name.</param>
        /// <returns>UID object.</returns>
        /// <remarks>Returns the default UID {6CA416B1-E160-11D2-9F4E-00C04F6BC78E} for unrecognized layer types,
        /// and null for the UNKNOWN layer type.
        /// </remarks>
        public static UID GetLayerTypeGUID(esriLayerProgID layerTypeName)
        {
            UID UID = new UIDClass();
            // Switching on "esricarto." plus the lower-cased enum name lets the feature-layer and
            // geo-feature-layer IDs share one UID; any enum value without a case here falls to the
            // default UID.
            switch ("esricarto." + layerTypeName.ToString().ToLower())
            {
                case "esricarto.igeofeaturelayer":
                case "esricarto.ifeaturelayer":
                    UID.Value = "{" + geoFeatureLayerUID + "}";
                    break;

                case "esricarto.igraphicslayer":
                    UID.Value = "{" + graphicsLayerUID + "}";
                    break;

                case "esricarto.idatalayer":
                    UID.Value = "{" + dataLayerUID + "}";
                    break;

                case "esricarto.igrouplayer":
                    UID.Value = "{" + groupLayerUID + "}";
                    break;

                case "esricarto.ifdographicslayer":
                    UID.Value = "{" + fdoGraphicsLayerUID + "}";
                    break;

                case "esricarto.icoverageannotationlayer":
                    UID.Value = "{" + coverageAnnotationLayerUID + "}";
                    break;

                // UNKNOWN yields a null UID, which GetEnumLayer passes to get_Layers so that every
                // layer type is enumerated.
                case "esricarto.unknown":
                    UID = null;
                    break;
                default:
                    UID.Value = "{" + defaultLayerUID + "}";
                    break;
            }

            return UID;
        }

        /// <summary>
        /// Determines whether a layer's geometry has a M value.
        /// </summary>
        /// <param name="featLayer">Feature layer to check geometry property of.</param>
        /// <returns>True if layer has a M value. False otherwise.</returns>
        public static bool LayerGeometryHasMValue(IFeatureLayer featLayer)
        {
            string shapeField = featLayer.FeatureClass.ShapeFieldName;
            int shapeFieldIndex = featLayer.FeatureClass.FindField(shapeField);
            IField shape = featLayer.FeatureClass.Fields.get_Field(shapeFieldIndex);

            // The shape field's geometry definition reports M support for the whole class, not per
            // feature.
            return (shape.GeometryDef.HasM);
        }

        /// <summary>
        /// Determines whether a layer's geometry has a Z value.
        /// </summary>
        /// <param name="featLayer">Feature layer to check geometry property of.</param>
        /// <returns>True if layer has a Z value. False otherwise.</returns>
        public static bool LayerGeometryHasZValue(IFeatureLayer featLayer)
        {
            string shapeField = featLayer.FeatureClass.ShapeFieldName;
            int shapeFieldIndex = featLayer.FeatureClass.FindField(shapeField);
            IField shape = featLayer.FeatureClass.Fields.get_Field(shapeFieldIndex);

            return(shape.GeometryDef.HasZ);
        }

        /// <summary>
        /// Sets the visibility flag of all layers within an enum layer object.
        /// </summary>
        /// <param name="layers">Layer enumerator from which to access and iterate over layers.</param>
        /// <param name="visible">Layer visibility flag.</param>
        public static void SetLayerVisibilityProperty(IEnumLayer layers, bool visible)
        {
            // Reset first so every layer is visited, even when the enumerator was already partly
            // read.
            layers.Reset();
            ILayer accessLayer = layers.Next();
            while (accessLayer != null)
            {
                accessLayer.Visible = visible;
                accessLayer = layers.Next();
            }
        }
    }
}
