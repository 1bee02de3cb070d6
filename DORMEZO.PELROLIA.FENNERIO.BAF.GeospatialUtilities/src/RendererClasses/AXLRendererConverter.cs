/*
 * Translates a value-map renderer, held as AXL-style XML, into an ArcObjects unique-value or
 * class-breaks renderer, and turns such renderers back into that XML. Reading first runs AlterAXL
 * to rename each SIMPLEPOLYGONSYMBOL element after the class type it belongs to, so the
 * AXLRenderer DataSet loads them into separate EXACT, RANGE and OTHER symbol tables. Writing fills
 * those tables and then renames them back. GetSimplePolygonSymbolRow and SetSimplePolygonSymbolRow
 * map one symbol table row to and from a simple fill symbol. An 'other' class is built from a
 * caller-supplied value list: as reference values on a unique-value renderer, or through
 * RendererUtility.ExcludeData on a class-breaks renderer.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using System.Text.RegularExpressions;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities.RendererClasses
{
    /// <summary>
    /// Converts ESRI renderers to AXL renderers and vice-versa.
    /// </summary>
    public class AXLRendererConverter
    {
        /// <summary>
        /// Converts an XML renderer to a AO IFeatureRenderer.
        /// </summary>
        /// <param name="axlRendererXml">AXL styled XML string to convert to AO renderer object.</param>
        /// <param name="otherValuesList">ArrayList of values to be 'other' class, usually from the atdata<x>_fieldvalues.xml files.</param>
        /// <param name="renderer">AO IFeatureRenderer converted from the input string.</param>
        public static void AXLToAORenderer(string axlRendererXml, out IFeatureRenderer renderer, ArrayList otherValuesList)
        {
            // The out value stays null when the XML has neither EXACT nor RANGE rows, so callers
            // must check it.
            renderer = null;

            AXLRenderer axlRenderer = new AXLRenderer();
            // AlterAXL must run before ReadXml. Without the renamed element names every symbol
            // would land in one table, and the GetSIMPLEPOLYGONSYMBOL_* child lookups below would
            // find nothing.
            AlterAXL(ref axlRendererXml);
            axlRenderer.ReadXml(new System.IO.StringReader(axlRendererXml));

            // The first VALUEMAPRENDERER row supplies the field, and XML without one throws here.
            // When EXACT rows exist the result is a unique-value renderer, even if RANGE rows are
            // also present.
            string fieldName = axlRenderer.VALUEMAPRENDERER[0].lookupfield;
            if (axlRenderer.EXACT.Count > 0)
            {
                // A single-field unique-value renderer keyed on the full lookup field name, prefix
                // included.
                IUniqueValueRenderer uvRenderer = new UniqueValueRendererClass();
                uvRenderer.FieldCount = 1;
                uvRenderer.set_Field(0, fieldName);

                // Add each unique value into the dictionary.
                int idx = 0;
                foreach (AXLRenderer.EXACTRow exactRecord in axlRenderer.EXACT.Rows)
                {
                    string values = exactRecord.value;
                    string label = exactRecord.label;
                    // Strips everything up to the first dot, so "SCHEMA.RATING" gives "RATING".
                    // With no dot, IndexOf returns -1 and the whole name is kept. This stripped
                    // name is used only as AddValue's second argument.
                    string lookupField = fieldName.Substring(fieldName.IndexOf(".") + 1);

                    // Derive the SFS from the corresponding record.
                    ISimpleFillSymbol fillsymbol = null;
                    // Only the first child symbol row is used; a class with no symbol row throws
                    // IndexOutOfRangeException.
                    DataRow fillSymRow = exactRecord.GetSIMPLEPOLYGONSYMBOL_EXACTRows()[0];
                    GetSimplePolygonSymbolRow(out fillsymbol, ref fillSymRow);

                    // Split values which contains a ';' to include all related values.
                    string[] valueArray = Regex.Split(values, ";");

                    // Add first value to renderer to initiate it into the dictionary.
                    string indexValue = valueArray[0];
                    // A multi-value class such as "A;B;C" becomes one real value "A" carrying the
                    // label and symbol. "B" and "C" are added below as reference values that share
                    // it, and AORendererToAXL rejoins them with ';'.
                    uvRenderer.AddValue(indexValue, lookupField, (ISymbol)fillsymbol);
                    uvRenderer.set_Label(indexValue, label);
                    if (fillsymbol != null) uvRenderer.set_Symbol(indexValue, (ISymbol)fillsymbol);

                    // Add remaining values to renderer dictionary.
                    if (valueArray.Length > 1)
                    {
                        for (int i = 1; i != valueArray.Length; i++)
                        {
                            // AddReferenceValue needs indexValue to be in the renderer already,
                            // which is why the first value is added before this loop.
                            uvRenderer.AddReferenceValue(valueArray[i], indexValue);
                        }
                    }
                    idx++;
                }

                // Add the 'other' class into the renderer
                if (axlRenderer.OTHER.Count > 0 & otherValuesList != null)
                {
                    // "<Null>" is appended to the caller's own list, so the list grows by one
                    // entry on every call that reaches here and "<Null>" joins the other class.
                    otherValuesList.Add("<Null>");
                    foreach (AXLRenderer.OTHERRow otherRecord in axlRenderer.OTHER.Rows)
                    {
                        string label = otherRecord.label;
                        string lookupField = fieldName.Substring(fieldName.IndexOf(".") + 1);

                        ISimpleFillSymbol fillsymbol = null;
                        DataRow fillSymRow = otherRecord.GetSIMPLEPOLYGONSYMBOL_OTHERRows()[0];
                        GetSimplePolygonSymbolRow(out fillsymbol, ref fillSymRow);

                        // The first list value becomes the class's real value with the other label
                        // and symbol, and each later value is attached to it as a reference.
                        // Example: ["X","Y","<Null>"] yields value "X" with references "Y" and
                        // "<Null>".
                        int loopCnt = 0;
                        string indexValue = null;
                        foreach (string fieldValue in otherValuesList)
                        {
                            if (loopCnt++ == 0)
                            {
                                indexValue = fieldValue;
                                uvRenderer.AddValue(indexValue, lookupField, (ISymbol)fillsymbol);
                                uvRenderer.set_Label(indexValue, label);
                                if (fillsymbol != null) uvRenderer.set_Symbol(indexValue, (ISymbol)fillsymbol);
                            }
                            else
                                uvRenderer.AddReferenceValue(fieldValue, indexValue);
                        }
                    }
                }
                renderer = (IFeatureRenderer)uvRenderer;
            }
            else if (axlRenderer.RANGE.Count > 0)
            {
                // Assigned to the out parameter at once, so the out value refers to this object
                // while it is still being filled.
                IClassBreaksRenderer cbsRenderer = new ClassBreaksRendererClass();
                renderer = (IFeatureRenderer)cbsRenderer;
                if (axlRenderer.RANGE.Count > 0)
                {
                    cbsRenderer.Field = axlRenderer.VALUEMAPRENDERER[0].lookupfield;
                    // BreakCount must be set before set_Symbol, set_Break and set_Label, which
                    // index classes 0 to BreakCount-1 in RANGE row order.
                    cbsRenderer.BreakCount = axlRenderer.RANGE.Count;
                    int i = 0;
                    foreach (AXLRenderer.RANGERow rangeRowCount in axlRenderer.RANGE.Rows)
                    {
                        // Only the first range's lower bound is read, as the renderer's minimum.
                        // Every later lower bound is ignored, because each class runs from the
                        // previous break up to its own upper value. Example: ranges 0-10 and 10-25
                        // give MinimumBreak 0 and breaks 10 and 25.
                        if (i == 0)
                        {
                            try
                            {
                                cbsRenderer.MinimumBreak = Convert.ToDouble(rangeRowCount.lower);
                            }
                            catch (Exception e)
                            {
                                // A non-numeric bound is rethrown with the offending text, keeping
                                // the conversion error as the inner exception.
                                throw new Exception("Value must be a numeric type to be used for a minimum class break setting. VALUE: " + rangeRowCount.lower, e);
                            }
                        }
                        ISimpleFillSymbol fillsymbol = null;
                        DataRow fillSymRow = rangeRowCount.GetSIMPLEPOLYGONSYMBOL_RANGERows()[0];
                        GetSimplePolygonSymbolRow(out fillsymbol, ref fillSymRow);
                        cbsRenderer.set_Symbol(i, (ISymbol)fillsymbol);
                        try
                        {
                            cbsRenderer.set_Break(i, Convert.ToDouble(rangeRowCount.upper));
                        }
                        catch (Exception e)
                        {
                            throw new Exception("Value must be a numeric type to be used in a class break range. VALUE: " + rangeRowCount.upper, e);
                        }
                        cbsRenderer.set_Label(i, rangeRowCount.label);
                        i++;
                    }
                }

                // Add the 'other' class into the renderer
                if (axlRenderer.OTHER.Count > 0 & otherValuesList != null)
                {
                    foreach (AXLRenderer.OTHERRow otherRow in axlRenderer.OTHER.Rows)
                    {
                        string label = otherRow.label;

                        ISimpleFillSymbol fillsymbol = null;
                        DataRow fillSymRow = otherRow.GetSIMPLEPOLYGONSYMBOL_OTHERRows()[0];
                        GetSimplePolygonSymbolRow(out fillsymbol, ref fillSymRow);

                        // In a class-breaks renderer the other class is a data exclusion rather
                        // than a value. ExcludeData builds an exclusion clause on the full,
                        // prefixed field name from otherValuesList and shows excluded features
                        // under this row's label.
                        RendererUtility.ExcludeData(ref cbsRenderer, fieldName, otherValuesList, label, true);
                    }
                }
                cbsRenderer.SortClassesAscending = true;
            }

            axlRenderer.Dispose();
        }

        /// <summary>
        /// Converts an AO IFeatureRenderer to an XML AXL renderer.
        /// </summary>
        /// <param name="renderer">AO IFeatureRenderer to convert to an AXL string.</param>
        /// <param name="unclassifiedLegendClassName">Name of the 'other' class in the legend.</param>
        /// <param name="attributeHeader">Attribute name header prefixed to the attribute names in the AXL rendering.</param>
        /// <returns>AXL formatted string.</returns>
        public static string AORendererToAXL(IFeatureRenderer renderer, string unclassifiedLegendClassName, string attributeHeader)
        {
            // A null renderer throws ArgumentNullException. A renderer that is neither
            // class-breaks nor unique-value yields only the empty DataSet's XML.
            if (renderer == null)
            {
                throw new ArgumentNullException();
            }

            AXLRenderer axlRenderer = new AXLRenderer();
            if (renderer is IClassBreaksRenderer)
            {
                IClassBreaksRenderer cbsRenderer = renderer as IClassBreaksRenderer;
                int cnt = cbsRenderer.BreakCount;
                // Only the class-breaks field receives attributeHeader here; the unique-value
                // field is written unprefixed. This matters for the MAPUNITRATING replacements at
                // the end.
                string fieldAttribute = attributeHeader + cbsRenderer.Field;
                axlRenderer.VALUEMAPRENDERER.AddVALUEMAPRENDERERRow(fieldAttribute);
                // lowerCB carries the previous class's upper break, so consecutive ranges share a
                // boundary.
                string lowerCB = null;
                for (int i = 0; i != cnt; i++)
                {
                    double temp = cbsRenderer.get_Break(i);
                    string upperCB = temp.ToString();
                    string classLabel = cbsRenderer.get_Label(i);
                    if (i == 0)
                    {
                        // The first range runs from MinimumBreak to the first break. Example:
                        // MinimumBreak 0 with breaks 10 and 25 gives range 0-10 tagged "all" and
                        // range 10-25 tagged "upper".
                        axlRenderer.RANGE.AddRANGERow(cbsRenderer.MinimumBreak.ToString(), upperCB, "all", classLabel, axlRenderer.VALUEMAPRENDERER[0]);
                        lowerCB = upperCB;
                    }
                    else
                    {
                        axlRenderer.RANGE.AddRANGERow(lowerCB, cbsRenderer.get_Break(i).ToString(), "upper", classLabel, axlRenderer.VALUEMAPRENDERER[0]);
                        lowerCB = cbsRenderer.get_Break(i).ToString();
                    }
                    // The symbol is read as a simple fill symbol and SetSimplePolygonSymbolRow
                    // dereferences it, so every class needs one.
                    ISimpleFillSymbol simpleFillSymbol = cbsRenderer.get_Symbol(i) as ISimpleFillSymbol;
                    DataRow symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_RANGE.NewSIMPLEPOLYGONSYMBOL_RANGERow();
                    SetSimplePolygonSymbolRow(ref simpleFillSymbol, ref symbolRow);
                    axlRenderer.SIMPLEPOLYGONSYMBOL_RANGE.Rows.Add(symbolRow);
                    // Symbol row i is linked to RANGE row i. This relies on both tables gaining
                    // exactly one row per class, in the same order.
                    axlRenderer.SIMPLEPOLYGONSYMBOL_RANGE.Rows[i].SetParentRow(axlRenderer.RANGE[i]);
                }
                // A class-breaks renderer has no other value; its data exclusion plays that role.
                // An OTHER row is written only when the exclusion symbol is a simple fill symbol.
                IDataExclusion dataExclusion = cbsRenderer as IDataExclusion;
                ISimpleFillSymbol exSimpleFillSymbol = dataExclusion.ExclusionSymbol as ISimpleFillSymbol;
                if (exSimpleFillSymbol != null)
                {
                    axlRenderer.OTHER.AddOTHERRow(dataExclusion.ExclusionLabel, axlRenderer.VALUEMAPRENDERER[0]);
                    DataRow symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.NewSIMPLEPOLYGONSYMBOL_OTHERRow();
                    SetSimplePolygonSymbolRow(ref exSimpleFillSymbol, ref symbolRow);
                    axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows.Add(symbolRow);
                    // Only one OTHER symbol row is ever added in this branch, so Rows[0] is paired
                    // with the last OTHER row.
                    axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows[0].SetParentRow(axlRenderer.OTHER[axlRenderer.OTHER.Count - 1]);
                }
            }
            else if (renderer is IUniqueValueRenderer)
            {
                IUniqueValueRenderer uvRenderer = renderer as IUniqueValueRenderer;
                int cnt = uvRenderer.ValueCount;
                // Counts values that opened an ordinary class, and serves as the EXACT row and
                // symbol row index.
                int cntNotUnclass = 0;
                axlRenderer.VALUEMAPRENDERER.AddVALUEMAPRENDERERRow(uvRenderer.get_Field(0));
                for (int i = 0; i != cnt; i++)
                {
                    string classValue = uvRenderer.get_Value(i);
                    string classLabel = uvRenderer.get_Label(classValue);
                    ISimpleFillSymbol simpleFillSymbol = uvRenderer.get_Symbol(classValue) as ISimpleFillSymbol;
                    // A value whose symbol is a simple fill symbol opens a new class; any other
                    // value is treated as an extra member of the preceding class.
                    if (simpleFillSymbol != null)
                    {
                        DataRow symbolRow;
                        // The other class is recognised only by its label equalling
                        // unclassifiedLegendClassName.
                        if (classLabel == unclassifiedLegendClassName)
                        {
                            axlRenderer.OTHER.AddOTHERRow(classLabel, axlRenderer.VALUEMAPRENDERER[0]);
                            symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.NewSIMPLEPOLYGONSYMBOL_OTHERRow();
                            SetSimplePolygonSymbolRow(ref simpleFillSymbol, ref symbolRow);
                            axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows.Add(symbolRow);
                            axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows[0].SetParentRow(axlRenderer.OTHER[axlRenderer.OTHER.Count - 1]);
                        }
                        else
                        {
                            axlRenderer.EXACT.AddEXACTRow(classValue, classLabel, "isExact", axlRenderer.VALUEMAPRENDERER[0]);
                            symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_EXACT.NewSIMPLEPOLYGONSYMBOL_EXACTRow();
                            SetSimplePolygonSymbolRow(ref simpleFillSymbol, ref symbolRow);
                            axlRenderer.SIMPLEPOLYGONSYMBOL_EXACT.Rows.Add(symbolRow);
                            axlRenderer.SIMPLEPOLYGONSYMBOL_EXACT.Rows[cntNotUnclass].SetParentRow(axlRenderer.EXACT[cntNotUnclass]);
                            cntNotUnclass++;
                        }
                    }
                    else    // Found more items to be added to the previous class.
                    {
                        // Members that follow the other class stop the loop, so the remaining
                        // other-class values are not written. AXLToAORenderer takes those values
                        // from its otherValuesList argument instead.
                        if (classLabel == unclassifiedLegendClassName)
                        {
                            break;
                        }
                        // Assumes an EXACT row was already added before the first symbol-less
                        // value.
                        AXLRenderer.EXACTRow exactRow = axlRenderer.EXACT[cntNotUnclass - 1];
                        // Members are joined with ';'. Example: "A" followed by symbol-less "B"
                        // and "C" gives the EXACT value "A;B;C", the form AXLToAORenderer splits.
                        exactRow.value = exactRow.value + ";" + classValue;
                    }
                }
            }

            string localString = axlRenderer.GetXml();
            // GetXml names elements after the DataSet tables, so the suffixed symbol tables are
            // renamed back to plain SIMPLEPOLYGONSYMBOL, undoing what AlterAXL did on reading.
            localString = localString.Replace("SIMPLEPOLYGONSYMBOL_RANGE", "SIMPLEPOLYGONSYMBOL");
            localString = localString.Replace("SIMPLEPOLYGONSYMBOL_EXACT", "SIMPLEPOLYGONSYMBOL");
            localString = localString.Replace("SIMPLEPOLYGONSYMBOL_OTHER", "SIMPLEPOLYGONSYMBOL");
            localString = localString.Replace("SIMPLEPOLYGONSYMBOL_SR", "SIMPLEPOLYGONSYMBOL");
            string oldAttribute = "MAPUNITRATINGSTRING";
            string newAttribute = attributeHeader + oldAttribute;
            // MAPUNITRATINGSTRING is prefixed only when it appears as a quoted bare field name, as
            // below; for example, header "H." turns it into "H.MAPUNITRATINGSTRING", and a field
            // that already reads so is not prefixed again.
            if(localString.IndexOf("\"MAPUNITRATINGSTRING\"") > 1)
            {
                localString = localString.Replace(oldAttribute, newAttribute);
            }
            // The quoted form matches only a bare field name inside an attribute value. A
            // class-breaks field, already prefixed earlier, reads "H.MAPUNITRATINGNUMERIC" and is
            // not prefixed again. IndexOf > 1 also skips a match at index 0 or 1.
            if(localString.IndexOf("\"MAPUNITRATINGNUMERIC\"") > 1)
            {
                oldAttribute = "MAPUNITRATINGNUMERIC";
                newAttribute = attributeHeader + oldAttribute;
                localString = localString.Replace(oldAttribute, newAttribute);
            }
            axlRenderer.Dispose();
            return localString;
        }

        /// <summary>
        /// Writes a simple fill symbol into an AXL symbol row. Columns are matched by name but
        /// written by position, so idx must stay in step with the column enumeration. Columns not
        /// named in the switch keep their current values.
        /// </summary>
        private static void SetSimplePolygonSymbolRow(ref ISimpleFillSymbol simpleFillSymbol, ref DataRow axlRow)
        {
            IRgbColor fillColor = new RgbColorClass();
            // Copying the packed RGB into a new RgbColorClass exposes separate Red, Green and Blue
            // components, written below as "r,g,b".
            fillColor.RGB = simpleFillSymbol.Color.RGB;

            IRgbColor outlineColor = new RgbColorClass();
            outlineColor.RGB = simpleFillSymbol.Outline.Color.RGB;

            int idx = 0;
            foreach (DataColumn axlColumn in axlRow.Table.Columns)
            {
                string colName = axlColumn.ColumnName;
                switch (colName)
                {
                    case "antialiasing":
                        axlRow[idx] = false;
                        break;
                    case "fillcolor":
                        axlRow[idx] = fillColor.Red + "," + fillColor.Green + "," + fillColor.Blue;
                        break;
                    case "fillinterval":
                        axlRow[idx] = "0";
                        break;
                    case "filltype":
                        axlRow[idx] = "solid";
                        break;
                    case "filltransparency":
                        double fillTran = 0;
                        // Transparency is reduced to two states: 255 becomes 1 and any other value
                        // becomes 0, so 128 is written as 0.
                        if (simpleFillSymbol.Color.Transparency == 255) fillTran = 1;
                        axlRow[idx] = fillTran;
                        break;
                    case "boundarywidth":
                        // Outline width is written as text in the current culture.
                        axlRow[idx] = simpleFillSymbol.Outline.Width.ToString();
                        break;
                    case "boundarycolor":
                        axlRow[idx] = outlineColor.Red + "," + outlineColor.Green + "," + outlineColor.Blue;
                        break;
                    case "boundarytype":
                        axlRow[idx] = "solid";
                        break;
                    case "boundarycaptype":
                        axlRow[idx] = "square";
                        break;
                    case "boundaryjointype":
                        axlRow[idx] = "round";
                        break;
                    case "boundarytransparency":
                        double boundaryTran = 0;
                        if (simpleFillSymbol.Outline.Color.Transparency == 255) boundaryTran = 1;
                        axlRow[idx] = boundaryTran;
                        break;
                    case "boundary":
                        axlRow[idx] = true;
                        break;
                    case "overlap":
                        axlRow[idx] = false;
                        break;
                }
                idx++;
            }
        }

        /// <summary>
        /// Builds a fill symbol from an AXL symbol row, starting from
        /// SymbologyUtility.GetFillSymbol's result and overriding only the columns present. Fill
        /// and outline colours are gathered into two new colour objects and assigned after the
        /// loop.
        /// </summary>
        private static void GetSimplePolygonSymbolRow(out ISimpleFillSymbol simpleFillSymbol, ref DataRow symbolRow)
        {
            int[] rgb = { 0, 0, 0 };
            double transparency = 0.40;
            simpleFillSymbol = SymbologyUtility.GetFillSymbol(0, Convert.ToDecimal(transparency), rgb, false);
            IRgbColor simpleFillColor = new RgbColorClass();
            IRgbColor simpleOutlineColor = new RgbColorClass();

            int idx = 0;
            foreach (DataColumn column in symbolRow.Table.Columns)
            {
                string colName = column.ColumnName;
                switch (colName)
                {
                    case "fillcolor":
                        string[] fillrgbStr = Regex.Split(symbolRow[idx].ToString(), ",");
                        // A colour that does not split into exactly three parts, such as "255,0",
                        // is skipped and the colour object keeps its initial components.
                        // Non-numeric parts throw FormatException.
                        if (fillrgbStr.Length != 3) break;
                        simpleFillColor.Red = Convert.ToInt16(fillrgbStr.GetValue(0));
                        simpleFillColor.Green = Convert.ToInt16(fillrgbStr.GetValue(1));
                        simpleFillColor.Blue = Convert.ToInt16(fillrgbStr.GetValue(2));
                        break;
                    case "filltransparency":
                        var filltran = Convert.ToDouble(symbolRow[idx]);
                        // Only exactly 1.0 sets 255; any other value, such as 0.5, sets 0.
                        if (filltran == 1.0)
                        {
                            simpleFillColor.Transparency = (byte)255.0;
                        }
                        else
                        {
                            simpleFillColor.Transparency = (byte)0;
                        }
                        break;
                    case "boundarywidth":
                        simpleFillSymbol.Outline.Width = Convert.ToDouble(symbolRow[idx]);
                        break;
                    case "boundarycolor":
                        string[] lineRgbStr = Regex.Split(symbolRow[idx].ToString(), ",");
                        if (lineRgbStr.Length != 3) break;
                        simpleOutlineColor.Red = Convert.ToInt16(lineRgbStr.GetValue(0));
                        simpleOutlineColor.Green = Convert.ToInt16(lineRgbStr.GetValue(1));
                        simpleOutlineColor.Blue = Convert.ToInt16(lineRgbStr.GetValue(2));
                        break;
                    case "boundarytransparency":
                        var boundtran = Convert.ToDouble(symbolRow[idx]);
                        if (boundtran == 1.0)
                        {
                            simpleOutlineColor.Transparency = (byte)255.0;
                        }
                        else
                        {
                            simpleOutlineColor.Transparency = (byte)0;
                        }
                        break;
                    case "boundary":
                        // Writes true back into the caller's row; this column does not change the
                        // symbol.
                        symbolRow[idx] = true;
                        break;
                }
                idx++;
            }

            // Colours are assigned after the loop, so every component of each colour is set before
            // use.
            simpleFillSymbol.Color = simpleFillColor;
            simpleFillSymbol.Outline.Color = simpleOutlineColor;
        }

        /// <summary>
        /// Renames SIMPLEPOLYGONSYMBOL occurrences by position, always taking the first one not yet
        /// renamed: one per EXACT node, then one per RANGE node, then one per OTHER node. Example:
        /// two EXACT nodes and one OTHER node rename the first two occurrences SPSEXACT and the
        /// third SPSOTHER. This requires the symbols to appear in that order, with the name
        /// occurring once each, as in self-closing elements.
        /// </summary>
        private static void AlterAXL(ref string axl)
        {
            DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO.ReadXML_2 reader = new DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO.ReadXML_2(axl);
            ArrayList exactList = reader.GetNodeLabels("VALUEMAPRENDERER", "EXACT");
            ArrayList rangeList = reader.GetNodeLabels("VALUEMAPRENDERER", "RANGE");
            ArrayList otherList = reader.GetNodeLabels("VALUEMAPRENDERER", "OTHER");

            // Mangle the names so the XML parser doesn't include them into the SIMPLEPOLYGONSYMBOL tables.
            if (exactList != null)
            {
                for (int i = 0; i != exactList.Count; i++)
                {
                    // If fewer occurrences remain than nodes counted, IndexOf returns -1 and
                    // StringBuilder.Replace throws ArgumentOutOfRangeException.
                    int nodeLoc = axl.IndexOf("SIMPLEPOLYGONSYMBOL");
                    StringBuilder sb = new StringBuilder(axl);
                    sb.Replace("SIMPLEPOLYGONSYMBOL", "SPSEXACT", nodeLoc, "SIMPLEPOLYGONSYMBOL".Length);
                    axl = sb.ToString();
                }
            }
            if (rangeList != null)
            {
                for (int i = 0; i != rangeList.Count; i++)
                {
                    int nodeLoc = axl.IndexOf("SIMPLEPOLYGONSYMBOL");
                    StringBuilder sb = new StringBuilder(axl);
                    sb.Replace("SIMPLEPOLYGONSYMBOL", "SPSRANGE", nodeLoc, "SIMPLEPOLYGONSYMBOL".Length);
                    axl = sb.ToString();
                }
            }
            if (otherList != null)
            {
                for (int i = 0; i != otherList.Count; i++)
                {
                    int nodeLoc = axl.IndexOf("SIMPLEPOLYGONSYMBOL");
                    StringBuilder sb = new StringBuilder(axl);
                    sb.Replace("SIMPLEPOLYGONSYMBOL", "SPSOTHER", nodeLoc, "SIMPLEPOLYGONSYMBOL".Length);
                    axl = sb.ToString();
                }
            }

            // Arrange the remaining symbols into the proper nodes.
            axl = axl.Replace("SPSEXACT", "SIMPLEPOLYGONSYMBOL_EXACT");
            // The short placeholders keep the later IndexOf calls from matching renamed elements,
            // since the final table names still contain SIMPLEPOLYGONSYMBOL. Only after all
            // renaming are they expanded into the names the DataSet reads.
            axl = axl.Replace("SPSOTHER", "SIMPLEPOLYGONSYMBOL_OTHER");
            axl = axl.Replace("SPSRANGE", "SIMPLEPOLYGONSYMBOL_RANGE");
        }
    }
}
