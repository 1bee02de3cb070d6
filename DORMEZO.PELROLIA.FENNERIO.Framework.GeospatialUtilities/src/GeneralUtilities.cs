#region Namespaces

using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using DORMEZO.PELROLIA.FENNERIO.Framework.FileManagement;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.GeoDatabaseUI;
using DORMEZO.PELROLIA.FENNERIO.Framework.ResourceManagement;
#endregion

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    public class GeneralUtilities
    {

        #region Member Variables...
        private IFeatureLayer featLayer = null;
        private string DATASET_EXTENSION = ".shp";
        private string GEOM_COLUMNNAME = null;
        private string BREAK_TYPE = "naturalbreaks";
        private Globals globals = null;
        #endregion

        public GeneralUtilities()
        {
            this.GetClassConstants();
        }

        /// <summary>DisplayRelationshipClass creates a dynamic Representend Layer or Table for the joined
        /// dataset.</summary>
        /// <param name="joinToObject">The primary dataset where the attribute table gets joined-to.</param>
        /// <param name="joinToColumn">The unique column on the joinToObject table.</param>
        /// <param name="joinFromObject">The foreign attribute table joined to the joinToObject.</param>
        /// <param name="joinFromColumn">The unique column on the joinFromObject table.</param>
        /// <param name="displayRelClass">The representation of the data stored in an Advanced Data Format dataset.</param>
        /// <param name="mrFactory">Object that creates a RelationshipClass</param>
        /// <returns>Status on join in <c>Boolean</c></returns> 
        public bool JoinDatasets(ESRI.ArcGIS.Geodatabase.IObjectClass joinToObject, string joinToColumn, ESRI.ArcGIS.Geodatabase.IObjectClass joinFromObject, string joinFromColumn, ESRI.ArcGIS.Carto.IDisplayRelationshipClass displayRelClass, ESRI.ArcGIS.Geodatabase.IMemoryRelationshipClassFactory mRelFactory)
        {
            // mRelFactory is optional. A factory is created when it is null, and it is released in
            // either case.
            if (joinToObject == null || joinToColumn == null || joinFromObject == null || joinFromColumn == null || displayRelClass == null) throw new ArgumentNullException();
            string toName = null;
            string fromName = null;

            string relName = fromName + "_to_" + toName;
            IMemoryRelationshipClassFactory localMrFactory = mRelFactory;

            try
            {
                if (localMrFactory == null)
                    localMrFactory = new MemoryRelationshipClassFactoryClass();

                // The join-from table is the origin of a one-to-one relationship keyed on the two
                // columns.
                IRelationshipClass relClass = localMrFactory.Open(relName, joinFromObject, joinFromColumn, joinToObject, joinToColumn, "forward", "backward", esriRelCardinality.esriRelCardinalityOneToOne);

                // A left outer join keeps every row of the join-to dataset, even those with no
                // match.
                displayRelClass.DisplayRelationshipClass(relClass, esriJoinType.esriLeftOuterJoin);
            }
            catch (System.Exception)
            {
                throw new System.Exception(("An error occurred during a table join.\n"));
            }
            finally { if (localMrFactory != null) Marshal.ReleaseComObject(localMrFactory); }

            return true;
        }

        /// <summary>
        /// Method to call DoGetDefinedBreaksRenderer function without optional parameters.
        /// The renderer is built using a class breaks definition as defined by the <c>classBreaks</c> enumeration valyue.
        /// </summary>
        /// <param name="inputTable">The input attribute table containing the columns to render.</param>               
        /// <param name="rendererColName">Column name used to drive this renderers logic/definition.</param>        
        /// <param name="dSColNam">Name of the column to use during rendering. It is typically the a copy of the column used by rendererColName.</param>
        /// <param name="rampName">Color ramp name to be used in styling the classes.</param>
        /// <param name="mapLegend">The legend for the MapLayer being styled.</param>           
        /// <param name="colorRamp">Object returned containing the ColorRamp definition used in styling the classes.</param>
        /// <param name="list">List of explicitly defined class breaks of type double.</param>
        /// <param name="precision">Specification for number of decimal places to use on class break upper range.</param>        
        public object GetDefinedBreaksRenderer(ITable inputTable, string rendererColName, string dSColNam, string rampName, MapLegend legend, out IColorRamp colorRamp, ArrayList list, string precision)
        {

            return DoGetDefinedBreaksRenderer(inputTable, rendererColName, dSColNam, rampName, legend, out colorRamp, list, precision, null, null);
        }

        /// <summary>
        /// Method to call DoGetDefinedBreaksRenderer function with additional optional parameters. The renderer is built using a class breaks definition as defined by the <c>classBreaks</c> enumeration valyue.
        /// </summary>
        /// <param name="inputTable">The input attribute table containing the SDV columns.</param>
        /// <param name="rendererColName">Column name used to drive this renderers logic/definition.</param>        
        /// <param name="dSColNam">Name of the column to use during rendering. It is typically the a copy of the column used by rendererColName.</param>
        /// <param name="rampName">Color ramp name to be used in styling the classes.</param>
        /// <param name="mapLegend">The legend for the MapLayer being styled.</param>           
        /// <param name="colorRamp">Object returned containing the ColorRamp definition used in styling the classes.</param>
        /// <param name="list">List of explicitly defined class breaks of type double.</param>
        /// <param name="precision">Specification for number of decimal places to use on class break upper range.</param>        
        /// <param name="attributeHeader">A column other than the default to draw symbology from.</param>
        /// <param name="soilRatingID">The string value from the column named 'Rating_Id'.</param>
        
        public object GetDefinedBreaksRenderer(ITable inputTable, string rendererColName, string dSColNam, string rampName, MapLegend legend, out IColorRamp colorRamp, ArrayList list, string precision, string attributeHeader, string soilRatingID)
        {
            return DoGetDefinedBreaksRenderer(inputTable, rendererColName, dSColNam, rampName, legend, out colorRamp, list, precision, attributeHeader, soilRatingID);
        }

        /// <summary>
        /// This method creates a <c>IClassBreaksRenderer</c> object that defines how a layer will be symbolized. There are several options on how to symbolize spatial data.
        /// However, in this method we create a renderer based on statistical class breaks.
        /// </summary>
        /// <remarks>
        /// This method allows the use of an alternative attribute table while rendering the spatial data.
        /// </remarks>
        /// 
        public object DoGetDefinedBreaksRenderer(ITable inputTable, string rendererColName, string dSColNam, string rampName, MapLegend legend, out IColorRamp colorRamp, ArrayList list, string precision, string attributeHeader, string soilRatingID)
        {
            if (inputTable == null || rendererColName == null || dSColNam == null || legend == null) throw new ArgumentNullException();
            colorRamp = null;
            int classes = -1;
            bool order = true;
            // Create an instance of ClassBreaksRenderer.
            IClassBreaksRenderer classBreaksRenderer = new ClassBreaksRendererClass();
            // Zero is only the starting minimum. The generator's first value or the legend's
            // smallest lower value replaces it.
            classBreaksRenderer.MinimumBreak = 0;

            try
            {
                // Create a new SimpleFillSymbol.
                ISimpleFillSymbol fillSymbol = null;
                // Every class shares the legend's outline colour and width. Only the fill colour
                // changes per class.
                int[] param = new int[] { legend.LineRed, legend.LineGreen, legend.LineBlue };

                fillSymbol = SymbologyUtility.GetFillSymbol(0, legend.LineWidth, param, true);
                classBreaksRenderer.Field = rendererColName;

                // The class count comes from the first available source. GetClasses runs the
                // statistical generator, the lower-value list gives explicit ranges, and the label
                // list alone means a manual definition. When GetClasses is -1 and both lists are
                // null, GetLabels must be non-null.
                if ((legend.GetClasses == -1) && (legend.GetLowerValues != null))
                    classBreaksRenderer.BreakCount = legend.GetLowerValues.Count;
                else if (legend.GetClasses != -1)
                {
                    classes = legend.GetClasses;
                    classBreaksRenderer.BreakCount = classes;
                }
                else classBreaksRenderer.BreakCount = legend.GetLabels.Count;

                /* Calculate a set of class breaks. if you take looking up the algorithm things just get bigger to
                * understand. This behaviour toggles the algorithm to class break values.
                */
                string defName = null;
                System.Array _classBreaks = null;

                // Only a statistical classification calls the generator. The attribute header and
                // rating id are passed only as a pair, so the generator can read values from an
                // alternative column.
                if (classes != -1)
                {
                    if ((attributeHeader != null) && soilRatingID != null)
                    {
                        _classBreaks = RendererUtility.GetClassBreaks(BREAK_TYPE, ref classes, ref classBreaksRenderer, inputTable, classes, attributeHeader, soilRatingID);
                    }
                    else
                    {
                        _classBreaks = RendererUtility.GetClassBreaks(BREAK_TYPE, ref classes, ref classBreaksRenderer, inputTable, classes);
                    }
                }
                // Return null only when a statistical classification was requested and the
                // generator produced nothing. The legend-driven branches below never produce
                // _classBreaks.
                if (_classBreaks == null && classes != -1) return null;

                // Get a color ramp from the style gallery.  We will use this to color the polygons.
                DisplayUtility.ColorRampCreate(out colorRamp, rampName, legend, classes);

                // Create a new enumcolor and set it to the colorramp colors.
                IEnumColors enumColors;
                enumColors = colorRamp.Colors;
                enumColors.Reset();
                if (classes != -1)
                {
                    if (_classBreaks != null)
                    {
                        // GetClassBreaks takes classes by ref and may lower it when the data holds
                        // fewer distinct values than requested. BreakCount is cut to match so no
                        // empty trailing classes remain.
                        if (classes < classBreaksRenderer.BreakCount)
                            classBreaksRenderer.BreakCount = classes;

                        int index = 0;
                        object lower = 0;
                        defName = null;
                        int idx = 0;

                        // The first value from the class-break generator is the lower bound of the
                        // data, not a break, so it only sets MinimumBreak. Every later value
                        // becomes the upper break of class index-1. For example, breaks {0, 10,
                        // 20, 30} with three classes give a minimum of 0 and classes "<= 10", ">
                        // 10 AND <= 20" and "> 20 AND <= 30".
                        foreach (object value in _classBreaks)
                        {
                            double x = (double)value;
                            object upper = x;

                            //Check if this is the first class break from the IClassBreaksGenerator.
                            if (index != 0 || (classes == 1 && _classBreaks.Length == 1))
                            {
                                //Use the upper and lower to set the upper for class ie the break
                                //Used to compensate for the class break algorithm to take into account the actual values in the table.
                                if (classes == 1)
                                {
                                    if (index > 1)
                                    {
                                        break;
                                    }
                                }
                                else
                                    idx = index - 1;

                                fillSymbol.Color = enumColors.Next();

                                classBreaksRenderer.set_Symbol(idx, fillSymbol as ISymbol);
                                classBreaksRenderer.set_Break(idx, x);

                                // Index 1 is the first real class, so it has no lower neighbour
                                // and gets a "<=" label. Later classes quote the previous break as
                                // their exclusive lower end.
                                if (index == 1 || index == 0)
                                    defName = "<= " + upper;
                                else
                                    defName = "> " + lower + " AND <= " + upper;

                                classBreaksRenderer.set_Label(idx, defName);
                                lower = upper;
                            }
                            else
                            {
                                //The code provides an explicit definition on the 
                                //minimum so we need to set that in the class breaks renderer. 
                                classBreaksRenderer.MinimumBreak = x;
                                order = true;
                                lower = upper;
                            }
                            index++;
                        }
                    }
                }
                else
                {
                    if (legend.GetLowerValues != null)
                    {
                        int count = legend.GetLowerValues.Count;

                        // The first and last lower values decide the direction of the list.
                        // GetLowerValues and GetUpperValues must have the same count, and the
                        // count must be at least one.
                        double min = System.Convert.ToDouble(legend.GetLowerValues[0]);
                        double max = System.Convert.ToDouble(legend.GetLowerValues[count - 1]);

                        ArrayList labelList = new ArrayList(count);
                        ArrayList uppers = new ArrayList(count);

                        // When the first lower value exceeds the last, the legend lists ranges in
                        // descending order. The lists are walked backwards so breaks are written
                        // in ascending order. SortClassesAscending is then set to false to keep
                        // the legend in its original order. For example, lower values {30, 20, 10}
                        // set MinimumBreak to 10 and write the breaks from index count-1 down to
                        // 0.
                        if (min > max)
                        {
                            // We have an inverse definition for the list of break points
                            // so we have to work backwards and
                            // assign the minimum since the numbers need to increment accordingly.
                            for (int i = count - 1; i != -1; i--)
                            {
                                double l = System.Convert.ToDouble(legend.GetUpperValues[i]);
                                uppers.Add(l);
                                if (legend.GetLabels != null)
                                {
                                    labelList.Add(legend.GetLabels[i].ToString());
                                }
                                else
                                {
                                    defName = legend.GetLowerValues[i].ToString() + " - " + legend.GetUpperValues[i].ToString();
                                    labelList.Add(defName);
                                }
                            }
                            order = false;
                            classBreaksRenderer.MinimumBreak = max;
                        }
                        else
                        {
                            for (int j = 0; j != count; j++)
                            {
                                double u = System.Convert.ToDouble(legend.GetUpperValues[j]);
                                uppers.Add(u);
                                if (legend.GetLabels != null)
                                {
                                    labelList.Add(legend.GetLabels[j].ToString());
                                }
                                else
                                {
                                    defName = legend.GetLowerValues[j].ToString() + " - " + legend.GetUpperValues[j].ToString();
                                    labelList.Add(defName);
                                }
                            }
                            order = true;
                            classBreaksRenderer.MinimumBreak = min;
                        }
                        // Each range takes the next ramp colour in order. Labels are rebuilt here
                        // as "> lower AND <= upper" and replace the "lower - upper" strings
                        // gathered above.
                        for (int k = 0; k != count; k++)
                        {
                            fillSymbol.Color = enumColors.Next();
                            classBreaksRenderer.set_Symbol(k, fillSymbol as ISymbol);
                            double u = System.Convert.ToDouble(uppers[k]);
                            int legendIdx = (min > max) ? count - 1 - k : k;
                            classBreaksRenderer.set_Break(k, u);
                            if (legend.GetLabels == null)
                            {
                                defName = "> " + legend.GetLowerValues[legendIdx].ToString() + " AND <= " + legend.GetUpperValues[legendIdx].ToString();
                                classBreaksRenderer.set_Label(k, defName);
                            }
                            else
                            {
                                classBreaksRenderer.set_Label(k, legend.GetLabels[legendIdx].ToString());
                            }
                        }
                    }
                    else // Manual defintion
                    {
                        // Manual definition: GetValueSequences maps each label to its class slot,
                        // so a label's position in the list and its class index can differ.
                        int count = legend.GetLabels.Count;
                        for (int k = 0; k != count; k++)
                        {
                            fillSymbol.Color = enumColors.Next();
                            classBreaksRenderer.set_Symbol(k, fillSymbol as ISymbol);
                            classBreaksRenderer.set_Label(Convert.ToInt16(legend.GetValueSequences[k]), legend.GetLabels[k].ToString());
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            // This is applied after every branch. order is false only for a descending legend
            // list.
            classBreaksRenderer.SortClassesAscending = order;
            return classBreaksRenderer;
        }

        /// <summary>
        /// This method creates an object of type <c>IUniqueValueRenderer</c> used when styling a maplayer using 
        /// a legend consisting of textual identifiers.
        /// </summary>
        /// <param name="sdvTable">The primary dataset being used.</param>
        /// <param name="rendererColNam">Column name used to drive this renderers logic/definition.</param>
        /// <param name="dSColNam">Name of the column to use during rendering.</param>
        /// <param name="rampNam">Color ramp name to be used in styling the classes.</param>
        /// <param name="mapLegend">The legend for the MapLayer being styled.</param>
        /// <param name="colorRamp">Color template to be used in styling the classes.</param>
        ///
        public object GetUniqueValueRenderer(ITable sdvTable, string whereQuery, string rendererColNam, string dSColNam, string rampNam, MapLegend mapLegend, out IColorRamp colorRamp)
        {
            colorRamp = null;
            IQueryFilter queryFilter = new QueryFilterClass();
            ICursor cursor = null;

            IUniqueValueRenderer groupedValueRenderer = new UniqueValueRendererClass();

            try
            {
                // Assign the query filter to the query expression.
                if (whereQuery != null) queryFilter.WhereClause = whereQuery;

                // Setup the cursor.
                cursor = sdvTable.Search(queryFilter, true);

                #region "Check for the existence of the defined column (Required)"
                // The column check runs before any renderer setup, so a missing column fails with
                // a clear message rather than a field index of -1.
                if (sdvTable.FindField(dSColNam) == -1)
                {
                    throw new Exception("The table used during rendering does not contain a column named '" + dSColNam + "'.");
                }
                #endregion

                #region "Assign column as a renderer attribute..."
                // Set the attribute (column) to be used during the rendering of shapes.
                // You can optionally identify one or more columns to drive the symbol to represent the features.
                groupedValueRenderer.FieldCount = 1;
                groupedValueRenderer.set_Field(0, rendererColNam);
                #endregion

                #region "Create symbols..."
                // Create symbols for the values that define the category each holds.
                int fieldIndex = cursor.FindField(dSColNam);

                long rowCnt;
                ArrayList values = new ArrayList();

                // The number of loop passes comes from the legend's value list, then its
                // lower-value list, and only if both are missing from the distinct values read
                // from the table.
                if (mapLegend.GetValues != null) // Handles Representation rendering
                    rowCnt = mapLegend.GetValues.Count;
                else if (mapLegend.GetLowerValues != null)  // Handles Representation numeric rendering
                {
                    rowCnt = mapLegend.GetLowerValues.Count;
                    for (int i = 0; i != rowCnt; i++)
                        values.Add(mapLegend.GetLowerValues[i]);
                }
                else
                {
                    // Get distinct values array
                    rowCnt = sdvTable.RowCount(null);
                    // Collect the distinct non-null values of the column. Nulls and DBNull are
                    // left out so those areas get no symbol. Sorting puts the classes in ascending
                    // order; for example, rows "B", "A", "B", null give the values {"A", "B"}.
                    IRow row = cursor.NextRow();
                    while (row != null)
                    {
                        object objToChk = row.get_Value(fieldIndex);
                        // Do not allow for a null or Systems.DBNull value to be rendered. The coresponding Dataset area will be white.  
                        if (objToChk is System.DBNull || objToChk == null)
                        {
                        }
                        else if (!values.Contains(objToChk)) values.Add(objToChk);
                        GCComObject(row);
                        row = cursor.NextRow();
                    }
                    rowCnt = values.Count;
                    values.Sort();
                    if (cursor != null) Marshal.ReleaseComObject(cursor);
                }
                int symbolCnt = 0;
                ArrayList value_seq = new ArrayList();
                int count = 0;

                // The loop is skipped when no value is available.
                if (rowCnt != 0)
                do
                {
                    string value = null;
                    string label = null;
                    int[] param = new int[] { mapLegend.LineRed, mapLegend.LineGreen, mapLegend.LineBlue };

                    ISimpleFillSymbol fillSymbol = SymbologyUtility.GetFillSymbol(0, mapLegend.LineWidth, param, false);

                    if (mapLegend.GetValues != null) // Handles Representation rendering
                    {
                        value = mapLegend.GetValues[count].ToString();
                        label = mapLegend.GetLabels[count].ToString();
                    }
                    else
                    {
                        value = values[count].ToString();
                        label = value;
                    }

                    // A single space marks the NoData value. It is not added as a class here.
                    if (value != " ")
                    {
                        int seq = -1;
                        if (mapLegend.GetValueSequences != null)
                        {
                            seq = Convert.ToInt16(mapLegend.GetValueSequences[count]);
                            // Values that share a sequence number with an earlier value join that
                            // value's class as reference values, so they draw with its symbol. The
                            // search walks the legend's sequences from the start and reads the
                            // renderer value at the same position. This depends on the renderer
                            // values having been added in legend order.
                            if (value_seq.Contains(seq))
                            {
                                int count_v = 0, seq_v = -1;
                                string v = null;
                                while (seq_v != seq)
                                {
                                    seq_v = Convert.ToInt16(mapLegend.GetValueSequences[count_v]);
                                    v = groupedValueRenderer.get_Value(count_v++).ToString();
                                }
                                groupedValueRenderer.AddReferenceValue(value, v);
                            }
                            else
                                groupedValueRenderer.AddValue(value, dSColNam, fillSymbol as ISymbol);
                        }
                        else // In the case where someone is using the Representation editor...
                            groupedValueRenderer.AddValue(value, dSColNam, fillSymbol as ISymbol);


                        // Only the first value seen for a sequence number gets its own label and
                        // symbol. symbolCnt counts the distinct colours the ramp must supply.
                        if (seq == -1 || !value_seq.Contains(seq))
                        {
                            groupedValueRenderer.set_Label(value, label);
                            groupedValueRenderer.set_Symbol(value, fillSymbol as ISymbol);
                            symbolCnt++;
                        }
                        else if (seq == -1)
                        {
                            symbolCnt++;
                        }

                        // The sequence is recorded even when it is -1.
                        value_seq.Add(seq);
                    }
                    GCComObject(fillSymbol);
                    count++;
                } while (count != rowCnt);
                #endregion

                #region "Creation of color ramp here..."

                IEnumColors enumColors = null;
                // Ramp index 2 means a custom scheme. Colours then come from GetColors as
                // consecutive red, green and blue entries, three per value, so c advances 0, 3, 6
                // and so on. Any other index builds a ramp sized to symbolCnt.
                if (mapLegend.RampIdx != 2)
                {
                    DisplayUtility.ColorRampCreate(out colorRamp, rampNam, mapLegend, symbolCnt);
                    enumColors = colorRamp.Colors;
                    enumColors.Reset();
                }

                int c = 0;
                for (int i = 0; i != groupedValueRenderer.ValueCount; i++)
                {
                    #region "Set symbology of each value..."
                    ISimpleFillSymbol fillSymbol = null;
                    string value = groupedValueRenderer.get_Value(i);

                    // Pull current symbol from the renderer to color.
                    fillSymbol = groupedValueRenderer.get_Symbol(value) as ISimpleFillSymbol;

                    if (value != null && fillSymbol != null)
                    {
                        if (mapLegend.RampIdx != 2)
                        {
                            // When the ramp runs out of colours, Next returns null and the fill
                            // colour is cleared.
                            IColor col = enumColors.Next();
                            if (col != null)
                                fillSymbol.Color = col;
                            else fillSymbol.Color = null;
                        }
                        else
                        {
                            IRgbColor c1 = new RgbColorClass();
                            c1.UseWindowsDithering = true;
                            int red = Convert.ToInt16(mapLegend.GetColors[c++]);
                            int green = Convert.ToInt16(mapLegend.GetColors[c++]);
                            int blue = Convert.ToInt16(mapLegend.GetColors[c++]);

                            c1.Red = red;
                            c1.Green = green;
                            c1.Blue = blue;

                            fillSymbol.Color = c1;
                        }

                        // The NoData value is a transparent fill.
                        if (value == " ")
                        {
                            IRgbColor c1 = new RgbColorClass();
                            c1.NullColor = true;
                            fillSymbol.Color = c1;
                        }

                        groupedValueRenderer.set_Symbol(value, fillSymbol as ISymbol);
                    }
                    #endregion

                    GCComObject(fillSymbol);
                }
                
                // Only set the color ramp on the renderer if a custom color scheme is not being used.
                if (mapLegend.RampIdx != 2)
                {
                    // The ramp name is stored on the renderer only when a ramp was actually used.
                    groupedValueRenderer.ColorScheme = rampNam;
                }
                
                // Mark the rendering field as holding string values.
                groupedValueRenderer.set_FieldType(0, true);

                #endregion
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                GCComObject(queryFilter);
                GCComObject(cursor);
            }
            return groupedValueRenderer;
        }

        /// <summary>
        /// GetSimpleRenderer Method applies styling to a spatial MapLayer that currently has no styling applied. 
        /// </summary>
        /// <remarks>
        /// The styling applied is very basic and is typically applied to national level datasets. This method is used over the
        /// uniqueRenderer as it allows for interaction with the Identify tool, yet does not incur the overhead of the uniqueValueRenderer.
        /// </remarks>
        /// <param name="legend">The associated legend definition for the MapLayer being styled.</param>
        /// <param name="classLabel">The class name to append to this Simple style.</param>
        /// <returns><c>ISimpleRenderer</c> created for the specified parameters</returns> 
        public object GetSimpleRenderer(MapLegend legend, string classLabel)
        {            
            ISimpleRenderer simpleRenderer = new SimpleRendererClass();
            int[] param = new int[] { legend.LineRed, legend.LineGreen, legend.LineBlue };

            ISimpleFillSymbol fillSymbol = SymbologyUtility.GetFillSymbol(0, legend.LineWidth, param, true);
            //Set this to a no rendering color
            IRgbColor noColor = new RgbColorClass();
            // The light grey fill, 220/220/220, marks areas that carry no rating.
            noColor.Red = 220;
            noColor.Green = 220;
            noColor.Blue = 220;
            fillSymbol.Color = noColor;
            
            simpleRenderer.Label = classLabel;
            simpleRenderer.Symbol = fillSymbol as ISymbol;
            return (ISimpleRenderer)simpleRenderer;
        }

        /// <summary>
        /// Labels the features of a layer with the values of the given column.
        /// </summary>
        public void LabelMapLayer(ILayer layer, string columnToUseForLabeling, ITextSymbol textSymbol, ILabelEngineLayerProperties labelEngine)
        {
            if (layer == null || columnToUseForLabeling == null) throw new NullReferenceException();

            LayerUtility layerUtility = new LayerUtility();

            // Checks to see if the attribute specified via the attr parameter exits in the layer's attribute table.
            // If not, no labeling will be applied.
            if (layerUtility.ColumnExists(layer, columnToUseForLabeling))
            {
                try
                {
                    IGeoFeatureLayer geoFeatLayer = layer as IGeoFeatureLayer;
                    // Existing label classes are cleared so this column's labels replace them
                    // instead of being added.
                    geoFeatLayer.AnnotationProperties.Clear();

                    labelEngine.Symbol = textSymbol;
                    labelEngine.IsExpressionSimple = true;
                    // Square brackets mark a field reference in a simple label expression.
                    labelEngine.Expression = "[" + columnToUseForLabeling + "]";
                    labelEngine.BasicOverposterLayerProperties.FeatureType = esriBasicOverposterFeatureType.esriOverposterPolygon;
                    IAnnotateLayerProperties annoLayerProps = labelEngine as IAnnotateLayerProperties;
                    annoLayerProps.DisplayAnnotation = true;
                    annoLayerProps.FeatureLayer = geoFeatLayer;
                    // Only selected features get labels, so labels appear only once features are
                    // selected.
                    annoLayerProps.LabelWhichFeatures = esriLabelWhichFeatures.esriSelectedFeatures;

                    geoFeatLayer.AnnotationProperties.Add(labelEngine as IAnnotateLayerProperties);
                    geoFeatLayer.DisplayAnnotation = true;
                }
                catch (System.Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// This method adds a layer to a the current Map Document (instance).
        /// </summary>
        /// <param name="mapRef">A reference to the current Map Document.</param>
        /// <param name="mapLayer">An instance of a MapLayer.</param>
        public bool AddMapLayer(IMap mapRef, object newMapLayer)
        {
            if (mapRef == null || newMapLayer == null) throw new ArgumentNullException();

            // Make sure we have feature layer or table to add to the map.
            if (newMapLayer is IFeatureLayer || newMapLayer is ITable)
                featLayer = newMapLayer as IFeatureLayer;
            else return false; // Cannot assign the layer; wrong type

            try
            {
                if (mapRef != null)
                {
                    if (featLayer != null)
                    {
                        // Add the featLayer to the map.
                        featLayer.Visible = true;
                        mapRef.AddLayer(featLayer);
                    }
                    else
                    {
                        // Add the standalone table to the map.
                        IStandaloneTable standaloneTable = new StandaloneTableClass();
                        standaloneTable.Table = newMapLayer as ITable;
                        (mapRef as IStandaloneTableCollection).AddStandaloneTable(standaloneTable);
                    }
                }
                else return false;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("An error occurred adding a layer to the map!\n\n", e);
            }
            return true;
        }

        /// <summary>
        /// This method allows exporting data from one layer on the Map Table of Contents (TOC) to a
        /// Shapefile.
        /// </summary>
        /// <param name="layer">A <c>Layer</c> layer reference existing on the Table of Contents.</param>
        /// <param name="outDir">Name of layer on the TOC that the user wants to export.</param>
        /// <param name="outNam">Directory to save the new shapefile being generated.</param>
        /// <param name="interact">Flag that when set will prompt the user with an Export Dialog box and assigning passed in values initially.</param>
        /// <algorithm>
        /// 1) Ensure there is a layer selected or else return out. 
        /// 2) Check's for the existence of the output file, if yes exit with message.
        /// 3) Get the export options via the IExportOperation interface and pass out 
        ///    a member for how the export behaviours are to be handled. Pass in whether 
        ///    the export is to receive any exported features as part of the operations or not. 
        /// 4) Apply the use of a cursor that steps through each feature being copied and exported to the output file.
        /// 5) Execute the export. 
        /// </algorithm>
        public bool ExportToShapefile(ILayer layer, string outDir, string outNam, bool interact)
        {
            if (layer == null || outDir == null || outNam == null) throw new ArgumentNullException();

            IFeatureClass fClass = null;
            IDatasetName datasetName = null;
            IDataset dataset = fClass as IDataset;

            IExportOperation exportOp = new ExportOperationClass();
            ISelectionSet selSet;
            esriExportTableOptions exportOptions;
            bool selectionExists = true;
            // Detect an existing output file prior to running this method.
            FileInfo file1 = new FileInfo(outDir + @"\" + outNam + ".shp");
            
            try
            {
                // An existing output is never overwritten. The method reports it and stops.
                if (file1.Exists)
                {
                    MessageOut("ERROR: Output Shapefile '" + outNam + "' already exists.", MessageBoxIcon.Hand);
                    return false;
                }

                // Get the feature layer class and related dataset.
                featLayer = layer as IFeatureLayer;
                fClass = featLayer.FeatureClass;
                dataset = fClass as IDataset;

                IFeatureSelection featSelect = featLayer as IFeatureSelection;
                // An existing selection exports only the selected records. With no selection,
                // every record is exported.
                if (featSelect.SelectionSet.Count > 0)
                {
                    selectionExists = true;
                    selSet = featSelect.SelectionSet;
                    exportOptions = esriExportTableOptions.esriExportSelectedRecords;
                }
                else
                {
                    selectionExists = false;
                    selSet = null;
                    exportOptions = esriExportTableOptions.esriExportAllRecords;
                }

                IDatasetName pInDsName = dataset.FullName as IDatasetName;
                datasetName = dataset.FullName as IDatasetName;

                // If a dialog box for directory/file selection is required...
                if (interact)
                {
                    bool exportSelected = true;
                    bool successful = true;

                    // Get export options.
                    datasetName = exportOp.GetOptions(fClass, featLayer.Name,
                    selectionExists, exportSelected, 0, out successful, out exportOptions);

                    // Set the selection set to null if the selection option is not required.
                    if (exportOptions == esriExportTableOptions.esriExportAllRecords)
                        selSet = null;
                }
                else // Setup output directory and name via values passed in as parameters.
                {
                    // Without the dialog, the input's dataset name object is pointed at a
                    // shapefile workspace in outDir under outNam, keeping the input's category.
                    IWorkspaceName workspaceName = new WorkspaceNameClass();
                    workspaceName.PathName = outDir;
                    workspaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory";

                    datasetName.WorkspaceName = workspaceName;
                    datasetName.Name = outNam;
                    datasetName.Category = pInDsName.Category.ToString();
                }

                // Perform the export.
                if (datasetName != null)
                {
                    IGeometryDef geomDef = LayerUtility.GetLayerGeometryDef(layer);
                    // The output takes the geometry definition of the layer, not of the raw class.
                    exportOp.ExportFeatureClass(pInDsName, null, selSet, geomDef, datasetName as IFeatureClassName, 0);
                }
                else return false;
                // If shapefile has not been created report it.
                file1.Refresh();
                if (!file1.Exists)
                {
                    MessageOut("Shapefile '" + datasetName.Name + "' could not be created.\n\n", MessageBoxIcon.Warning);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception("An error occurred exporting data to the Shapefile", e);
            }
            return true;
        }

        #region MergeShapes
        /// <summary>
        /// MergeShapes is a method that merges IFeatureLayer features that are required
        /// to have the same fields as the IFeatureClass specified by the user.  
        /// </summary>
        /// <param name="map">Current instance of the Map document.</param>
        /// <param name="templateFeatClass">A template feature class used to determine which fields will actually be merged.
        /// See the mergeData parameter for more details.
        /// </param>
        /// <param name="outName">Name of the output Shapefile where the 'selected' features, if available, are to be
        /// merged.</param>
        /// <param name="outDir">Directory path where the shapefile is to be stored.</param>
        /// <param name="selSetOnly">Specifies whether the resulting merged action should use the map document's selection
        /// set as documented in the Area of Interest glossary value.</param>
        /// <param name="idxLayer1">Numerical value starting at zero [0] that enumerates the first index on the TOC that as
        /// IFeatureLayer.</param>
        /// <param name="idxLayer2">Numerical value starting at zero [0] that enumerates the second index on the TOC that as
        /// IFeatureLayer.</param>
        /// <returns>If the output shape was succesfully created <c>true</c> is returned else <c>false</c>.</returns>
        public bool MergeShapes(IMap map, IFeatureClass templateFeatClass, string outName, string outDir, bool selSetOnly, int idxLayer1, int idxLayer2)
        {
            if (map == null || templateFeatClass == null || outName == null || outDir == null) throw new ArgumentNullException();

            long fileSize = 0;
            LayerUtility layerUtility = new LayerUtility();

            // Determine file size of the output file if it already exists.
            FileInfo localFile = new FileInfo(outDir + @"\" + outName + ".shp");
            // Create an array for containing the inputs values.
            IArray inputArray = new ESRI.ArcGIS.esriSystem.ArrayClass();

            try
            {
                // The size of any existing output is kept so the merge counts as successful only
                // if the file grows afterwards.
                if (localFile.Exists) fileSize = localFile.Length;

                IFeatureLayer featLay = null;

                // Check to see if we only want to merge selected features...
                if (selSetOnly)
                {
                    // Enumerate through the TOC/Map and collect each selection set of each identified layer. 
                    // Assumption here is that the data is polygonal in theme.
                    IEnumLayer enumLay = LayerUtility.GetEnumLayer(map, esriLayerProgID.IFeatureLayer);
                    featLay = enumLay.Next() as IFeatureLayer;

                    while (featLay != null)
                    {
                        if (!(featLay is IGroupLayer))
                        {
                            IFeatureSelection featSelection = featLay as IFeatureSelection;

                            ISelectionSet selSet = featSelection.SelectionSet;
                            string layerEnum = featLay.Name;
                            if (selSet != null)
                            {
                                if (selSet.Count > 0)
                                {
                                    // Layers are compared by field count only. Any selected layer
                                    // whose count differs from the template stops the whole merge.
                                    if (featLay.FeatureClass.Fields.FieldCount.Equals(templateFeatClass.Fields.FieldCount))
                                    {
                                        // Each layer contributes only its selected features,
                                        // wrapped in a layer built from its selection.
                                        inputArray.Add(layerUtility.CreateFeatureLayer(featLay.Name, featSelection) as ITable);
                                    }
                                    else
                                    {
                                        // Msg: The merge operation cannot compare features (rows) from different data sources (tables).
                                        MessageOut("Data sources do not match." + '\n' + "Cannot merge features that have different attribute tables.",
                                                   System.Windows.Forms.MessageBoxIcon.Information);
                                        return false;
                                    }
                                }
                            }
                        }
                        featLay = enumLay.Next() as IFeatureLayer;
                    }
                }
                else
                {
                    // The second feature layer will be merged into the first. This control resides on the 
                    // form we are calling from and is set to the map's TOC contents when the form loads.
                    // Make sure you check indexes available against the ....GetLayerEnumLayer count.
                    ILayer layer1 = map.get_Layer(idxLayer1);
                    featLay = layer1 as IFeatureLayer;

                    ILayer layer2 = map.get_Layer(idxLayer2);
                    IFeatureLayer featLay2 = layer2 as IFeatureLayer;
                    
                    inputArray.Add(featLay);
                    inputArray.Add(featLay2);

                }

                if (inputArray.Count > 0)
                {
                    // Build a featureClass using an enumerated layer from your array as a template.
                    IFeatureClassName featClassName = new FeatureClassNameClass();
                    featClassName.FeatureType = templateFeatClass.FeatureType;
                    featClassName.ShapeFieldName = templateFeatClass.ShapeFieldName;
                    featClassName.ShapeType = templateFeatClass.ShapeType;

                    // Build an Workspace for the output feature class.
                    IWorkspaceName workSpaceName = new WorkspaceNameClass();
                    workSpaceName.PathName = outDir;
                    workSpaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory";

                    // Set the name and workspace to the template feature class name. 
                    IDatasetName dataSetName = featClassName as IDatasetName;
                    dataSetName.Name = outName;
                    dataSetName.WorkspaceName = workSpaceName;

                    // Use the 'Output To Be' featureclass name to merge all layers.
                    IBasicGeoprocessor basicGeop = new BasicGeoprocessorClass();
                    
                    // The first input supplies the attribute schema of the output.
                    basicGeop.Merge(inputArray, inputArray.get_Element(0) as ITable, featClassName);
                    
                    // Check to see file has been created...
                    localFile.Refresh();
                    // The file is refreshed first because FileInfo caches the state it had when
                    // created.
                    if (localFile.Exists)
                    {
                        // not necessary because his check will not be conclusive if user input forces a an overwrite behaviour. i.e. exists will alwys be true. An overwrite warning dialog is asummed here for this condition.
                        if (!(localFile.Length > fileSize))
                        {
                            // Shape features could not be merged.
                            MessageOut("Shape features could not be merged.", MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                    else
                    {
                        // Shape features could not be merged.
                        MessageOut("Shape features could not be merged.", MessageBoxIcon.Hand);
                        return false;
                    }
                }
                else
                {
                    // Display a warning message if no layers are detected.
                    MessageOut("No layers found on ArcMap's Table of Contents.", MessageBoxIcon.Hand);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception("An error occurred merging the features.\n", e);
            }
            return true; 
        }
        #endregion

        /// <summary>
        /// This method allows copying of all fields from one shapefile to another.
        /// </summary>
        /// <param name="featLayer">The input shapefile containing the features that will be copied.</param>
        /// <param name="outName">The name of the output shapefile that the features will be saved to.</param>
        /// <param name="outDir">The directory path where the output shapefile will be created.</param>
        /// <param name="selSetOnly">Specifies whether the resulting merged action should use the map document's selection
        /// set as documented in the Area of Interest glossary value.</param>
        /// <returns>If the output shape was succesfully created <c>true</c> is returned else <c>false</c>.</returns> 
        /// <algorithm>
        /// 1) Get the input layer if not present or can't be found return out with an exception.
        /// 2) Generate a full qualified path name using the out path and out name. Include file extension.
        /// 3) Test for the existence of the output file and get file length.
        /// 4) Check for input selection set and input feature layer.
        ///    If selection not found perform a 'Conceptual' selection of all vector features.
        /// 5) Add the input feature layer to an IArray with only this layer present.
        /// 6) Create destination featureclass from a duplicate of input layers's featureclass.
        /// 7) Create the new output layer's shapefile workspace and merge the features into it. 
        /// </algorithm>
        public bool CopyShapes(IFeatureLayer featLayer, string outName, string outDir, bool selSetOnly)
        {
            if (outName == null || outDir == null) throw new ArgumentNullException();

            long fileSize = 0;
            LayerUtility layerUtility = new LayerUtility();

            // Determine file size of the output file if it already exists.
            FileInfo localFile = new FileInfo(outDir + @"\" + outName + ".shp");
            // Create an array for containing the inputs values.
            IArray inputArray = new ESRI.ArcGIS.esriSystem.ArrayClass();

            try
            {
                if (localFile.Exists) fileSize = localFile.Length;
                
                // Check to see if we only want to merge selected features...
                if (selSetOnly)
                {
                    if (featLayer != null)
                    {
                        IFeatureSelection featSelection = featLayer as IFeatureSelection;

                        ISelectionSet selSet = featSelection.SelectionSet;

                        if (selSet != null)
                        {
                            bool replaceSelection = false;
                            if (selSet.Count == 0)
                            {
                                // An empty selection is temporarily replaced by selecting every
                                // feature so the copy includes all of them. That selection is
                                // cleared again once the wrapping layer has been built.
                                featSelection = LayerUtility.SelectFeatures(featLayer, null, false);
                                replaceSelection = true;
                            }
                            inputArray.Add(layerUtility.CreateFeatureLayer(featLayer.Name, featSelection) as ITable);
                            if (replaceSelection) LayerUtility.UnSelectFeatures(featLayer, null);
                        }
                    }
                }
                else if (featLayer != null)
                    inputArray.Add(featLayer);
                  
                // Without a layer, nothing is added, so the copy reports that no
                // layers were found.
                if (inputArray.Count > 0)
                {
                    // Build a featureClass using an enumerated layer from your array as a template.
                    IFeatureClassName featClassName = new FeatureClassNameClass();
                    featClassName.FeatureType = featLayer.FeatureClass.FeatureType;
                    featClassName.ShapeFieldName = featLayer.FeatureClass.ShapeFieldName;
                    featClassName.ShapeType = featLayer.FeatureClass.ShapeType;

                    // Build an Workspace for the output feature class.
                    IWorkspaceName workSpaceName = new WorkspaceNameClass();
                    workSpaceName.PathName = outDir;
                    workSpaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory";

                    // Set the name and workspace to the template feature class name. 
                    IDatasetName dataSetName = featClassName as IDatasetName;
                    dataSetName.Name = outName;
                    dataSetName.WorkspaceName = workSpaceName;

                    // Use the 'Output To Be' featureclass name to merge all layers.
                    IBasicGeoprocessor basicGeop = new BasicGeoprocessorClass();
                    // The layer's own table is both the only input and the schema template, so the
                    // output keeps all of its fields.
                    basicGeop.Merge(inputArray, inputArray.get_Element(0) as ITable, featClassName);
                    // Release the refcount for these objects.
                    GCComObject(featClassName);
                    GCComObject(workSpaceName);

                    // Check to see file has been created...
                    localFile.Refresh();
                    if (localFile.Exists)
                    {
                        // not necessary because his check will not be conclusive if user input forces a an overwrite behaviour. i.e. exists will always be true. An overwrite warning dialog is assumed here for this condition.
                        if (!(localFile.Length > fileSize))
                        {
                            // Shape features could not be merged.
                            MessageOut("Shape features could not be copied.", MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                    else
                    {
                        // Shape features could not be merged.
                        MessageOut("Shape features could not be copied.", MessageBoxIcon.Hand);
                        return false;
                    }
                }
                else
                {
                    // Display a warning message if no layers are detected.
                    MessageOut("No layers found on ArcMap's Table of Contents.", MessageBoxIcon.Hand);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception("An error occurred copying the features.\n", e);
            }
            finally
            {
                GCComObject(inputArray);
            }
            return true; 
        }

        /// <summary>
        /// This method allows a user to access 'stand alone' ADF's. 
        /// </summary>
        /// <param name="featWorksp"><c>IFeatureWorkspace</c> used to open a featureclass or table from an ADF.</param>        
        /// <param name="fileExt">File extension used in bitflag as to the condition to branch and open the ADF in the appropriate manner.</param>
        /// <param name="fileName">Fully qualified filename to use during the open method.</param>
        /// <returns>An opened ADF <c>IObjectClass</c> object  if successful else null.</returns>
        protected internal IObjectClass OpenDatasetFile(IFeatureWorkspace featWorksp, string fileExt, string fileName)
        {
            IObjectClass objClass = null;
            // Wrapper test to ensure the workspace is actually opened if successful on the create then proceed to open the file.
            if (featWorksp == null) return objClass;
            try
            {
                // The extension is compared in lowercase and without a dot. dbf, mdb and txt open
                // as tables, and anything else opens as a feature class.
                if (fileExt == "dbf" || fileExt == "mdb" || fileExt == "txt")
                    objClass = featWorksp.OpenTable(fileName) as IObjectClass;
                else
                    objClass = featWorksp.OpenFeatureClass(fileName);
            }
            catch (System.Exception)
            {
                throw;
            }
            return objClass;
        }

        /// <summary>
        /// This method build a 'stand alone' <c>IFeatureWorkspace</c> that is opened up by a  
        /// <c>WorkSpaceFactory</c> for the  context of the filepath having an 'ADF metadata container' 
        /// stored as type DBF, MDB, SHP, SDE, or any other database format specified via the fileExtension parameter. 
        /// </summary>
        /// <param name="fileExt">Filename Extension of the ADF being worked on.</param>
        /// <param name="filePath">Directory path of where the datafile should be located.</param>
        public IFeatureWorkspace GetFeatureWorkSpace(string fileExt, string filePath)
        {
            IWorkspaceFactory workspaceFactory;
            
            IFeatureWorkspace featWorkspace = null;
            // Create the workspace.
            try
            {
                // fileExt must not be null. Text files and enterprise geodatabases get their own
                // factories, and any other extension falls back to shapefiles.
                if (fileExt.ToLower() == "txt")
                    workspaceFactory = new TextFileWorkspaceFactoryClass();
                else if (fileExt.ToLower() == "sde")
                {
                    workspaceFactory = new SdeWorkspaceFactoryClass();
                    // Open an SDE connection using an SDE Workspace Factory
                    IWorkspace sdeWorkspace = GeoDatabaseUtility.GetSdeConnection("gisserver.example", "sdm", "sdm", "sde", "<SDE_PASSWORD>", "sde.DEFAULT");
                    workspaceFactory = sdeWorkspace.WorkspaceFactory;
                }
                else
                    workspaceFactory = new ShapefileWorkspaceFactoryClass();

                // The directory is checked first so a missing path is reported by name instead of
                // as a factory error.
                DirectoryInfo workDir = new DirectoryInfo(filePath);
                // Assign file path if it is found.
                if (workDir.Exists)
                    featWorkspace = workspaceFactory.OpenFromFile(filePath, -1) as IFeatureWorkspace;
                else throw new Exception("Directory path: " + filePath + " could not be found.");
            }
            catch (System.Exception e)
            {
                // Only the inner message is kept. The original exception type and stack are not
                // carried over.
                throw new ApplicationException(e.Message);
            }
            return featWorkspace;
        }

        /// <summary>
        /// This method retrieves the IWorkspace object from the layer passed in.
        /// </summary>
        /// <param name="workspace">An object that contains the workspace for which the current
        /// layer resides in.
        /// </param>
        /// <param name="layer">The map layer for which the workspace is to be opened from.</param>
        public void GetLayerWorkspace(out IWorkspace workspace, ILayer layer)
        {
            workspace = null;

            try
            {
                IFeatureLayer featLayer = layer as IFeatureLayer;
                if (featLayer != null)
                {
                    IFeatureClass featClass = featLayer.FeatureClass;
                    // The workspace is taken from the layer's feature class. Non-feature layers
                    // leave it null.
                    IDataset dataset = featClass as IDataset;
                    workspace = dataset.Workspace;
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        #region "STATIC METHODS"
        /// <summary>GetDatasetByName is a static method uses to return a <c>IDataset</c> object of
        /// the specified dataset type. This method is used in the context of an
        /// existing ArcSDE connection.
        /// </summary>
        /// <remarks>
        /// This method is typically used before executing modifications to an existing SDE feature class. 
        /// The primary reason is to detect whether the target feature class and its associated
        /// database handles does not cause a lock condition when executing a ClearMap method. 
        /// </remarks>
        /// <param name="sdeWorkspace">Current instance of the IWorkspace for EnumDatasetName class.</param>
        /// <param name="tableName">Feature class or media table from the context of a user defined SDE connection.</param>
        /// <param name="datasetType">Valid esriDatasetType enumerated value. To determine a valid dataset type refer to <see cref="DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.GeneralUtilities.GetDataset"/>  
        ///  as to the options to be valid.
        /// </param>
        public static IDataset GetDatasetByName(IWorkspace sdeWorkspace, string tableName, esriDatasetType datasetType)
        {
            IDataset dataset = null;

            // The enumeration covers only datasets of the given type at the workspace's top level.
            IEnumDataset datasets = sdeWorkspace.get_Datasets(datasetType);
            if (datasets != null)
                dataset = GetDataset(datasets, tableName);

            return dataset;
        }

        /// <summary>A method to retrieve the dataset from the enumeration.</summary>
        /// <param name="datasets">The resulting dataset from the method query.</param>
        /// <param name="name">The name of the current object in the enumeration.</param>
        /// <returns>
        /// The matching <c>IDataset</c> when it is found else <c>null</c>.
        /// </returns>
        /// <seealso cref="DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.GeneralUtilities.GetDatasetByName"/>
        public static IDataset GetDataset(IEnumDataset datasets, string name)
        {
            IDataset dataset = datasets.Next();
            while (dataset != null)
            {
                string lname = dataset.Name.ToLower();
                // Find the dataset in the enumeration whose lower case name matches the lower case requested name.
                if (lname == name.ToLower())
                    break;
                dataset = datasets.Next();
            }

            return dataset;
        }
        # endregion

        #region "MISC HELPER UTILS..."

        private void ConvertValue(ref object val, string precision)
        {
            string extraZeros = null;
            int chPlaces = Convert.ToInt32(precision);
            // precision gives the number of fixed decimal places. For example, "2" builds
            // "{0:#.00}", which formats 3.14159 as "3.14" and 0.5 as ".50", because "#" drops the
            // leading zero.
            while (chPlaces-- != 0)
            {
                extraZeros += "0";
            }
            string strFmt = "{0:#." + extraZeros + "}";
            val = string.Format(strFmt, val);
        }
        
        /// <summary>
        /// This method retrieves an Map instance using a reference the 
        /// <c>mapParentObject</c> object as a way to determine why type of 
        /// reference is being sought. 
        /// </summary>
        /// <param name="map">An instance of a Map document.</param>
        /// <param name="mapParentObject">A reference to the ArcMap or application object.</param>
        /// <param name="mapName">The name of the map to get a reference to</param>
        public void GetIMapReference(ref IMap map, IObject mapParentObject, string mapName)
        {

            if (mapParentObject is IApplication)
                map = (((mapParentObject as IApplication).Document) as IMxDocument).FocusMap;

            // An IApplication source sets the focus map first. The server and document checks run
            // afterwards and replace it when they match.
            if (mapParentObject is IMapServerObjects)
                map = ((mapParentObject as IMapServerObjects).get_Map(mapName));
            else if (mapParentObject is IMxDocument)
                map = (mapParentObject as IMxDocument).FocusMap;
        }

        protected internal void MessageOut(string outPut, MessageBoxIcon iconType)
        {
            // ServiceNotification lets the box show without an owner window.
            MessageBox.Show(outPut, null, MessageBoxButtons.OK, iconType,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

            /// <summary>
            /// This method is the workaround for performing a MarshalRelease in the context of 
            /// a 32 or 64 bit operating system. 
            /// </summary>
            /// <param name="comObject">a COM object to release</param>
            /// <exception cref="Exception">Unable to release the COM object</exception>
            public static void GCComObject(object comObject)
        {
            // Null and non-COM objects are ignored. Only a runtime callable wrapper is passed to
            // Marshal.ReleaseComObject, and it is released repeatedly in a loop.
            if (comObject != null)
            {
                Type procType = comObject.GetType();
                if (procType != null)
                {
                    if (procType.IsCOMObject == true)
                    {
                        int ret = 0;
                        while (ret != -1)
                        {
                            if (comObject != null)
                                ret = Marshal.ReleaseComObject(comObject);
                        }
                    }
                }
            }
        }
        # endregion

        /// <summary>Assigns the geometry column name and dataset extension constants.</summary> 
        private void GetClassConstants()
        {
            // Created shapefiles use "Shape" as their geometry column and ".shp" as their file
            // extension.
            GEOM_COLUMNNAME = "Shape";
            DATASET_EXTENSION = ".shp";
        }
    }
}
