using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using System.Collections;
using ESRI.ArcGIS.Geometry;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.GeoDatabaseUI;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
    public class GeneralUtilities
    {
        // -------------------------------------------------------------------
        #region Member Variables
        private const string DATASET_EXTENSION = ".shp";
        private const string GEOM_COLUMNNAME = "Shape";

        // Feature Layer
        private IFeatureLayer featLayer;

        private string BREAK_TYPE = "naturalbreaks";
        #endregion

        #region DOTNET Specific Methods
        /// <summary>
        /// Sets the IRelationship class on the specified table. This has a similar effect as joining a database table
        /// to a shape layer in the user interface or via a tabular join.
        /// </summary>
        /// <param name="joinToObject">The object class being joined to.</param>
        /// <param name="joinToColumn">The joinToObject's column name.</param>
        /// <param name="joinFromObject">The join from database table.</param>
        /// <param name="joinFromColumn">The joinFromObject's column name.</param>
        /// <param name="displayRelClass">The display relationship class</param>
        /// <param name="mRelFactory">The IMemoryRelationshipClassFactory.</param>
        /// <returns>True if successful. Exceptions are thrown otherwise.</returns>
        public bool JoinDatasets(IObjectClass joinToObject, string joinToColumn,
            IObjectClass joinFromObject, string joinFromColumn, IDisplayRelationshipClass displayRelClass,
            IMemoryRelationshipClassFactory mRelFactory)
        {
            // mRelFactory may be null, and a new factory is created for that case.
            if (joinToObject == null || joinToColumn == null || joinFromObject == null || joinFromColumn == null
                || displayRelClass == null)
            {
                throw new System.ArgumentNullException();
            }

            string tableOne = null;
            string tableTwo = null;
            // Both parts are null, and null strings concatenate as empty, so the relationship
            // class name is always "_to_".
            string relClassName = tableOne + "_to_" + tableTwo;

            IMemoryRelationshipClassFactory memRelFact = mRelFactory;
            try
            {
                if (memRelFact == null)
                {
                    memRelFact = new MemoryRelationshipClassFactoryClass();
                }

                // The join goes from joinFromObject to joinToObject as one-to-one, with fixed
                // "forward" and "backward" labels.
                IRelationshipClass relClass = memRelFact.Open(relClassName,
                    (IObjectClass)joinFromObject, joinFromColumn, (IObjectClass)joinToObject, joinToColumn,
                    "forward", "backward", esriRelCardinality.esriRelCardinalityOneToOne);

                // A left inner join keeps only rows that match on both key columns.
                displayRelClass.DisplayRelationshipClass(relClass, esriJoinType.esriLeftInnerJoin);
            }
            catch (Exception)
            {
                // Callers see only this fixed message; the original exception is not attached as
                // an inner exception.
                throw new System.Exception("An error occurred during a table join.\n");
            }
            finally
            {
                if (memRelFact != null && memRelFact.GetType().IsCOMObject)
                {
                    // This releases the factory even when the caller supplied it through
                    // mRelFactory, so a caller must not reuse that factory after this call.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(memRelFact);
                }
            }
            return true;
        }

        /// <summary>
        /// Generates a colorized graduated class breaks renderer used for rendering a layer on the map.
        /// </summary>
        /// <param name="inputTable">The ITable containing the column being used for renderering.</param>
        /// <param name="rendererColName">The name of the column being used for renderering.</param>
        /// <param name="dSColNam">The description of the column used for renderering.</param>
        /// <param name="rampName">The color ramp name.</param>
        /// <param name="legend">The legend used for renderering.</param>
        /// <param name="colorRamp">The color ramp used for renderering.</param>
        /// <param name="list">The ArrayList containing the lists of depths to be used for renderering.</param>
        /// <param name="precision">The desired decimal places to display for renderering.</param>
        /// <returns>An IClassBreaksRenderer object used for renderering.</returns>
        public object GetDefinedBreaksRenderer(ITable inputTable, string rendererColName, string dSColNam,
            string rampName, MapLegend legend, out IColorRamp colorRamp, ArrayList list, string precision,
            ref string debugString)
        {
            return DoGetDefinedBreaksRenderer(inputTable, rendererColName, dSColNam, rampName, legend, out colorRamp, list,
                precision, null, null, ref debugString);
        }

        public object GetDefinedBreaksRenderer(ITable inputTable, string rendererColName, string dSColNam,
            string rampName, MapLegend legend, out IColorRamp colorRamp, ArrayList list, string precision,
            string attributeHeader, string soilRatingID, ref string debugString)
        {
            return DoGetDefinedBreaksRenderer(inputTable, rendererColName, dSColNam, rampName, legend, out colorRamp, list,
                precision, attributeHeader, soilRatingID, ref debugString);
        }

        public object DoGetDefinedBreaksRenderer(ITable inputTable, string rendererColName, string dSColNam,
            string rampName, MapLegend legend, out IColorRamp colorRamp, ArrayList list, string precision,
            string attributeHeader, string soilRatingID, ref string debugString)
        {
            if (inputTable == null || rendererColName == null || dSColNam == null || legend == null)
            {
                throw new System.ArgumentNullException();
            }
            colorRamp = null;

            int breakCount = -1;
            bool sortClassesAsc = true;
            IClassBreaksRenderer cbRend = new ClassBreaksRendererClass();
            cbRend.MinimumBreak = 0;
            try
            {
                int[] rgbLineCols = { legend.LineRed, legend.LineGreen, legend.LineBlue };

                ISimpleFillSymbol fillSymb = SymbologyUtility.GetFillSymbol(0, legend.LineWidth, rgbLineCols, true);

                cbRend.Field = rendererColName;

                // The break count comes from one of three places. It is the number of lower values
                // when no class count is set, the fixed class count when one is set, or otherwise
                // the number of labels.
                if (legend.GetClasses == -1 && legend.GetLowerValues != null)
                {
                    cbRend.BreakCount = legend.GetLowerValues.Count;
                }
                else if (legend.GetClasses != -1)
                {
                    breakCount = legend.GetClasses;
                    cbRend.BreakCount = breakCount;
                }
                else
                {
                    cbRend.BreakCount = legend.GetLabels.Count;
                }

                Array classBreakList = null;
                // Breaks are computed from the table's data only when the legend gives a class
                // count. Otherwise they come straight from the legend values.
                if (breakCount != -1)
                {
                    if (attributeHeader != null && soilRatingID != null)
                    {
                        // GetClassBreaks takes breakCount by ref, so the count can come back
                        // smaller than requested, and the renderer count is trimmed to it below.
                        classBreakList = RendererUtility.GetClassBreaks(BREAK_TYPE, ref breakCount, ref cbRend, inputTable,
                            breakCount, attributeHeader, soilRatingID, ref debugString);
                    }
                    else
                    {
                        classBreakList = RendererUtility.GetClassBreaks(BREAK_TYPE, ref breakCount, ref cbRend, inputTable,
                            breakCount);
                    }
                }
                // If the break computation yields nothing, the caller gets null instead of a
                // renderer and must handle it.
                if (classBreakList == null && breakCount != -1)
                {
                    return null;
                }

                // Create the id color map that's going to be colorized.
                DisplayUtility.ColorRampCreate(out colorRamp, rampName, legend, breakCount);

                // Define the colorized ids
                IEnumColors classColors = colorRamp.Colors;
                classColors.Reset();

                if (breakCount != -1)
                {
                    if (classBreakList != null)
                    {
                        // The count is only ever lowered here. It follows the ref-adjusted
                        // breakCount, never a larger one.
                        if (breakCount < cbRend.BreakCount)
                        {
                            cbRend.BreakCount = breakCount;
                        }

                        int classBreakIndex = 0;
                        object previousClass = 0;
                        string classLabel = null;
                        int indexer = 0;
                        foreach (double classBreak in classBreakList)
                        {
                            object currentClass = classBreak;
                            // Doing this as opposed to using 0 for minimum allows us to use negatives as the minimum.
                            // Set the minimum to the first value.
                            // We only do this once.
                            if (classBreakIndex != 0 || breakCount == 1)
                            {
                                // With a single class, the first value is used directly as break 0
                                // and the loop stops after it, so MinimumBreak stays at 0.
                                if (breakCount == 1)
                                {
                                    if (classBreakIndex > 0)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // Class indexes lag the break list by one because element 0
                                    // was consumed as the minimum.
                                    indexer = classBreakIndex - 1;
                                }
                                // Each class takes the next ramp color in order, so the ramp must
                                // hold at least as many colors as there are classes.
                                fillSymb.Color = classColors.Next();

                                // Define the breaks and symbol for the current count
                                cbRend.set_Symbol(indexer, fillSymb as ISymbol);
                                cbRend.set_Break(indexer, classBreak);

                                // Define a label for the current class
                                if (classBreakIndex == 1 || classBreakIndex == 0)
                                {
                                    classLabel = "<= " + currentClass;
                                }
                                else
                                {
                                    classLabel = "> " + previousClass + " AND <= " + currentClass;
                                }

                                cbRend.set_Label(indexer, classLabel);
                                previousClass = currentClass;
                            }
                            else
                            {
                                cbRend.MinimumBreak = classBreak;
                                sortClassesAsc = true;
                                previousClass = currentClass;
                            }
                            classBreakIndex++;
                        }
                    }
                }
                else if (legend.GetLowerValues != null)
                {
                    int classCount = legend.GetLowerValues.Count;
                    double firstValue = Convert.ToDouble(legend.GetLowerValues[0]);
                    double lastValue = Convert.ToDouble(legend.GetLowerValues[classCount - 1]);

                    ArrayList listLabels = new ArrayList(classCount);
                    ArrayList classList = new ArrayList(classCount);
                    // Lower values listed in descending order are walked backward so that breaks
                    // are written in ascending order. For example, lower values {30,20,10} produce
                    // breaks in the order of upper values at indexes 2, 1 and 0. The renderer is
                    // then flagged as descending.
                    if (firstValue > lastValue)
                    {
                        // This odd ordering is required in order to have the class ascending properly.
                        for (int d = classCount - 1; d != -1; d--)
                        {
                            // GetUpperValues must have at least as many entries as GetLowerValues,
                            // because it is indexed by the same positions.
                            double cl = Convert.ToDouble(legend.GetUpperValues[d]);
                            classList.Add(cl);
                            if (legend.GetLabels != null)
                            {
                                listLabels.Add(legend.GetLabels[d].ToString());
                            }
                            else
                            {
                                string classLabel = legend.GetLowerValues[d].ToString() + " - "
                                    + legend.GetUpperValues[d].ToString();
                                listLabels.Add(classLabel);
                            }
                        }
                        sortClassesAsc = false;
                        // When descending, the minimum is the last lower value, which is the
                        // smallest one.
                        cbRend.MinimumBreak = lastValue;
                    }
                    else
                    {
                        for (int d = 0; d != classCount; d++)
                        {
                            double cl = Convert.ToDouble(legend.GetUpperValues[d]);
                            classList.Add(cl);
                            if (legend.GetLabels != null)
                            {
                                listLabels.Add(legend.GetLabels[d].ToString());
                            }
                            else
                            {
                                string classLabel = legend.GetLowerValues[d].ToString() + " - "
                                    + legend.GetUpperValues[d].ToString();
                                listLabels.Add(classLabel);
                            }
                        }
                        sortClassesAsc = true;
                        cbRend.MinimumBreak = firstValue;
                    }

                    // Define the rest of the renederer
                    for (int d = 0; d != classCount; d++)
                    {
                        fillSymb.Color = classColors.Next();
                        cbRend.set_Symbol(d, fillSymb as ISymbol);
                        double cl = Convert.ToDouble(classList[d]);
                        cbRend.set_Break(d, cl);
                        int legendIdx = sortClassesAsc ? d : classCount - 1 - d;

                        // Without legend labels, each class is labelled "> lower AND <= upper"
                        // from the legend values of the same class.
                        if (legend.GetLabels == null)
                        {
                            string classLabel = "> " + legend.GetLowerValues[legendIdx].ToString() + " AND <= "
                                + legend.GetUpperValues[legendIdx].ToString();

                            cbRend.set_Label(d, classLabel);
                        }
                        else
                        {
                            cbRend.set_Label(d, legend.GetLabels[legendIdx].ToString());
                        }
                    }
                }
                else
                {
                    // This is the label-only case. Symbols are set per position, but each label
                    // goes to the class index taken from the value sequence.
                    int count = legend.GetLabels.Count;
                    for (int d = 0; d != count; d++)
                    {
                        fillSymb.Color = classColors.Next();
                        cbRend.set_Symbol(d, fillSymb as ISymbol);
                        // The sequence value is converted through Int16, so it must be numeric and
                        // fit in -32768 to 32767.
                        cbRend.set_Label((int)Convert.ToInt16(legend.GetValueSequences[d]), legend.GetLabels[d].ToString()); // this is a sequence string
                    }
                }
            }
            catch (Exception ex)
            {
                debugString += "Exception in GeospatialUtilities.GeneralUtilities.DoGetDefinedBreaksRenderer: " +
                    Environment.NewLine + ex.Message + Environment.NewLine;
                // The debug text is appended before rethrowing, so callers keep the message even
                // though the exception propagates.
                throw ex;
            }
            // Create a renderer
            cbRend.SortClassesAscending = sortClassesAsc;
            return cbRend;
        }

        /// <summary>
        /// Returns a unique value renderer for classification purposes.
        /// </summary>
        public object GetUniqueValueRenderer(ITable sdvTable, string whereQuery, string rendererColNam,
            string dSColNam, string rampNam, MapLegend mapLegend, out IColorRamp colorRamp)
        {
            colorRamp = null;

            IQueryFilter queryFilt = new QueryFilterClass();
            ICursor cursor = null;
            IUniqueValueRenderer uniqueValueRend = new UniqueValueRendererClass();
            try
            {
                if (whereQuery != null)
                    queryFilt.WhereClause = whereQuery;
                cursor = sdvTable.Search(queryFilt, true);

                // The description column must exist in the table. A missing column aborts before
                // any renderer setup.
                if (sdvTable.FindField(dSColNam) == -1)
                {
                    throw new System.Exception("The table used during rendering does not contain a column named '"
                        + dSColNam + "'.");
                }

                // Create the renderer
                uniqueValueRend.FieldCount = 1;

                uniqueValueRend.set_Field(0, rendererColNam);

                int descIdx = cursor.FindField(dSColNam);

                long uniqueCount;
                ArrayList uniqueValues = new ArrayList();

                // The value count comes from legend values first, then from lower values, and only
                // otherwise from distinct non-null table values.
                if (mapLegend.GetValues != null)
                {
                    uniqueCount = mapLegend.GetValues.Count;
                }
                else if (mapLegend.GetLowerValues != null)
                {
                    uniqueCount = mapLegend.GetLowerValues.Count;
                }
                else
                {                        // Get the number of records and get the unique values that exist within the sdv table.
                    // RowCount seeds the count, but it is replaced below by the number of distinct
                    // values that were found.
                    uniqueCount = sdvTable.RowCount(null);

                    IRow row = cursor.NextRow();
                    while (row != null)
                    {
                        object value = row.get_Value(descIdx);
                        // Do not add items that are null or DBNull

                        if (!(value is System.DBNull || value == null) && !uniqueValues.Contains(value))
                        {
                            uniqueValues.Add(value);
                        }
                        GCComObject(row);
                        row = cursor.NextRow();
                        uniqueCount--;
                    }

                    // Update the number of unique values.
                    uniqueCount = uniqueValues.Count;
                    uniqueValues.Sort();

                    if (cursor != null && cursor.GetType().IsCOMObject)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
                    }
                }

                // Establish the unique values being added to the map from the sdv table.
                int uniqueValueIndex = 0;
                ArrayList sequenceList = new ArrayList();
                int breakCount = 0;

                string fillValue, fillDescr;
                while (uniqueValueIndex != uniqueCount)
                {
                    fillValue = null;
                    fillDescr = null;

                    int[] rgbLineCols = { mapLegend.LineRed, mapLegend.LineGreen, mapLegend.LineBlue };
                    ISimpleFillSymbol fillSymb = SymbologyUtility.GetFillSymbol(0, mapLegend.LineWidth, rgbLineCols, false);

                    if (mapLegend.GetValues != null)
                    {
                        fillValue = mapLegend.GetValues[uniqueValueIndex].ToString();
                        fillDescr = mapLegend.GetLabels[uniqueValueIndex].ToString();
                    }
                    else if (mapLegend.GetLowerValues != null)
                    {
                        fillValue = mapLegend.GetLowerValues[uniqueValueIndex].ToString();
                        fillDescr = fillValue;
                    }
                    else
                    {
                        fillValue = uniqueValues[uniqueValueIndex].ToString();
                        fillDescr = fillValue;
                    }

                    // A single-space value is not added here. A value of " " is given the null
                    // color further down.
                    if (fillValue != " ")
                    {
                        // check the display sequence, it might determine if we use a reference value or an actual set value
                        int displayNum = -1;
                        if (mapLegend.GetValueSequences != null)
                        {
                            // retrieve the sequence number from the mapLegend object
                            displayNum = Convert.ToInt16(mapLegend.GetValueSequences[uniqueValueIndex]);
                            // A repeated display sequence means this value shares the symbol of an
                            // earlier value. It is added as a reference to the first renderer
                            // value that carries that sequence.
                            if (sequenceList.Contains(displayNum))
                            {
                                // the fill value will already exist and should instead be referenced
                                int indx = 0;
                                // This is for finding the select reference value that correlates to the currently selected fill value.

                                int seqCurrent = -1;
                                string refValue = null;
                                // This walks the sequences from the start and reads renderer
                                // values at the same index. That relies on renderer values having
                                // been added in legend order up to that point.
                                while (seqCurrent != displayNum)
                                {
                                    seqCurrent = Convert.ToInt16(mapLegend.GetValueSequences[indx]);
                                    refValue = uniqueValueRend.get_Value(indx++).ToString(); // Parse the value from the renderer - this will certainly exist
                                }
                                uniqueValueRend.AddReferenceValue(fillValue, refValue);
                            }
                            else
                            {
                                uniqueValueRend.AddValue(fillValue, dSColNam, fillSymb as ISymbol);
                            }
                        }
                        else
                        {
                            uniqueValueRend.AddValue(fillValue, dSColNam, fillSymb as ISymbol);
                        }

                        // Only the first value of each display sequence, and every value without
                        // one, sets the label and symbol and counts toward breakCount. breakCount
                        // is the number of distinct colors the ramp must supply.
                        if (displayNum == -1 || !sequenceList.Contains(displayNum)) // check to ensure we're adding in the correct symbol
                        {
                            uniqueValueRend.set_Label(fillValue, fillDescr);
                            uniqueValueRend.set_Symbol(fillValue, fillSymb as ISymbol);
                            breakCount++;
                        }
                        else if (displayNum == -1) // if theres no display number, then we want to add the symbol
                        {
                            breakCount++;
                        }

                        // Every added value is recorded, including -1, so later duplicates can be
                        // recognised.
                        sequenceList.Add(displayNum);
                    }

                    GCComObject(fillSymb);

                    uniqueValueIndex++;
                }

                // Define the domain of the colors through fitting the string domain to the
                // the predefined color space.
                IEnumColors colors = null; ;
                // Use custom ramp
                if (mapLegend.RampIdx != 2)
                {
                    // The ramp is sized to breakCount, which is the count of distinct symbols, not
                    // of all values.
                    DisplayUtility.ColorRampCreate(out colorRamp, rampNam, mapLegend, breakCount);
                    colors = colorRamp.Colors;
                    colors.Reset();
                }

                int index = 0;
                for (int i = 0; i != uniqueValueRend.ValueCount; i++)
                {
                    ISimpleFillSymbol fillSym = null;
                    string ournewValue = uniqueValueRend.get_Value(i);
                    fillSym = uniqueValueRend.get_Symbol(ournewValue) as ISimpleFillSymbol;

                    if (ournewValue != null && fillSym != null)
                    {
                        // use colorramp or custom
                        if (mapLegend.RampIdx != 2)
                        {
                            // Ramp colors are assigned in renderer value order. A null color from
                            // an exhausted ramp leaves the fill with no color.
                            IColor col = colors.Next();
                            if (col == null)
                            {
                                fillSym.Color = null;
                            }
                            else
                            {
                                fillSym.Color = col;
                            }
                        }
                        else
                        {
                            IRgbColor colorSym = new RgbColorClass();

                            colorSym.UseWindowsDithering = true;
                            // Custom colors are stored flat as red, green and blue triples. For
                            // example, the second renderer value reads entries 3, 4 and 5.
                            int red = Convert.ToInt16(mapLegend.GetColors[index++]); ;
                            int green = Convert.ToInt16(mapLegend.GetColors[index++]); ;
                            int blue = Convert.ToInt16(mapLegend.GetColors[index++]); ;

                            colorSym.Red = red;
                            colorSym.Green = green;
                            colorSym.Blue = blue;
                            fillSym.Color = colorSym;
                        }
                        // NULL value... we set this to the null color.
                        if (ournewValue == " ")
                        {
                            IRgbColor col = new RgbColorClass();
                            col.NullColor = true;
                            fillSym.Color = col;
                        }
                        uniqueValueRend.set_Symbol(ournewValue, fillSym as ISymbol);
                    }
                    GCComObject(fillSym);
                }

                if (mapLegend.RampIdx != 2)
                {
                    uniqueValueRend.ColorScheme = rampNam;
                }
                // This marks field 0 as a string field, which matches the values being added as
                // strings.
                uniqueValueRend.set_FieldType(0, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The cursor may already have been released in the table-scan branch. GCComObject
                // only acts on live COM objects.
                GCComObject(queryFilt);
                GCComObject(cursor);
            }
            return uniqueValueRend;
        }

        /// <summary>
        /// Returns a simple renderer object used for rendering a map layer.
        /// </summary>
        /// <param name="legend">The MapLegend object that contains rendering information for a particular layer.<see cref="MapLegend"/></param>
        /// <param name="classLabel">The label for this particular Simple Renderer Symbol that is used for rendering.</param>
        /// <returns>An ISimpleRenderer object.</returns>
        public object GetSimpleRenderer(MapLegend legend, string classLabel)
        {
            ISimpleRenderer simpleRenderer = new SimpleRendererClass();
            int[] rgbLineColors = { legend.LineRed, legend.LineGreen, legend.LineBlue };
            ISimpleFillSymbol fillSymbol = SymbologyUtility.GetFillSymbol(0, legend.LineWidth, rgbLineColors, true);
            IRgbColor rgb = new RgbColorClass();
            // The fill is a fixed light gray of 220, 220, 220.
            rgb.Red = 220;
            rgb.Green = 220;
            rgb.Blue = 220;
            fillSymbol.Color = rgb;
            simpleRenderer.Label = classLabel;
            simpleRenderer.Symbol = fillSymbol as ISymbol;
            return simpleRenderer;
        }

        /// <summary>
        /// This method labels the active map layer.
        /// </summary>
        /// <param name="layer">The layer being labeled.</param>
        /// <param name="columnToUseForLabeling">The column used for labeling</param>
        /// <param name="textSymbol">The text symbol that will be used for labeling.</param>
        /// <param name="labelEngine">The object implementing the label interface.</param>
        public void LabelMapLayer(ILayer layer, string columnToUseForLabeling, ITextSymbol textSymbol, ILabelEngineLayerProperties labelEngine)
        {
            if (layer == null || columnToUseForLabeling == null)
            {
                throw new NullReferenceException();
            }

            LayerUtility layerUtility = new LayerUtility();
            // If the column is absent, the method returns quietly with no labels and no error.
            if (layerUtility.ColumnExists(layer, columnToUseForLabeling))
            {
                try
                {
                    IGeoFeatureLayer geoFeatLayer = layer as IGeoFeatureLayer;
                    // Existing annotation classes are cleared so this label class replaces them
                    // instead of being added to them.
                    geoFeatLayer.AnnotationProperties.Clear();

                    // Create the Common Label Engine Properties
                    labelEngine.Symbol = textSymbol;
                    labelEngine.IsExpressionSimple = true;
                    labelEngine.Expression = "[" + columnToUseForLabeling + "]";
                    labelEngine.BasicOverposterLayerProperties.FeatureType = esriBasicOverposterFeatureType.esriOverposterPolygon;

                    // Get the Annotate Layer Interface and fill in the parameters 
                    IAnnotateLayerProperties aProps = labelEngine as IAnnotateLayerProperties;
                    aProps.DisplayAnnotation = true;
                    aProps.FeatureLayer = geoFeatLayer;
                    // Only selected features are labelled.
                    aProps.LabelWhichFeatures = esriLabelWhichFeatures.esriSelectedFeatures;

                    geoFeatLayer.AnnotationProperties.Add(labelEngine as IAnnotateLayerProperties);
                    geoFeatLayer.DisplayAnnotation = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Adds a new layer to the current map.
        /// </summary>
        /// <param name="mapRef">IMap interface used as a reference for adding a new layer <see cref="ESRI.ArcGIS.Carto.IMap"/></param>
        /// <param name="newMapLayer">The loaded layer being added to the map.</param>
        public bool AddMapLayer(IMap mapRef, object newMapLayer)
        {
            if (mapRef == null || newMapLayer == null)
            {
                throw new System.ArgumentNullException();
            }

            if ((newMapLayer is IFeatureLayer) || (newMapLayer is ITable))
            {
                // The layer is kept in the shared featLayer field, which other methods of this
                // instance also overwrite.
                featLayer = newMapLayer as IFeatureLayer;
            }
            else
            {
                return false;
            }

            try
            {
                if (mapRef != null)
                {
                    if (featLayer != null)
                    {
                        featLayer.Visible = true;
                        mapRef.AddLayer(featLayer);
                    }
                    else
                    {
                        // A table that is not a feature layer is added as a standalone table.
                        IStandaloneTable standaloneTable = new StandaloneTableClass();
                        standaloneTable.Table = newMapLayer as ITable;
                        (mapRef as IStandaloneTableCollection).AddStandaloneTable(standaloneTable);
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception("An error occurred adding a layer to the map!\n\n", e);
            }
            return true;
        }

        /// <summary>
        /// This method builds a shapefile in the specified directory. 
        /// </summary>
        /// <param name="fields">The IFields object containing the definition of the final output shapefile.</param>
        /// <param name="shapefileDirectory">Directory path where the output shapefile is to stored.</param>
        /// <param name="shapefileName">Name of the shapefile.</param>
        /// 
        #region "CreateShapefile"
        public IFeatureClass CreateShapefile(IFields fields, string shapefileDirectory, string shapefileName)
        {
            if (fields == null || shapefileDirectory == null || shapefileName == null) throw new ArgumentNullException();

            IFeatureClass featureClass = null;

            string shapeFieldName = GEOM_COLUMNNAME;
            System.IO.FileInfo file = new FileInfo(shapefileDirectory + @"\" + shapefileName + DATASET_EXTENSION);

            try
            {
                // Creation happens only when no .shp of that name exists yet. The shapefile
                // workspace is opened on the directory, and the feature class name becomes the
                // file name.
                if (fields != null && !file.Exists)
                {
                    // Create a shapefile workspace.
                    IWorkspaceFactory wsFactory = new ESRI.ArcGIS.DataSourcesFile.ShapefileWorkspaceFactoryClass();
                    IFeatureWorkspace featureWorkspace = wsFactory.OpenFromFile(shapefileDirectory, 0) as IFeatureWorkspace;

                    // Create the feature class using InFields as a template
                    featureClass = featureWorkspace.CreateFeatureClass(
                        shapefileName, fields, null, null,
                        esriFeatureType.esriFTSimple, shapeFieldName, null);
                }
                else
                {
                    MessageOut("Shapefile already exists.", MessageBoxIcon.Hand);
                    return null;
                }
            }
            catch (System.Exception)
            {
                throw new System.Exception("An error occurred generating a new Shapefile.");
            }
            return featureClass;
        }
        #endregion

        /// <summary>
        /// Exports a featureclass, i.e. a generic layer on the map to a shapefile data source.
        /// </summary>
        /// <param name="layer">The ILayer object containing feature(s) to export.</param>
        /// <param name="outDir">The outputted directory name.</param>
        /// <param name="outNam">The outputted shapefile name.</param>
        /// <param name="interact">Whether or not the user will be interacting with this method for exporting.</param>
        /// <returns>True id succesful. Exception thrown otherwise.</returns>
        public bool ExportToShapefile(ILayer layer, string outDir, string outNam, bool interact)
        {
            if (layer == null || outDir == null || outNam == null)
            {
                throw new System.ArgumentNullException();
            }

            IFeatureClass inFeatCls = null;
            IDatasetName inDSName = null;
            IDataset ds = inFeatCls as IDataset;
            IExportOperation export = new ExportOperationClass();
            ISelectionSet selSet;
            esriExportTableOptions exportOps;

            bool isSelectSet = true;
            FileInfo outShapeFile = new FileInfo(outDir + "\\" + outNam + DATASET_EXTENSION);
            try
            {
                // An existing output shapefile is never overwritten. The user is told, and false
                // is returned.
                if (outShapeFile.Exists)
                {
                    MessageOut("ERROR: Output Shapefile '" + outNam + "' already exists.", MessageBoxIcon.Error);
                    return false;
                }

                featLayer = layer as IFeatureLayer;
                inFeatCls = featLayer.FeatureClass;
                ds = inFeatCls as IDataset;

                IFeatureSelection featSel = featLayer as IFeatureSelection;

                // A non-empty selection means only the selected records are exported. Otherwise
                // all records are exported.
                if (featSel.SelectionSet.Count > 0)
                {
                    isSelectSet = true;
                    selSet = featSel.SelectionSet;
                    exportOps = esriExportTableOptions.esriExportSelectedRecords;
                }
                else
                {
                    isSelectSet = false;
                    selSet = null;
                    exportOps = esriExportTableOptions.esriExportAllRecords;
                }

                inDSName = ds.FullName as IDatasetName;

                // The output name starts from the full name of the selected feature class.
                IDatasetName outDSName = ds.FullName as IDatasetName;

                // Step 1 - Get necessary GUI pieces to convert to a shapefile.
                if (interact)
                {
                    bool hasLine = true;
                    bool showShapeFieldsOps = true;
                    // The export dialog can change the record option and the output name. A null
                    // result, handled in step 2, ends the export with false.
                    outDSName = export.GetOptions(inFeatCls, featLayer.Name, isSelectSet, showShapeFieldsOps, 0, out showShapeFieldsOps, out exportOps);

                    // If the user picks all records, the selection set is dropped so the export is
                    // not limited to it.
                    if (exportOps == esriExportTableOptions.esriExportAllRecords)
                    {
                        selSet = null;
                    }
                }
                else
                {
                    // Without interaction, the output is pointed at outDir and outNam in a
                    // shapefile workspace, and keeps the input's category.
                    IWorkspaceName workspaceName = new WorkspaceNameClass();
                    workspaceName.PathName = outDir;
                    workspaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory";
                    outDSName.WorkspaceName = workspaceName;
                    outDSName.Name = outNam;
                    outDSName.Category = inDSName.Category.ToString();
                }

                // Step 2 - Create and open output workspace - may create shapefile depending on above options.
                //
                if (outDSName != null)
                {
                    IGeometryDef geomDef = LayerUtility.GetLayerGeometryDef(layer);
                    export.ExportFeatureClass(inDSName, null, selSet, geomDef, outDSName as IFeatureClassName, 0);
                }
                else
                {
                    return false;
                }

                // Success is judged by the file existing afterwards, because the export call may
                // finish without producing it.
                if (interact)
                {
                    string outFileName = outDSName.Name.EndsWith(DATASET_EXTENSION, StringComparison.OrdinalIgnoreCase)
                        ? outDSName.Name : outDSName.Name + DATASET_EXTENSION;
                    outShapeFile = new FileInfo(outDSName.WorkspaceName.PathName + "\\" + outFileName);
                }
                outShapeFile.Refresh();
                if (!outShapeFile.Exists)
                {
                    MessageOut("Shapefile '" + outDSName.Name + "' could not be created.\n\n", MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception("An error occurred exporting data to the Shapefile", e);
            }
            return true;
        }

        /// <summary>
        /// Merges the features of several layers into a new shapefile.
        /// </summary>
        /// <param name="map">The map to be used for the Geoprocessing.</param>
        /// <param name="templateFeatClass">An instance of the class geometry used for copying.</param>
        public bool MergeShapes(IMap map, IFeatureClass templateFeatClass, string outName, string outDir, bool selSetOnly,
                    int idxLayer1, int idxLayer2)
        {
            if (map == null || templateFeatClass == null || outName == null || outDir == null)
            {
                throw new System.ArgumentNullException();
            }

            // Declare Member Variables
            long fSizeInit = 0;
            LayerUtility lUtility = new LayerUtility();

            // Create a new fileinfo object and check the two conditions that the
            // name doesn't already exist and that the name is typed
            FileInfo fInfo = new FileInfo(outDir + "\\" + outName + DATASET_EXTENSION);
            IArray featLayerArray = new ESRI.ArcGIS.esriSystem.ArrayClass();

            try
            {
                // If the file exists the instance the length
                if (fInfo.Exists)
                {
                    fSizeInit = fInfo.Length;
                }

                featLayer = null;
                if (selSetOnly)
                {
                    IEnumLayer enumLayer = LayerUtility.GetEnumLayer(map, esriLayerProgID.IFeatureLayer);
                    featLayer = enumLayer.Next() as IFeatureLayer;
                    while (featLayer != null)
                    {
                        // Group layers are skipped. Only layers with a non-empty selection
                        // contribute.
                        if (!(featLayer is IGroupLayer))
                        {
                            IFeatureSelection featSel = featLayer as IFeatureSelection;
                            ISelectionSet selSet = featSel.SelectionSet;
                            string layerName = featLayer.Name;
                            if (selSet != null && selSet.Count > 0)
                            {
                                // Add the current select set if it has the same width as the initial
                                // featureclass of the primary map. That way we can be assured we're not
                                // copying features that won't merge correctly
                                if (featLayer.FeatureClass.Fields.FieldCount.Equals(templateFeatClass.Fields.FieldCount))
                                {
                                    featLayerArray.Add(lUtility.CreateFeatureLayer(featLayer.Name, featSel) as ITable);
                                }
                                else // if we encounter a feature that doesn't match break
                                {
                                    MessageOut("Data sources do not match." + '\n' + "Cannot merge features that have different attribute tables.", MessageBoxIcon.Information);
                                    return false;
                                }
                            }
                        }
                        featLayer = enumLayer.Next() as IFeatureLayer;
                    }
                }
                else // Copy all selected layer features
                {
                    // Grab a reference to the layers
                    ILayer layer1 = map.get_Layer(idxLayer1);
                    featLayer = layer1 as IFeatureLayer;
                    ILayer layer2 = map.get_Layer(idxLayer2);
                    IFeatureLayer secondFeatLayer = layer2 as IFeatureLayer;

                    // Add both layers to the merge array
                    featLayerArray.Add(featLayer);
                    featLayerArray.Add(secondFeatLayer);
                }

                // Create a new Shapefile
                if (featLayerArray.Count > 0)
                {
                    // Get the target name
                    // We're assuming that the first component of the featurelayer
                    // refers to the geometry, which should always hold true, we test up to the first value.
                    IFeatureClassName tgtFeatClassName = new FeatureClassNameClass();
                    // The output takes its feature type, shape field and shape type from the
                    // template class.
                    tgtFeatClassName.FeatureType = templateFeatClass.FeatureType;
                    tgtFeatClassName.ShapeFieldName = templateFeatClass.ShapeFieldName;
                    tgtFeatClassName.ShapeType = templateFeatClass.ShapeType;

                    // Create an output workspace
                    IWorkspaceName workspaceName = new WorkspaceNameClass();
                    workspaceName.PathName = outDir;
                    workspaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory";

                    IDatasetName tgtDSName = tgtFeatClassName as IDatasetName;
                    tgtDSName.Name = outName;
                    tgtDSName.WorkspaceName = workspaceName;

                    // Merge the shapes
                    IBasicGeoprocessor bGeoProc = new BasicGeoprocessorClass();
                    // The first table in the array acts as the attribute template for the merged
                    // output.
                    bGeoProc.Merge(featLayerArray, featLayerArray.get_Element(0) as ITable, tgtFeatClassName);

                    // By refreshing the file, we can use to determine if the file exits. This assists us
                    // in retrieving information about the file, such as the file length.
                    fInfo.Refresh();

                    if (fInfo.Exists)
                    {
                        // A file that did not grow is treated as a failed merge even though no
                        // exception was raised.
                        if (fInfo.Length <= fSizeInit)
                        {
                            MessageOut("Shape features could not be merged.", MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else
                    {
                        MessageOut("Shape features could not be merged.", MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    MessageOut("No layers found on ArcMap's Table of Contents.", MessageBoxIcon.Error); return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred merging the features." + '\n', ex);
            }
            return true;
        }

        /// <summary>
        /// Copies a set of features from a feature layer to a shapefile (IFeatureLayer).
        /// This method skips an arcmap interaction, and copies the features.
        /// </summary>
        /// <param name="featLayer">The featurelayer containing features that we want to copy.</param>
        /// <param name="outName">The outputted shapefile name.</param>
        /// <param name="outDir">The outputted directory path for the file.</param>
        /// <param name="selSetOnly">Determines whether we should use the selection set of features, or all of them.</param>
        /// <returns>True if no errors are encountered. False otherwise.</returns>
        public bool CopyShapes(IFeatureLayer featLayer, string outName, string outDir, bool selSetOnly)
        {
            if (outName == null || outDir == null)
            {
                throw new System.ArgumentNullException();
            }

            // Declare Member Variables
            long fSizeInit = 0;
            LayerUtility lUtility = new LayerUtility();

            // Create a new fileinfo object and check the two conditions that the
            // name doesn't already exist and that the name is typed
            FileInfo fInfo = new FileInfo(outDir + "\\" + outName + DATASET_EXTENSION);
            IArray featLayerArray = new ESRI.ArcGIS.esriSystem.ArrayClass();

            try
            {
                // If the file exists the instance the length
                if (fInfo.Exists)
                {
                    fSizeInit = fInfo.Length;
                }

                // Copying needs a layer. Without one the array stays empty and the "no layers"
                // message is shown.
                if (selSetOnly && featLayer != null)
                {
                    IFeatureSelection featSel = featLayer as IFeatureSelection;

                    ISelectionSet selSet = featSel.SelectionSet;
                    if (selSet != null)
                    {
                        bool selCount = false;
                        // We're going to create a "fake" selection set which means that
                        // all the features of that given layer will be copied.
                        if (selSet.Count == 0)
                        {
                            featSel = LayerUtility.SelectFeatures(featLayer, null, false);
                            selCount = true;
                        }

                        featLayerArray.Add(lUtility.CreateFeatureLayer(featLayer.Name, featSel) as ITable);

                        // The temporary selection is cleared only when this method made it, so a
                        // user's own selection is left intact.
                        if (selCount)
                            LayerUtility.UnSelectFeatures(featLayer, null);
                    }
                }
                else if (featLayer != null)
                {
                    // All features of the layer are copied.
                    featLayerArray.Add(featLayer as ITable);
                }

                // Create a new Shapefile
                if (featLayerArray.Count > 0)
                {
                    // Get the target name
                    // We're assuming that the first component of the featurelayer
                    // refers to the geometry, which should always hold true, we test up to the first value.
                    IFeatureClassName tgtFeatClassName = new FeatureClassNameClass();
                    // Output geometry settings come from the source layer's own feature class.
                    tgtFeatClassName.FeatureType = featLayer.FeatureClass.FeatureType;
                    tgtFeatClassName.ShapeFieldName = featLayer.FeatureClass.ShapeFieldName;
                    tgtFeatClassName.ShapeType = featLayer.FeatureClass.ShapeType;

                    // Create an output workspace
                    IWorkspaceName workspaceName = new WorkspaceNameClass();
                    workspaceName.PathName = outDir;
                    workspaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory";

                    IDatasetName tgtDSName = tgtFeatClassName as IDatasetName;

                    tgtDSName.Name = outName;
                    tgtDSName.WorkspaceName = workspaceName;

                    // Merge the shapes
                    IBasicGeoprocessor bGeoProc = new BasicGeoprocessorClass();

                    bGeoProc.Merge(featLayerArray, featLayerArray.get_Element(0) as ITable, tgtFeatClassName);

                    GCComObject(tgtFeatClassName);
                    GCComObject(workspaceName);

                    // By refreshing the file, we can use to determine if the file exits. This assists us
                    // in retrieving information about the file, such as the file length.
                    fInfo.Refresh();
                    if (fInfo.Exists)
                    {
                        // As in MergeShapes, output that is unchanged or smaller than before
                        // counts as a failure.
                        if (fInfo.Length <= fSizeInit)
                        {
                            MessageOut("Shape features could not be copied.", MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else
                    {
                        MessageOut("Shape features could not be copied.", MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    MessageOut("No layers found on ArcMap's Table of Contents.", MessageBoxIcon.Error); return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred copying the features." + '\n', ex);
            }
            finally
            {
                GCComObject(featLayerArray);
            }
            return true;
        }

        /// <summary>
        /// Open a feature dataset for writing.
        /// Can be used to append, update, insert or delete features in dataset.
        /// </summary>
        protected internal IObjectClass OpenDatasetFile(IFeatureWorkspace featWorksp, string fileExt, string fileName)
        {
            IObjectClass rValue = null;
            // Validate the input workspace
            if (featWorksp == null) { return rValue; }

            // The extension is compared without a leading dot and is case-sensitive. These three
            // open as tables, and anything else opens as a feature class.
            if (fileExt == "dbf" || fileExt == "mdb" || fileExt == "txt")
            {
                rValue = featWorksp.OpenTable(fileName) as IObjectClass;

            }
            else
            {
                rValue = featWorksp.OpenFeatureClass(fileName);
            }

            return rValue;
        }

        /// <summary>
        /// Get a IFeatureWorkspace to operate on particular file workspace
        /// </summary>
        /// <param name="fileExt">file name extension</param>
        /// <param name="filePath">directory path of the workspace</param>
        public IFeatureWorkspace GetFeatureWorkSpace(string fileExt, string filePath)
        {
            IFeatureWorkspace rValue;
            try
            {
                IWorkspaceFactory workspFact;
                // The extension is lower-cased here, unlike in OpenDatasetFile. "txt" uses a
                // text-file factory, and anything but "sde" falls back to shapefiles.
                if (fileExt.ToLower() == "txt")
                {
                    workspFact = new ESRI.ArcGIS.DataSourcesOleDB.TextFileWorkspaceFactoryClass();
                }
                else if(fileExt.ToLower()=="sde")
                {
                    IWorkspace workspace = GeoDatabaseUtility.GetSdeConnection("sdeserver.example", "sdm", "sdm", "sde", "<password>", "sde.DEFAULT");
                    workspFact = workspace.WorkspaceFactory;
                }
                else
                {
                    workspFact = new ESRI.ArcGIS.DataSourcesFile.ShapefileWorkspaceFactoryClass();
                }

                DirectoryInfo dir = new DirectoryInfo(filePath);
                // filePath must be an existing directory. Otherwise an exception carrying the path
                // is thrown.
                if (dir.Exists)
                {
                    rValue = workspFact.OpenFromFile(filePath, -1) as IFeatureWorkspace;
                }
                else
                {
                    throw new Exception("Directory path: " + filePath + " could not be found.");
                }
            }
            catch (Exception ex)
            {
                // Every failure is re-raised as an ApplicationException holding only the message,
                // without the inner exception.
                throw new ApplicationException(ex.Message);
            }
            return rValue;
        }

        /// <summary>
        /// Acquires the workspace for a given layer
        /// </summary>
        /// <param name="workspace">The layer's workspace</param>
        /// <param name="layer">An implementation of the ILayer interface</param>
        public void GetLayerWorkspace(out IWorkspace workspace, ILayer layer)
        {
            workspace = null;

            try
            {
                IFeatureLayer featLayer = layer as IFeatureLayer;
                // Non-feature layers leave workspace null without an error.
                if (featLayer != null)
                {
                    IFeatureClass featCls = featLayer.FeatureClass;
                    IDataset ds = featCls as IDataset;
                    workspace = ds.Workspace;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a dataset defined by a database.
        /// </summary>
        /// <param name="sdeWorkspace">Enterprise personal geodatabase</param>
        /// <param name="tableName">Dataset's name </param>
        /// <param name="datasetType">Enumerations supporting multi-dimensional database datasets</param>
        public static IDataset GetDatasetByName(IWorkspace sdeWorkspace, string tableName,
            esriDatasetType datasetType)
        {
            IDataset sdeDataset = null;
            // get_Datasets is called on the workspace before any check, so sdeWorkspace must not
            // be null.
            IEnumDataset datasetsEnum = (IEnumDataset)sdeWorkspace.get_Datasets(datasetType);
            if (datasetsEnum != null)
            {
                sdeDataset = GetDataset(datasetsEnum, tableName);
            }
            return sdeDataset;
        }

        /// <summary>
        /// Returns a dataset from a set of datasets.
        /// </summary>
        /// <param name="datasets">IEnumDataset generalized datastore.</param>
        /// <param name="name">The name of the dataset returned.</param>
        public static IDataset GetDataset(IEnumDataset datasets, string name)
        {
            // This consumes the enumerator. A second search needs a fresh one or a Reset.
            IDataset dataset = datasets.Next();
            while (dataset != null)
            {
                // Names are matched case-insensitively. A null name never matches, and the result
                // is then null once the enumerator is exhausted.
                string datasetName = dataset.Name.ToLower();
                if (name != null && datasetName == name.ToLower()) { break; }
                dataset = datasets.Next();
            }
            return dataset;
        }

        private void ConvertValue(ref object val, string precision)
        {
            string decimalType = null;
            // Set the number of decimal places
            int decimalPlace = Convert.ToInt32(precision);

            // precision gives the count of decimal places. For example, "2" builds "{0:#.00}",
            // which turns 3.14159 into "3.14".
            while ((decimalPlace--) != 0)
            {
                decimalType += "0";
            }

            // Set the precision of the string
            string decString = "{0:#." + decimalType + "}";
            val = string.Format(decString, val);
        }

        /// <summary>
        /// Set an IMap reference to an existing IMap object.
        /// </summary>
        /// <param name="map">The specified map.</param>
        /// <param name="mapParentObject">An implementation of the IApplication, IMapServerObjects or IMxDocument interface</param>
        /// <param name="mapName">The map's name.</param>
        /// <remarks>The resulting map is defined by the first parameter.</remarks>
        public void GetIMapReference(ref IMap map, IObject mapParentObject, string mapName)
        {
            // A document map from IApplication can still be overwritten by the later IMxDocument
            // check. IMapServerObjects returns early with the map named mapName.
            if (mapParentObject is IApplication)
            {
                // Gets the focus map from the IMxDocument interface and defines it as an IMap
                map = ((mapParentObject as IApplication).Document as IMxDocument).FocusMap;
            }

            if (mapParentObject is IMapServerObjects)
            {
                // returns an IMap object identified by name.
                map = (mapParentObject as IMapServerObjects).get_Map(mapName);
                return;
            }

            // Checks if the mss object is an IMxDocument
            if (mapParentObject is IMxDocument)
            {
                // If no interface matches, map keeps the value the caller passed in.
                map = (mapParentObject as IMxDocument).FocusMap;
            }
        }

        /// <summary>
        /// Outputs a message string to a message box.
        /// </summary>
        protected internal void MessageOut(string outPut, MessageBoxIcon iconType)
        {
            // ServiceNotification shows the box on the active desktop even without an owner
            // window. The call blocks until the user dismisses it.
            System.Windows.Forms.MessageBox.Show(outPut, null, MessageBoxButtons.OK, iconType,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// GCComObject - releases the reference to a COM object.
        /// </summary>
        /// <param name="comObject">COM Object</param>
        public static void GCComObject(object comObject)
        {
            if (comObject != null)
            {
                Type type = comObject.GetType();
                if (type != null && type.IsCOMObject)
                {
                    int refLR = 0;
                    // ReleaseComObject is called repeatedly until it returns -1, so every runtime
                    // wrapper reference is dropped at once. No caller may touch the object after
                    // passing it here, including objects that came from a caller.
                    while (refLR != -1)
                    {
                        if (comObject != null)
                            refLR = System.Runtime.InteropServices.Marshal.ReleaseComObject(comObject);
                    }
                }
            }
        }
        #endregion
    }
}
