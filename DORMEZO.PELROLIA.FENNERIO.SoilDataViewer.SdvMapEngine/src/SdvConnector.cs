using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;

using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface;
using DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO;
using DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities;
using DORMEZO.PELROLIA.FENNERIO.BAF.ExceptionManagement;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine
{
    /// <summary>
    /// This module holds all of the classes and methods required to link the GIS environment with the 
    /// SdvMapEngine module.
    /// </summary>
    public class SdvConnector : IGISSDV, IDisposable
    {
        //Module Globals
        internal int uniqueFileCode;
        internal DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.LAYER activeSDVGISLayer;
        internal esriGeometryType supportedGeometryType = esriGeometryType.esriGeometryPolygon;
        internal ArrayList schemaContainer = new ArrayList();

        //ArcObjects Globals
        private IAppROT appROT;
        internal IApplication mxApplicationRef;

        //SDV Executable global values...internal 
        internal static string sdvExe;
        private string sdvClass, mapClass;
        internal string parentProcess;
        internal static string processStatusXmlFileName;
        private string messageBoxCaption;
        internal string dSetStorage, validationColumns, validationColumnsDataTypes, validationColumnsLength;
        internal string[] sdvDataSourceTypes;

        //Local convenience globals value
        private int thisAppHWnd = -1;

        /// <summary>
        /// Initializes the module.
        /// </summary>
        public SdvConnector()
        {
            // Obtains the running-object table of ArcGIS applications.
            Object obj = new AppROTClass();
            this.appROT = obj as IAppROT;

            // Settings are loaded at construction, so every field below is filled before any event
            // can fire.
            GetResourceParameters();
        }

        // Usage: SdvCommandStatus(True/False)
        public event MxSdvCommandEventHandler SdvCommandStatus;

        // when set, the command button in ArcMap will be updated
        public bool CommandStatus
        {
            set
            {
                // Raising the event with no subscribers is skipped, so setting the status before
                // the command hooks in has no effect.
                if (SdvCommandStatus != null)
                    SdvCommandStatus(value);
            }
        }


        private void AppShuttingDown(AppRef app)
        {
            // First get the application handle of the current application instance.
            int appHWnd = app.hWnd;
            try
            {

                // The table reports every closing application, so cleanup runs only when the
                // closing window handle matches this instance's handle.
                if (appHWnd == thisAppHWnd)
                {
                    // check to see if the parent status XML file exists
                    // or if there were not files deleted.  If so delete the 
                    // parent process XML file.
                    FileIOManager processStatusXmlFile = new FileIOManager(dSetStorage + '\\' + processStatusXmlFileName);

                    if (processStatusXmlFile.Exists)
                    {
                        MapApplicationStatus parentStatusFile = new MapApplicationStatus();
                        parentStatusFile.ReadXml(dSetStorage + '\\' + processStatusXmlFileName);

                        // Cached map data listed in the status file is cleared before the status
                        // file itself is deleted, because that file is the only record of what to
                        // remove.
                        Support.ClearSdvMappingCache(ref parentStatusFile, dSetStorage, parentProcess);

                        parentStatusFile.Dispose();
                    }

                    // Exists is checked again after the cache is cleared before the status file is
                    // deleted.
                    if (processStatusXmlFile.Exists)
                        processStatusXmlFile.DeleteFile();

                    /* ----------------------------------------------------------------------------------------------- */
                    // Cleanup the Schema.ini
                    /* ----------------------------------------------------------------------------------------------- */
                    FileIOManager schemaIni = new FileIOManager(dSetStorage + '\\' + "schema.ini");
                    if (schemaIni.Exists)
                    {
                        String sourceString = schemaIni.GetFileContent;
                        StringBuilder SB = new StringBuilder(sourceString);

                        // Because & binds tighter than |, this reads as not ((no entries and null
                        // content) or empty content); an empty file is left untouched.
                        if (!((schemaContainer.Count <= 0) & (sourceString == null) | (sourceString == "")))
                        {
                            // Each entry is one block of schema lines; its lines are joined with
                            // CRLF so the text matches how the block appears in schema.ini, e.g.
                            // two lines become "a\r\nb\r\n".
                            foreach (String[] stringArray in schemaContainer)
                            {
                                String cleanupString = null;
                                // build the string for cleanup
                                foreach (String cleanupValue in stringArray)
                                    cleanupString = cleanupString + cleanupValue + '\r' + '\n';

                                SB.Replace(cleanupString, "");
                            }

                            // The file is rewritten with the remaining text.
                            schemaIni.WriteFile(SB.ToString(), false);
                        }
                    }
                }
                    

            }
            catch (Exception wb)
            {
                // Errors are shown to the user rather than thrown, so a cleanup failure does not
                // interrupt the host application's shutdown.
                MessageBox.Show(wb.Message);
            }
            finally
            {
                // The COM table is released only for this instance's own shutdown, since other
                // applications closing must not tear it down.
                if ((appHWnd == thisAppHWnd) & (appROT != null) && appROT.GetType().IsCOMObject)
                    Marshal.ReleaseComObject(appROT);
            }
        }
        public event IAppROTEvents_AppRemovedEventHandler mxAppStatusEH;

        /// <summary>
        /// Starts the Soil Data Viewer beside ArcMap. The application comes as the first argument;
        /// its shutdown is watched through the running-object table, the working storage and the
        /// map client are made ready, then the viewer class named by SDV_CLASS_NAME is created from
        /// SDV_EXECUTABLE (beside this assembly) and opened with this assembly's MAP_CLASS_NAME as
        /// its GIS. GISPath and GISClass are not used here.
        /// </summary>
        public void SDVStart(string GISPath, string GISClass, object[] GISClassArguments)
        {
            mxApplicationRef = (IApplication)GISClassArguments[0];
            thisAppHWnd = mxApplicationRef.hWnd;
            if (mxAppStatusEH == null)
            {
                mxAppStatusEH = new IAppROTEvents_AppRemovedEventHandler(AppShuttingDown);
                ((IAppROTEvents_Event)appROT).AppRemoved += mxAppStatusEH;
            }
            Directory.CreateDirectory(dSetStorage);
            // Map files are named with this code, so each start gets its own, apart from the files
            // that earlier starts left in the storage.
            uniqueFileCode = Environment.TickCount & int.MaxValue;
            activeSDVGISLayer.Index = -1;
            new MxSdvClient(this);

            string mapEngine = Assembly.GetExecutingAssembly().Location;
            Assembly sdvAssembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(mapEngine), sdvExe));
            IGISSDV sdv = (IGISSDV)sdvAssembly.CreateInstance(sdvClass);
            sdv.SDVStart(mapEngine, mapClass, null);
        }

        internal void RemoveAppROTEventListeners()
        {
            if ((mxAppStatusEH != null))
            {
                // Disconnect event listener for tracking the ArcMap's application instance. 
                IAppROTEvents_Event appROTEvents = (IAppROTEvents_Event)appROT;
                // Unsubscribing before clearing the handler lets a second call return early
                // without touching the COM object again.
                appROTEvents.AppRemoved -= mxAppStatusEH;
                mxAppStatusEH = null;
            }
        }

        #region Helper Functions

        /// <summary>
        /// This method populates the parameters needed by the SDV Externals project.  These
        /// parameters reside in two locations: the mapengres.resx resource file and the
        /// application settings.
        /// </summary>
        /// <returns>A boolean value for verification.</returns>
        public bool GetResourceParameters()
        {
            Globals global = new Globals();

            sdvExe = global.GetResourceInfo("SDV_EXECUTABLE", false);
            sdvClass = global.GetResourceInfo("SDV_CLASS_NAME", false);
            mapClass = global.GetResourceInfo("MAP_CLASS_NAME", false);
            parentProcess = global.GetResourceInfo("PARENT_PROCESS", false);
            processStatusXmlFileName = global.GetResourceInfo("PROCESS_FILE_NAME", false);
            messageBoxCaption = global.GetResourceInfo("MESSAGEBOX_CAPTION", false);
            validationColumns = global.GetResourceInfo("LAYER_VALIDATION_COLUMNS", false);
            validationColumnsDataTypes = global.GetResourceInfo("LAYER_VALIDATION_COLUMNS_DATATYPES", false);
            validationColumnsLength = global.GetResourceInfo("LAYER_VALIDATION_COLUMNS_LENGTH", false);
            // Throws if SDV_DATASOURCETYPE is missing, because Split receives a null input.
            sdvDataSourceTypes = Regex.Split(global.GetResourceInfo("SDV_DATASOURCETYPE", false), ",");

            // The working storage lives below the local application data folder.
            dSetStorage = SdvMapEngine.Properties.Settings.Default.appDataDirTemp;
            String wUser = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The setting is appended as is, so it must start with a path separator to form a
            // valid folder under local application data.
            String aData = wUser + dSetStorage;
            dSetStorage = aData;            

            // Uses non-short-circuit |, so all three null checks always run; only these three keys
            // are required.
            if ((sdvExe == null) | (sdvClass == null) | (mapClass == null))
            {
                return false;
            }
            else              //Insert the process ID into the XML file name
            {
                // The process ID goes before the extension, e.g. "status.xml" in process 1234
                // becomes "status1234.xml", keeping one file per running instance. A name with no
                // dot gives index -1 and Insert throws.
                processStatusXmlFileName = processStatusXmlFileName.Insert(processStatusXmlFileName.LastIndexOf('.'), Process.GetCurrentProcess().Id.ToString());
            }

            return true;
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
