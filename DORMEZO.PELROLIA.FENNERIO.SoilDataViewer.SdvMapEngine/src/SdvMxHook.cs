/*
 * Relays calls from the soil data viewer to map-side code. Each interface method raises a matching
 * static event, so handlers registered once serve every hook instance, and it returns the
 * handler's answer or a default when none is registered. In the other direction, each instance
 * subscribes in its constructor to the map client's active-layer change and re-raises it through
 * its own GISLayerChanged event. GISNotifyClosed ends that subscription, so after closing, layer
 * changes no longer reach this instance.
 */
using System.Data;

using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine
{
    public class SdvMxHook: ISDVGIS
    {
        // define the events that can be raised for SDV to handle
        public static event SdvMxHook_GISCreateMapEventHandler SdvGISCreateMap;
        public static event SdvMxHook_GISNotifyClosedEventHandler SdvGISNotifyClosed;
        public static event SdvMxHook_GISRequestLayersEventHandler SdvGISRequestLayers;
        public static event SdvMxHook_GISLayersExistEventHandler SdvGISLayersExist;
        public static event SdvMxHook_GISRequestMapunitsEventHandler SdvGISRequestMapunits;
        public static event SdvMxHook_GISDeleteThemesEventHandler SdvGISDeleteThemes;
        public static event SdvMxHook_GISNotifyOpenedEventHandler SdvGISNotifyOpened;

        // define the events that SDV can raise for clients to handle
        public event GISLayerChangedEventHandler GISLayerChanged;

        /// <summary>
        /// Kept in a field so GISNotifyClosed can remove the same delegate the constructor added,
        /// then set to null to mark the subscription as ended.
        /// </summary>
        public event ActiveLayerChangedEventHandler activeLayerChangedEH;

        // constructor 
        public SdvMxHook()
        {
            activeLayerChangedEH = new ActiveLayerChangedEventHandler(NotifySdvLayerChanged);
            MxSdvClient.ActiveLayerChanged += activeLayerChangedEH;
        }

        // route the event back to what needs to be done
        public LAYER NotifySdvLayerChanged(LAYER layerInfo)
        {
            // forward the event on to who wants it
            if (GISLayerChanged != null) GISLayerChanged(layerInfo);

            // The layer passes through unchanged, so the client's delegate gets back what it sent.
            return layerInfo;
        }

        // implement the interface to allow communication between the clients and this hook
        public void GISCreateMap(DataTable Results, string AttributeXML, string MapLegendXML)
        {
            // forward the event on to who wants it
            if (SdvGISCreateMap != null) SdvGISCreateMap(Results, AttributeXML, MapLegendXML);
        }

        public void GISNotifyClosed()
        {
            // forward the event on to who wants it
            if (SdvGISNotifyClosed != null) SdvGISNotifyClosed();

            // Because the field is cleared below, a second close still raises the close event but
            // does not unsubscribe again.
            if (activeLayerChangedEH != null)
            {
                MxSdvClient.ActiveLayerChanged -= activeLayerChangedEH;
                activeLayerChangedEH = null;
            }
        }

        public LAYER[] GISRequestLayers()
        {
            // Stays null when no handler is registered; with several handlers, only the last one's
            // return value is kept, as with any multicast delegate.
            LAYER[] layers = null;

            // forward the event on to who wants it
            if (SdvGISRequestLayers != null) layers = SdvGISRequestLayers();

            return layers;
        }

        public bool GISLayersExist()
        {
            // Defaults to false, so having no registered handler reads as having no layers.
            bool bLayers = false;

            // forward the event on to who wants it
            if (SdvGISLayersExist != null) bLayers = SdvGISLayersExist();

            return bLayers;
        }

        public string GISRequestMapunits(LAYER layerInfo)
        {
            // Stays null when no handler answers.
            string mapunitStr = null;

            // forward the event on to who wants it
            if (SdvGISRequestMapunits != null) mapunitStr = SdvGISRequestMapunits(layerInfo);

            return mapunitStr;
        }

        public void GISDeleteThemes()
        {
            // forward the event on to who wants it
            if (SdvGISDeleteThemes != null) SdvGISDeleteThemes();
        }

        public void GISNotifyOpened()
        {
            // forward the event on to who wants it
            if (SdvGISNotifyOpened != null) SdvGISNotifyOpened();
        }

    }

}
