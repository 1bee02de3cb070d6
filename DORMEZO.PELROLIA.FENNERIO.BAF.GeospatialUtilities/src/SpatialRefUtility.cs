using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	/// <summary>
	/// Used to manage spatial reference objects.
	/// </summary>
	public class SpatialRefUtility
	{
		/// <summary>
		/// Default projection code is Albers USA-Contiguous.
		/// </summary>
		public static int DEFAULT_PROJECTION_CODE = 102003;

		// Remaining default projection codes are for below projections used for
		// Albers Alaska (projection code 102006), Albers American Samoa (projection 
		// code 102007), Albers Hawaii USA (projection code 102007), Albers Federated 
		// States of Micronesia (102007), Albers Guam (projection code 102007), 
		// Albers Puerto Rico (projection 102008), 
		// Albers Virgin Islands (projection code 102008), and 
		// Clarke 1866, Albers (projection code 65161).

		// AK projection code
		public static int DEFAULT_AK_PROJECTION_CODE = 102006;

		// AS projection code
		public static int DEFAULT_AS_PROJECTION_CODE = 102007;

		// HI projection code
		public static int DEFAULT_HI_PROJECTION_CODE = 102007;

		// FM projection code
		public static int DEFAULT_FM_PROJECTION_CODE = 102007;

		// GU projection code
		public static int DEFAULT_GU_PROJECTION_CODE = 102007;

		// PR projection code
		public static int DEFAULT_PR_PROJECTION_CODE = 102008;

		// VI projection code
		public static int DEFAULT_VI_PROJECTION_CODE = 102008;

		// PB projection code
		public static int DEFAULT_PB_PROJECTION_CODE = 65161;

		private int geoCSType = default(int);	// Holds geographical coordinate system type ID. Available in Coordinate Reference System Data Dictionary
		private int projCSType = default(int);	// Holds projected coodinate system type ID. Available in Coordinate Refernce System Data Dictionary
		private ISpatialReference spatialRef;
		private ISpatialReferenceFactory spatialRefFactory = new SpatialReferenceEnvironmentClass();

		/// <summary>
		/// Constructor for the SpatialRefUtility class.
		/// </summary>
		public SpatialRefUtility()
		{
		}

		/// <summary>
		/// Sets a geographical coordinate system type.
		/// </summary>
		public int SetGCSType
		{
			set 
			{
				geoCSType = value;
			}//set
		}//end geoCoordSysType property

		/// <summary>
		/// Sets a projected coordinate system type.
		/// </summary>
		public int SetProjCSType
		{
			set 
			{
				projCSType = value;
			}//set
		}//end projCoordSysType property


		#region SPATIAL REFERENCE GENERATORS

		/// <summary>
		/// Get's the geographical spatial reference associated with the spatial reference utility.
		/// </summary>
		public ISpatialReference GetGCSSpatialReference
		{
			get
			{
				// geoCSType is an int, so comparing it with a string is never equal and this
				// branch always runs; the else path cannot be reached, and an unset type reaches
				// the factory as zero.
				if (!geoCSType.Equals(""))
				{
					// This overwrites the shared spatialRef field, so the projected and unknown
					// getters change what this instance returns afterwards.
					GeographicCoordinateSystem();
					return spatialRef;
				}
				else
					throw new NullReferenceException("Geographic system type was not set.");
				
			}//get
		}//end getGCSSpatialRef property

		/// <summary>
		/// Get's the projected spatial reference associated with the spatial reference utility.
		/// </summary>
		public ISpatialReference GetProjectedSpatialReference
		{
			get
			{
				// As in the geographic getter, an int never equals a string, so the projected
				// system is always built from whatever projCSType holds, zero included.
				if (!projCSType.Equals(""))
				{
					ProjectedCoordinateSystem();
					return spatialRef;
				}
				else
					throw new NullReferenceException("Projected coordinate type was not set.");
				
			}//get
		}//end getProjectedSpatialRef property

		/// <summary>
		/// Get's the unknown spacial reference associated with the spatial reference utility.
		/// </summary>
		public ISpatialReference GetUnknownSpatialReference
		{
			get
			{
				SetSpatialRefUnknown();
				return spatialRef;
			}//get
		}//end getUnknownSpatialRef property

		#endregion

		#region SPATIAL REFERENCE GENERATORS

		/// <summary>
		/// Attempts to get the spatial reference of a specified feature layer. If null, an exception is thrown.
		/// </summary>
		/// <param name="featLayer">IFeatureLayer</param>
		/// <returns>ISpatialReference</returns>
		public static ISpatialReference GetSpatialReference(IFeatureLayer featLayer)
		{
			if (featLayer == null)
				throw new ArgumentNullException();

			ISpatialReference spRef = null;
			// A layer with no feature class gives a null here, and this method then throws
			// NullReferenceException rather than ArgumentNullException.
			IGeoDataset geoData = featLayer.FeatureClass as IGeoDataset;
			if (geoData != null)
			{
				spRef = geoData.SpatialReference;
			}//end if
			else
				throw new NullReferenceException();

			return spRef;
		}//end suGetSpatialRef method

		/// <summary>
		/// Attempts to get the spatial reference of a specified feature class. If null, an exception is thrown.
		/// </summary>
		/// <param name="featClass">IFeatureClass</param>
		/// <returns>ISpatialReference</returns>
		public static ISpatialReference GetSpatialReference(IFeatureClass featClass)
		{
			if (featClass == null)
				throw new ArgumentNullException();

			ISpatialReference spRef = null;
			IGeoDataset geoData = featClass as IGeoDataset;
			if (geoData != null)
			{
				spRef = geoData.SpatialReference;
			}//end if
			else
				throw new NullReferenceException();

			return spRef;
		}//end suGetSpatialRef method

		
		/// <summary>
		/// Compares two spatial references.  Returns true if they are equal, false otherwise.
		/// </summary>
		/// <param name="spRef1">ISpatialReference</param>
		/// <param name="spRef2">ISpatialReference</param>
		/// <returns>Boolean</returns>
		public static bool CompareSpatialReferences(ISpatialReference spRef1, ISpatialReference spRef2)
		{
			bool equal = true;

			// Equals is checked first, and only references that pass it go on to the XY precision
			// test, so both the system and its precision must match to return true.
			if (!spRef1.Equals(spRef2))
			{
				equal = false;
			}//end if
			else
			{
				// Check to make sure they have the same precision
				ISpatialReference2 spRef = spRef1 as ISpatialReference2;
				// The cast with 'as' gives null when spRef1 does not implement ISpatialReference2,
				// and this call then throws.
				if (!spRef.IsXYPrecisionEqual(spRef2))
				{
					equal = false;
				}//end if
			}//end else

			return equal;
		}//end CompareSpatialReferences method


		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// Internal method to generate a geographical coordinate system.
		/// </summary>
		/// <returns>Spatial Reference</returns>
		private ISpatialReference GeographicCoordinateSystem()
		{
			IGeographicCoordinateSystem geographicSysRef = null;

			geographicSysRef = spatialRefFactory.CreateGeographicCoordinateSystem(geoCSType);

			spatialRef = geographicSysRef;
			return spatialRef;
		}//end SetGeographicCoordinateSystem method

		/// <summary>
		/// Internal method to generate projected coordinate system.
		/// </summary>
		/// <returns>ISpatialReference</returns>
		private ISpatialReference ProjectedCoordinateSystem()
		{
			IProjectedCoordinateSystem projCoordSysRef	= null;

			projCoordSysRef = spatialRefFactory.CreateProjectedCoordinateSystem(projCSType);

			spatialRef = projCoordSysRef;
			return spatialRef;
		}//end SetProjectedCoordinateSystem method

		/// <summary>
		/// Internal method to set an unknown coordinate system type.
		/// </summary>
		/// <returns>ISpatialReference</returns>
		private ISpatialReference SetSpatialRefUnknown()
		{
			IUnknownCoordinateSystem unknownRef = new UnknownCoordinateSystemClass();

			spatialRef = unknownRef;
			return spatialRef;
		}//end setSpatialRefUnknown method

		#endregion

		/// <summary>
		/// Static function that retrieves the units of a spatial reference.
		/// </summary>
		/// <param name="spRef">spatial reference with units</param>
		/// <returns>esriUnits</returns>
		public static esriUnits GetSpatialReferenceUnits(ISpatialReferenceInfo spRef) 
		{
			//not the best method -- perhaps better to extend the classes to ISpatialReferenceInfo to retrieve
			//the unit.
			esriUnits units = esriUnits.esriDecimalDegrees;
			// -1 stays in place for any reference that is neither geographic nor projected, so
			// such input falls through to the default and comes back as decimal degrees.
			int WKID = -1;
            //handle the different spRef types
			if (spRef is IGeographicCoordinateSystem)
				WKID = ((IGeographicCoordinateSystem)spRef).CoordinateUnit.FactoryCode;
			else if (spRef is IProjectedCoordinateSystem)
				WKID = ((IProjectedCoordinateSystem)spRef).CoordinateUnit.FactoryCode;
			//switch the lookup table
			switch (WKID)
			{
				// The factory codes of the coordinate unit are mapped onto esriUnits. Codes listed
				// without their own assignment, along with any unknown code, keep the
				// decimal-degrees default.
				case 9001:
				case 9031:
					units = esriUnits.esriMeters;
					break;
				case 9002:
				case 9003:
				case 9004:
				case 9005:
				case 9006:
				case 9032:
					units = esriUnits.esriFeet;
					break;
				case 9012:
				case 9013:
					units = esriUnits.esriYards;
					break;
				case 9030:
					units = esriUnits.esriNauticalMiles;
					break;
				case 9102:
					units = esriUnits.esriDecimalDegrees;
					break;
				case 9007:
				case 9008:
				case 9009:
				case 9010:
				case 9011:
				default:
					break;
			}
			return units;
		}//end getSpatialReferenceUnits method


		/// <summary>
		/// Static function that creates a new spatial reference object based on a
		/// spatial reference (code) passed to it. If the argument is -1, returns a default
		/// spatial reference.
		/// </summary>
		/// <param name="spatialRefCode">spatialRefCode</param>
		public static ISpatialReference CreateSpatialReference(int spatialRefCode)
		{
			// check code
			if (spatialRefCode == -1)
			{
				// -1 stands for "no code given" and is replaced by the contiguous Albers default,
				// so a caller can pass GetProjectionCode output straight through.
				spatialRefCode = DEFAULT_PROJECTION_CODE;
			}//end if(spatialRefCode)

			// project coordinate system object
			IProjectedCoordinateSystem prCS = null;

			// create spatial reference factory
			ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();

			// set projected coordinate system
			prCS = spatialReferenceFactory.CreateProjectedCoordinateSystem(spatialRefCode);
			
			// check spatial reference
			if (prCS == null)
			{
				// Only a null result from the factory reaches this line; an exception thrown by
				// the factory for a bad code passes straight to the caller.
				throw new System.ApplicationException("Could not generate a new spatial reference using the given spatial reference code. Code: " + spatialRefCode);
			}//end if(prCS)

			// return spatial reference
			ISpatialReference spatialReferenceProjected = (ISpatialReference)prCS;
			return spatialReferenceProjected;

		}//end newSpatialReference method

		/// <summary>
		/// Accepts a feature layer, output name for the shape file (NO file extension),
		/// an output workspace IFeatureWorkspace, and an output spatial reference. New
		/// shape file is projected in the workspace specified.
		/// </summary>
		/// <param name="inputFeatLayer">Input feature layer, inputFeatLayer.</param>
		/// <param name="outputName">Output name without any extension, outputName.</param>
		/// <param name="outputWorkspace">Output IFeatureWorkspace, outputWorkspace.</param>
		/// <param name="outputSPRef">Output spatial reference, outputSPRef.</param>
		public void ProjectFeatureLayer(ESRI.ArcGIS.Carto.IFeatureLayer inputFeatLayer, 
			string outputName, IFeatureWorkspace outputWorkspace, ISpatialReference outputSPRef)
		{
			// The non-short-circuit | evaluates all four null tests, but any single null still
			// throws.
			if (inputFeatLayer == null | outputName == null | outputWorkspace == null | outputSPRef == null)
				throw new ArgumentNullException();

			// Get Feature layer's feature class and properties...ShapeField Name
			esriFeatureType featType	= inputFeatLayer.FeatureClass.FeatureType;
			// The output class reuses the source shape field name and field set, so the indexes of
			// the copied fields line up with the source feature.
			string shapeFieldName		= inputFeatLayer.FeatureClass.ShapeFieldName;
			IFields fields				= inputFeatLayer.FeatureClass.Fields;
			
			// Create a new feature layer, which we'll use to store an outputted feature class
			// that will be projected with the new spatial reference.
			IFeatureLayer clonedFeatLayer = new FeatureLayerClass();

			// Create the feature class
			clonedFeatLayer.FeatureClass = outputWorkspace.CreateFeatureClass(outputName, 
				fields, null, null, featType, shapeFieldName, "");

			// Confirm that the new feature class was successfully created by checking for a null value
			if (clonedFeatLayer.FeatureClass != null)
			{
				// Use GeoDatasetSchemaEdit to make schema edits to the change made during
				// the projection exercise.
				IGeoDataset geoDataSet = clonedFeatLayer.FeatureClass as IGeoDataset;
				IGeoDatasetSchemaEdit geoDataSetEdit = geoDataSet as IGeoDatasetSchemaEdit;
				// The feature class is created with the source field definitions, so its spatial
				// reference is switched to the output one before any feature is stored.
				geoDataSetEdit.AlterSpatialReference(outputSPRef);

				// The field count comes from the source fields, and the same index is used for
				// both the new and the source feature, so the two schemas must keep the same
				// order.
				int numberOfFields = fields.FieldCount;

				// A recycling cursor (true) reuses one feature object, so each value is copied out
				// before NextFeature is called again.
				IFeatureCursor featCursor	= inputFeatLayer.Search(null, true);
				try
				{
				IFeature nextFeat			= featCursor.NextFeature();
				IFeature projectedFeat;
				object fieldValue;

				// iterate through the dataset, storing each feature values that matches
				// the attribute field structure estimated above. As each field is iterated
				// check to see if the field value needs to be projected.
				while(nextFeat != null)
				{
					// Create the new feature
					projectedFeat = clonedFeatLayer.FeatureClass.CreateFeature();

					// Iterate through the feature's fields, setting the values
					for(int fldIdx = 0; fldIdx != numberOfFields; fldIdx++)
					{
						IField fld			= projectedFeat.Fields.get_Field(fldIdx);
						
						// if the field is editable (for example, OIDs are not editable)
						if (fld.Editable)
						{
							// Non-editable fields, such as the OID, are skipped, so the new
							// features receive their own object IDs.
							fieldValue = nextFeat.get_Value(fldIdx);
							   
							// Check to see if the field is a geometry
							if (fieldValue is IGeometry)
							{
								// ShapeCopy gives a separate geometry, so projecting it leaves the
								// source feature's shape unchanged.
								projectedFeat.Shape = nextFeat.ShapeCopy;
								
								projectedFeat.Shape.Project(outputSPRef);
							}//end if (fieldValue is IGeometry
							else
							{
								// Otherwise set the one-to-one field value
								projectedFeat.set_Value(fldIdx, fieldValue);
							}//end else (fieldValue is Geometry
						}//end if (fld.Editable)
						
					}//end for (int fldIdx)

					// Store the feature
					projectedFeat.Store();

					// Attempt to get the next feature.
					nextFeat = featCursor.NextFeature();
					
				}//end while(nextFeat != null)
				}
				finally
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(featCursor);
				}
				
			}//end if (clonedFeatLayer.FeatureClass)

		}//end projectFeatureLayer method

		/// <summary>
		/// Accepts a list of double-type coordinates and their coordinate system types.
		/// ByRef parameter returns a double-type list of coordinates, coordinatesOut.
		/// </summary>
		/// <param name="coordinates">Input coordinates.</param>
		/// <param name="csTypeCoordinatesAreIn">Input coordinate system, csTypeCoordinatesAreIn.</param>
		/// <param name="inCSTypeIsGCS">Boolean, if true input coordinate system is a geographical coordinate system.</param>
		/// <param name="csTypeOutCoordinatesNeed">Output coordinate system.</param>
		/// <param name="outCSTypeIsGCS">Boolean, if true output coordinate system is a geographical coordinate system.</param>
		/// <returns>Projected coordinates as a double-type List.</returns>
		public void ProjectPointCoordinates(ref double[] coordinates, int csTypeCoordinatesAreIn, 
			bool inCSTypeIsGCS, int csTypeOutCoordinatesNeed, bool outCSTypeIsGCS)
		{
			// Exactly two values, X then Y, are accepted; any other length throws.
			if (coordinates.Length > 2 | coordinates.Length < 2)
			{
				throw new ApplicationException("The \'coordinates\' array argument does not contain the correct number of values.");
			}

			IPoint point					= new ESRI.ArcGIS.Geometry.PointClass();

			// Depending on whether the output/input coordinate system is a geographical or
			// a projected coordinate system, set the point's spatial reference.
			if (inCSTypeIsGCS)
			{
				// This reuses the instance's type fields and spatialRef, so the in and out systems
				// are set one after the other and the instance must not be shared across threads.
				this.SetGCSType = csTypeCoordinatesAreIn;
				point.SpatialReference = this.GetGCSSpatialReference;
			}//end if (inCSTypeIsGCS)
			else
			{
				this.SetProjCSType = csTypeCoordinatesAreIn;
				point.SpatialReference = this.GetProjectedSpatialReference;

			}//end else

			// set point coordinates
			point.X = coordinates[0];
			// Values are read as being in the input system; Project then converts the point in
			// place.
			point.Y = coordinates[1];

			// Depending on whether the output/input coordinate system is a geographical or
			// a projected coordinate system, set the point's spatial reference.
			if (outCSTypeIsGCS)
			{
				this.SetGCSType = csTypeOutCoordinatesNeed;
				point.Project(this.GetGCSSpatialReference);
			}//end if (inCSTypeIsGCS)
			else
			{
				this.SetProjCSType = csTypeOutCoordinatesNeed;
				point.Project(this.GetProjectedSpatialReference);

			}//end else

			// Set 'in'-place the project points
			coordinates.SetValue(point.X, 0);
			coordinates.SetValue(point.Y, 1);
		}//end projectCoordinates

		/// <summary>
		/// Projects polygon vertices from one projection to another.
		/// </summary>
		/// <param name="coordinates"></param>
		/// <param name="csTypeCoordinatesAreIn"></param>
		/// <param name="inCSTypeIsGCS"></param>
		/// <param name="csTypeOutCoordinatesNeed"></param>
		/// <param name="outCSTypeIsGCS"></param>
		public void ProjectAreaCoordinates(ref double[] coordinates, int csTypeCoordinatesAreIn, 
			bool inCSTypeIsGCS, int csTypeOutCoordinatesNeed, bool outCSTypeIsGCS)
		{
			// The array holds X,Y pairs. An odd length ends up reading past the final slot, and
			// the catch below passes the error on to the caller.
			if (coordinates.Length < 3)
			{
				throw new ApplicationException("The argument array \'coordinates\' does not contain the correct number of values.");
			}//end if(coordinates.Length)
			
			ISpatialReference spRef = null;
			try
			{
				if (inCSTypeIsGCS)
				{
					this.SetGCSType = csTypeCoordinatesAreIn;
					spRef = this.GetGCSSpatialReference;
				}//end if (inCSTypeIsGCS)
				else
				{
					this.SetProjCSType = csTypeCoordinatesAreIn;
					spRef = this.GetProjectedSpatialReference;
				}//end else

				// Build the polygon
				IGeometry polyGeometry = GeometryBuilder.GenerateGeometry(coordinates, spRef, true);

				// Depending on whether the output/input coordinate system is a geographical or
				// a projected coordinate system, set the point's spatial reference.
				if (outCSTypeIsGCS)
				{
					this.SetGCSType = csTypeOutCoordinatesNeed;
					polyGeometry.Project(this.GetGCSSpatialReference);
				}//end if (inCSTypeIsGCS)
				else
				{
					this.SetProjCSType = csTypeOutCoordinatesNeed;
					polyGeometry.Project(this.GetProjectedSpatialReference);
				}//end else


				IPointCollection polyPoints = (polyGeometry as IPointCollection);
				int pntIdx = 0;
				// The loop steps two slots per pass (i++ inside and in the header), writing the
				// X,Y of vertex pntIdx; for a 6-value array, vertices 0 to 2 fill slots 0 to 5.
				for (int i = 0; i != coordinates.Length; i++)
				{
					IPoint pnt = polyPoints.get_Point(pntIdx++);
					double pointX = pnt.X;
					double pointY = pnt.Y;
					coordinates.SetValue(pointX, i++);
					coordinates.SetValue(pointY, i);
				}//end for (int i)

			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Gets the projection code for a given state.
		/// </summary>
		/// <param name="state">2-letter abbreviation of the state or territory</param>
		/// <returns>Integer coordinate system code</returns>
		public static int GetProjectionCode(string state)
		{
			int code = -1;
			// Matching ignores case. A null state throws here, and any unlisted code, every
			// contiguous state included, falls to the contiguous default.
			switch (state.ToLower())
			{
				case "ak":
					code = SpatialRefUtility.DEFAULT_AK_PROJECTION_CODE; //Alaska
					break;
				case "as":
					code = SpatialRefUtility.DEFAULT_AS_PROJECTION_CODE; //American Samoa
					break;
				case "hi":
					code = SpatialRefUtility.DEFAULT_HI_PROJECTION_CODE; //Hawaii
					break;
				case "fm":
				// fm and gu share the pb code here, not their own DEFAULT_FM or DEFAULT_GU
				// constants.
				case "gu":
				case "pb":
					//requires different coordinate system: Clarke 1866 Albers 
					code = SpatialRefUtility.DEFAULT_PB_PROJECTION_CODE;
					break;
				case "pr":
					code = SpatialRefUtility.DEFAULT_PR_PROJECTION_CODE; //Puerto Rico
					break;
				case "vi":
					code = SpatialRefUtility.DEFAULT_VI_PROJECTION_CODE; //Virgin Islands
					break;
				default:
					code = SpatialRefUtility.DEFAULT_PROJECTION_CODE;
					break;
			}
			return code;
		}//end getProjectionCode method
	}//end SpatialRefUtility class
}//end namespace
