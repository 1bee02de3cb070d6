/*
 * Reads a legend definition from an XML file once at construction and exposes its ramp, symbol,
 * font, line, label and color settings as properties. SetProperties fills all state in one pass:
 * scalar attributes first, then label order indexes remapped to zero base, then values and labels
 * reordered by OrderValues when those indexes are unique, and finally the color fields chosen by
 * the ramp type. Fields the chosen branch does not read keep -1 or null, so callers should check
 * RampIdx before trusting ramp-specific properties.
 */
namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	using System;
	using System.Collections;

	using BAF.FileManagement.FileIO;

	public class MapLegend
	{			
		private	ReadXML_2				rXml;
		private	ArrayList		aRed;
		private	ArrayList		aGreen;
		private	ArrayList		aBlue;
		/// <summary>
		/// Ramp type from ColorRampType; 0, 1 and 2 select the standard, gradient and pure
		/// branches, and any other value reads no color fields.
		/// </summary>
		private	int				typeIdx = -1;
		private string			type;
		private string			shapeType;
		/// <summary>
		/// Read only for gradient ramps: 0 or 1 fills the single lower and upper RGB fields, above
		/// 1 fills the aLColor and aUColor lists.
		/// </summary>
		private int				rampCnt = -1;
		private string			fillStyle;
		private string			lineStyle;
		private string			markerStyle;
		private string			fontType;
		private decimal			size = -1;
		private int				redFont = -1;
		private int				greenFont = -1;
		private int				blueFont = -1;
		private string			lineType;
		private decimal			width = -1;
        private int				redLn = -1;
        private int				greenLn = -1;
		private int				blueLn = -1;
		private int				transparency = -1;
		private int				minVal = -1;
		private int				maxVal = -1;
		private int				minSat = -1;
		private int				maxSat = -1;
		private int				startHue = -1;
		private int				endHue = -1;
		private int				lPart = -1;
		private int				uPart = -1;
		private int				lRed = -1;
        private int				lGreen = -1;
        private int				lBlue = -1;
		private int				uRed = -1;
        private int				uGreen = -1;
        private int				uBlue = -1;
		private int             classes = -1;
		private int             colorRampAlgorithm = -1;
		
		/// <summary>
		/// Created up front so the AddRange calls can append without a null check; both stay empty
		/// unless a gradient ramp has a count above one.
		/// </summary>
		private ArrayList	aLColor = new ArrayList();
		private ArrayList	aUColor = new ArrayList();
		private ArrayList	values;
		private ArrayList	labels;
		private ArrayList	lower_values;
		private ArrayList	upper_values;
		/// <summary>
		/// Zero-based target positions as strings, one per label, used to move values, labels and
		/// pure ramp colors.
		/// </summary>
		private ArrayList	orders;
		/// <summary>
		/// Flattened RGB triples for a pure ramp: red, green and blue of entry 0, then of entry 1,
		/// and so on.
		/// </summary>
		private ArrayList	colors;
			
		#region Constructors
		public MapLegend (string xmlFile)
		{
			rXml = new ReadXML_2(xmlFile);

			if (rXml != null)
				SetProperties();
		}
		#endregion

		#region Public Properties
		public int RampIdx
		{
			get { return typeIdx; }
		}

		public string RampName
		{
			get { return type; }
		}

		public int RampCount
		{
			get { return rampCnt; }
		}

		/// <summary>
		/// The setter discards its value, so this reports only what SetProperties read for a
		/// standard ramp, or -1 for other ramp types.
		/// </summary>
		public int  MinVal
		{
			get { return minVal; }
			set { }
		}

		public int MaxVal
		{
			get { return maxVal; }
			set { }
		}

		public int MinSat
		{
			get{ return minSat; }
			set { }
		}

		public int MaxSat
		{
			get{ return maxSat; }
			set { }
		}

		public int StartHue
		{
			get { return startHue; }
			set { }
		}

		public int EndHue
		{
			get { return endHue; }
			set { }
		}

		public int LowerPart
		{
			get { return lPart; }
			set { }
		}

		/// <summary>
		/// Values read from XML are stored unchecked, but assignments here must lie in 0 to 255;
		/// for example, 256 throws.
		/// </summary>
		public int LowerRampRed
		{
			get {return lRed;}
			set{ if (value >= 0 && value <= 255) {lRed = value;} else{throw new ArgumentOutOfRangeException("Lower Red",value,"The lower red must be assigned a value between 0 and 255.");}}
		}

		public int LowerRampGreen
		{
			get {return lGreen;}
			set{ if (value >= 0 && value <= 255) {lGreen = value;} else{throw new ArgumentOutOfRangeException("Lower Green",value,"The lower green must be assigned a value between 0 and 255.");}}
		}

		public int LowerRampBlue
		{
			get {return lBlue;}
			set{ if (value >= 0 && value <= 255) {lBlue = value;} else{throw new ArgumentOutOfRangeException("Lower Blue",value,"The lower blue must be assigned a value between 0 and 255.");}}
		}
		/// <summary>
		/// For ramp counts above one, holds the red values of the ramps, then the green, then the
		/// blue.
		/// </summary>
		public ArrayList LowerRamps
		{
			get {return aLColor;}
		}

		public int UpperPart
		{
			get { return uPart; }
			set { }
		}

		public int  UpperRampRed
		{
			get {return uRed;}
			set{ if (value >= 0 && value <= 255) {uRed = value;} else{throw new ArgumentOutOfRangeException("Upper Red",value,"The upper red must be assigned a value between 0 and 255.");}}
		}

		public int UpperRampGreen
		{
			get {return uGreen;}
			set{ if (value >= 0 && value <= 255) {uGreen = value;} else{throw new ArgumentOutOfRangeException("Upper Green",value,"The upper green must be assigned a value between 0 and 255.");}}
		}

		public int  UpperRampBlue
		{
			get {return uBlue;}
			set{ if (value >= 0 && value <= 255) {uBlue = value;} else{throw new ArgumentOutOfRangeException("Upper Blue",value,"The upper blue must be assigned a value between 0 and 255.");}}
		}
		public ArrayList UpperRamps
		{
			get {return aUColor;}
		}

		public int ColorRampAlgorithm
		{
			get {return colorRampAlgorithm;}
		}

		public string FeatureType
		{
			get { return shapeType; }
		}

		public string Style
		{
			get { return fillStyle; }
		}

		public string FontType
		{
			get { return fontType; }
		}

		public decimal FontSize
		{
			get { return size; }
		}

		public int FontRed
		{
			get { return redFont; }
		}

		public int FontGreen
		{
			get { return greenFont; }
		}

		public int FontBlue
		{
			get { return blueFont; }
		}

		public string LineType
		{
			get { return lineType; }
		}

		public decimal LineWidth
		{
			get { return width; }
		}

		public int LineRed
		{
			get { return redLn; }
		}

		public int LineGreen
		{
			get { return greenLn; }
		}

		public int LineBlue
		{
			get { return blueLn; }
		}

		public int Transparency
		{
			get { return transparency; }
		}

		/// <summary>
		/// Returns -1 when the XML gives 0 classes, because SetProperties maps 0 to -1.
		/// </summary>
		public int GetClasses
		{
			get { return classes; }
		}

		public ArrayList GetLowerValues
		{
			get { return lower_values;}
		}

		public ArrayList GetUpperValues
		{
			get { return upper_values;}
		}

		public ArrayList GetValues
		{
			get { return values;}
		}

		public ArrayList GetLabels
		{
			get { return labels;}
		}

		public ArrayList GetValueSequences
		{
			get { return orders;}
		}

		public ArrayList GetColors
		{
			get{return colors;}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Moves entry i to position orders[i] by removing and inserting at that index, so counts
		/// never change; values A,B,C with orders 2,0,1 trace to B,C,A. An index outside the list
		/// throws. Afterwards orders is sorted in place as strings, and when values or labels are
		/// missing, orders is set to null, which also skips the pure ramp reordering.
		/// </summary>
		public void OrderValues()
		{
			if (values != null && labels != null)
			{
				ArrayList valuesDup = (ArrayList)values.Clone();
				ArrayList labelsDup = (ArrayList)labels.Clone();

				
				try
				{
					int i = 0;
					int index;
					foreach (string s in orders)
					{
						index = Convert.ToInt32(s);
						values.RemoveAt(index);
						labels.RemoveAt(index);
						values.Insert(index,valuesDup[i]);
						labels.Insert(index,labelsDup[i++]);
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				
				// sort the order values
				orders.Sort();
				
			}
			else
				orders = null;
		}
		#endregion

		#region Private Methods
		private void SetProperties()
		{
			if (rXml != null)
			{
				typeIdx = Convert.ToInt16(rXml.GetAttribute("ColorRampType","type"));
				type = rXml.GetAttribute("ColorRampType","name");
				
				// legend_symbols
				shapeType = rXml.GetAttribute("Legend_Symbols","shapeType");
				// A null shapeType throws here; only polygon, line and point read a style, and
				// only fillStyle is exposed through a property.
				switch (shapeType.ToLower())
				{
					case "polygon":
						fillStyle = rXml.GetAttribute("Styles","fillStyle");
						break;
					case "line":
						lineStyle = rXml.GetAttribute("Styles","lineStyle");
						break;
					case "point":
						markerStyle = rXml.GetAttribute("Styles","markerStyle");
						break;
				}

				// fonts
				fontType = rXml.GetAttribute("Font","type");
				size = Convert.ToDecimal(rXml.GetAttribute("Font","size"));
				redFont = Convert.ToInt16(rXml.GetAttribute("Font","red"));
				greenFont = Convert.ToInt16(rXml.GetAttribute("Font","green"));
				blueFont = Convert.ToInt16(rXml.GetAttribute("Font","blue"));
				
				// lines
				lineType = rXml.GetAttribute("Line","type");
				width = Convert.ToDecimal(rXml.GetAttribute("Line","width"));
				redLn = Convert.ToInt16(rXml.GetAttribute("Line","red"));
				greenLn = Convert.ToInt16(rXml.GetAttribute("Line","green"));
				blueLn = Convert.ToInt16(rXml.GetAttribute("Line","blue"));

				// legends
				transparency = Convert.ToInt16(rXml.GetAttribute("Legend_Elements","transparency"));

				// labels
				ArrayList attributes = new ArrayList();
				orders = new ArrayList();
				attributes =  rXml.GetAttributes("Labels","order");

				// The ordering specified in the XML is 1-n with no 0 values. 
				// Remap to index base 0
				if (attributes != null)
				{
					// An empty order list leaves orders as an empty, non-null list, so the later
					// reordering loops run zero times.
					if (attributes.Count < 1)
						attributes = null;
					else
					{
						// Any "0" marks the list as already zero-based and it is used as is;
						// otherwise each entry shifts down by one, e.g. 1,3,2 becomes 0,2,1.
						if(!attributes.Contains("0"))
						{
							foreach (string s in attributes)
							{
								int i = Convert.ToInt32(s) -1;
								orders.Add(i.ToString());
							}
						}
						else
							orders = attributes;
					}
				}

				lower_values = rXml.GetAttributes("Labels","lower_value");
				upper_values = rXml.GetAttributes("Labels","upper_value");
				// Runs before labels are read, so it can only generate labels from lower and upper
				// values; the XML labels read below replace them whenever GetAttributes returns a
				// list.
				SetLabelNames();
				// Because labels is usually null at this point, this branch normally runs and
				// reads values from the XML.
				if (values == null || labels == null)
				{
					values = rXml.GetAttributes("Labels","value");
					labels = rXml.GetAttributes("Labels","label") ?? labels;
				}
				
				classes = Convert.ToInt16(rXml.GetAttribute("Legend_Elements","classes"));
				if (classes == 0)
					classes = -1;
				
				// If the arraylist contains duplicate values there is an error in the XML file
				// Or if the arrays have not been specified in the XML file for this type of map legend
				ArrayList colorOrders = (orders != null) ? new ArrayList(orders) : null;
				// colorOrders, copied just above, keeps the unsorted sequence because OrderValues
				// sorts orders in place; the pure ramp branch uses that copy to move colors the
				// same way as labels.
				if (orders != null)
				{
					ArrayList dup = new ArrayList();
					// Ordering runs only when every order index is unique, since a repeated index
					// would overwrite one item and lose another.
					bool noDuplicates = true;
					foreach (string o in orders)
					{
						if(dup.Contains(o))
						{
							noDuplicates = false;
							break;
						}
						else
							dup.Add(o);
					}
					
					// Now order the labels/values.
					if (noDuplicates)
						OrderValues();
				}
				
				// color
				switch (typeIdx)
				{
					// Reads the value, saturation and hue ranges; no color lists are touched.
					case 0:
						// Standard Ramp
						minVal = Convert.ToInt16(rXml.GetAttribute("Values","min"));
						maxVal = Convert.ToInt16(rXml.GetAttribute("Values","max"));
						minSat = Convert.ToInt16(rXml.GetAttribute("Saturation","min"));
						maxSat = Convert.ToInt16(rXml.GetAttribute("Saturation","max"));
						startHue = Convert.ToInt16(rXml.GetAttribute("Hue","start"));
						endHue = Convert.ToInt16(rXml.GetAttribute("Hue","end"));
						break;

					case 1:
						// Gradient Ramp
		
						// The color algorithms are as follows: 0= RGB, 1=CMY, 2=HSV
						colorRampAlgorithm = Convert.ToInt16(rXml.GetAttribute("LowerColor","algorithm"));
						rampCnt = Convert.ToInt16(rXml.GetAttribute("ColorRampType","count"));
						lPart = Convert.ToInt16(rXml.GetAttribute("LowerColor","part"));
						uPart = Convert.ToInt16(rXml.GetAttribute("UpperColor","part"));
						// A negative count reads neither the single colors nor the lists, leaving
						// only the algorithm and part fields set.
						if (rampCnt == 1 || rampCnt == 0)
						{	
							lRed = Convert.ToInt16(rXml.GetAttribute("LowerColor","red"));
							lGreen = Convert.ToInt16(rXml.GetAttribute("LowerColor","green"));
							lBlue = Convert.ToInt16(rXml.GetAttribute("LowerColor","blue"));
							uRed = Convert.ToInt16(rXml.GetAttribute("UpperColor","red"));
							uGreen = Convert.ToInt16(rXml.GetAttribute("UpperColor","green"));
							uBlue = Convert.ToInt16(rXml.GetAttribute("UpperColor","blue"));
						}
						else if (rampCnt > 1)
						{
							// The lists hold every ramp's red values, then green, then blue.
							aLColor.AddRange(rXml.GetAttributes("LowerColor","red"));
							aLColor.AddRange(rXml.GetAttributes("LowerColor","green"));
							aLColor.AddRange(rXml.GetAttributes("LowerColor","blue"));
							aUColor.AddRange(rXml.GetAttributes("UpperColor","red"));
							aUColor.AddRange(rXml.GetAttributes("UpperColor","green"));
							aUColor.AddRange(rXml.GetAttributes("UpperColor","blue"));
						}
						break;
					
					case 2:
						//  Pure Ramp
						aRed = rXml.GetAttributes("Color","red");
						aGreen = rXml.GetAttributes("Color","green");
						aBlue = rXml.GetAttributes("Color","blue");
						
						// Now order the RGB values with the optional sequences
						if (orders != null)
						{
							// Snapshots in XML order supply the source entries while each order
							// moves entry i to position colorOrders[i]; all three color lists must
							// be at least as long as the highest order index.
							ArrayList temp_R = new ArrayList(aRed);
							ArrayList temp_G = new ArrayList(aGreen);					
							ArrayList temp_B = new ArrayList(aBlue);
							int i = 0;
							foreach (string s in colorOrders)
							{
								aRed.RemoveAt(Convert.ToInt32(s));
								aRed.Insert(Convert.ToInt32(s),temp_R[i]);
								aGreen.RemoveAt(Convert.ToInt32(s));
								aGreen.Insert(Convert.ToInt32(s),temp_G[i]);
								aBlue.RemoveAt(Convert.ToInt32(s));
								aBlue.Insert(Convert.ToInt32(s),temp_B[i]);
								i++;
							}
							aRed.TrimToSize();
							aGreen.TrimToSize();
							aBlue.TrimToSize();
						}

						colors = new ArrayList();
						// Interleaves the lists, e.g. reds 255,0, greens 0,128 and blues 0,64 give
						// 255,0,0,0,128,64; green and blue must be at least as long as red.
						for (int i = 0; i != aRed.Count; i++)
						{
							colors.Add(aRed[i]);
							colors.Add(aGreen[i]);
							colors.Add(aBlue[i]);
						}

						break;
			
				}	// end switch
			}	// end if
		}
		
		/// <summary>
		/// Builds labels such as "0-10" by pairing each lower value with the upper value at the
		/// same index, only when no labels exist yet; upper_values must be non-null and at least as
		/// long as lower_values.
		/// </summary>
		private void SetLabelNames()
		{
			if (labels == null && lower_values != null)
			{
				labels = new ArrayList();
				for (int i = 0; i != lower_values.Count; i++)
				{
					labels.Add(lower_values[i] + "-" + upper_values[i]);
				}
			}
		}
		#endregion
	}
}
