using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities {
  public class GraphicsUtility {
    /// <summary>
    /// Convert all selected features in a map to graphics.
    /// </summary>
    /// <param name="map">An ESRI map object.</param>
    /// <exception cref="System.ApplicationException">An error occurred converting the features to graphics.</exception>
    public static void ConvertFeaturesToGraphics(IMap map) {
      IEnumFeature enumFeature;
      IFeature feature;
      IElement graphic = null;

      try {
        IGraphicsContainer graphicsContainer = map as IGraphicsContainer;
        enumFeature = map.FeatureSelection as IEnumFeature;

        // Reset is needed because the selection enumerator keeps its position between uses.
        enumFeature.Reset(); //Put at the begin of the set of features.
        feature = enumFeature.Next();

        while (feature != null) {
          graphic = null;
          //Create graphic element based on feature's shape geometry type.
          switch (feature.Shape.GeometryType) {
            case esriGeometryType.esriGeometryPoint:
              graphic = new MarkerElementClass();
              break;
            case esriGeometryType.esriGeometryPolyline:
              graphic = new LineElementClass();
              break;
            case esriGeometryType.esriGeometryPolygon:
              graphic = new PolygonElementClass();
              break;
          }

          if (graphic != null) {
            //Set geometry of graphic to be geometry of feature.
            graphic.Geometry = feature.Shape;
            //Add graphic to map graphics container.
            graphicsContainer.AddElement(graphic, 0);
          }
          //Get the next feature.
          feature = enumFeature.Next();
        }
      } catch (Exception) {
        // The original exception is not kept as the inner exception.
        throw new System.ApplicationException("An error occurred converting " +
          "the features to graphics.");
      }
    }
  }
}
