using System;
using ESRI.ArcGIS.Display;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	/// <summary>
	/// Used to create color ramps, etc.
	/// </summary>
	public class DisplayUtility
	{
		/// <summary>
		/// Algorithm used for any legend that does not set ColorRampAlgorithm.
		/// </summary>
		private static int defaultAlgorithmTypeId = 2;

		/// <summary>
		/// Generate a color ramp from the supplied color ramp parameter.
		/// </summary>
		/// <param name="mapLegend">Map legend with parameter list that dictates the color ramp.</param>
		/// <returns>IColorRamp colorRamp.</returns>
		public static IColorRamp GetColorRamp(MapLegend mapLegend)
		{
			IColorRamp colorRamp = null;
			try
			{
				int rampType = mapLegend.RampIdx;

				// If a single color ramp was requested with multiple parts, this is a hint that 
				// a multipart color ramp is the desired result.
				if (rampType == AlgorithmicColorRampRelatedEnumList.eRamp && mapLegend.RampCount > 1)
				{
					rampType = AlgorithmicColorRampRelatedEnumList.eMultiPartColorRamp;
				}//end if

				// Dependent on the desired color ramp type, set the input parameters and
				// generate the color ramp appropriately.
				switch (rampType)
				{
					case AlgorithmicColorRampRelatedEnumList.eRandomColorRamp:
						colorRamp = GetRandomRamp(mapLegend);
						break;
					case AlgorithmicColorRampRelatedEnumList.eRamp:
						colorRamp = GetAlgRamp(mapLegend);
						break;
					case AlgorithmicColorRampRelatedEnumList.ePresetColorRamp:
						colorRamp = PresetRamp(mapLegend);
						break;
					case AlgorithmicColorRampRelatedEnumList.eMultiPartColorRamp:
						colorRamp = GetMultPartRamp(mapLegend);
						break;
					// Any unknown ramp index returns null, which callers such as ColorRampCreate
					// do not check.
					default:
						break;
				}//end switch

				// Results depend on the type of color ramp, which is dependent 
				// on the input values sent within the mapLegend object. This
				// serves as our best attempt to avoid polluting this method
				// with legend types or legends - simply the color ramp.
				
			}//end try
			catch(Exception)
			{
				throw;
			}//end catch
			return colorRamp;
		}//end getColorRamp method

		#region RETRIEVE COLOR RAMPS
		private static IPresetColorRamp PresetRamp(MapLegend mapLegend)
		{
			IPresetColorRamp presetRamp = new PresetColorRampClass();

			try
			{
				if (mapLegend != null)
				{
					int presetIdx = 0;
					int rColorIdx = 0;
					int listSize = -1;
					// Count comes from GetValues when present, otherwise from GetLowerValues; with
					// neither, listSize stays -1 and the while loop is skipped.
					if (mapLegend.GetValues != null)
					{
						listSize = mapLegend.GetValues.Count;
					}//end if
					else
					{
						if (mapLegend.GetLowerValues != null)
						{
							listSize = mapLegend.GetLowerValues.Count;
						}//end if 
					}//end else

					while (presetIdx < listSize)
					{
						IRgbColor color				= new RgbColorClass();
						// GetColors is a flat R,G,B list, three entries per class: class 2 reads
						// indexes 6, 7 and 8.
						color.Red = System.Convert.ToInt16(mapLegend.GetColors[rColorIdx++]);
						color.Green = System.Convert.ToInt16(mapLegend.GetColors[rColorIdx++]);
						color.Blue = System.Convert.ToInt16(mapLegend.GetColors[rColorIdx++]);
						presetRamp.set_PresetColor(presetIdx, color);
						presetIdx++;
					}//end while

					// Complete any remaining fill in possible colors with black...
					for (; presetIdx < 13; presetIdx++)
					{
						IRgbColor color				= new RgbColorClass();
						color.Red = 0;
						color.Green = 0;
						color.Blue = 0;
						presetRamp.set_PresetColor(presetIdx, color);
					}//end for (; presetIdx)

				}//end if (mapLegend)
			}//end try
			catch (Exception)
			{
				throw new ApplicationException("An error occurred creating a present color ramp.");
			}//end catch

			// return the preset color ramp
			return presetRamp;
		}//end presetRamp

		/// <summary>
		/// Creates a multi-part ramp.
		/// </summary>
		/// <param name="mapLegend">MapLegend control, required for the color ramps, etc.</param>
		/// <returns>IMultiPartColorRamp</returns>
		private static IMultiPartColorRamp GetMultPartRamp(MapLegend mapLegend)
		{
			IMultiPartColorRamp multPartRamp = new MultiPartColorRampClass();

			try
			{
				if (mapLegend != null)
				{
					int listCount = mapLegend.RampCount;

					// At the least, a multi-part color ramp must have at least a minimum color ramp
					// an a maximum color ramp - we can use the count as a starting point for those
					// operations.
					for (int j = 0; j != mapLegend.RampCount; j++)
					{
						// LowerRamps and UpperRamps are stored plane by plane: for RampCount 3,
						// ramp j reads red at j, green at j+3 and blue at j+6.
						int rIdx = j;
						int gIdx = j;
						mapLegend.LowerRampRed = System.Convert.ToInt16(mapLegend.LowerRamps[rIdx]);
						mapLegend.LowerRampGreen = System.Convert.ToInt16(mapLegend.LowerRamps[rIdx += listCount]);
						mapLegend.LowerRampBlue = System.Convert.ToInt16(mapLegend.LowerRamps[rIdx += listCount]);
						mapLegend.UpperRampRed = System.Convert.ToInt16(mapLegend.UpperRamps[gIdx]);
						mapLegend.UpperRampGreen = System.Convert.ToInt16(mapLegend.UpperRamps[gIdx += listCount]);
						mapLegend.UpperRampBlue = System.Convert.ToInt16(mapLegend.UpperRamps[gIdx += listCount]);
						// GetAlgRamp reads the ramp colors just written onto the legend, so these
						// assignments must come first, and they stay on the legend afterwards.
						multPartRamp.AddRamp(GetAlgRamp(mapLegend));
					}//end for (int j)
				}//end if (mapLegend)
			}//end try
			catch (Exception)
			{
				throw new ApplicationException("An error occurred creating a multipart color ramp.");
			}//end catch
			
			// returns an IMultiPartColorRamp
			return multPartRamp;
		}//end GetMultPartRamp method

		/// <summary>
		/// Creates an algorithmic color ramp based on the parameters provided in
		/// the mapLegend parameter.
		/// </summary>
		/// <param name="mapLegend">MapLegend control, required for the color ramps, etc.</param>
		/// <returns>IColorRamp</returns>
		private static IAlgorithmicColorRamp GetAlgRamp(MapLegend mapLegend)
		{
			IAlgorithmicColorRamp algRamp = null;
			IRgbColor minColor = new RgbColorClass();
			IRgbColor maxColor = new RgbColorClass();

			try
			{
				if (mapLegend != null)
				{
					// In this case, instantiate the color ramp only if it is valid
					if (mapLegend.LowerRampRed != -1 && mapLegend.LowerRampGreen != -1 && mapLegend.LowerRampBlue != -1)
					{
						algRamp = new AlgorithmicColorRampClass();
						minColor.Red = mapLegend.LowerRampRed;
						minColor.Green = mapLegend.LowerRampGreen;
						minColor.Blue = mapLegend.LowerRampBlue;
						maxColor.Red = mapLegend.UpperRampRed;
						maxColor.Green = mapLegend.UpperRampGreen;
						maxColor.Blue = mapLegend.UpperRampBlue;
					}//end if
					else
					{
						//no ramp values
						return null;
					}//end else

					// Set a color ramp algorithm, but first we need to know what the default algorithm type in
					// our prior installation was.
					int algorithmTypeId = defaultAlgorithmTypeId;
					if (mapLegend.ColorRampAlgorithm > -1)
					{
						// A type ramp id has been specified...
						algorithmTypeId = mapLegend.ColorRampAlgorithm;
					}//end if

					// Determine the type of color ramp algorithm to be used...
					algRamp.Algorithm = GetCRAlgType(algorithmTypeId);

					// Set the color ramps associated with the algorithmic color ramp instance
					algRamp.FromColor = minColor;
					algRamp.ToColor = maxColor;

				}//end if
			}//end try
			catch (Exception)
			{
				throw new ApplicationException("An error occurred generating an algorithmic color ramp.");

			}//end catch

			// return an algorithmic color ramp
			return algRamp;
		}//end GetAlgCRam method

		/// <summary>
		/// Creates a random color ramp based on the parameters in the mapLegend parameter.
		/// </summary>
		/// <param name="mapLegend">MapLegend control, required for the color ramps, etc.</param>
		/// <returns>IRandomColorRamp</returns>
		private static IRandomColorRamp GetRandomRamp(MapLegend mapLegend)
		{
			IRandomColorRamp randomColorRamp = null;
			try
			{
				if (mapLegend != null)
				{
					// In this case, instance the color ramp iff it is valid
					if (mapLegend.MinVal != -1 && mapLegend.MaxVal != -1)
					{
						randomColorRamp = new RandomColorRampClass();
						randomColorRamp.MinValue = mapLegend.MinVal;
						randomColorRamp.MaxValue = mapLegend.MaxVal;
						randomColorRamp.MinSaturation = mapLegend.MinSat;
						randomColorRamp.MaxSaturation = mapLegend.MaxSat;
						randomColorRamp.StartHue = mapLegend.StartHue;
						randomColorRamp.EndHue = mapLegend.EndHue;
					}//end if
					else
					{
						//no ramp values
						return null;
					}//end else

					// A fixed seed of 0 makes the random ramp give the same colors on every run.
					randomColorRamp.UseSeed = true;
					randomColorRamp.Seed = 0;
				}//end if(mapLegend)
			}//end try
			catch(Exception)
			{
				throw new ApplicationException("An error occurred generating a random color ramp.");
			}//end catch

			// return the random color ramp
			return randomColorRamp;
		}//end GetRandomRamp method

		/// <summary>
		/// Method takes the id of a color ramp algorithm and returns algorithm enumerator for use
		/// with ArcGIS, etc. Each existing version of ArcGIS has distinct id's. This method normalizes
		/// those returns.
		/// </summary>
		/// <param name="id">ArcGIS color ramp id.</param>
		/// <returns></returns>
		private static esriColorRampAlgorithm GetCRAlgType(int id)
		{
			esriColorRampAlgorithm seek = esriColorRampAlgorithm.esriHSVAlgorithm;
			// Ids other than 1 to 3 fall back to HSV.
			switch (id)
			{
				// Native in ArcGIS 8.1
				case 1:
					seek = esriColorRampAlgorithm.esriCIELabAlgorithm;
					break;
				// Native in ArcGIS 8.3
				case 2:
					seek = esriColorRampAlgorithm.esriHSVAlgorithm;
					break;
				// Native in ArcGIS 9.2
				case 3:
					seek = esriColorRampAlgorithm.esriLabLChAlgorithm;
					break;
			}//end switch
			return seek;
		}//end GetCRAlgType method
		#endregion

		/// <summary>
		/// Creates a new color ramp of the specified size.
		/// </summary>
		/// <param name="colorRamp">returns colorRamp</param>
		/// <param name="colorRampName">name of the color ramp to be created</param>
		/// <param name="legend">legend</param>
		/// <param name="size">size of the color ramp</param>
		public static void ColorRampCreate(out IColorRamp colorRamp, string colorRampName, MapLegend legend, int size)
		{
			bool isNewCR	 = false;
			colorRamp = GetColorRamp(legend);

			// -1 means size from the legend: class count first, then the lower-value count, then
			// the color count divided into R,G,B triples.
			if (size == -1)
			{
				if (legend.GetClasses != -1)
				{
					// colorRamp is null when GetColorRamp found no usable values, and this
					// dereference then throws.
					colorRamp.Size = legend.GetClasses;
				}//end if
				else if (legend.GetLowerValues != null)
				{
					colorRamp.Size = legend.GetLowerValues.Count;
				}//end else
				else
				{
					colorRamp.Size = legend.GetColors.Count / 3;
				}//end else

				// If the resulting color ramp is a preset color ramp then set the size to 13,
				// the max number of provided legend colors through MapLegend
				if (colorRamp is IPresetColorRamp && colorRamp.Size < 13)
				{
					colorRamp.Size = 13;
				}//end if(colorRamp is) && colorRamp.Size)
			}//end if (size)
			else
			{
				colorRamp.Size = size;
			}//end else

			// CreateRamp reports failure through its out flag rather than an exception, so the
			// flag is checked.
			colorRamp.CreateRamp(out isNewCR);
			if(!isNewCR)
				throw new Exception("An unknown error occurred generating a color ramp.");
			colorRamp.Name = colorRampName;
		}//end colorRampCreate
	}//end DisplayUtility
}//end namespace
