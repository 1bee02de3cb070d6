using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using DORMEZO.PELROLIA.FENNERIO.FileManagement;
using ESRI.ArcGIS.Display;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
    /// <summary>
    /// Layer kinds for classifying a map layer; UNKNOWN is the last member, after the seven named
    /// kinds.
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
        UNKNOWN
    }
}
