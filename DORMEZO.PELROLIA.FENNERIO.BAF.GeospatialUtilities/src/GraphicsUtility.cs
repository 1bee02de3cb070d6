/*
 * Walks the map's current feature selection and adds one graphic element per point, polyline or
 * polygon feature to the map's own graphics container, reusing each feature's shape as the element
 * geometry.
 */
namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	using System;

	using ESRI.ArcGIS.Carto;
	using ESRI.ArcGIS.Geodatabase;
	using ESRI.ArcGIS.Geometry;

	/// <summary>
	/// This class will convert features into graphic elements.
	/// </summary>
	public class GraphicsUtility
	{
		#region Public Methods
		/// <summary>
		/// This method will convert selected features from a dataset to graphic elements.
		/// </summary>
		/// <param name="map"></param>
		public static void ConvertFeaturesToGraphics(IMap map)
		{
			IEnumFeature enumFeature;
			IFeature feature;
			IElement element = null;

			try
			{
				// The map itself is cast to the graphics container, so a map not implementing that
				// interface fails here and lands in the catch.
				IGraphicsContainer graphicsContainer = (IGraphicsContainer)map;
                    
				enumFeature = (IEnumFeature)map.FeatureSelection;
				enumFeature.Reset();
				feature = enumFeature.Next();
				while(feature != null)
				{
					element = null;
					// Other geometry types, such as multipoints, leave element null and are
					// skipped without error.
					switch(feature.Shape.GeometryType)
					{
						case esriGeometryType.esriGeometryPoint:
							element = new MarkerElement();
							break;
						case esriGeometryType.esriGeometryPolyline:
							element = new LineElement();
							break;
						case esriGeometryType.esriGeometryPolygon:
							element = new PolygonElement();
							break;
					}
					
					if(element != null)
					{
						element.Geometry = feature.Shape;
						graphicsContainer.AddElement(element, 0);
					}
					feature = enumFeature.Next(); 
				}
			}
			catch(Exception)
			{
				// Any failure, including a feature with a null Shape, is replaced by this message;
				// elements added before it stay in the container.
				throw new System.ApplicationException("An error occurred converting the features to graphics.");
			}
		}
		#endregion
	}
}
