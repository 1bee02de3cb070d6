namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	using System;

	using ESRI.ArcGIS.esriSystem;
	using ESRI.ArcGIS.Geometry;
	using ESRI.ArcGIS.Geodatabase;

	/// <summary>
	/// This class will create all geometry objects for a given context.
	/// </summary>
	public class GeometryBuilder : SpatialRefUtility
	{
		public const string NULL_GEOMETRY = "Null geometry reference.";
		public const string EMPTY_GEOMETRY = "Invalid polygon: Zero area.";
		public const string INVALID_COORDINATE_ARRAY = "Invalid coordinate array.";
		public const string NOT_ENOUGH_POINTS = "Invalid polygon: Only {0} points.";
		public const string SELF_INTERSECTING = "Invalid polygon: Self-intersecting.";

		/// <summary>
		/// Each point takes two values (x, y) and each line segment four (from x, from y, to x, to
		/// y).
		/// </summary>
		private int POINT_COORDINATE_CNT = 2;
		private int LNSEGMENT_COORDINATE_CNT = 4;

		#region Geometry
		// Default Constructor
		public GeometryBuilder()
		{
			GetClassConstants();
		}

		/// <summary>
		/// This method will take an array XY coordinate sets ([0]=x,[1]=y),([0]=x,[1]=y)...and create a polyline.
		/// </summary>
		/// <param name="xySets">An array of xy coordinates.</param>
		/// <returns>IPolyLine</returns>
		public IPolyline CreatePolyLine(double[,] xySets)
		{
			// The number of difference coordinate start and end point
			ISegment []lines = new LineClass[xySets.Length / LNSEGMENT_COORDINATE_CNT];
			
			IGeometryBridge geometryBridge = new GeometryEnvironmentClass();
			ISegmentCollection polylineSegments = new Polyline();
			
			if (lines.Length > 0)
			{
				int j;
				for (int i = 0; i != lines.Length; i++)
				{
					j = 0;
					double[] fromPoint = {xySets[i,j++],xySets[i,j++]};
					double[] toPoint = {xySets[i,j++],xySets[i,j]};

					ILine l = CreateLine(fromPoint, toPoint);
					lines.SetValue(l,i);
				}
			}
			else
				throw new ArgumentException(INVALID_COORDINATE_ARRAY);

			geometryBridge.AddSegments(polylineSegments, ref lines);
			
			//  Cast the segment collection into a polyline
			//  and return the polyline geometry.
			IPolyline polyLine = polylineSegments as IPolyline;
			return polyLine;
		}

		/// <summary>
		/// This method will create a line from two points.
		/// </summary>
		/// <param name="fromPoint">XY coordinate array from a feature (ex. myFeature.point.x,myFeature.point.y).</param>
		/// <param name="toPoint">XY coordinate array from a feature (ex. myFeature.point.x,myFeature.point.y).</param>
		/// <returns>ILine</returns>
		public ILine CreateLine(double[] fromPoint, double[] toPoint)
		{
			ILine l = null;
			
			// Validate the coordinates passed in.
			if (fromPoint.Length == POINT_COORDINATE_CNT && toPoint.Length == POINT_COORDINATE_CNT)
			{
				l = new LineClass();
				l.PutCoords(CreatePoint(fromPoint[0],fromPoint[1]), CreatePoint(toPoint[0],toPoint[1]));

			}
			else
				throw new ArgumentException(INVALID_COORDINATE_ARRAY);

			return l;
		}

		/// <summary>
		/// This method will take a XY point to make a point geometry.
		/// </summary>
		/// <param name="x">An point for the x coordinate axis.</param>
		/// <param name="y">An point for the y coordinate axis.</param>
		/// <returns>An IPoint object is returned.</returns>
		internal IPoint CreatePoint(double x, double y)
		{
			IPoint p = new PointClass();
			p.PutCoords(x, y);

			return p;
		}

		/// <summary>
		/// This method allows the user to create a polygon feature from a
		/// cached array of x and y coordinates.
		/// </summary>
		/// <param name="pntCoordinates">All the x and y values in alternating order.</param>
		/// <param name="isExterior">A flag that tells if the polygon is an excerior or interior polygon.</param>
		/// <param name="reverseCoords">A flag to reverse to orientation of the coordinate array)</param>
		/// <returns>An IPolygon object is returned.</returns>
		public IPolygon CreatePolygon(double[] pntCoordinates, bool isExterior, bool reverseCoords)
		{
			//  Validate that we have enough points to create a polygon
			//  (ie.  We have at least 2(4 total) points)
			if (pntCoordinates.Length < 8)
				throw new ApplicationException(string.Format(NOT_ENOUGH_POINTS,pntCoordinates.Length/2));

			IPointCollection4 polyCollection = new PolygonClass();
			PopulatePointCollection(ref polyCollection, pntCoordinates);

			// Guards against a partial load; for example, 10 values must give exactly 5 points.
			if (polyCollection.PointCount != pntCoordinates.Length/POINT_COORDINATE_CNT)
				throw new ArgumentException(INVALID_COORDINATE_ARRAY);
			
			// check to see if the point collection will have a surface area
			// create an empty polygon from the point collection
			IPolygon simplePolygon = polyCollection as IPolygon;
			if (simplePolygon == null)
				return null;
			
			//  Sets the polygon geometry and verifies that the polygon orientation is correct
			simplePolygon.SimplifyPreserveFromTo();

			//  Verify that we did not create a self intersecting polygon
			if (simplePolygon.ExteriorRingCount != 1)
				throw new ArgumentException(SELF_INTERSECTING);
			
			// Add another check to make sure that we did not create a self intersecting polygon
			ITopologicalOperator3 topo_simple = simplePolygon as ITopologicalOperator3;
			esriNonSimpleReasonEnum isSimple= esriNonSimpleReasonEnum.esriNonSimpleOK;
			// Only self intersection fails here; other non-simple reasons are let through.
			if (!topo_simple.get_IsSimpleEx(out isSimple) && isSimple == esriNonSimpleReasonEnum.esriNonSimpleSelfIntersections)
				throw new ArgumentException(SELF_INTERSECTING);
			
			// Depending on what polyShape we are trying to create 
			// we may have to reverse the orientation.
			if (reverseCoords)
			{
				simplePolygon.ReverseOrientation();
			}

			int extRingCount = simplePolygon.ExteriorRingCount;
			// A single & evaluates both sides, which gives the same result as && here because both
			// sides are plain booleans.
			if (extRingCount < 1 &  isExterior)
			{
				simplePolygon.ReverseOrientation();
			}

			return simplePolygon;
		}

		/// <summary>
		/// This method allows the user to create a point collection from a
		/// cached array of x and y coordinates.
		/// </summary>
		/// <param name="pntCoordinates">All the x and y values in alternating order.</param>
		/// <returns>An IPointCollection object is returned.</returns>
		public IPointCollection GetPointCollection(double[] pntCoordinates)
		{
			IPointCollection4 pointCollection = new Multipoint();
			PopulatePointCollection(ref pointCollection, pntCoordinates);
			
			if (pointCollection.PointCount != pntCoordinates.Length/POINT_COORDINATE_CNT)
				throw new ArgumentException(INVALID_COORDINATE_ARRAY);
			
			// send back the populated point collection
			return pointCollection;
		}

		private void PopulatePointCollection(ref IPointCollection4 pntCollection, double[] coordinates)
		{
			// Populate the polygon data
			IPoint []p = new PointClass[coordinates.Length/POINT_COORDINATE_CNT];
			int j = 0;

			IGeometryBridge geometryBridge = new GeometryEnvironmentClass();
			// The loop index moves by two per point, one in the call and one in the loop header,
			// so an odd-length array reads past its end and throws.
			for (int i = 0; i != coordinates.Length;i++)
			{
				IPoint ip = CreatePoint(coordinates[i++],coordinates[i]);
				if (ip != null)
					p.SetValue(ip,j++);
				else
					throw new Exception("A point geometry could not be constructed from the coordinates.");
				
			}
			geometryBridge.AddPoints(pntCollection, ref p);
		}

		/// <summary>
		/// This method will return an object containing the geometry definition of the given geometry.
		/// </summary>
		/// <param name="geom"></param>
		/// <returns></returns>
		public static IGeometryDef PopulateGeomDef(IGeometry geom)
		{
			if (geom == null)
				throw new ArgumentException();

			IGeometryDef geomDef = new GeometryDefClass();
			IGeometryDefEdit geomDefEdit = geomDef as IGeometryDefEdit;
			
			// Geometry type will be a multipart combination of either points, lines, or polyons, but might also be multipatch
			geomDefEdit.GeometryType_2 = geom.GeometryType;
			// Z and M are turned off no matter what the source geometry carries.
			geomDefEdit.AvgNumPoints_2 = 0;
			geomDefEdit.GridCount_2 = 0;
			geomDefEdit.HasM_2 = false;
			geomDefEdit.HasZ_2 = false;
			geomDefEdit.SpatialReference_2 = geom.SpatialReference;
			return geomDef;
		}

		/// <summary>
		/// This method checks a coordinate array for consecutive duplicate coordinates.
		/// </summary>
		/// <param name="coordinates">An array of coordinates in alternating x,y format.</param>
		/// <param name="removeDuplicates">True, will bypass error handling. False, will return the error.</param>
		public static void CheckForDuplicateCoordinates(ref double[] coordinates, bool removeDuplicates)
		{
			double startpointX = double.NaN;
			double startpointY = double.NaN;

			//  If removeDuplicates is false then break out after we find a duplicate point.

			for (int j=0; j != coordinates.Length;j++)
			{
				double x = coordinates[j++];
				double y = coordinates[j];
				// NaN marks that no previous point exists yet, so the first pair is always
				// accepted.
				if (double.IsNaN(startpointX) || x != startpointX | y != startpointY)
				{
					startpointX = x;
					startpointY = y;
					continue;
				}
				
				if (!removeDuplicates)
					throw new System.ApplicationException("Duplicate coordinates were found within the coordinate collection, process cannot continue." + "\n" + "A point at position " + ((j -1) / 2).ToString() + " was duplicated. Duplicated coordinate was: " + x + "," + y);

				startpointX = x;
				startpointY = y;
			}
		}

		/// <summary>
		/// This method will check to ensure that the beginning and ending coordinates are the same.
		/// </summary>
		/// <param name="coordinates">A coordinate array that describes a polygon geometry.</param>
		public static void VerifyBeginEndPoint(double[] coordinates)
		{
			//  If this is our exterior point or an exterior shape
			//  then we have to verify that the first and last point
			//  are the same

			double firstXPoint = coordinates[0];
			double firstYPoint = coordinates[1];
			// Needs at least two values; a shorter array throws on the index.
			double lastXPoint = coordinates[coordinates.Length - 2];
			double lastYPoint = coordinates[coordinates.Length - 1];
			if (firstXPoint != lastXPoint | firstYPoint != lastYPoint)
				throw new ApplicationException("Beginning and ending point do not match. These coordinates would not create a closed polygon.");
		}

		public void ConvertUnits(ref double[] coordinates, esriUnits fromUnits, esriUnits toUnits)
		{
			IUnitConverter uniConvert = new UnitConverterClass();

			double inputPoint = Double.MinValue;
			double totalConvTime = 0;
			double convPoint ;
			for (int i =0; i < coordinates.Length; i++)
			{
				inputPoint = (double)coordinates[i];
				convPoint = uniConvert.ConvertUnits(inputPoint,fromUnits,toUnits);
				coordinates.SetValue((double)convPoint,Convert.ToInt32(totalConvTime++));
			}
		}

		public void GetGeometryExtent(IFeature geoFeature, out double xmin, out double xmax, out double ymin, out double ymax)
		{
			xmin = -1;
			xmax = -1;
			ymin = -1;
			ymax = -1;

			if (geoFeature != null && geoFeature.Shape != null)
			{
				IEnvelope geownEnvelope = geoFeature.Shape.Envelope;
				if (geownEnvelope != null)
				{
					xmin = geownEnvelope.XMin;
					xmax = geownEnvelope.XMax;
					ymin = geownEnvelope.YMin;
					ymax = geownEnvelope.YMax;
				}
			}
		}

		/// <summary>
		/// This method will return an array of doubles from a string array.
		/// </summary>
		/// <param name="coords"></param>
		/// <returns></returns>
		public static double[] Coordinates2DoubleArray(string[] coords)
		{
			double[] d_coords = new double[coords.Length];

			int i = 0;
			foreach (string s in coords)
				d_coords.SetValue(Convert.ToDouble(s),i++);

			return d_coords;
		}

		private void GetClassConstants()
		{
		}

		// This method will generate an geometry (polygon/polyline)
		// from the supplied coordinates and verify that we have 
		// a valid geometry.
		//
		// We are going to assume in this class that all of our polygons are exteiror 
		// (counter clockwise orientation).  
		// Special interior cases will have to be custom created (RoadSegmentBuilder)
		//
		// pointCoordinates: Coordinates for our polygon ordered word wise
		// for example (x,y),(x,y),(x,y)
		// spRef: The spatial reference to project this geometry to.  If
		// none is given then the geometry is assigned an unknown spatial reference.
		public static IGeometry GenerateGeometry(double[] pointCoordinates, ISpatialReference spRef , bool isExterior)
		{
			GeometryBuilder geomBuilder = new GeometryBuilder();
			// Passing true skips duplicate errors, so consecutive repeated points reach polygon
			// building.
			CheckForDuplicateCoordinates(ref pointCoordinates, true);
			VerifyBeginEndPoint(pointCoordinates);
			IGeometry geom = geomBuilder.CreatePolygon(pointCoordinates, isExterior, false);

			// Make sure we were able to create our polygon geometry
			if (geom == null)
				throw new ArgumentException(NULL_GEOMETRY);
			
			// Snap the geometry to its layers spatial reference otherwise the geometry may be assigned the wrong spatial reference
			geom.SnapToSpatialReference();
			if (geom.IsEmpty)
				throw new ArgumentException(EMPTY_GEOMETRY);

			// Without a reference the geometry gets an unknown spatial reference and is not
			// projected.
			if (spRef == null)
				geom.SpatialReference = geomBuilder.GetUnknownSpatialReference;
			else
				geom.Project(spRef);
			
			return geom;

		}

		/// <summary>
		/// This method will create a geometry from a string array of coordinates.
		/// </summary>
		/// <param name="coordinates"></param>
		/// <param name="spRef"></param>
		/// <param name="isExterior"></param>
		/// <returns></returns>
		public static IGeometry GenerateGeometry(string[] coordinates, ISpatialReference spRef, bool isExterior)
		{
			// Every string must parse as a double, or Convert throws before any geometry is built.
			return GenerateGeometry(Coordinates2DoubleArray(coordinates),spRef,isExterior);
		}
		#endregion
	}

}
