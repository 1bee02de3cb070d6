/*
 * Builds a simple fill symbol for polygon display. The outline width comes from a decimal, the
 * outline colour from an RGB triple (or a null colour when none is given and nullLineColor is
 * set), and the fill style from an index resolved by StyleUtility.
 */
using System;

using ESRI.ArcGIS.Display;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	public class SymbologyUtility
	{
        private StyleUtility styleUtility = new StyleUtility(null);

		public SymbologyUtility()
		{
		}

        public static ISimpleFillSymbol GetFillSymbol(int fillSytleIdx, decimal lineWidth, int [] lineRGB, bool nullLineColor)
        {
            ISimpleFillSymbol fillSymbol = new SimpleFillSymbolClass();
            IRgbColor lineColor = new RgbColorClass();
            ILineSymbol outline = (ILineSymbol)fillSymbol.Outline;
            outline.Width = Convert.ToDouble(lineWidth);
            IColor color = outline.Color;
            color.UseWindowsDithering = true;

            // lineRGB is read at indices 0, 1 and 2, so it needs at least three entries; when it
            // is null and nullLineColor is false, the outline gets the RgbColorClass exactly as
            // created.
            if(lineRGB != null)
            {
				lineColor.Red = lineRGB[0];
				lineColor.Green = lineRGB[1];
				lineColor.Blue = lineRGB[2];
            }
            else if(nullLineColor){ lineColor.NullColor = true; }
			color = lineColor;
			outline.Color = color;
			
            try
            {
				fillSymbol.Style = StyleUtility.GetFillStyle(fillSytleIdx);
                fillSymbol.Outline = outline;
            }
            catch (Exception ex) { throw new ApplicationException("An error occurred retrieving the symbol object.", ex); }

            return fillSymbol;
        }
	}
}
