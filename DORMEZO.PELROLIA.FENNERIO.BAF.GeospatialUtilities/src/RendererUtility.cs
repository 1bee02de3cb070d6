/*
 * Classifies a renderer's field values into class breaks with an ArcObjects classifier and writes
 * exclusion clauses that gather listed values into a separate class. Each GetClassBreaks overload
 * maps a method name to a classifier and reads a histogram of distinct values and counts from the
 * table. It then caps the class count at the number of distinct values or the given maximum and
 * returns the classifier's breaks. The second overload first restricts the histogram to one
 * thematic map's rows. Both overloads store the classifier and its class ID in static fields
 * shared by every caller, and ExcludeData builds an OR-joined SQL clause with values quoted by
 * EscapeSqlLiteral.
 */
using System;
using System.Collections;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
    /// <summary>
    /// Provides methods to perform rendering functions.
    /// </summary>
    public class RendererUtility
    {
        /// <summary>
        /// Static and shared: every classification replaces this ID, and the public setter can too,
        /// so concurrent callers see each other's values.
        /// </summary>
        private static UID uid = new UIDClass();
        /// <summary>
        /// Reassigned on each GetClassBreaks call; it is not kept per caller.
        /// </summary>
        private static IClassifyGEN classifier = null;

        /// <summary>
        /// Get the class breaks for the current renderer/dataset.
        /// </summary>
        /// <param name="breakType">'NaturalBreaks', 'EqualInterval', 'DefinedInterval', 'Quantile', or 'StandardDeviation'</param>
        /// <param name="classCnt">Number of classes in the outputed class breaks array.</param>
        /// <param name="maxClassCnt">The max number of class breaks on return.</param>
        /// <param name="renderer">ClassBreaksRenderer</param>
        /// <param name="table">ITable destination of breaks.</param>
        /// <returns>Array containing class break values.</returns>
        public static Array GetClassBreaks(string breakType, ref int classCnt, ref IClassBreaksRenderer renderer, ITable table, int maxClassCnt)
        {
            object cnts = null;
            object values = null;

            IStatisticsResults statResults = null;
            ITableHistogram tableHist = null;
            IBasicHistogram basicHist = null;

            Array breaks = null;
            try
            {
                // Names are matched case-insensitively. A null breakType throws and is wrapped
                // below; an unknown name returns null and leaves the renderer untouched.
                classifier = GetBreakType(breakType.ToLower());
                if (classifier == null) return breaks;

                // Get the classifier to act upon.
                if (table == null) return breaks;
                // One histogram object is used through three interfaces: table and field are set
                // through ITableHistogram, then counts and values are read through
                // IBasicHistogram.
                basicHist = new BasicTableHistogramClass();
                tableHist = basicHist as ITableHistogram;
                tableHist.Table = table;
                tableHist.Field = renderer.Field;
                statResults = basicHist as IStatisticsResults;
                int cnt = statResults.Count;
                basicHist = tableHist as IBasicHistogram;
                // cnts receives the frequency of each distinct value and values receives the
                // distinct values, both as double arrays.
                basicHist.GetHistogram(out cnts, out values);
                
                // Create Class Breaks
                int bestClassCount = ((double[])cnts).Length;
                // The incoming classCnt is capped by the number of distinct values and by
                // maxClassCnt. Example: 7 distinct values with classCnt 6 and maximum 5 give 5,
                // and 3 distinct values give 3.
                if (bestClassCount < classCnt) classCnt = ((double[])cnts).Length;
                if (classCnt > maxClassCnt)
                {
                    classCnt = maxClassCnt;
                }
                renderer.BreakCount = classCnt;
                // An empty histogram leaves BreakCount at 0 and returns null without classifying.
                if (classCnt < 1) return breaks;
                classifier.Classify(cnts, values, ref classCnt);
                // The classifier's class ID is kept in the shared static field.
                GetClassifyID = classifier.ClassID;
                breaks = classifier.ClassBreaks as System.Array;
            }
            catch (Exception e)
            {
                // Any failure, including a null renderer, is rethrown as ApplicationException with
                // the original as the inner exception.
                throw new System.ApplicationException("An error occurred classifing the data.", e);
            }

            return breaks;
        }

        /// <summary>
        /// Get the class breaks from the current renderer/dataset.
        /// </summary>
        /// <param name="breakType">'NaturalBreaks', 'EqualInterval', 'DefinedInterval', 'Quantile', or 'StandardDeviation'</param>
        /// <param name="classCnt">Number of classes in the outputed class breaks array.</param>
        /// <param name="maxClassCnt">The max number of class breaks on return.</param>
        /// <param name="renderer">ClassBreaksRenderer</param>
        /// <param name="table">ITable destination of breaks.</param>
        /// <param name="attributeHeader">Attribute name header prefixed to the thematic map ID field.</param>
        /// <param name="soilRatingID">Thematic map ID whose rows are classified; all other rows are excluded.</param>
        /// <param name="debugString">Receives the message of an error that occurred.</param>
        /// <returns>Array containing class break values.</returns>
        public static Array GetClassBreaks(string breakType, ref int classCnt, 
            ref IClassBreaksRenderer renderer, ITable table, int maxClassCnt,
            string attributeHeader, string soilRatingID, ref string debugString)
        {
            object cnts = null;
            object values = null;

            IStatisticsResults statResults = null;
            ITableHistogram tableHist = null;
            IBasicHistogram basicHist = null;

            Array breaks = null;
            try
            {
                classifier = GetBreakType(breakType.ToLower());
                if (classifier == null) return breaks;

                // Get the classifier to act upon.
                if (table == null) return breaks;
                basicHist = new BasicTableHistogramClass();
                tableHist = basicHist as ITableHistogram;
                tableHist.Table = table;
                // renderer.Field must be the bare column name, because the fixed table prefix is
                // added here.
                tableHist.Field = "BAF.DBO.AOISOILTHEMATICMAPRATING." + renderer.Field;
                int cnt = tableHist.Table.Fields.FieldCount;

                IDataExclusion dataExclusion2 = renderer as IDataExclusion;
                // Replaces any clause already on the renderer, and the clause stays on it
                // afterwards. Example: header "T." and ID "42" give T.AoiSoilThematicMapID <>
                // '42', so the histogram counts only that map's rows.
                dataExclusion2.ExclusionClause = attributeHeader + "AoiSoilThematicMapID <> '" + EscapeSqlLiteral(soilRatingID) + "'";
                tableHist.Exclusion = dataExclusion2;

                statResults = basicHist as IStatisticsResults;
                cnt = statResults.Count;
                basicHist = tableHist as IBasicHistogram;
                basicHist.GetHistogram(out cnts, out values);

                // Create Class Breaks
                int bestClassCount = ((double[])cnts).Length;
                if (bestClassCount < classCnt) classCnt = ((double[])cnts).Length;
                if (classCnt > maxClassCnt)
                {
                    classCnt = maxClassCnt;
                }
                renderer.BreakCount = classCnt;
                if (classCnt < 1) return breaks;
                classifier.Classify(cnts, values, ref classCnt);
                GetClassifyID = classifier.ClassID;
                breaks = classifier.ClassBreaks as System.Array;
            }
            catch (Exception e)
            {
                // The message goes into debugString. Unlike the other overload, the thrown
                // exception carries no inner exception.
                debugString = debugString + "EXCEPTION: " + e.Message + "\r\n";
                throw new System.ApplicationException("An error occurred classifing the data.");
            }

            return breaks;
        }

        /// <summary>
        /// The class ID of the classifier used by the latest GetClassBreaks call, across all
        /// callers.
        /// </summary>
        public static UID GetClassifyID
        {
            get { return uid; }
            set { uid = value; }
        }

        /// <summary>
        /// Expects a lower-cased name and returns a new classifier on each call, or null for an
        /// unknown name.
        /// </summary>
        private static IClassifyGEN GetBreakType(string type)
        {
            IClassifyGEN gen = null;
            switch (type)
            {
                case "naturalbreaks": gen = new NaturalBreaksClass(); break;
                case "equalinterval": gen = new EqualIntervalClass(); break;
                case "definedinterval": gen = new DefinedIntervalClass(); break;
                case "quantile": gen = new QuantileClass(); break;
                case "standarddeviation": gen = new StandardDeviationClass(); break;
            }
            return gen;
        }

        /// <summary>
        /// Exclude the list of data from the passed renderer and create a class for the excluded values.
        /// </summary>
        /// <param name="renderer">IClassBreaksRenderer going to conduct the exclusion on.</param>
        /// <param name="columnToUse">COLUMN/FIELD to use when performing exclusion.</param>
        /// <param name="exclusionList">List of values to exclude.</param>
        /// <param name="createExclusionClass">Should a class for the exclusion be created.</param>
        /// <param name="classLabel">Legend label to use for the 'other' class.</param>
        public static void ExcludeData(ref IClassBreaksRenderer renderer, string columnToUse, ArrayList exclusionList, string classLabel, bool createExclusionClass)
        {
            // Exclude Data
            ISymbol exclusionSymbol = null;
            ISimpleFillSymbol fillSymbol = null;
            int[] fillSymbolRGB = { 0, 0, 0 };
            IRgbColor fillColor;
            // The grey 220,220,220 exclusion symbol is built only when the class is requested;
            // otherwise the existing label, symbol and visibility are left as they were.
            if (createExclusionClass)
            {
                fillSymbol = SymbologyUtility.GetFillSymbol(
                        0,
                        Convert.ToDecimal(0.400),
                        fillSymbolRGB,//Red Green Blue  
                        false);//outline
                fillColor = new RgbColorClass();
                fillColor.Red = 220;
                fillColor.Green = 220;
                fillColor.Blue = 220;
                fillSymbol.Color = fillColor;
            }
            IDataExclusion dataExclusion = renderer as IDataExclusion;
            if (createExclusionClass)
            {
                dataExclusion.ExclusionLabel = classLabel;
                dataExclusion.ExclusionSymbol = fillSymbol as ISymbol;
                dataExclusion.ShowExclusionClass = true;
            }

            string colName = null;
            // A null columnToUse falls back to the renderer's field. If that is also null, no
            // clause is written.
            if (columnToUse == null)
            {
                colName = renderer.Field;
            }
            else
            {
                colName = columnToUse;
            }
            if (colName != null)
            {
                int loopCnt = 0;
                foreach (string exclusionValue in exclusionList)
                {
                    // The first value replaces any existing clause and later values are OR-ed on.
                    // "IS NULL" and "IS NOT NULL" become predicates rather than quoted values.
                    // Example: column F with ["A","IS NULL","O'B"] gives F = 'A' or F IS NULL or F
                    // = 'O''B'. An empty list leaves the clause unchanged, and a null list throws.
                    if (loopCnt > 0)
                    {
                        if (exclusionValue == "IS NULL" | exclusionValue == "IS NOT NULL")
                        {
                            dataExclusion.ExclusionClause = dataExclusion.ExclusionClause + " or " + colName + " " + exclusionValue;
                        }
                        else
                        {
                            dataExclusion.ExclusionClause = dataExclusion.ExclusionClause + " or " + colName + " = '" + EscapeSqlLiteral(exclusionValue) + "'";
                        }
                    }
                    else
                    {
                        if (exclusionValue == "IS NULL" | exclusionValue == "IS NOT NULL")
                        {
                            dataExclusion.ExclusionClause = colName + " " + exclusionValue;
                        }
                        else
                        {
                            dataExclusion.ExclusionClause = colName + " = '" + EscapeSqlLiteral(exclusionValue) + "'";
                        }
                        loopCnt = 1;
                    }
                }
            }
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so the value remains one SQL literal, so O'B becomes O''B;
            // null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
