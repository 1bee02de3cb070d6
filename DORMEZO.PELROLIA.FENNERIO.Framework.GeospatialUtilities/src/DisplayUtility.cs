using System;
using DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities {
  /// <summary>
  /// A utility class that contains methods to work with
  /// ESRI's ColorRamp object.
  /// </summary>
  public class DisplayUtility {
    #region Instance Variables
    /// <summary>
    /// Static and overwritten by GetAlgRamp, so a legend's algorithm stays in force for later
    /// legends that do not set one.
    /// </summary>
    private static int defaultAlgorithmTypeId = 2;
    #endregion Instance Variables

    #region Public Methods

    /// <summary>
    /// Get color ramp from : IPresetColorRamp, IAlgorithmicColorRamp,
    /// or IRandomColorRamp interface.
    /// </summary>
    /// <param name="mapLegend">DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.MapLegend</param>
    /// <returns>ESRI.ArcGIS.Display.IColorRamp - A color ramp object.</returns>
    public static ESRI.ArcGIS.Display.IColorRamp GetColorRamp(
      MapLegend mapLegend) {
      IColorRamp colorRamp = null;

      try {
        // Ramp index 0 random, 1 algorithmic, 2 preset, 3 multipart; any other index leaves the
        // result null.
        int rampType = mapLegend.RampIdx;
        // An algorithmic ramp with more than one part becomes multipart; e.g. RampIdx 1 and
        // RampCount 3 builds three algorithmic parts.
        if (rampType == 1) //Algorithmic by default.
        {
          if (mapLegend.RampCount > 1) {
            rampType = 3; //Multipart contains more than 1 ramp ref.
          }
        }

        switch (rampType) {
          case 0:
            colorRamp = DisplayUtility.GetRandomRamp(mapLegend);
          break;
          case 1:
            colorRamp = DisplayUtility.GetAlgRamp(mapLegend);
          break;
          case 2:
            colorRamp = DisplayUtility.PresetRamp(mapLegend);
          break;
          case 3:
            colorRamp = DisplayUtility.GetMultPartRamp(mapLegend);
          break;
        }
      } catch (Exception) {
        throw;
      }
      return colorRamp;
    }
    #endregion Public Methods

    #region ESRI Utility Methods

    /// <summary>
    /// Get a preset color ramp from an array of rgb color
    /// values contained in an object of type legend.
    /// </summary>
    /// <param name="mapLegend">DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.MapLegend</param>
    /// <returns>IPresetColorRamp</returns>
    private static IPresetColorRamp PresetRamp(MapLegend mapLegend) {
      IPresetColorRamp presetRamp = new PresetColorRampClass();

      try {
        if (mapLegend != null) {
          //Set the preset preset colors.
          int i = 0;
          int j = 0;

          //The number of loops required to traverse and make
          //the color array that might get passed in.
          int count = -1;

          if (mapLegend.GetValues != null) {
            count = mapLegend.GetValues.Count;
          } else if (mapLegend.GetLowerValues != null) {
            count = mapLegend.GetLowerValues.Count;
          } else if (mapLegend.GetColors != null) {
            count = mapLegend.GetColors.Count / 3;
          }

          // GetColors is flat, three entries per class; e.g. 4 classes need 12 entries, class 2
          // reading entries 6 to 8.
          while (i != count) {
            IRgbColor rgbColor = new RgbColorClass();
            int red = Convert.ToInt16(mapLegend.GetColors[j++]);
            rgbColor.Red = red;

            int green = Convert.ToInt16(mapLegend.GetColors[j++]);
            rgbColor.Green = green;

            int blue = Convert.ToInt16(mapLegend.GetColors[j++]);
            rgbColor.Blue = blue;

            presetRamp.set_PresetColor(i, rgbColor);
            i++;
          }
          //The multipart utility must have a minimum of 13 classes per part.
          //The minimum request was met with the customers so they wouldn't
          //have to figure a way to fill their extra parts with nulls.
          while (i < 13) {
            IRgbColor rgbColor = new RgbColorClass();
            rgbColor.Red = 0;
            rgbColor.Green = 0;
            rgbColor.Blue = 0;

            presetRamp.set_PresetColor(i, rgbColor);
            i++;
          }
        }
      } catch (Exception) {
        throw new System.ApplicationException("An error occurred creating a present color ramp.");
      }
      return presetRamp;
    }

    /// <summary>
    /// Get a multipart color ramp from an object of type MapLegend.
    /// </summary>
    /// <param name="mapLegend">DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.MapLegend</param>
    /// <returns>IMultiPartColorRamp</returns>
    private static IMultiPartColorRamp GetMultPartRamp(MapLegend mapLegend) {
      /*
        The min and max values should already be set.
        Currently color ramps must have class min and max numerous class attributes.
        This allows the function to be shared between the single part and multipart
        methods.      
      */
      IMultiPartColorRamp multiPartRamp = new MultiPartColorRampClass();
      try {
        if (mapLegend != null) {
          //Create and add the algorithmic color ramp.         
          int divisibleRampDomain = mapLegend.RampCount;
          for (int j = 0; j != mapLegend.RampCount; j++) {
            int offset = j;
            int upper = j;
            //Set the start color that chosen by user for part of ramp.
            mapLegend.LowerRampRed = Convert.ToInt16(mapLegend.LowerRamps[offset]);
            mapLegend.LowerRampGreen = Convert.ToInt16(mapLegend.LowerRamps[offset += divisibleRampDomain]);
            mapLegend.LowerRampBlue = Convert.ToInt16(mapLegend.LowerRamps[offset += divisibleRampDomain]);

            //Set the ending color to be chosen by user for part
            //of color ramp.
            mapLegend.UpperRampRed = Convert.ToInt16(mapLegend.UpperRamps[upper]);
            mapLegend.UpperRampGreen = Convert.ToInt16(mapLegend.UpperRamps[upper += divisibleRampDomain]);
            mapLegend.UpperRampBlue = Convert.ToInt16(mapLegend.UpperRamps[upper += divisibleRampDomain]);

            // GetAlgRamp reads the legend's ramp fields, so they are set on the legend for each
            // part before the call.
            multiPartRamp.AddRamp(GetAlgRamp(mapLegend));
          }
        }
      } catch (Exception) {
        throw new System.ApplicationException("An error occurred creating a multipart color ramp.");
      }
      return multiPartRamp;
    }

    /// <summary>
    /// Gets an algorithmic color ramp using an object of type legend
    /// as an argument.
    /// </summary>
    /// <param name="mapLegend">DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.MapLegend</param>
    /// <returns>IAlgorithmicColorRamp</returns>
    private static IAlgorithmicColorRamp GetAlgRamp(MapLegend mapLegend) {
      IAlgorithmicColorRamp thmRamp = null;
      IRgbColor fromColor = new RgbColorClass();
      IRgbColor toColor = new RgbColorClass();

      try {
        if (mapLegend != null) {
          //If any one of these attributes are null, return null.
          if (!(mapLegend.LowerRampRed == -1)
            & !(mapLegend.LowerRampGreen == -1)
            & !(mapLegend.LowerRampBlue == -1)) {
            thmRamp = new AlgorithmicColorRampClass();
            fromColor.Red = mapLegend.LowerRampRed;
            fromColor.Green = mapLegend.LowerRampGreen;
            fromColor.Blue = mapLegend.LowerRampBlue;

            toColor.Red = mapLegend.UpperRampRed;
            toColor.Green = mapLegend.UpperRampGreen;
            toColor.Blue = mapLegend.UpperRampBlue;
          } else {
            return null;
          }
          
          //Default algorithm type HSV.
          if (mapLegend.ColorRampAlgorithm > -1) {
            defaultAlgorithmTypeId = (int)mapLegend.ColorRampAlgorithm;
          }
          
          //Set the algorithm type.
          thmRamp.Algorithm = DisplayUtility.GetCRAlgType(defaultAlgorithmTypeId);
          thmRamp.FromColor = fromColor;
          thmRamp.ToColor = toColor;
        }
      } catch (Exception) {
        throw new System.ApplicationException("An error occurred generating " +
          "an algorithmic color ramp.");
      }
      return thmRamp;
    }

    /// <summary>
    /// Gets an object of type RGB Color Ramp. THIS INTERFACE COLOR RAMP
    /// IS NOT VISIBLE IN THE ARCGIS USER INTERFACE.
    /// </summary>
    /// <param name="mapLegend">DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities.MapLegend</param>
    /// <returns>IRandomColorRamp</returns>
    private static IRandomColorRamp GetRandomRamp(MapLegend mapLegend) {
      IRandomColorRamp randomRamp = null;
      try {
        if (mapLegend != null) {
          // -1 in MinVal or MaxVal means unset and gives null.
          if (!(mapLegend.MinVal == -1) & !(mapLegend.MaxVal == -1)) {
            randomRamp = new RandomColorRampClass();
            randomRamp.MinValue = mapLegend.MinVal;
            randomRamp.MaxValue = mapLegend.MaxVal;
            randomRamp.MinSaturation = mapLegend.MinSat;
            randomRamp.MaxSaturation = mapLegend.MaxSat;
            randomRamp.StartHue = mapLegend.StartHue;
            randomRamp.EndHue = mapLegend.EndHue;
          } else {
            return null;
          }

          //Used to keep ramp consistency across calls.
          randomRamp.UseSeed = true;
          randomRamp.Seed = 0;
        }
      } catch (Exception) {
        throw new System.ApplicationException("An error occurred generating " +
          "a random color ramp.");
      }
      return randomRamp;
    }    

    /// <summary>
    /// Get ESRI's enumerated esriColorRampAlgorithm.
    /// </summary>
    /// <param name="id">The algorithm id: 1 CIE-LAB, 2 HSV, 3 Lab-LCh.</param>
    /// <returns>The matching color ramp algorithm, HSV when the id is unknown.</returns>
    private static esriColorRampAlgorithm GetCRAlgType(int id) {
      esriColorRampAlgorithm colorRampAlgorithm = esriColorRampAlgorithm.esriHSVAlgorithm;

      // Unknown ids fall through to HSV.
      switch (id) {
        case 1:
          colorRampAlgorithm = esriColorRampAlgorithm.esriCIELabAlgorithm;
          break;
        case 2:
          colorRampAlgorithm = esriColorRampAlgorithm.esriHSVAlgorithm;
          break;
        case 3:
          colorRampAlgorithm = esriColorRampAlgorithm.esriLabLChAlgorithm;
          break;
      }
      return colorRampAlgorithm;
    }
    #endregion ESRI Utility Methods

    #region Color Ramp Methods

    /// <summary>
    /// Creates a named color ramp from a legend, sized from the legend
    /// when no size is given.
    /// </summary>
    /// <param name="colorRamp">The created color ramp.</param>
    /// <param name="colorRampName">The name given to the color ramp.</param>
    /// <param name="legend">The legend the ramp is built from.</param>
    /// <param name="size">The ramp size, or -1 to take it from the legend.</param>
    public static void ColorRampCreate(out IColorRamp colorRamp,
      string colorRampName, MapLegend legend, int size) {

      bool ok = false;

      // GetColorRamp may return null for an unknown ramp index or unset bounds; the Size set below
      // then throws.
      colorRamp = DisplayUtility.GetColorRamp(legend);

      //Set ramp size attributes.
      if (size == -1) { //MultiPart ramps will never have a classification value.
        if (!(legend.GetClasses == -1)) {
          colorRamp.Size = legend.GetClasses;
        } else {
          //This must be a preset ramp with no lower or upper bounds
          if (legend.GetLowerValues != null) {
            colorRamp.Size = legend.GetLowerValues.Count;
          } else {
            //Must be a preset ramp with values.
            colorRamp.Size = legend.GetColors.Count / 3;
          }
        }

        //Must meet the 13 class requirement for multipart ramps.
        if ((colorRamp is IPresetColorRamp) & colorRamp.Size < 13) {
          colorRamp.Size = 13;
        }
      } else {
        colorRamp.Size = size;
      }

      // CreateRamp must follow the Size settings; ok false throws before the name is set.
      colorRamp.CreateRamp(out ok);

      if (!ok) throw new System.Exception("An unknown error occurred generating a color ramp.");

      colorRamp.Name = colorRampName;
    }
    #endregion Color Ramp Methods
  }
}
