/*
 * Translates polygon legend symbology in both directions between AXL renderer XML, held in the
 * typed AXLRenderer DataSet, and ArcObjects unique-value or class-break feature renderers. On the
 * way in, AlterAXL first renames each generic SIMPLEPOLYGONSYMBOL tag to a per-class table name so
 * the DataSet can load it, and GetSimplePolygonSymbolRow then turns each symbol row into a fill
 * symbol. On the way out, the renderer's classes become DataSet rows, SetSimplePolygonSymbolRow
 * copies each fill symbol into a symbol row, and the table names are folded back to
 * SIMPLEPOLYGONSYMBOL in the returned XML. Semicolon-joined EXACT values carry grouped unique
 * values across the round trip, and OTHER rows carry the unclassified or excluded class.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using System.Collections;
using DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO;
using ESRI.ArcGIS.Display;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

using ESRI.ArcGIS.Geometry;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.RendererClasses
{
    /// <summary>
    /// Every member is static, and each call builds and disposes its own AXLRenderer DataSet, so no
    /// state is shared between calls.
    /// </summary>
    public class AXLRendererConverter
    {
        /// <summary>
        /// Builds a unique-value renderer when the XML has any EXACT rows, otherwise a class-break
        /// renderer when it has RANGE rows; with neither, renderer stays null. otherValuesList
        /// supplies the values for the catch-all class and is appended to by the unique-value
        /// branch; passing null skips OTHER rows entirely.
        /// </summary>
        public static void AXLToAORenderer( string axlRendererXml, out IFeatureRenderer renderer, ArrayList otherValuesList )
        {
            renderer = null;
            AXLRenderer axlRenderer = new AXLRenderer();
            // Must run before ReadXml: the DataSet expects symbol elements under per-class table
            // names rather than the shared SIMPLEPOLYGONSYMBOL tag.
            AlterAXL( ref axlRendererXml );
            axlRenderer.ReadXml( new StringReader( axlRendererXml ) );
            // Only the first VALUEMAPRENDERER row is used; if that table is empty, the indexer
            // throws here.
            string lookupfield = axlRenderer.VALUEMAPRENDERER[0].lookupfield;

            if (axlRenderer.EXACT.Count > 0)
            {
                IUniqueValueRenderer uvRenderer = new UniqueValueRendererClass();
                uvRenderer.FieldCount = 1;
                uvRenderer.set_Field( 0, lookupfield );

                int i = 0;
                foreach (AXLRenderer.EXACTRow exactRow in axlRenderer.EXACT.Rows)
                {
                    string value = exactRow.value;
                    string label = exactRow.label;
                    // Keeps the text after the first dot, so "mu.musym" gives "musym"; with no
                    // dot, IndexOf returns -1 and the whole field name is kept.
                    string alias = lookupfield.Substring( lookupfield.IndexOf( '.' ) + 1 );

                    ISimpleFillSymbol simpleFillSymbol = null;
                    // Each class uses only its first child symbol row; a class with none throws on
                    // the [0] index.
                    DataRow symbolRow = exactRow.GetSIMPLEPOLYGONSYMBOL_EXACTRows()[0];
                    GetSimplePolygonSymbolRow( out simpleFillSymbol, ref symbolRow );

                    // A value such as "A;B;C" is a grouped class: A gets the symbol and label, and
                    // B and C become reference values drawn with A's class. This undoes the
                    // joining done in AORendererToAXL.
                    string[] groupValue = Regex.Split( value, ";" );
                    string primValue = groupValue[0];
                    uvRenderer.AddValue( primValue, alias, (ISymbol)simpleFillSymbol );
                    uvRenderer.set_Label( primValue, label );
                    if (simpleFillSymbol != null) uvRenderer.set_Symbol( primValue, (ISymbol)simpleFillSymbol );
                    if (groupValue.Length > 1)
                    {
                        for (int n = 1; n != groupValue.Length; n++)
                        {
                            uvRenderer.AddReferenceValue( groupValue[n], primValue );
                        }
                    }
                    i++;
                }

                // Both conditions are required: without a value list there is nothing to attach
                // the catch-all class to.
                if (axlRenderer.OTHER.Count > 0 & otherValuesList != null)
                {
                    // Mutates the caller's list so that null feature values also fall into the
                    // catch-all class. Because it is appended last, it becomes the primary value
                    // only when the list was empty.
                    otherValuesList.Add( "<Null>" );
                    foreach (object row in axlRenderer.OTHER.Rows)
                    {
                        AXLRenderer.OTHERRow otherRow = (AXLRenderer.OTHERRow)row;
                        string label = otherRow.label;
                        string alias = lookupfield.Substring( lookupfield.IndexOf( '.' ) + 1 );

                        ISimpleFillSymbol simpleFillSymbol = null;
                        DataRow symbolRow = otherRow.GetSIMPLEPOLYGONSYMBOL_OTHERRows()[0];
                        GetSimplePolygonSymbolRow( out simpleFillSymbol, ref symbolRow );

                        int m = 0; string primValue = null;

                        // The first list entry becomes the primary value carrying the label and
                        // symbol; every later entry is attached to it as a reference value, so
                        // they all share one legend entry. For {"X","Y","<Null>"}, X is primary
                        // and Y and <Null> reference it. A non-string entry fails the cast in the
                        // foreach.
                        foreach (string val in otherValuesList)
                        {
                            if (m++ == 0)
                            {
                                primValue = val;
                                uvRenderer.AddValue( primValue, alias, (ISymbol)simpleFillSymbol );

                                uvRenderer.set_Label( primValue, label );
                                if (simpleFillSymbol != null) uvRenderer.set_Symbol( primValue, (ISymbol)simpleFillSymbol );
                            }
                            else uvRenderer.AddReferenceValue( val, primValue );
                        }
                    }
                }

                renderer = (IFeatureRenderer)uvRenderer;
            }
            else if (axlRenderer.RANGE.Count > 0)
            {
                IClassBreaksRenderer cbRenderer = new ClassBreaksRendererClass();
                renderer = (IFeatureRenderer)cbRenderer;    

                if (axlRenderer.RANGE.Count > 0)
                {
                    // Uses the full lookup field; unlike the unique-value branch, no prefix before
                    // a dot is stripped.
                    cbRenderer.Field = axlRenderer.VALUEMAPRENDERER[0].lookupfield;
                    // Sized up front so that the index-based setters below have slots 0 to Count-1
                    // to fill.
                    cbRenderer.BreakCount = axlRenderer.RANGE.Count;
                    int i = 0;
                    foreach (AXLRenderer.RANGERow rangeRow in axlRenderer.RANGE.Rows)
                    {
                        
                        // Only the first range's lower bound is read, and it becomes MinimumBreak;
                        // each later lower bound is implied by the previous upper one. Ranges 0-10
                        // and 10-20 give minimum 0 and breaks 10 and 20.
                        if (i == 0)
                        {
                            try
                            {
                                cbRenderer.MinimumBreak = Convert.ToDouble( rangeRow.lower );
                            }
                            catch (Exception ex)
                            {
                                throw new Exception( "Value must be a numeric type to be used for a minimum class break setting. VALUE: " + rangeRow.lower, ex );
                            }
                        }

                        ISimpleFillSymbol simpleFillSymbol = null;
                        DataRow symbolRow = rangeRow.GetSIMPLEPOLYGONSYMBOL_RANGERows()[0];
                        GetSimplePolygonSymbolRow( out simpleFillSymbol, ref symbolRow );

                        cbRenderer.set_Symbol(i, (ISymbol)simpleFillSymbol );

                        try
                        {
                            cbRenderer.set_Break( i, Convert.ToDouble( rangeRow.upper ) );
                        }
                        catch (Exception ex)
                        {
                            throw new Exception( "Value must be a numeric type to be used in a class break range. VALUE: " + rangeRow.upper, ex );
                        }

                        
                        cbRenderer.set_Label( i, rangeRow.label );

                        i++;
                    }
                }

                // For class breaks, the catch-all class is expressed as data exclusion through
                // RendererUtility.ExcludeData with the OTHER label, rather than as an extra break.
                if (axlRenderer.OTHER.Count > 0 & otherValuesList != null)
                {
                    foreach (object row in axlRenderer.OTHER.Rows)
                    {
                        AXLRenderer.OTHERRow otherRow = (AXLRenderer.OTHERRow)row;
                        string label = otherRow.label;

                        ISimpleFillSymbol simpleFillSymbol = null;
                        DataRow symbolRow = otherRow.GetSIMPLEPOLYGONSYMBOL_OTHERRows()[0];
                        GetSimplePolygonSymbolRow( out simpleFillSymbol, ref symbolRow );

                        RendererUtility.ExcludeData(ref cbRenderer, lookupfield, otherValuesList, label, true  );
                        ((IDataExclusion)cbRenderer).ExclusionSymbol = (ISymbol)simpleFillSymbol;
                    }
                }
                
                cbRenderer.SortClassesAscending = true;
                

            }
            axlRenderer.Dispose();
        }

        /// <summary>
        /// Serialises a class-break or unique-value renderer to AXL XML. attributeHeader prefixes
        /// the class-break field and the MAPUNITRATING field names in the output, and
        /// unclassifiedLegendClassName marks which unique-value label is written as the OTHER
        /// class. Any other renderer type yields XML from a DataSet with no rows.
        /// </summary>
        public static string AORendererToAXL( IFeatureRenderer renderer, string unclassifiedLegendClassName, string attributeHeader )
        {
            if (renderer == (IFeatureRenderer)null) throw new ArgumentNullException();

            AXLRenderer axlRenderer = new AXLRenderer();
            

            if (renderer is IClassBreaksRenderer)
            {
                IClassBreaksRenderer cbRenderer = (IClassBreaksRenderer)renderer;

                int breakCount = cbRenderer.BreakCount;
                string lookupField = attributeHeader + cbRenderer.Field;
                axlRenderer.VALUEMAPRENDERER.AddVALUEMAPRENDERERRow( lookupField );

                // Consecutive breaks share a boundary: with minimum 0 and breaks 10, 20 and 30,
                // the ranges written are 0-10 with equality "all", then 10-20 and 20-30 with
                // equality "upper".
                string prevBreakValue = null;
                for (int i = 0; i != breakCount; i++)
                {
                    string breakValue = cbRenderer.get_Break( i ).ToString();
                    string label = cbRenderer.get_Label( i );
                    if ( i == 0 )
                    {
                        axlRenderer.RANGE.AddRANGERow( cbRenderer.MinimumBreak.ToString(), breakValue, "all", label, axlRenderer.VALUEMAPRENDERER[0] );
                        prevBreakValue = breakValue;
                    }
                    else
                    {
                        axlRenderer.RANGE.AddRANGERow( prevBreakValue, cbRenderer.get_Break( i ).ToString(), "upper", label, axlRenderer.VALUEMAPRENDERER[0] );
                        prevBreakValue = cbRenderer.get_Break( i ).ToString();
                    }

                    ISimpleFillSymbol simpleFillSymbol = cbRenderer.get_Symbol( i ) as ISimpleFillSymbol;
                    DataRow symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_RANGE.NewSIMPLEPOLYGONSYMBOL_RANGERow();
                    SetSimplePolygonSymbolRow( ref simpleFillSymbol, ref symbolRow );
                    axlRenderer.SIMPLEPOLYGONSYMBOL_RANGE.Rows.Add( symbolRow );
                    // Links symbol row i to RANGE row i, which relies on both tables gaining
                    // exactly one row per break, in the same order.
                    axlRenderer.SIMPLEPOLYGONSYMBOL_RANGE.Rows[i].SetParentRow(axlRenderer.RANGE[i] );
                }

                // Excluded values setting
                IDataExclusion dataExclusion = (IDataExclusion)cbRenderer;
                // Excluded values become a single OTHER class only when the exclusion symbol is a
                // simple fill; otherwise no OTHER row is written.
                ISimpleFillSymbol excludedFillSymbol = dataExclusion.ExclusionSymbol as ISimpleFillSymbol;
                if (excludedFillSymbol != null)
                {
                    axlRenderer.OTHER.AddOTHERRow( dataExclusion.ExclusionLabel, axlRenderer.VALUEMAPRENDERER[0] );
                    
                    DataRow symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.NewSIMPLEPOLYGONSYMBOL_OTHERRow();
                    SetSimplePolygonSymbolRow( ref excludedFillSymbol, ref symbolRow );
                    axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows.Add( symbolRow );
                    // Rows[0] matches the new OTHER row because this branch adds at most one OTHER
                    // symbol row.
                    axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows[0].SetParentRow( axlRenderer.OTHER[axlRenderer.OTHER.Count-1] );
                }
            }

            // *** if renderer is unique value renderer
            else if (renderer is IUniqueValueRenderer)
            {
                IUniqueValueRenderer uvRenderer = (IUniqueValueRenderer)renderer;
                int valueCount = uvRenderer.ValueCount;
                int o = 0;
                // The field name is written without attributeHeader, unlike in the class-break
                // branch; the prefix can still be added by the text replacement at the end.
                axlRenderer.VALUEMAPRENDERER.AddVALUEMAPRENDERERRow( uvRenderer.get_Field(0) );

                for (int i = 0; i != valueCount; i++)
                {
                    string value = uvRenderer.get_Value( i );
                    string label = uvRenderer.get_Label( value );
                    ISimpleFillSymbol simpleFillSymbol = uvRenderer.get_Symbol( value ) as ISimpleFillSymbol;

                    if (simpleFillSymbol != null)
                    {
                        // The unclassified class is recognised only when its label equals
                        // unclassifiedLegendClassName exactly, using ordinal, case-sensitive
                        // comparison.
                        if ( label == unclassifiedLegendClassName )
                        {
                            axlRenderer.OTHER.AddOTHERRow( label, axlRenderer.VALUEMAPRENDERER[0] );
                            DataRow symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.NewSIMPLEPOLYGONSYMBOL_OTHERRow();
                            SetSimplePolygonSymbolRow( ref simpleFillSymbol, ref symbolRow );
                            axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows.Add( symbolRow );
                            axlRenderer.SIMPLEPOLYGONSYMBOL_OTHER.Rows[0].SetParentRow(axlRenderer.OTHER[axlRenderer.OTHER.Count-1] );
                        }
                        else
                        {
                            axlRenderer.EXACT.AddEXACTRow( value, label, "isExact", axlRenderer.VALUEMAPRENDERER[0] );
                            DataRow symbolRow = axlRenderer.SIMPLEPOLYGONSYMBOL_EXACT.NewSIMPLEPOLYGONSYMBOL_EXACTRow();
                            SetSimplePolygonSymbolRow( ref simpleFillSymbol, ref symbolRow );
                            axlRenderer.SIMPLEPOLYGONSYMBOL_EXACT.Rows.Add( symbolRow );
                            axlRenderer.SIMPLEPOLYGONSYMBOL_EXACT.Rows[o].SetParentRow(axlRenderer.EXACT[o] );
                            o++;
                        }
                    }
                    else
                    {
                        // A value with no simple fill symbol that is labelled as the unclassified
                        // class ends the loop, so no later values are written.
                        if ( label == unclassifiedLegendClassName )
                        {
                            break;
                        }
                        else
                        {
                            // append the value to the previous class, separated by semicolons (;)
                            AXLRenderer.EXACTRow aRow = axlRenderer.EXACT[o - 1];
                            // Values A (with its own symbol) then B (without a simple fill symbol)
                            // produce one EXACT row with value "A;B", which AXLToAORenderer splits
                            // back into a primary and a reference value. If the very first value
                            // has no such symbol, o - 1 is -1 and the indexer throws.
                            aRow.value = aRow.value + ";" + value;
                        }
                    }
                }
            }

                // *** if renderer is simple renderer
            else if (renderer is ISimpleRenderer)
            {
                
            }

            string xmlString = axlRenderer.GetXml();
            // The DataSet writes each symbol table under its own element name; all four are folded
            // back to the single SIMPLEPOLYGONSYMBOL element, undoing the renaming that AlterAXL
            // does on input.
            xmlString = xmlString.Replace( "SIMPLEPOLYGONSYMBOL_RANGE", "SIMPLEPOLYGONSYMBOL" );
            xmlString = xmlString.Replace( "SIMPLEPOLYGONSYMBOL_EXACT", "SIMPLEPOLYGONSYMBOL" );
            xmlString = xmlString.Replace( "SIMPLEPOLYGONSYMBOL_OTHER", "SIMPLEPOLYGONSYMBOL" );
            xmlString = xmlString.Replace( "SIMPLEPOLYGONSYMBOL_SR", "SIMPLEPOLYGONSYMBOL" );

            string oldStr = "MAPUNITRATINGSTRING";
            string newStr = attributeHeader + oldStr;
            // As for the numeric field below, the string field is prefixed only when it appears
            // as a quoted value, so a field that already carries the prefix keeps it once.
            if (xmlString.IndexOf( "\"MAPUNITRATINGSTRING\"" ) > 1)
                xmlString = xmlString.Replace( oldStr, newStr );

            // The numeric field is prefixed only when it appears as a quoted value found past the
            // first two characters of the string.
            if (xmlString.IndexOf( "\"MAPUNITRATINGNUMERIC\"" ) > 1)
            {
                oldStr = "MAPUNITRATINGNUMERIC";
                newStr = attributeHeader + oldStr;
                xmlString = xmlString.Replace( oldStr, newStr );
            }

            axlRenderer.Dispose();
            return xmlString;
        }

        /// <summary>
        /// Copies a fill symbol into an AXL symbol row by walking the row's columns and writing by
        /// column name; axlRow[i] relies on i tracking the column position, and columns not named
        /// in the switch are left untouched. Caps, joins, fill type and the flags are fixed values,
        /// not read from the symbol.
        /// </summary>
        private static void SetSimplePolygonSymbolRow(ref ISimpleFillSymbol simpleFillSymbol, ref DataRow axlRow )
        {
            // Assigning the packed RGB value to a fresh RgbColor splits the colour into red, green
            // and blue for the "r,g,b" strings.
            IRgbColor fillColor = new RgbColorClass();
            fillColor.RGB = simpleFillSymbol.Color.RGB;
            IRgbColor boundaryColor = new RgbColorClass();
            boundaryColor.RGB = simpleFillSymbol.Outline.Color.RGB;

            int i = 0;
            foreach (DataColumn column in axlRow.Table.Columns)
            {
                switch (column.ColumnName)
                {
                    case "antialiasing":
                        axlRow[i] = false;
                        break;
                    case "fillcolor":
                        axlRow[i] = fillColor.Red + "," + fillColor.Green + "," + fillColor.Blue;
                        break;
                    case "fillinterval":
                        axlRow[i] = "0";
                        break;
                    case "filltype":
                        axlRow[i] = "solid";
                        break;
                    case "filltransparency":
                        double fillTransparency = 0.0f;
                        // Only full opacity, Transparency 255, maps to 1.0; any other value, such
                        // as 128, is written as 0.0.
                        if (simpleFillSymbol.Color.Transparency == 255) fillTransparency = 1.0;
                        axlRow[i] = fillTransparency;
                        break;

                    case "boundarywidth":
                        axlRow[i] = simpleFillSymbol.Outline.Width.ToString();
                        break;
                    case "boundarycolor":
                        axlRow[i] = boundaryColor.Red + "," + boundaryColor.Green + "," + boundaryColor.Blue;
                        break;
                    case "boundarytype":
                        axlRow[i] = "solid";
                        break;
                    case "boundarycaptype":
                        axlRow[i] = "square";
                        break;
                    case "boundaryjointype":
                        axlRow[i] = "round";
                        break;
                    case "boundarytransparency":
                        double boundaryTransparency = 0.0f;
                        if (simpleFillSymbol.Outline.Color.Transparency == 255) boundaryTransparency = 1.0;
                        axlRow[i] = boundaryTransparency;
                        break;
                    case "boundary":
                        axlRow[i] = true;
                        break;

                    case "overlap":
                        axlRow[i] = false;
                        break;
                }
                i++;
            }
        }

        /// <summary>
        /// Inverse of SetSimplePolygonSymbolRow: starts from a symbol built by
        /// SymbologyUtility.GetFillSymbol with black colour and a 0.4 outline width, then overrides
        /// it from whichever columns the row has. Colours are gathered in two RgbColor objects and
        /// applied after the loop, so the column order does not matter.
        /// </summary>
        private static void GetSimplePolygonSymbolRow(out ISimpleFillSymbol simpleFillSymbol, ref DataRow symbolRow )
        {
            int[] color = new int[3] { 0, 0, 0 };
            double outlineWidth = 0.4;
            
            simpleFillSymbol = SymbologyUtility.GetFillSymbol( 0, Convert.ToDecimal( outlineWidth ), color, false );
            IRgbColor fillColor = new RgbColorClass();
            IRgbColor boundaryColor = new RgbColorClass();

            int i = 0;
            foreach (DataColumn column in symbolRow.Table.Columns)
            {
                switch (column.ColumnName.ToString())
                {

                    case "fillcolor":
                        // Expects "r,g,b"; with any other number of parts, the channels stay as a
                        // new RgbColor has them, and a part that is not an Int16 number makes
                        // Convert.ToInt16 throw.
                        string[] colorInts = Regex.Split( symbolRow[i].ToString(), "," );
                        if (colorInts.Length == 3)
                        {
                            fillColor.Red = (int)Convert.ToInt16( colorInts.GetValue( 0 ) );
                            fillColor.Green = (int)Convert.ToInt16( colorInts.GetValue( 1 ) );
                            fillColor.Blue = (int)Convert.ToInt16( colorInts.GetValue( 2 ) );
                        }
                        break;
                    case "filltransparency":
                        if (Convert.ToDouble( symbolRow[i] ) == 1.0f) 
                            fillColor.Transparency = 255; 
                        else 
                            fillColor.Transparency = 0;
                        break;
                    case "boundarywidth":
                        simpleFillSymbol.Outline.Width = Convert.ToDouble( symbolRow[i] );
                        break;
                    case "boundarycolor":
                        string[] colorInts2 = Regex.Split( symbolRow[i].ToString(), "," );
                        if (colorInts2.Length == 3)
                        {
                            boundaryColor.Red = (int)Convert.ToInt16( colorInts2.GetValue( 0 ) );
                            boundaryColor.Green = (int)Convert.ToInt16( colorInts2.GetValue( 1 ) );
                            boundaryColor.Blue = (int)Convert.ToInt16( colorInts2.GetValue( 2 ) );
                        }
                        break;
                    case "boundarytransparency":
                        if (Convert.ToDouble( symbolRow[i] ) == 1.0f) 
                            boundaryColor.Transparency = 255; 
                        else 
                            boundaryColor.Transparency = 0;
                        break;
                    case "boundary":
                        // Writes into the input row, which belongs to the caller's DataSet,
                        // instead of reading from it.
                        symbolRow[i] = (bool)true;
                        // *** boundary always set to visible ***
                        break;
                }
                i++;
            }

            simpleFillSymbol.Color = (IColor)fillColor;
            simpleFillSymbol.Outline.Color = (IColor)boundaryColor;
        }

        /// <summary>
        /// Makes the AXL loadable by the typed DataSet: for each EXACT, RANGE and OTHER node
        /// reported by ReadXML_2, the first remaining SIMPLEPOLYGONSYMBOL occurrence is renamed for
        /// that group. The match is positional, so the string must hold one occurrence per node,
        /// with all EXACT symbols before the RANGE ones and those before the OTHER ones.
        /// </summary>
        private static void AlterAXL( ref string axl )
        {
            try
            {
                ReadXML_2 xmlReader = new ReadXML_2( axl );
                ArrayList exactNodeList = xmlReader.GetNodeLabels( "VALUEMAPRENDERER", "EXACT" );
                if (exactNodeList != null)
                {
                    for (int i = 0; i != exactNodeList.Count; i++)
                    {
                        int index = axl.IndexOf( "SIMPLEPOLYGONSYMBOL" );
                        System.Text.StringBuilder buffer = new System.Text.StringBuilder( axl );
                        // Short placeholders are used because a new name that still contained
                        // SIMPLEPOLYGONSYMBOL would be found again by IndexOf on the next pass. If
                        // no occurrence is left, index is -1 and Replace throws
                        // ArgumentOutOfRangeException.
                        buffer.Replace( "SIMPLEPOLYGONSYMBOL", "SPSEXACT", index, "SIMPLEPOLYGONSYMBOL".Length );
                        axl = buffer.ToString();
                    }
                }

                ArrayList rangeNodeList = xmlReader.GetNodeLabels( "VALUEMAPRENDERER", "RANGE" );
                if (rangeNodeList != null)
                {
                    for (int i = 0; i != rangeNodeList.Count; i++)
                    {
                        int index = axl.IndexOf( "SIMPLEPOLYGONSYMBOL" );
                        System.Text.StringBuilder buffer = new System.Text.StringBuilder( axl );
                        buffer.Replace( "SIMPLEPOLYGONSYMBOL", "SPSRANGE", index, "SIMPLEPOLYGONSYMBOL".Length );
                        axl = buffer.ToString();
                    }
                }

                ArrayList otherNodeList = xmlReader.GetNodeLabels( "VALUEMAPRENDERER", "OTHER" );
                if (otherNodeList != null)
                {
                    for (int i = 0; i != otherNodeList.Count; i++)
                    {
                        int index = axl.IndexOf( "SIMPLEPOLYGONSYMBOL" );
                        System.Text.StringBuilder buffer = new System.Text.StringBuilder( axl );
                        buffer.Replace( "SIMPLEPOLYGONSYMBOL", "SPSOTHER", index, "SIMPLEPOLYGONSYMBOL".Length );
                        axl = buffer.ToString();
                    }
                }

                // Once every occurrence has been assigned, the placeholders are expanded to the
                // table names that the DataSet defines.
                axl = axl.Replace( "SPSEXACT", "SIMPLEPOLYGONSYMBOL_EXACT" );
                axl = axl.Replace( "SPSOTHER", "SIMPLEPOLYGONSYMBOL_OTHER" );
                axl = axl.Replace( "SPSRANGE", "SIMPLEPOLYGONSYMBOL_RANGE" );
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

    }
}
