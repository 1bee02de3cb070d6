using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using DORMEZO.PELROLIA.FENNERIO.Framework.FileManagement;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities {
  /// <summary>
  /// A utility class that contains methods to create symbols.
  /// </summary>
  public class SymbologyUtility {
    /// <summary>
    /// Unused by the static method below, which calls StyleUtility statically.
    /// </summary>
    private StyleUtility styleUtility = new StyleUtility(null);
    
    /// <summary>
    /// Get a simple fill symbol.
    /// </summary>
    /// <param name="fillSytleIdx">The index to an ESRI fill symbol
    /// style.</param>
    /// <param name="lineWidth">The line width.</param>
    /// <param name="lineRGB">The color of the line,
    /// RGB array { red, green, blue }.</param>
    /// <param name="nullLineColor">If true set the color of the line
    /// to a NullColor.</param>
    /// <returns>The fill symbol object.</returns>
    /// <exception cref="System.ApplicationException">An error occurred retrieving
    /// the symbol object.</exception>
    public static ISimpleFillSymbol GetFillSymbol(int fillSytleIdx,
    decimal lineWidth, int[] lineRGB, bool nullLineColor) {
      //Use the factory class to instantiate an object reference.
      //The factory class produces a default ESRI symbol object.
      ISimpleFillSymbol fillSymbol = new SimpleFillSymbolClass();
      IRgbColor lineColor = new RgbColorClass();
      ILineSymbol lineSymbol = fillSymbol.Outline;

      // Decimal width is converted to double for the symbol; no range check is done.
      lineSymbol.Width = Convert.ToDouble(lineWidth);
      IColor aColor = lineSymbol.Color;
      aColor.UseWindowsDithering = true;

      // lineRGB needs at least three entries in red, green, blue order, else an index error is
      // thrown here, outside the try.
      if (lineRGB != null) {
        //Red, green, and blue all have ranges of 0 to 255.
        lineColor.Red = lineRGB[0];
        lineColor.Green = lineRGB[1];
        lineColor.Blue = lineRGB[2];
      } else if (nullLineColor) {
        lineColor.NullColor = true;
      }
      // The colour is replaced, so the dithering flag set above does not reach the outline.
      aColor = lineColor;
      lineSymbol.Color = aColor;
      try {
        // The outline is set back because Outline hands out a copy; edits to lineSymbol do not
        // show until it is reassigned.
        fillSymbol.Style = StyleUtility.GetFillStyle(fillSytleIdx);
        fillSymbol.Outline = lineSymbol;
      } catch (Exception e) {
        throw new System.ApplicationException("An error occurred retrieving the " +
          "symbol object.", e);
      }
      return fillSymbol;
    }
  }
}
