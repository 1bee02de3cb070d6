using System;
using System.Collections;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    /// <summary>
    /// Represents a utility that is usually used to augment some of the default methods
    /// found within the ArcGIS Renderer Interfaces. There are methods for one to look up
    /// class breaks classification types, exclude certain data layers from symbology, etc.
    /// </summary>
    public class RendererUtility
    {
        /// <summary>
        /// The classifier's UID is stored here after each successful classification and exposed
        /// through GetClassifyID; it is shared by every caller in the process.
        /// </summary>
        private static UID uid = new UIDClass();
        /// <summary>
        /// The classifier is held in a static field and replaced on every GetClassBreaks call, so
        /// concurrent calls on different threads overwrite each other's classifier.
        /// </summary>
        private static IClassifyGEN classifier = null;
        private static int defaultAlgorithmTypeId = 1;

        /// <summary>
        /// This method calls on hierarchically lower methods within the framework to return 
        /// class breaks to be used on the specified renderer.
        /// </summary>
        /// <param name="breakType"></param>
        /// <param name="classCnt"></param>
        /// <param name="renderer"></param>
        /// <param name="table"></param>
        /// <param name="maxClassCnt"></param>
        public static System.Array GetClassBreaks(string breakType, ref int classCnt, 
            ref IClassBreaksRenderer renderer, ITable table, int maxClassCnt)
        {
            object breakCount = null;
            object means = null;
            System.Array classBreaksArray = null;
            IStatisticsResults statResults = null;
            ITableHistogram tableHistogram = null;
            IBasicHistogram basicHistogram = null;

            // Any failure inside, including a null renderer or a histogram that returns no array,
            // is rethrown as an ApplicationException and the original exception is dropped.
            try
            {
                //Get a classifier of the selected type.
                classifier = GetBreakType(breakType.ToLower());
                // An unknown break type name gives a null classifier and the method returns null
                // without touching the renderer.
                if (classifier != null)
                {
                    //Verify that there is data to classify
                    if (table == null) return classBreaksArray;

                    //Generate the histogram for use with the class breaks renderer.
                    basicHistogram = new BasicTableHistogramClass();
                    tableHistogram = basicHistogram as ITableHistogram;
                    tableHistogram.Table = table;
                    tableHistogram.Field = renderer.Field;
                    statResults = basicHistogram as IStatisticsResults;
                    // This count is read but never used afterwards.
                    int rCnt = statResults.Count;

                    //Get the break count and means.
                    basicHistogram = tableHistogram as IBasicHistogram;
                    // The histogram returns the distinct values and their frequencies as two
                    // parallel arrays; breakCount holds the values, so its length is the number of
                    // distinct values.
                    basicHistogram.GetHistogram(out breakCount, out means);

                    //Verify the max class count and the possible break count.
                    if ((breakCount as double[]).Length < classCnt)
                    {
                        classCnt = (breakCount as double[]).Length;
                    }

                    // This check caps the caller's classCnt at maxClassCnt, so the result is the
                    // smallest of classCnt, the distinct value count and maxClassCnt. For
                    // example, 12 distinct values with classCnt 9 and maxClassCnt 7 gives 7, and
                    // 4 distinct values gives 4.
                    if (classCnt > maxClassCnt)
                    {
                        classCnt = maxClassCnt;
                    }

                    //Assign the breakCount amount to the renderer.
                    renderer.BreakCount = classCnt;

                    //Classify with the appropriate break type.
                    if (classCnt < 1) return classBreaksArray;
                    // Classify may change classCnt by reference, so the value returned to the
                    // caller can differ from the BreakCount just set on the renderer.
                    classifier.Classify(breakCount, means, ref classCnt);
                    GetClassifyID = classifier.ClassID;
                    classBreaksArray = (classifier.ClassBreaks) as System.Array;
                }
                else
                    return classBreaksArray;
            }
            catch (Exception)
            {
                throw new System.ApplicationException("An error occurred classifing the data.");
            }

            return classBreaksArray;
        }

        /// <summary>
        /// This method calls on hierarchically lower methods within the framework to return 
        /// class breaks to be used on the specified renderer.
        /// </summary>
        /// <param name="breakType"></param>
        /// <param name="classCnt"></param>
        /// <param name="renderer"></param>
        /// <param name="table"></param>
        /// <param name="maxClassCnt"></param>
        /// <param name="attributeHeader"></param>
        /// <param name="soilRatingID"></param>
        public static System.Array GetClassBreaks(string breakType, ref int classCnt,
            ref IClassBreaksRenderer renderer, ITable table, int maxClassCnt, string attributeHeader, string soilRatingID)
        {
            object breakCount = null;
            object means = null;
            System.Array classBreaksArray = null;
            IStatisticsResults statResults = null;
            ITableHistogram tableHistogram = null;
            IBasicHistogram basicHistogram = null;

            try
            {
                //Get a classifier of the selected type.
                classifier = GetBreakType(breakType.ToLower());
                if (classifier != null)
                {
                    //Verify that there is data to classify
                    if (table == null) return classBreaksArray;

                    //Generate the histogram for use with the class breaks renderer.
                    basicHistogram = new BasicTableHistogramClass();
                    tableHistogram = basicHistogram as ITableHistogram;
                    tableHistogram.Table = table;
                    // The field name is qualified with a fixed owner and table prefix, so the
                    // table passed in must expose the MAPUNITRATING columns under that exact name.
                    tableHistogram.Field = "wssgdb.wssgdbowner.MAPUNITRATING." + renderer.Field;
                    IDataExclusion dataExclusion = renderer as IDataExclusion;
                    // This overwrites any exclusion clause already on the renderer. Single quotes
                    // in the rating ID are doubled so that it stays one SQL string literal; a null
                    // ID compares against an empty string. attributeHeader is placed in front of
                    // SoilRatingID as given, so it must carry its own separator.
                    dataExclusion.ExclusionClause = attributeHeader + "SoilRatingID <> '" + (soilRatingID ?? string.Empty).Replace("'", "''") + "'";
                    // The exclusion is attached to the histogram so that excluded rows are left
                    // out of the value counts the breaks are computed from.
                    tableHistogram.Exclusion = dataExclusion;
                    statResults = basicHistogram as IStatisticsResults;
                    int rCnt = statResults.Count;

                    //Get the break count and means.
                    basicHistogram = tableHistogram as IBasicHistogram;
                    basicHistogram.GetHistogram(out breakCount, out means);

                    //Verify the max class count and the possible break count.
                    if ((breakCount as double[]).Length < classCnt)
                    {
                        classCnt = (breakCount as double[]).Length;
                    }

                    if (classCnt > maxClassCnt)
                    {
                        classCnt = maxClassCnt;
                    }

                    //Assign the breakCount amount to the renderer.
                    renderer.BreakCount = classCnt;

                    //Classify with the appropriate break type.
                    if (classCnt < 1) return classBreaksArray;
                    classifier.Classify(breakCount, means, ref classCnt);
                    GetClassifyID = classifier.ClassID;
                    classBreaksArray = (classifier.ClassBreaks) as System.Array;
                }
                else
                    return classBreaksArray;
            }
            catch (Exception)
            {
                throw new System.ApplicationException("An error occurred classifing the data.");
            }

            return classBreaksArray;
        }

        /// <summary>
        /// Excludes specified data from the renderer's symbology process. Excluded data
        /// is typically shown as the <see cref="ESRI.ArcGIS.Display.SimpleFillSymbol"/> that the
        /// developer creates. Another common attribute that should be set is the class label. This
        /// determines the label of the class within the Table of Contents if used on a map document.
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="columnToUse"></param>
        /// <param name="exclusionList"></param>
        /// <param name="classLabel"></param>
        /// <param name="createExclusionClass">When true, a simple looking fill symbol will be used to fill the unwanted data class.
        /// Data within this class will have a label which depends upon the classLabel parameter. The color of this symbol usually should
        /// match a light, dull color (e.g. pale grays) which would mute the opportunity for over capturing the visual's attention.</param>
        public static void ExcludeData(ref IClassBreaksRenderer renderer, string columnToUse, ArrayList exclusionList, string classLabel, bool createExclusionClass)
        {
            ISimpleFillSymbol ignoreColorSymbol = null;

            //Assign the ignored class symbol label.
            if (createExclusionClass)
            {
                //Generate a symbol for the exclusion class
                int[] fillColorArray = {0, 0, 0};
                // The symbol is first built with black (0, 0, 0) and then recoloured to a light
                // gray of 220, 220, 220 below.
                ignoreColorSymbol = SymbologyUtility.GetFillSymbol(
                    esriSimpleFillStyle.esriSFSSolid,
                    Convert.ToDecimal(0.40),
                    fillColorArray,
                    false);
                IRgbColor ignoreColorRamp = new RgbColorClass();
                ignoreColorRamp.Red = 220;
                ignoreColorRamp.Green = 220;
                ignoreColorRamp.Blue = 220;
                ignoreColorSymbol.Color = ignoreColorRamp;
            }

            // When createExclusionClass is false, only the clause is set and any existing
            // exclusion label, symbol and visibility are left as they are.
            IDataExclusion dataExcl = renderer as IDataExclusion;

            if (createExclusionClass)
            {
                dataExcl.ExclusionLabel = classLabel;
                dataExcl.ExclusionSymbol = ignoreColorSymbol as ISymbol;
                dataExcl.ShowExclusionClass = true;
            }

            //Get the column name to use in the statement.
            string column = null;
            
            // A null columnToUse falls back to the renderer's classification field. If both are
            // null, nothing is excluded.
            if (columnToUse != null)
                column = columnToUse;
            else
                column = renderer.Field;

            //Exclude the data clause.
            if (column != null)
            {
                int cnt = 0;
                // Each entry must be a string, because a non-string element throws on the cast. An
                // empty list leaves the existing clause unchanged.
                foreach (string item in exclusionList)
                {
                    if (cnt > 0)
                    {
                        // IS NULL and IS NOT NULL are matched exactly and case-sensitively; any
                        // other spelling is treated as a value to compare against.
                        if (item == "IS NULL" | item == "IS NOT NULL")
                        {
                            dataExcl.ExclusionClause = dataExcl.ExclusionClause + " or " + column + " " + item;
                        }
                        else
                        {
                            // Values are quoted and have their single quotes
                            // doubled. For example, the items "A", "B" on column X give: X = 'A' or
                            // X = 'B'.
                            dataExcl.ExclusionClause = dataExcl.ExclusionClause + " or " + column + " = '" + (item ?? string.Empty).Replace("'", "''") + "'";
                        }
                    }
                    else
                    {
                        //Check to determine if a null value was specified.
                        if (item == "IS NULL" | item == "IS NOT NULL")
                            dataExcl.ExclusionClause = column + " " + item;
                        else
                            dataExcl.ExclusionClause = column + " = '" + (item ?? string.Empty).Replace("'", "''") + "'";

                        // The first item replaces any existing clause rather than adding to it, so
                        // clauses from earlier calls do not build up.
                        cnt = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets the class breaks renderer's base classification UID.
        /// </summary>
        public static UID GetClassifyID
        {
            // This returns the UID recorded by the most recent successful classification, or an
            // empty UID if none has run yet.
            get { return RendererUtility.uid; }
            set { RendererUtility.uid = value; }
        }

        /// <summary>
        /// Gets the breaking classification scheme types.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static IClassifyGEN GetBreakType(string type)
        {
            IClassifyGEN returnClass = null;
            // Matching is exact on the lowercased name, with no spaces, for example
            // "naturalbreaks". Any other value returns null.
            switch (type)
            {
                case "naturalbreaks":
                    returnClass = new NaturalBreaksClass();
                    break;
                case "equalinterval":
                    returnClass = new EqualIntervalClass();
                    break;
                case "definedinterval":
                    returnClass = new DefinedIntervalClass();
                    break;
                case "quantile":
                    returnClass = new QuantileClass();
                    break;
                case "standarddeviation":
                    returnClass = new StandardDeviationClass();
                    break;
            }

            return returnClass;
        }
    }
}
