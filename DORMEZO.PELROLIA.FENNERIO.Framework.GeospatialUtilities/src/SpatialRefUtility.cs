using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    /// <summary>
    /// An instance holds the coordinate system codes and the last built reference between calls, so
    /// one instance should not be shared across threads.
    /// </summary>
    public class SpatialRefUtility
    {
        private int geoCSType = 0;
        private int projCSType = 0;
        private ISpatialReference spatialRef = null;
        private ISpatialReferenceFactory spatialRefFactory = new SpatialReferenceEnvironmentClass();

        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        public SpatialRefUtility() { }

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102003
        /// </summary>
        public static int DEFAULT_PROJECTION_CODE = 102003;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102006
        /// </summary>
        public static int DEFAULT_AK_PROJECTION_CODE = 102006;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102007
        /// </summary>
        public static int DEFAULT_AS_PROJECTION_CODE = 102007;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102007
        /// </summary>
        public static int DEFAULT_HI_PROJECTION_CODE = 102007;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102007
        /// </summary>
        public static int DEFAULT_FM_PROJECTION_CODE = 102007;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102007
        /// </summary>
        public static int DEFAULT_GU_PROJECTION_CODE = 102007;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102008
        /// </summary>
        public static int DEFAULT_PR_PROJECTION_CODE = 102008;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 102008
        /// </summary>
        public static int DEFAULT_VI_PROJECTION_CODE = 102008;

        /// <summary>
        /// Constant variable for a default projection code. Default value: 65161
        /// </summary>
        public static int DEFAULT_PB_PROJECTION_CODE = 65161;

        /// <summary>
        /// Set the GCS type.
        /// </summary>
        public int SetGCSType
        {
            set { geoCSType = value; }
        }

        /// <summary>
        /// Set the PCS type.
        /// </summary>
        public int SetProjCSType
        {
            set { projCSType = value; }
        }

        /// <summary>
        /// Returns a geographic (spherical) spatial reference.
        /// </summary>
        public ISpatialReference GetGCSSpatialReference
        {
            get
            {
                // An int is never equal to the string "", so this test is always true and the
                // exception below is never thrown. An unset code of 0 goes on to the factory.
                if (!geoCSType.Equals(""))
                {
                    GeographicCoordinateSystem();
                    return spatialRef;
                }
                else
                    throw new NullReferenceException("Geographic system type was not set.");
            }
        }

        /// <summary>
        /// Returns a projected (platar) spatial reference.
        /// </summary>
        public ISpatialReference GetProjectedSpatialReference
        {
            get
            {
                if (!projCSType.Equals(""))
                {
                    ProjectedCoordinateSystem();
                    return spatialRef;
                }
                else
                    throw new NullReferenceException("Projected coordinate type was not set.");
            }
        }

        /// <summary>
        /// Returns an unknown spatial reference.
        /// </summary>
        public ISpatialReference GetUnknownSpatialReference
        {
            get
            {
                SetSpatialRefUnknown();
                return spatialRef;
            }
        }

        /// <summary>
        /// Gets an <see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> from the provided <param name="featLayer"/> parameter.
        /// </summary>
        /// <param name="featLayer"><see cref="ESRI.ArcGIS.Carto.IFeatureLayer"/> which should provide an underlying 
        /// <see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> instance.</param>
        /// <returns></returns>
        public static ISpatialReference GetSpatialReference(IFeatureLayer featLayer)
        {
            if (featLayer == null) throw new ArgumentNullException();

            ISpatialReference spRef = null;
            IGeoDataset geoDataSet = featLayer.FeatureClass as IGeoDataset;
            if (geoDataSet != null)
                spRef = geoDataSet.SpatialReference;
            else
                throw new NullReferenceException();

            return spRef;
        }

        /// <summary>
        /// Gets an <see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> from the provided <param name="featClass"/> parameter.
        /// </summary>
        /// <param name="featClass"><see cref="ESRI.ArcGIS.Geodatabase.IFeatureClass"/> which should provide an underlying 
        /// <see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> instance.</param>
        /// <returns></returns>
        public static ISpatialReference GetSpatialReference(IFeatureClass featClass)
        {
            if (featClass == null) throw new ArgumentNullException();

            ISpatialReference spRef = null;
            IGeoDataset geoDataSet = featClass as IGeoDataset;
            if (geoDataSet != null)
                spRef = geoDataSet.SpatialReference;
            else
                throw new NullReferenceException();

            return spRef;
        }

        /// <summary>
        /// Compares two <see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> instances to determine if they are the same.
        /// </summary>
        /// <param name="spRef1"><see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> that will be compared.</param>
        /// <param name="spRef2"><see cref="ESRI.ArcGIS.Geometry.ISpatialReference"/> that will be compared.</param>
        /// <returns>Returns true if the spatial references are the equal; false if they are not.</returns>
        public static bool CompareSpatialReferences(ISpatialReference spRef1, ISpatialReference spRef2)
        {
            //The IsEqual method will return true if the param object describes the same coordinate system.
            //The XY precision of both spatial references is then compared as well.
            bool cnt = true;
            // IsEqual on an ArcObjects reference compares the coordinate system definitions. It is
            // then required that the XY precision also matches, so two systems that are the same
            // but have a different resolution count as different. A null spRef1 throws.
            if (!((ESRI.ArcGIS.esriSystem.IClone)spRef1).IsEqual((ESRI.ArcGIS.esriSystem.IClone)spRef2))
                cnt = false;
            else
            {
                ISpatialReference2 tester = spRef1 as ISpatialReference2;
                if (!tester.IsXYPrecisionEqual(spRef2))
                    cnt = false;
            }

            return cnt;
        }

        /// <summary>
        /// Builds a geographic spatial reference.
        /// </summary>
        /// <returns></returns>
        private ISpatialReference GeographicCoordinateSystem()
        {
            IGeographicCoordinateSystem geoCoordinateSystem = null;
            geoCoordinateSystem = spatialRefFactory.CreateGeographicCoordinateSystem(geoCSType);
            spatialRef = geoCoordinateSystem;

            return spatialRef;
        }

        /// <summary>
        /// Builds a projected spatial reference.
        /// </summary>
        /// <returns></returns>
        private ISpatialReference ProjectedCoordinateSystem()
        {
            IProjectedCoordinateSystem projCoordinateSystem = null;
            projCoordinateSystem = spatialRefFactory.CreateProjectedCoordinateSystem(projCSType);
            spatialRef = projCoordinateSystem;

            return spatialRef;
        }

        /// <summary>
        /// Sets an unknown spatial reference.
        /// </summary>
        /// <returns></returns>
        private ISpatialReference SetSpatialRefUnknown()
        {
            IUnknownCoordinateSystem unknownCoordinateSystem = new UnknownCoordinateSystemClass();
            spatialRef = unknownCoordinateSystem;

            return spatialRef;
        }

        /// <summary>
        /// Gets the units of the provided spatial reference definition.
        /// </summary>
        /// <param name="spRef"></param>
        /// <returns></returns>
        public static ESRI.ArcGIS.esriSystem.esriUnits GetSpatialReferenceUnits(ISpatialReferenceInfo spRef)
        {
            // Decimal degrees is the result both for an input that is neither geographic nor
            // projected and for any unit code not listed.
            ESRI.ArcGIS.esriSystem.esriUnits units = ESRI.ArcGIS.esriSystem.esriUnits.esriDecimalDegrees;
            int code = -1;

            if (spRef is IGeographicCoordinateSystem)
            {
                code = (spRef as IGeographicCoordinateSystem).CoordinateUnit.FactoryCode;
            }
            else if (spRef is IProjectedCoordinateSystem)
            {
                code = (spRef as IProjectedCoordinateSystem).CoordinateUnit.FactoryCode;
            }

            // These are factory codes for linear and angular units. For example, 9001 and 9031 map
            // to meters, the foot variants map to feet, and 9102 maps to degrees.
            switch (code)
            {
                case 9001:
                case 9031:
                    units = ESRI.ArcGIS.esriSystem.esriUnits.esriMeters;
                    break;
                case 9002:
                case 9003:
                case 9004:
                case 9005:
                case 9006:
                case 9032:
                    units = ESRI.ArcGIS.esriSystem.esriUnits.esriFeet;
                    break;
                case 9012:
                case 9013:
                    units = ESRI.ArcGIS.esriSystem.esriUnits.esriYards;
                    break;
                case 9030:
                    units = ESRI.ArcGIS.esriSystem.esriUnits.esriMiles;
                    break;
                case 9102:
                    units = ESRI.ArcGIS.esriSystem.esriUnits.esriDecimalDegrees;
                    break;
            }

            return units;
        }

        /// <summary>
        /// Generates a new spatial reference instance based off of the provided spatial reference code.
        /// </summary>
        /// <param name="spatialRefCode">Spatial reference code of the spatial reference to build.</param>
        /// <returns>A new instance of a spatial reference.</returns>
        /// <exception cref="System.ApplicationException">Thrown when an error occurs in generating the new instance.</exception>
        public static ISpatialReference CreateSpatialReference(int spatialRefCode)
        {
            //Verify that a number other than -1 has been passed.
            if (spatialRefCode == -1) spatialRefCode = DEFAULT_PROJECTION_CODE;

            IProjectedCoordinateSystem projectedSR = null;
            ISpatialReferenceFactory spRefFact = new SpatialReferenceEnvironmentClass();
            projectedSR = spRefFact.CreateProjectedCoordinateSystem(spatialRefCode);

            if (projectedSR == null)
                throw new System.ApplicationException("Could not generate a new spatial reference using the given spatial reference code. Code: " + spatialRefCode);

            //Return the new instance.
            ISpatialReference outSpatialReference = projectedSR;
            return outSpatialReference;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="inputFeatLayer"></param>
        /// <param name="outputName"></param>
        /// <param name="outputWorkspace"></param>
        /// <param name="outputSPRef"></param>
        public void ProjectFeatureLayer(IFeatureLayer inputFeatLayer, string outputName, IFeatureWorkspace outputWorkspace, ISpatialReference outputSPRef)
        {
            if (inputFeatLayer == null | outputName == null | outputWorkspace == null | outputSPRef == null) throw new ArgumentNullException();

            //Get some extra information from the input feature layer
            esriFeatureType featType = inputFeatLayer.FeatureClass.FeatureType;
            string shapeFieldName = inputFeatLayer.FeatureClass.ShapeFieldName;
            IFields inputFields = inputFeatLayer.FeatureClass.Fields;

            //Assign the new feature class.
            IFeatureLayer outputLayer = new FeatureLayerClass();
            // The output class takes the input's fields, feature type and shape field name as they
            // are. The spatial reference inside the shape field definition still belongs to the
            // input until it is altered below.
            outputLayer.FeatureClass = outputWorkspace.CreateFeatureClass(outputName, inputFields, null, null, featType, shapeFieldName, "");

            if (outputLayer.FeatureClass != null)
            {
                int totalFields = inputFields.FieldCount;

                //Copy features to the new feature class in a new projection.
                IFeatureCursor inputFeatCursor = inputFeatLayer.Search(null, true);
                try
                {
                    IFeature inputFeat = inputFeatCursor.NextFeature();
                    while (inputFeat != null)
                    {
                        IFeature outputFeat = outputLayer.FeatureClass.CreateFeature();
                        // Fields are copied by position, which relies on the output class having the
                        // same field order as the input.
                        for (int i = 0; i != totalFields; i++)
                        {
                            IField field = outputFeat.Fields.get_Field(i);
                            if (field.Editable)
                            {
                                object fieldVal = inputFeat.get_Value(i);
                                if (fieldVal is IGeometry)
                                {
                                    // A copy of the input shape is projected, so the input feature's
                                    // geometry is left unchanged.
                                    outputFeat.Shape = inputFeat.ShapeCopy;
                                    outputFeat.Shape.Project(outputSPRef);
                                }
                                else
                                    outputFeat.set_Value(i, fieldVal);
                            }
                        }

                        outputFeat.Store();
                        inputFeat = inputFeatCursor.NextFeature();
                    }
                }
                finally
                {
                    if (inputFeatCursor != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(inputFeatCursor);
                }

                //Force the new projection.
                IGeoDataset geoOut = outputLayer.FeatureClass as IGeoDataset;
                IGeoDatasetSchemaEdit schemaEdit = geoOut as IGeoDatasetSchemaEdit;
                // The output class keeps the input's spatial reference until this call replaces it
                // with the target, so that it matches the projected shapes.
                schemaEdit.AlterSpatialReference(outputSPRef);
            }
        }

        /// <summary>
        /// Reprojects coordinate values of the argument array to the specified SRs.
        /// </summary>
        /// <param name="coordinates">An array of coordinates as (x, y).</param>
        /// <param name="csTypeCoordinatesAreIn"></param>
        /// <param name="inCSTypeIsGCS"></param>
        /// <param name="csTypeOutCoordinatesNeed"></param>
        /// <param name="outCSTypeIsGCS"></param>
        /// <exception cref="System.ApplicationException">Thrown when the number of elements in the array argument is not 2.</exception>
        public void ProjectPointCoordinates(ref double[] coordinates, int csTypeCoordinatesAreIn, bool inCSTypeIsGCS, int csTypeOutCoordinatesNeed, bool outCSTypeIsGCS)
        {
            // Exactly two values, x then y, are accepted; the array is changed in place.
            if (coordinates.Length > 2 | coordinates.Length < 2) throw new ApplicationException("The 'coordinates' array argument does not contain the correct number of values.");
            IPoint point = new PointClass();
            //Get the input spatial reference.
            if (inCSTypeIsGCS)
            {
                // The setter and the getter must be used in this order, because the getter builds
                // the reference from the code set last.
                SetGCSType = csTypeCoordinatesAreIn;
                point.SpatialReference = GetGCSSpatialReference;
            }
            else
            {
                SetProjCSType = csTypeCoordinatesAreIn;
                point.SpatialReference = GetProjectedSpatialReference;
            }

            point.X = coordinates[0];
            point.Y = coordinates[1];

            //Get the output spatial reference.
            if (outCSTypeIsGCS)
            {
                SetGCSType = csTypeOutCoordinatesNeed;
                point.Project(GetGCSSpatialReference);
            }
            else
            {
                SetProjCSType = csTypeOutCoordinatesNeed;
                point.Project(GetProjectedSpatialReference);
            }

            coordinates.SetValue(point.X, 0);
            coordinates.SetValue(point.Y, 1);
        }

        /// <summary>
        /// Reprojects polygon points of the argument array to the specified SRs.
        /// </summary>
        /// <param name="coordinates">An array of points representing a polygon feature object.</param>
        /// <param name="csTypeCoordinatesAreIn"></param>
        /// <param name="inCSTypeIsGCS"></param>
        /// <param name="csTypeOutCoordinatesNeed"></param>
        /// <param name="outCSTypeIsGCS"></param>
        /// <exception cref="System.ApplicationException">Thrown when the number of elements in the array argument is less than 3.</exception>
        public void ProjectAreaCoordinates(ref double[] coordinates, int csTypeCoordinatesAreIn, bool inCSTypeIsGCS, int csTypeOutCoordinatesNeed, bool outCSTypeIsGCS)
        {
            // The length is expected to be even, as x, y pairs. An odd length makes the write-back
            // below index past the end, and that error is passed on to the caller.
            if (coordinates.Length < 3) throw new System.ApplicationException("The argument array 'coordinates' does not contain the correct number of values.");

            //Determine the original SR
            ISpatialReference originalSR = null;
            try
            {
                //Get the input spatial reference.
                if (inCSTypeIsGCS)
                {
                    SetGCSType = csTypeCoordinatesAreIn;
                    originalSR = GetGCSSpatialReference;
                }
                else
                {
                    SetProjCSType = csTypeCoordinatesAreIn;
                    originalSR = GetProjectedSpatialReference;
                }

                //Generate the geometry from the coordinates.
                IGeometry geom = GeometryBuilder.GenerateGeometry(coordinates, originalSR, true);

                //Get the output spatial reference.
                if (outCSTypeIsGCS)
                {
                    SetGCSType = csTypeOutCoordinatesNeed;
                    geom.Project(GetGCSSpatialReference);
                }
                else
                {
                    SetProjCSType = csTypeOutCoordinatesNeed;
                    geom.Project(GetProjectedSpatialReference);
                }

                IPointCollection ptCol = geom as IPointCollection;
                int vertCnt = 0;
                // The loop index moves forward by two on each pass, one step inside the body and
                // one in the loop header, while vertCnt moves forward by one. For example, a
                // 6-value array reads vertices 0, 1 and 2.
                for (int i = 0; i != coordinates.Length; i++)
                {
                    IPoint tmpPt = ptCol.get_Point(vertCnt++);
                    double coord1 = tmpPt.X;
                    double coord2 = tmpPt.Y;
                    coordinates.SetValue(coord1, i++);
                    coordinates.SetValue(coord2, i);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the default projection code for the provided state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static int GetProjectionCode(string state)
        {
            int code = -1;

            // A null state throws. The codes "fm" and "gu" go to the PB constant, not to their own
            // constants, and any unlisted region gets DEFAULT_PROJECTION_CODE.
            switch (state.ToLower())
            {
                case "ak":
                    code = DEFAULT_AK_PROJECTION_CODE;
                    break;
                case "as":
                    code = DEFAULT_AS_PROJECTION_CODE;
                    break;
                case "hi":
                    code = DEFAULT_HI_PROJECTION_CODE;
                    break;
                case "fm":
                case "gu":
                case "pb":
                    code = DEFAULT_PB_PROJECTION_CODE;
                    break;
                case "pr":
                    code = DEFAULT_PR_PROJECTION_CODE;
                    break;
                case "vi":
                    code = DEFAULT_VI_PROJECTION_CODE;
                    break;
                default:
                    code = DEFAULT_PROJECTION_CODE;
                    break;
            }

            return code;
        }
    }
}
