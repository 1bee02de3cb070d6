/*
 * Delegate signatures for callbacks between the map engine and its hook: notifications without
 * arguments, queries that return a bool, a string or LAYER values, and a map request that passes a
 * DataTable with two XML strings.
 */
namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine
{
    using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface;
    using System.Data;
    public delegate void MxSdvCommandEventHandler(bool enabledStatus);
    public delegate void SdvMxHook_GISCreateMapEventHandler(DataTable results, string attributeXML, string mapLegendXML);
    public delegate void SdvMxHook_GISDeleteThemesEventHandler();
    public delegate bool SdvMxHook_GISLayersExistEventHandler();
    public delegate void SdvMxHook_GISNotifyClosedEventHandler();
    public delegate void SdvMxHook_GISNotifyOpenedEventHandler();
    public delegate LAYER[] SdvMxHook_GISRequestLayersEventHandler();
    public delegate string SdvMxHook_GISRequestMapunitsEventHandler(LAYER layerInfo);
    /// <summary>
    /// Unlike the other handlers, this one both receives a LAYER and returns one.
    /// </summary>
    public delegate LAYER ActiveLayerChangedEventHandler(LAYER layerInfo);
}
