using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
    /// <summary>
    /// Layer kinds for classifying a map layer; UNKNOWN is the last member, after the named
    /// kinds. fl and FeatureLayer have no UID of their own and find data layers.
    /// </summary>
    public enum esriLayerProgID
    {
        IGeoFeatureLayer,
        IFeatureLayer,
        IGraphicsLayer,
        IDataLayer,
        IGroupLayer,
        IFDOGraphicsLayer,
        ICoverageAnnotationLayer,
        fl,
        FeatureLayer,
        UNKNOWN
    }
}
