/*
 * Gives static, lazily resolved access to the running ArcMap application and the objects derived
 * from it. Application pulls the host hook from the add-in startup object and caches it. Every
 * other property casts from the application or its document and returns null when that cast fails.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using SDVArcMapAddin.Internal;


namespace SDVArcMapAddin
{
    static class ArcMap
    {
        private static IApplication s_app = null;
        private static IDocumentEvents_Event s_docEvent;

        public static IApplication Application
        {
            get
            {
                // A null result is not cached, so the hook is looked up again on the next read.
                if (s_app == null)
                    s_app = AddInStartupObject.GetHook<IMxApplication>() as IApplication;

                return s_app;
            }
        }

        public static IMxDocument Document
        {
            get
            {
                if (Application != null)
                    return Application.Document as IMxDocument;
                else
                    return null;
            }
        }

        public static IMxApplication ThisApplication
        {
            get
            {
                return Application as IMxApplication;
            }
        }

        public static IDockableWindowManager DockableWindowManager
        {
            get
            {
                return Application as IDockableWindowManager;
            }
        }

        public static IDocumentEvents_Event Events
        {
            get
            {
                s_docEvent = Document as IDocumentEvents_Event;
                return s_docEvent;
            }
        }
    }
}
