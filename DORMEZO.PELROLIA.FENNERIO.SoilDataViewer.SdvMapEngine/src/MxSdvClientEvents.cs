/*
 * Subscribes the map client to ArcMap document events (new, open, before close, close) and to the
 * focus map's view events (item added, deleted, reordered, contents changed). Each delegate is
 * kept in a field before it is attached, so that same instance can be detached later. mxDocument
 * and map must be assigned before these methods run.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine
{
    /// <summary>
    /// Attaches the map client to the ArcMap document and to its focus map; the Remove*
    /// methods are the inverse.
    /// </summary>
    public partial class MxSdvClient
    {
        private void SetMxDocumentEventListeners()
        {
            // If mxDocument is null, the cast yields null and the first += throws a
            // NullReferenceException.
            IDocumentEvents_Event docEvents = (IDocumentEvents_Event)mxDocument;

            // A new delegate made at removal time would not be this instance, so the stored fields
            // are what allow unsubscribing.
            onNewDocumentEH = new IDocumentEvents_NewDocumentEventHandler(NewDocument);
            docEvents.NewDocument += onNewDocumentEH;
            onOpenDocumentEH = new IDocumentEvents_OpenDocumentEventHandler(OpenDocument);
            docEvents.OpenDocument += onOpenDocumentEH;
            onDocumentBeforeCloseEH = new IDocumentEvents_BeforeCloseDocumentEventHandler(BeforeCloseDocument);
            docEvents.BeforeCloseDocument += onDocumentBeforeCloseEH;
            onDocumentCloseDocumentEH = new IDocumentEvents_CloseDocumentEventHandler(CloseDocument);
            docEvents.CloseDocument += onDocumentCloseDocumentEH;
        }

        private void SetMxActiveViewEventListeners()
        {
            // Only the map held at this moment is watched; a map assigned to the field later gets
            // none of these handlers.
            IActiveViewEvents_Event viewEvents = (IActiveViewEvents_Event)map;

            onItemAddedEH = new IActiveViewEvents_ItemAddedEventHandler(TOCItemAdded);
            viewEvents.ItemAdded += onItemAddedEH;
            onItemDeletedEH = new IActiveViewEvents_ItemDeletedEventHandler(TOCItemDeleted);
            viewEvents.ItemDeleted += onItemDeletedEH;
            onItemReorderedEH = new IActiveViewEvents_ItemReorderedEventHandler(TOCItemReordered);
            viewEvents.ItemReordered += onItemReorderedEH;
            onContentsChangedEH = new IActiveViewEvents_ContentsChangedEventHandler(TOCItemChanged);
            viewEvents.ContentsChanged += onContentsChangedEH;
        }
    }
}
