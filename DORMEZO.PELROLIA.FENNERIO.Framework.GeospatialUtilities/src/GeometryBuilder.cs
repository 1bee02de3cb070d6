#region Directives
using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.ArcMapUI;
#endregion

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    public class GeometryBuilder : SpatialRefUtility
    {
        #region Class Level Declarations
		private int POINT_COORDINATE_CNT = 2; 
		private int LNSEGMENT_COORDINATE_CNT = 4;
        #endregion

        public GeometryBuilder()
        {
			this.GetClassConstants();
        }

        /// <param name="xySets">
        /// I do not want to process the geometry to the next level, the segments constructed
        /// will be left as is.
        /// </param>
		public IPolyline CreatePolyLine(double[,] xySets)
		{
			// Each row of xySets holds one segment as fromX, fromY, toX, toY, so Length / 4 is the
			// row count. For example, a [3,4] array gives 12 / 4 = 3 segments. An array with zero
			// rows falls through to the ArgumentException below.
			ISegment[] segments = new LineClass[xySets.Length / LNSEGMENT_COORDINATE_CNT];
			if(segments.Length > 0)
			{
				for(int i = 0; i != segments.Length; i++)
				{
					int coordIndx = 0;
					double[] fromPoint = {xySets[i, coordIndx++], xySets[i, coordIndx++]};
					double[] toPoint = {xySets[i, coordIndx++], xySets[i, coordIndx]};

					ILine line = this.CreateLine (fromPoint, toPoint);
					segments.SetValue(line, i);
				}
			}
			else
				throw new ArgumentException("Coordinate array not populated correctly.");

			IGeometryBridge geomBridge = new GeometryEnvironmentClass();
			ISegmentCollection segmentCol = new PolylineClass();
			geomBridge.AddSegments(segmentCol, ref segments);

			return segmentCol as IPolyline;
		}

		public ILine CreateLine(double[] fromPoint, double[] toPoint)
		{
			ILine line = null;
			if(fromPoint.Length == this.POINT_COORDINATE_CNT
                & toPoint.Length == this.POINT_COORDINATE_CNT)
			{
				line = new LineClass();
				line.PutCoords(this.CreatePoint(fromPoint[0], fromPoint[1]), this.CreatePoint(toPoint[0], toPoint[1]));
			}
            else
                throw new ArgumentException("One or more argument array was not constructed correctlly.");

			return line;
		}

		internal IPoint CreatePoint(double x, double y)
		{
			IPoint pnt;
			try
			{
				pnt = new PointClass();
				pnt.PutCoords(x, y);
			}
            catch (Exception) { throw; }

			return pnt;
		}

        /// <param name="pntCoordinates">
        /// This method requires an unwound double array of x and y coordinates.
        /// </param>
        public IPolygon CreatePolygon(double[] pntCoordinates, bool isExterior, bool reverseCoords)
        {
            // Eight doubles is four pairs. That is the minimum for a closed triangle, because the
            // first point is repeated at the end.
            if (pntCoordinates.Length < 8)
                throw new ApplicationException("Not enough points to generate a valid polygon." +
                    "\n" + "Only " + pntCoordinates.Length / 2 + " coordinate pair<s> were passed.");

            IPointCollection4 pntCol = new PolygonClass(); 
            this.PopulatePointCollection(ref pntCol, pntCoordinates);

            /* Verify that a proper polygon was created. */
            if (pntCol.PointCount != pntCoordinates.Length / this.POINT_COORDINATE_CNT)
                throw new Exception("Polygon could not be constructed correctly from the coordinates.");

            IPolygon polygon = pntCol as IPolygon;
            if (polygon == null)
                return null;

            // Simplifying here keeps the original start and end points while making the ring
            // topologically valid. It must run before the orientation checks, because
            // simplification can change ring orientation.
            polygon.SimplifyPreserveFromTo();
            if (reverseCoords)
                polygon.ReverseOrientation();
            // If the caller asked for an exterior ring and simplification left none, the ring was
            // wound the wrong way. Reversing it turns it into an exterior ring.
            int exRingCount = polygon.ExteriorRingCount;
            if (exRingCount < 1 & isExterior)
            {
                /* Must be a bad geometry generation, flipping it back to the proper perspective. */
                polygon.ReverseOrientation();
            }

            return polygon;
        }

		public IPointCollection GetPointCollection(double[] pntCoordinates)
		{
			IPointCollection4 multiPoint = new MultipointClass();
			this.PopulatePointCollection(ref multiPoint, pntCoordinates);

			if (multiPoint.PointCount != pntCoordinates.Length / this.POINT_COORDINATE_CNT)
				throw new Exception("Point collection could not be constructed from coordinates.");

			return multiPoint;
		}

		private void PopulatePointCollection(ref IPointCollection4 pntCol, double[] coordinates)
		{
			// Coordinates must be an even-length run of x,y pairs. The loop advances i twice per
			// pass, so an odd length reads past the end of the array.
			IPoint[] pnts = new PointClass[coordinates.Length / this.POINT_COORDINATE_CNT];
			int pntIndx = 0;

			for(int i = 0; i != coordinates.Length; i++)
			{
				IPoint pnt = this.CreatePoint(coordinates[i++], coordinates[i]);
                if (pnt != null)
                    pnts.SetValue(pnt, pntIndx++);
                else
                    throw new Exception("A point geometry could not be constructed from the coordinates.");
			}

			IGeometryBridge geomBridge = new GeometryEnvironmentClass();
			geomBridge.AddPoints(pntCol, ref pnts);
		}

		public static IGeometryDef PopulateGeomDef(IGeometry geom)
		{
            if (geom == null)
                throw new ArgumentException();

			// The definition copies only the geometry type and spatial reference. It always
			// declares no Z or M values, with zero grid and average point counts.
			IGeometryDef geomDef = new GeometryDefClass();
			
			IGeometryDefEdit geomDefEdit = geomDef as IGeometryDefEdit;
			geomDefEdit.GeometryType = geom.GeometryType;
			geomDefEdit.AvgNumPoints = 0;
			geomDefEdit.GridCount = 0;
			geomDefEdit.HasM = false;
			geomDefEdit.HasZ = false;
			geomDefEdit.SpatialReference = geom.SpatialReference;

			return geomDef;
		}

        /// <summary>
        /// Checks for consecutive duplicating coordinate pairs. 
        /// Throws an exception on a duplicate when duplicates are not to be removed.
        /// </summary>
        public static void CheckForDuplicateCoordinates(ref double[] coordinates, bool removeDuplicates)
        {
            int capacity = coordinates.Length / 2;
            // NaN marks that there is no previous pair yet, so the first pair is never compared.
            // Only consecutive repeats are detected; a point that recurs later, such as the
            // closing point, is not reported.
            double x0 = double.NaN, y0 = double.NaN;
            for (int i = 0; i != coordinates.Length; i++)
            {
                double x1 = coordinates[i++];
                double y1 = coordinates[i];

                if (!double.IsNaN(x0))
                {
                    if (x1 == x0 & y1 == y0)
                    {
                        /* Check should just throw an exception if not removing duplicates. */
                        if (removeDuplicates)
                        {
                            
                        }
                        else //Do not remove duplicates, throw exception.
                        {
                            // Here i indexes the y value, so (i - 1) / 2 is the pair number. For
                            // example, i = 5 reports pair 2, counted from 0.
                            throw new ApplicationException("Duplicate coordinates were found within the coordinate collection, process cannot continue." +
                                "\n" + "A point at position " + ((i - 1) / 2) + " was duplicated. Duplicated coordinate was: " + x1 + "," + y1);
                        }
                    }
                }

                x0 = x1;
                y0 = y1;
            }
        }

        /// <summary>
		/// If this is an exterior ring then both the first point and last point need to be
		/// exactly the same, otherwise the polygon is not 'closed'. 
		/// </summary>
		public static void VerifyBeginEndPoint(double[] coordinates)
		{
			// This assumes at least one coordinate pair. An empty array throws
			// IndexOutOfRangeException rather than the ApplicationException below.
			double beginX = coordinates[0];
			double beginY = coordinates[1];
			double endX = coordinates[coordinates.Length - 2];
			double endY = coordinates[coordinates.Length - 1];
			if(beginX != endX | beginY != endY)
				throw new ApplicationException("Beginning and ending point do not match." +
                    " These coordinates would not create a closed polygon.");
		}

		/// <summary>
		/// The counter n tracks each coordinate's array position as the values are overwritten in
		/// place.
		/// </summary>
		public void ConvertUnits(ref double[] coordinates, esriUnits fromUnits, esriUnits toUnits)
		{
			IUnitConverter unitConvert = new UnitConverterClass();
			double n = 0;
			foreach(double coordinate in coordinates)
			{
				double xOry = coordinate;
				double convertedUnit = unitConvert.ConvertUnits(xOry, fromUnits, toUnits);

				coordinates.SetValue(convertedUnit, Convert.ToInt32(n++));
			}
		}

		public void GetGeometryExtent(IFeature geoFeature, out double xmin, out double xmax, out double ymin, out double ymax)
		{
			// -1 is returned for a null feature or a null envelope. A real extent can also contain
			// -1, so callers cannot tell the two apart from these values alone.
			xmin = -1; xmax = -1; ymin = -1; ymax = - 1;
			if (geoFeature != null)
			{
				IGeometry shape = geoFeature.Shape;
				IEnvelope envelope = shape != null ? shape.Envelope : null;
				if (envelope != null)
				{	
					xmin = envelope.XMin;
					xmax = envelope.XMax;
					ymin = envelope.YMin;
					ymax = envelope.YMax;
				}
			}
		}

        /// <summary>
        /// Takes in the array of string coordinates and tranforms it into a double array.
        /// </summary>
        public static double[] Coordinates2DoubleArray(string[] coords)
        {
            double[] dArr = new double[coords.Length];
            int idx = 0;
            foreach (string coord in coords)
            {
                dArr.SetValue(Convert.ToDouble(coord), idx++);
            }
            return dArr;
        }

		private void GetClassConstants()
		{

		}
        

	
        /// <summary>
        /// A general use static method to call if a geometry object needs to be built from the arguments provided. 
        /// </summary>
        /// <param name="spRef">This value can be null.</param>
        public static IGeometry GenerateGeometry(double[] pointCoordinates, ISpatialReference spRef, bool isExterior)
        {
            GeometryBuilder gBuilder = new GeometryBuilder();
            // The duplicate check runs before the closure check and before the polygon is built,
            // so repeated consecutive vertices fail early.
            CheckForDuplicateCoordinates(ref pointCoordinates, true);
            VerifyBeginEndPoint(pointCoordinates);
            IGeometry geometry = gBuilder.CreatePolygon(pointCoordinates, isExterior, false);
            if (geometry == null)
                throw new ApplicationException("Null geometry reference.");
            // Snapping to the spatial reference can collapse very small shapes. That is why
            // emptiness is tested only after this step.
            geometry.SnapToSpatialReference();
            if (geometry.IsEmpty)
                throw new ApplicationException("An empty geometry was generated from the coordinates.");

            // With no target reference, the geometry is only tagged with an unknown reference and
            // its coordinates are left as they are. With a target, Project converts the
            // coordinates into spRef.
            if (spRef == null)
                geometry.SpatialReference = gBuilder.GetUnknownSpatialReference;
            else
                geometry.Project(spRef);

            return geometry;
        }

        /// <summary>
        /// A general use static method to call if a geometry object needs to be built from the arguments provided.
        /// This one requires the coordinate array to be a string.
        /// </summary>
        /// <param name="coordinates">String array.</param>
        /// <param name="spRef">This value can be null.</param>
        public static IGeometry GenerateGeometry(string[] coordinates, ISpatialReference spRef, bool isExterior)
        {
            GeometryBuilder gBuilder = new GeometryBuilder();
            // The strings are parsed first so that the same checks and build steps apply as in the
            // double[] overload.
            double[] pntCoordinates = Coordinates2DoubleArray(coordinates);
            CheckForDuplicateCoordinates(ref pntCoordinates, true);
            VerifyBeginEndPoint(pntCoordinates);
            IGeometry geometry = gBuilder.CreatePolygon(pntCoordinates, isExterior, false);
            if (geometry == null)
                throw new ApplicationException("Null geometry reference.");
            geometry.SnapToSpatialReference();
            if (geometry.IsEmpty)
                throw new ApplicationException("An empty geometry was generated from the coordinates.");

            if (spRef == null)
                geometry.SpatialReference = gBuilder.GetUnknownSpatialReference;
            else
                geometry.Project(spRef);

            return geometry;
        }
    }
}
