using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Excep = DORMEZO.PELROLIA.FENNERIO.BAF.ExceptionManagement;
using FileIO = DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO;
using MapEngineUtil = DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities;
using Display = ESRI.ArcGIS.Display;
using Geometry = ESRI.ArcGIS.Geometry;
using GSUtil = DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities;
using ESRIFramework = ESRI.ArcGIS.Framework;
using System.Diagnostics;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine
{
    /// <summary>
    /// This class contains methods to support mapping with Soil Data Viewer.
    /// </summary>
    public partial class MxSdvClient : IDisposable
    {
        // member variables and class objects
        private string mapLog = null;
        private string mUnits = null;
        private string dSetNam = null;
        private string dSetJoinKey = null;
        private string dSetMUTag = null;
        private string dSetParentTag = null;
        private string dSetInterNamTag = null;
        private string dSetThemeNamTag = null;
        private string dSetResultsTag = null;
        private string dbfFileNam = null;
        private string dSetDisplayNam = null;
        private string colorRampName = null;
        private string sdvResultOptions = null;
        private string sdvResultColumnName = null;
        private string sdvResultColumnType = null;
        private string sdvResultColumnSize = null;
        private string sdvDisplayValuesPrec = null;
        private string sdvNotRatedPhrase1 = null;
        private string sdvNotRatedPhrase2 = null;
        private string sdvNotRatedValue = null;
        private bool sdvNullsReplaced = false;
        private bool processSelectedMapUnits = false;
        private SdvConnector sdvCmdConnection = null;

        public MapEngineUtil.MapApplicationStatus mapAppStatus = null;
        private static string thisParentProcess = null;
        private string thisProcessStatusXmlFileName = null;

        // arcgis objects and members
        private IFeatureRenderer newRenderer = null;
        private IRendererPropertyPage rendererPropPage = null;
        private static ESRI.ArcGIS.ArcMapUI.IMxDocument mxDocument = null;
        private IMap map = null;
        private ILayer activeLayer = null;

        private IMouseCursor mouseCur = new MouseCursorClass();

        // Event Handling members
        public static event ActiveLayerChangedEventHandler ActiveLayerChanged;

        public IDocumentEvents_BeforeCloseDocumentEventHandler onDocumentBeforeCloseEH;
        public IDocumentEvents_CloseDocumentEventHandler onDocumentCloseDocumentEH;
        public IDocumentEvents_NewDocumentEventHandler onNewDocumentEH;
        public IDocumentEvents_OpenDocumentEventHandler onOpenDocumentEH;
        public IActiveViewEvents_ItemAddedEventHandler onItemAddedEH;
        public IActiveViewEvents_ItemDeletedEventHandler onItemDeletedEH;
        public IActiveViewEvents_ItemReorderedEventHandler onItemReorderedEH;
        public IActiveViewEvents_ContentsChangedEventHandler onContentsChangedEH;

        // SdvMxHook Event Variable Declarations 
        public static SdvMxHook_GISCreateMapEventHandler gisCreateMapEH;
        public static SdvMxHook_GISDeleteThemesEventHandler gisDeleteThemesEH;
        public static SdvMxHook_GISLayersExistEventHandler gisLayersExistEH;
        public static SdvMxHook_GISNotifyClosedEventHandler gisNotifyClosedEH;
        public static SdvMxHook_GISNotifyOpenedEventHandler gisNotifyOpenedEH;
        public static SdvMxHook_GISRequestLayersEventHandler gisRequestLayersEH;
        public static SdvMxHook_GISRequestMapunitsEventHandler gisRequestMapunitsEH;

        // Public Methods

        /// <summary>
        /// Explicit constructor for the MxSdvClient class.
        /// </summary>
        /// <param name="sdvConn"></param>
        public MxSdvClient(SdvConnector sdvConn)
        {
            if (sdvConn == null)
            {
                // if no connection is established, display an error message and proceed no further.
                throw new ApplicationException("An unanticipated error occurred during startup of the Soil Data Viewer plug-in. " + '\n' +
                                               "If this problem persists, please contact technical support.");
            };

            // add our event handler objects to their corresponding event declarations (SdvMxHook)
            SetSdvMxHookEventListeners();

            // copy the sdvConn param to our class level connector object.
            sdvCmdConnection = sdvConn;
            // This is stored in a static field, so all instances share the parent process name of
            // the last one built.
            thisParentProcess = sdvCmdConnection.parentProcess;

            // create a notification object and write it to the file system.
            // if it exists, update the module active status.
            thisProcessStatusXmlFileName = SdvConnector.processStatusXmlFileName;
            // read the Temp dir; if there is a PMA object available, set this modules active status to true;
            // determine if an active process status file exists
            this.mapAppStatus = new MapEngineUtil.MapApplicationStatus();
            FileIO.FileIOManager statMgr = new FileIO.FileIOManager(sdvCmdConnection.dSetStorage + '\\' + thisProcessStatusXmlFileName);
            // if so, use it to populate our local storage object
            try
            {
                // A status file that cannot be read is ignored, and the empty status object is
                // used and rewritten below.
                if (statMgr.Exists) mapAppStatus.ReadXml(sdvCmdConnection.dSetStorage + '\\' + thisProcessStatusXmlFileName);
            }
            catch (Exception)
            { }

            // An existing status file keeps its rows. Only the row whose process id matches this
            // process is marked active.
            if (mapAppStatus.PROCESS.Count > 0) {
                foreach (MapEngineUtil.MapApplicationStatus.PROCESSRow row2 in mapAppStatus.PROCESS) {
                    if (row2.ProcessId == System.Diagnostics.Process.GetCurrentProcess().Id) {
                        row2.ModuleIsActive = true;
                        break;
                    }
                }
            } else {
                // overwrite the file with this instances process status object
                // this instance is the default process
                MapEngineUtil.MapApplicationStatus.PROCESSRow row = mapAppStatus.PROCESS.NewPROCESSRow();
                row.ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
                row.ProcessName = thisParentProcess;
                row.ModuleName = SdvConnector.sdvExe;
                row.ModuleIsActive = true;
                mapAppStatus.PROCESS.AddPROCESSRow(row);
            }

            // write the object to the file system
            FileIO.FileIOManager statMgr2 = new FileIO.FileIOManager(sdvCmdConnection.dSetStorage + '\\' + SdvConnector.processStatusXmlFileName);
            // The status file is always rewritten here, whether it was read or newly built.
            statMgr2.WriteFile(mapAppStatus.GetXml(), false);


            // now set mapping resource items and paths
            bool status;

            #region Method setup
            try
            {
                // GetGlobals returning false means a required resource entry or the storage path
                // is null. Construction then fails.
                status = GetGlobals();

                if (status == true)
                {
                    // continue on
                    Excep.ExceptionHandler.SetLogFile = mapLog;
                }
                else
                {
                    throw new ApplicationException("An error occurred while processing the mapping components resource file at application startup. " + '\n' +
                                                   "If this problem persists, please contact technical support.");
                }
            }
            catch (Exception exc)
            {
                // method failed; remove our class-level event handlers from their respective event declaration members
                // and perform clean up before response returned to the caller.
                RemoveSdvMxHookEventListeners();
                Excep.ExceptionHandler.HndException(exc, mapLog, true, false, false);
                // The exception is logged and then rethrown, so the caller still sees the
                // construction failure.
                throw;
            };
            #endregion
        }

        /// <summary>
        /// Destructor for class MxSdvClient.
        /// </summary>
        ~MxSdvClient() {
            // This destructor no longer needs removing event handlers from their respective event declaration members
            // event handlers are removed when notified of the Soil Data Viewer boolean command line property 'finished'
            if (mxDocument != null && mxDocument.GetType().IsCOMObject) Marshal.ReleaseComObject(mxDocument);
        }

        /// <summary>
        /// This method was created to group what the 'GISCreateMap' methods previously did.
        /// It consolidates the code so that all map layer enumeration is contained in one method.
        /// This method uses the 'report' produced by Soil Data Viewer to acquire map unit symbol codes (joined key column)
        /// and their corresponding computed soil interpretation result/rating.
        /// </summary>
        /// <param name="results">A System.Data.DataTable containing the interpretation results for each the map units used in the report.</param>
        /// <param name="attributeXML">A Soil Data Viewer formatted XML data string containing mapping data developed from the user map layout.</param>
        /// <param name="mapLegendXML">An Soil Data Viewer formatted XML data string containing map theme and theme legend data as defined in the user map layout.</param>
        public void GISCreateMap(DataTable results, string attributeXML, string mapLegendXML) {

            // Check our parameters
            if (results == null | (attributeXML == null | mapLegendXML == null)) {
                // Throw an exception and recover
                throw new ArgumentNullException();
            }

            // Initialize the table variable
            ITable  table = null;

            // Initialize our GeneralUtilities class
            GSUtil.GeneralUtilities genUtil = new GSUtil.GeneralUtilities();

            // Reset the 'Not Rated' class label for linked table joins
            sdvNotRatedPhrase1 = null;

            // Parameter extraction code placed here (was previously processed inside the RenderRules method)
            // Extracts the parameter settings from the XML stream to be used for rendering the map
            ArrayList dSetKeys = new ArrayList();
            ArrayList dSetResults = new ArrayList();

            // Get the value/s for dSetDisplayNam, sdvResultOptions, sdvResultColumnType (high, low, avg, min, max, wtd avg, etc.),
            // sdvResultColumnSize, & sdvResultColumnName
            MapEngineUtil.SdvMapBuilder.GetSdvAttributeParameters(attributeXML
                                                                , ref dSetDisplayNam
                                                                , ref sdvResultOptions
                                                                , ref sdvResultColumnType
                                                                , ref sdvResultColumnSize
                                                                , ref sdvResultColumnName
                                                                , ref sdvDisplayValuesPrec
                                                                , ref sdvNotRatedPhrase1
                                                                , ref sdvNullsReplaced);

            // This captures the not-rated value taken from the attribute XML before GetGlobals
            // runs. GetGlobals fills sdvNotRatedPhrase1 only when it is still null.
            sdvNotRatedValue = sdvNotRatedPhrase1;

            // proceed if the Map Units have not changed and are not NULL
            if (mUnits != null) {
                // The focus map is re-read on every map request so a document switch is picked up.
                map = mxDocument.FocusMap;

                try {
                    // Map drawing needs mUnits, which GISRequestMapunits sets. Without a prior map
                    // unit request, this method does nothing.
                    mouseCur.SetCursor(2);

                    if (results != null) { // construct symbology using the report
                        // Get the result dataset keys and component result values
                        MapEngineUtil.SdvMapBuilder.GetResults(results.DataSet, results.TableName, dSetJoinKey, ref dSetKeys);
                        MapEngineUtil.SdvMapBuilder.GetResults(results.DataSet, results.TableName, dSetResultsTag, ref dSetResults);

                        // build a list of all non-standard nulls may be encounterd
                        ArrayList nonStandardRatingNulls = new ArrayList();
                        // The "IS NULL" text and the not-rated value are both handled as missing
                        // ratings when classes are built.
                        nonStandardRatingNulls.Add("IS NULL");
                        if (sdvNotRatedValue != null) nonStandardRatingNulls.Add(sdvNotRatedValue);

                        // Validate dset keys and component result values
                        if (dSetKeys.Count > 0 && dSetResults.Count > 0) {

                            // Initialize global variables
                            this.GetGlobals();

                            // Revise the dSetNam
                            dSetNam += sdvCmdConnection.uniqueFileCode;

                            // The postfix increment gives the table name the same code the
                            // shapefile name just received, then advances the counter. The next
                            // map therefore gets new names. With a code of 4, both names end in 4
                            // and the counter becomes 5.
                            dbfFileNam += sdvCmdConnection.uniqueFileCode++;

                            // Generate a result table in the temp directory
                            string layerNameFromAttributMatrix = dSetDisplayNam;

                            // If not already done, check to see if MUPOLYGON or MULINE exist
                            if (activeLayer == null) {
                                // there is no layer being tracked for valid layers.
                                // There may be a problem!! - throw an exception and recover
                                throw new Exception("This application has lost track of which layer is currently serving as the controlling soil map layer. '/n' " +
                                    "Please reestablish a controlling soil map layer before continuing. ");
                            }

                            if (MapEngineUtil.Support.CreateShapeFile(
                                                              map
                                                            , activeLayer
                                                            , sdvCmdConnection.dSetStorage
                                                            , dSetNam
                                                            , layerNameFromAttributMatrix
                                                            , dSetJoinKey)) {

                                // The schema container is created only once and then shared
                                // through the connector across maps.
                                if (sdvCmdConnection.schemaContainer == null) {
                                    sdvCmdConnection.schemaContainer = new ArrayList();
                                }
                                // Extract the columns for the map
                                MapEngineUtil.SdvMapBuilder.GetTextTable(ref table
                                                                       , dSetKeys
                                                                       , dSetResults
                                                                       , dSetJoinKey
                                                                       , sdvResultColumnName
                                                                       , sdvResultColumnType
                                                                       , sdvCmdConnection.dSetStorage
                                                                       , dbfFileNam
                                                                       , ref sdvCmdConnection.schemaContainer);

                                // The copied layer is found by its display name at position 0 of
                                // the matching feature layers.
                                object obj = DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities.LayerUtility.GetMapLayer(map, layerNameFromAttributMatrix, 0, GSUtil.esriLayerProgID.fl) as IFeatureLayer;
                                // remove the selected map units from the Soil map if they exist and the selected map units was created by SDV scanning
                                // the active layer (MUPOLYGON)
                                if (processSelectedMapUnits & activeLayer.Valid) {
                                    DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities.LayerUtility.UnSelectFeatures(activeLayer, null);
                                    processSelectedMapUnits = false;
                                }

                                // Process map layer view and attribute relationship
                                if (obj != null) {
 
                                    IFeatureLayer layer = obj as IFeatureLayer;
 
                                    // The entry has the form "<table>.txt,<storage directory>".
                                    // For example, a table name of "sdv4" gives "sdv4.txt,"
                                    // followed by the storage path.
                                    string[] tempLayerPath = new String[1] {dbfFileNam + ".txt" + ',' + sdvCmdConnection.dSetStorage};

                                    // set the layer indicator flag for the SDV mapping component
                                    MapEngineUtil.Support.SetMASSDVGeneratedLayer(ref mapAppStatus, 0, layer, tempLayerPath);
                                    // manage the temp layer mapping component file;
                                    MapEngineUtil.Support.WriteOutputMASXml(ref mapAppStatus, sdvCmdConnection.dSetStorage, SdvConnector.processStatusXmlFileName);

                                    IFeatureClass featClass = layer.FeatureClass;
                                    IDisplayRelationshipClass dRelClass = layer as IDisplayRelationshipClass;
                                    
                                    // Build the map layer-attribute table relationship class
                                    genUtil.JoinDatasets((IObjectClass)featClass, dSetJoinKey, table as IObjectClass, dSetJoinKey, dRelClass, null);

                                    // Initialize the map layer for rendering
                                    ESRI.ArcGIS.Carto.IGeoFeatureLayer gFeatureLayer = obj as IGeoFeatureLayer;
                                                                        
                                    // Initialize local variables
                                    IColorRamp colorRamp = null;
                                    string legendAsXmlString = mapLegendXML;

                                    // Get the legend definition from the layer properties
                                    GSUtil.MapLegend legendProperties = new GSUtil.MapLegend(legendAsXmlString);

                                    // Extract the layer and field name from the attribute table
                                    IDataset dSet = (IDataset)table;
                                    string tableNam = dSet.Name;
                                    // The result column is qualified with the table name because,
                                    // after the join, the layer shows fields from both tables.
                                    string qualifiedFieldName = ((ISQLSyntax)dSet.Workspace).QualifyColumnName(tableNam, sdvResultColumnName);
                                    
                                    // Verify/revise the legend definition (if loadedLegend is null, constuct a new one based on resoult type and column properties)
                                    if (legendProperties != null) {

                                        // Lower values or a class count in the legend lead to a
                                        // defined breaks theme. Otherwise a unique value theme is
                                        // built.
                                        if (legendProperties.GetLowerValues != null | legendProperties.GetClasses != -1) {
                                            //construct a definedBreaks rendering theme;
                                            // if all values are null, the classify action fails; so we need to use a simple render instead
                                            object testObject = gFeatureLayer.DisplayFeatureClass as ITable;

                                            // Classifying a column that holds only nulls fails, so
                                            // a simple renderer labelled with the not-rated phrase
                                            // is used instead.
                                            if (CheckForAllNulls(testObject as ITable, sdvResultColumnName)) { // requires rulebased renderer to make it work?
                                                newRenderer = genUtil.GetSimpleRenderer(legendProperties, sdvNotRatedPhrase1 + ' ' + sdvNotRatedPhrase2) as IFeatureRenderer;
                                            } else {
                                                string unclassified = null;
                                                newRenderer = genUtil.GetDefinedBreaksRenderer(testObject as ESRI.ArcGIS.Geodatabase.ITable, qualifiedFieldName, sdvResultColumnName, colorRampName, legendProperties, out colorRamp, nonStandardRatingNulls, sdvDisplayValuesPrec, ref unclassified) as IFeatureRenderer;
                                                // When nulls were already replaced in the results,
                                                // no extra unclassified class is added.
                                                if (!sdvNullsReplaced) {
                                                    MapEngineUtil.SdvMapBuilder.AddUnclassifiedClass(newRenderer, sdvResultColumnName, null, sdvNotRatedPhrase1 + ' ' + sdvNotRatedPhrase2, nonStandardRatingNulls);
                                                }
                                            }
      
                                        } else {
                                            if (CheckForAllNulls(table, sdvResultColumnName)) { // requires rulebased renderer to make it work?
                                                newRenderer = genUtil.GetSimpleRenderer(legendProperties, sdvNotRatedPhrase1 + ' ' + sdvNotRatedPhrase2) as IFeatureRenderer;
                                            } else {
                                                // construct a Unique Value rendering theme;
                                                newRenderer = genUtil.GetUniqueValueRenderer(table, null, qualifiedFieldName, sdvResultColumnName, colorRampName, legendProperties, out colorRamp) as IFeatureRenderer;
                                                // For the unique value theme, the not-rated value,
                                                // "<Null>" and a single space all count as unrated.
                                                ArrayList nnList = new ArrayList();
                                                nnList.Add(sdvNotRatedValue);
                                                nnList.Add("<Null>");
                                                nnList.Add(" ");
                                                if (!sdvNullsReplaced) {
                                                    MapEngineUtil.SdvMapBuilder.AddUnclassifiedClass(newRenderer, sdvResultColumnName, sdvNotRatedPhrase1, sdvNotRatedPhrase1 + ' ' + sdvNotRatedPhrase2, nnList);
                                                }
                                            }
                                        }

                                        // Process rendering
                                        gFeatureLayer.Renderer = newRenderer;
                                        // Update the legend group in the legend
                                        ILegendInfo ldLg = gFeatureLayer.Renderer as ILegendInfo;
                                        // The first legend group heading shows the result option
                                        // text.
                                        ldLg.get_LegendGroup(0).Heading = sdvResultOptions;

                                        // manage legend color ramp style contents
                                        GSUtil.StyleUtility styleUtil = new GSUtil.StyleUtility(mxDocument.StyleGallery);
                                        // The color ramp is saved in the style gallery under the
                                        // configured name. BeforeCloseDocument removes it by that
                                        // name.
                                        styleUtil.SetStyleGalleryItem(colorRamp, 10, colorRampName);

                                        // Get and set the appropriate work flow manager renderer property page
                                        if (newRenderer is IUniqueValueRenderer) {
                                            // The property page class must match the renderer type
                                            // so the layer properties dialog can edit the theme.
                                            rendererPropPage = new UniqueValuePropertyPageClass() as IRendererPropertyPage;
                                            gFeatureLayer.RendererPropertyPageClassID = rendererPropPage.ClassID;
                                        } else if (newRenderer is IClassBreaksRenderer) {
                                            IClassBreaksRenderer cbRenderer = newRenderer as IClassBreaksRenderer;
                                            IClassBreaksUIProperties cbUIProperties = cbRenderer as IClassBreaksUIProperties;
                                            int numBrks = cbRenderer.BreakCount;
                                            if (numBrks == -1 & legendProperties.GetLowerValues != null) {
                                            for (int brk = 0; brk != cbRenderer.BreakCount; brk++) {
                                                    cbUIProperties.set_LowBreak(brk, System.Convert.ToInt16(legendProperties.GetLowerValues[brk]));
                                                }
                                            }
                                            // A preset ramp leaves the UI ramp name and classify
                                            // method unset. Other ramps get the configured name
                                            // and classify id.
                                            if (colorRamp is IPresetColorRamp) {
                                                cbUIProperties.ColorRamp = null;
                                                cbUIProperties.Method = null;
                                            } else {
                                                cbUIProperties.ColorRamp = colorRampName;
                                                cbUIProperties.Method = GSUtil.RendererUtility.GetClassifyID;
                                            }
                                            cbUIProperties.ShowClassGaps = true;

                                            // The first class starts at the renderer minimum, and
                                            // each later class starts at the break of the class
                                            // before it.
                                            for (int brk = 0; brk != cbRenderer.BreakCount; brk++) {
                                                if (brk == 0) {
                                                    cbUIProperties.set_LowBreak(brk, cbRenderer.MinimumBreak);
                                                } else {
                                                    cbUIProperties.set_LowBreak(brk, cbRenderer.get_Break(brk - 1));
                                                }
                                            }

                                            // These COM references are released once the break
                                            // settings are copied.
                                            GSUtil.GeneralUtilities.GCComObject(cbRenderer);
                                            GSUtil.GeneralUtilities.GCComObject(cbUIProperties);
                                            GSUtil.GeneralUtilities.GCComObject(ldLg);
                                        }

                                        //  the renderer activation (and configuration) does not complete until the map is updated 
                                        mxDocument.UpdateContents();
                                        mxDocument.ActivatedView.Refresh();
                                    };
                                }

                                // if we found no anomalies while processing, make the application visible again
                                sdvCmdConnection.mxApplicationRef.Visible = true;


                            } else {
                                string msg = "The map layer or layers that have selected features do not qualify as a valid soil layer! " + '\n' +
                                "To generate a map from Soil Data Viewer you must first select features from a valid soil layer." + '\n' +
                                "Then use the 'Resync Map Units' button to update Soil Data Viewer.";
                                MessageBox.Show(msg, "Soil Data Viewer Information!", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                            }
                        } else {
                            // Call the exception code
                            Excep.GenerateException.SetExceptionMessage = "An unknown error occurred processing the Soil Data Viewer report";
                            Excep.ExceptionHandler.HndException(Excep.GenerateException.GetException, null, false, true, true);
                        }
                    } else {
                        // Throw an exception and recover
                        ArgumentNullException argNullExc = new ArgumentNullException();
                        MessageBox.Show(argNullExc.Message);
                    }
                } catch (Exception exc) {
                    // Rethrow the exception
                    throw exc;
                } finally {
                    // Release any instanced objects and assign to null
                    GSUtil.GeneralUtilities.GCComObject(rendererPropPage);
                    // The joined table is released on every path, including exceptions.
                    GSUtil.GeneralUtilities.GCComObject(table);
                    table = null;
                }
            }
        }

        /// <summary>
        /// This event handler requests the map unit list from the MxSdvClient that the SdvPlugin has constructed to run as an embededded plugin to SDV.
        /// It is configured to pass a LAYER struct that contains the properties the of the map layer that is currently active in the ArcMap TOC (table of contents).
        /// </summary>
        /// <param name="layerInfo">A LAYER struct that contains the properties of the map layer that is currently active in the ArcMap TOC (table of contents).</param>
        /// <returns>A string that contains a list of map unit IDs.</returns>
        public string GISRequestMapunits(SDVGISInterface.LAYER layerInfo) {
            // A missing name or file, or an index of -1, means no layer was chosen, so null is
            // returned.
            if (layerInfo.Name == null) {
                return null;
            };
            if (layerInfo.File == null) {
                return null;
            };
            if (layerInfo.Index == -1) {
                return null;
            };

            mouseCur.SetCursor(2);
            // intialize the arcgis class member
            sdvCmdConnection.activeSDVGISLayer = layerInfo;

            if (activeLayer == null) {
                // An already tracked layer is reused. The layer named in the request is looked up
                // only when none is tracked.
                activeLayer = GSUtil.LayerUtility.GetMapLayer(map, layerInfo.Name, layerInfo.Index, GSUtil.esriLayerProgID.fl);
            }
            
            // exit condition
            if (activeLayer == null) {
                return null;
            }
            
            // reset the global map unit id string member.
            mUnits = null;
            mUnits = GetMapUnits(activeLayer, dSetJoinKey, true, out processSelectedMapUnits);
            // return the map unit list to the IWorkFlowMgrGIS caller
            return mUnits;
        }

        /// <summary>
        /// This event handler requests the map layers that meet Soil Data Viewer validation criteria as listed in the MapEngineComponents gis/resource.xml file from the
        /// MxSdvClient that the SdvPlugin has constructed to run as an embededded plugin to SDV.
        /// It is configured to pass a LAYER array that has each entry formatted as a LAYER structure.
        /// </summary>
        /// <returns>An array of LAYER structs that contains the properties of every map layer that is included as a 'potential' source of map unit polygons override the current map.</returns>
        public SDVGISInterface.LAYER[] GISRequestLayers() {
            // reset the ArcGIS references to the host application in the case of application switches
            if (!ResetMxReferences && map == null) return null;

            ArrayList sdvLayers = new ArrayList();
            GetSdvCompliantLayers(ref sdvLayers);
            // An empty list and a null list both give null, which the caller receives as no
            // layers.
            if (sdvLayers == null) return null;
            if (sdvLayers.Count < 1) return null;

            // initialize our holding array and load its entries.
            SDVGISInterface.LAYER[] layers = new SDVGISInterface.LAYER[sdvLayers.Count];
            SDVGISInterface.LAYER[] rtnLayer = null;
            try {
                int layCount = 0;
                foreach (ILayer lay in sdvLayers) {
                    string layDirectory = GSUtil.LayerUtility.GetDataSourceWorkspace(lay);
                    string layName = GSUtil.LayerUtility.GetDataSourceName(lay);
                    bool addIt = true;
                    foreach (MapEngineUtil.MapApplicationStatus.LAYERRow lr in mapAppStatus.LAYER) {
                        // only add new layers
                        if (lr.SourceName == layName & lr.WorkspacePath == layDirectory & lr.IsProcessGenerated) {
                            addIt = false;
                            break;
                        }
                    }
                    if (addIt) {
                        GSUtil.LayerUtility layUtil = new GSUtil.LayerUtility();
                        int layIndex = layUtil.GetLayerIndex(map, lay, GSUtil.esriLayerProgID.fl);
                        SDVGISInterface.LAYER tempLayer = new SDVGISInterface.LAYER();
                        tempLayer.File = layDirectory + '\\' + layName;
                        tempLayer.Name = lay.Name;
                        tempLayer.Index = layIndex;

                        // layCount counts only the layers that were added. The slots after it in
                        // layers stay default LAYER values.
                        layers.SetValue(tempLayer, layCount++);
                    }
                }

                // copy the modified loop counter and create an array based on the amount of entries placed in the temporary array.
                rtnLayer = new SDVGISInterface.LAYER[layCount];
                int loopCount = 0;
                for (int i = 0; i != layCount; i++) {
                    rtnLayer.SetValue(layers[i], loopCount++);
                }


            } catch (Exception exc) {
                // throw the exception to be caputured by XMLMethodInvoker.
                throw exc;
            }

            // Clearing activeLayer makes the next map unit request resolve the layer again from
            // the name and index it is passed.
            if (rtnLayer.Length > 0) {
                // clear the layer reference member.
                this.activeLayer = null;
                // return the qualifying layer list to the XMLMethodInvoker caller
                return rtnLayer;
            } else {
                return null;
            }
        }

        /// <summary>
        /// This event handler notifies the Soil Data Viewer Mapping Components to initialize event handling.
        /// </summary>
        public void GISNotifyOpened() {
            // a started plugin signals the MASEmbedIndicator to cycle into the finished = false state
            sdvCmdConnection.CommandStatus = false;
            // This assumes the status holds at least one process row. The constructor ensures that
            // when it creates the file.
            mapAppStatus.PROCESS[0].ModuleIsActive = true;
            // manage the temp layer mapping component file;
            MapEngineUtil.Support.WriteOutputMASXml(ref mapAppStatus, sdvCmdConnection.dSetStorage, SdvConnector.processStatusXmlFileName);

            // reset the MxReferences if they are not set
            if (map == null | mxDocument == null) {
                // References are set here only if missing. Document and view listeners are
                // attached each time the viewer opens.
                this.SetMxReferences(ref sdvCmdConnection.mxApplicationRef, out mxDocument, out map);
            }

            // Sink our Events
            SetMxDocumentEventListeners();
            SetMxActiveViewEventListeners();
        }

        /// <summary>
        /// This event handler notifies the Soil Data Viewer Mapping Components to terminate event handling and remove indentifiable objecs that were added to the TOC.
        /// </summary>
        public void GISNotifyClosed() {
            // True marks the command as finished for the connector.
            sdvCmdConnection.CommandStatus = true;

            foreach (MapEngineUtil.MapApplicationStatus.PROCESSRow row in mapAppStatus.PROCESS) {
                if (row.ProcessId == System.Diagnostics.Process.GetCurrentProcess().Id) {
                    row.ModuleIsActive = false;
                    // AcceptChanges commits the inactive flag before the file is written.
                    mapAppStatus.AcceptChanges();
                    break;
                }
            }

            // manage the output xml file for this mapping module
            MapEngineUtil.Support.WriteOutputMASXml(ref mapAppStatus, sdvCmdConnection.dSetStorage, SdvConnector.processStatusXmlFileName);


            // Null any objects
            sdvCmdConnection.activeSDVGISLayer.File = null;
            sdvCmdConnection.activeSDVGISLayer.Name = null;
            // An index of -1 is the marker for no tracked layer.
            sdvCmdConnection.activeSDVGISLayer.Index = -1; // there are times when the index is -2

            if (activeLayer != null) {
                activeLayer = null;
            }

            // Listeners are removed before mapAppStatus is disposed, so no handler runs against a
            // disposed status object.
            RemoveMxActiveViewEventListeners();
            RemoveMxDocumentEventListeners();
            RemoveSdvMxHookEventListeners();
            this.mapAppStatus.Dispose();
        }

        /// <summary>
        /// This event handler requests that all Soil Data Viewer created layers and mapping components be removed from the active
        /// ArcMap instance Table of Contents.
        /// </summary>
        public void GISDeleteThemes() {
            // Remove databases from current view
            String[] tempPath = new String[mapAppStatus.LAYER.Count];
            // The names and source names are kept in parallel arrays, one pair per status layer
            // row.
            String[] tempNam = new String[mapAppStatus.LAYER.Count];
            int i = 0;
            foreach (MapEngineUtil.MapApplicationStatus.LAYERRow row in mapAppStatus.LAYER) {
                tempNam[i]  = row.TocName;
                tempPath[i++] = row.SourceName;
            }

            // call a method to remove the objects from the TOC and memory
            GSUtil.LayerUtility.RemoveLayer(map, tempNam, tempPath);
            // revise the process object
            MapEngineUtil.Support.ClearSdvMappingCache(ref mapAppStatus, sdvCmdConnection.dSetStorage, sdvCmdConnection.parentProcess);
            // The status layers are cleared and the file rewritten after the layers are removed
            // from the map.
            RemoveTempLayersFromMASObject(ref mapAppStatus, null, true);
        }

        /// <summary>
        /// This event reqeust that Soil Data Viewer (or the plugin) determines whether the host ArcMap instance has valid layers loaded that meet
        /// Soil Data Viewer validation criteria as listed in the MapEngineComponents gis/resource.xml file.
        /// </summary>
        public bool GISLayersExist() {
            // reset the ArcGIS references to the host application in the case of application switches
            if (!ResetMxReferences && map == null) return false;

            // set up and execute a search of the current map for Spatial max denominator requirements of
            // the pedon map units.
            ArrayList layerContainer = new ArrayList();

            GetSdvCompliantLayers(ref layerContainer);

            // Validate layer workspace and file name to verify a map unit layer is active and available
            bool layerCheck = false;
            foreach (ILayer lay in layerContainer) {
                string layDirectory = GSUtil.LayerUtility.GetDataSourceWorkspace(lay);
                string layName = GSUtil.LayerUtility.GetDataSourceName(lay);
                foreach (MapEngineUtil.MapApplicationStatus.LAYERRow lr in mapAppStatus.LAYER) {
                    // A match sets the flag to false and breaks out of the row loop. After the
                    // loop, the flag is true only when no status row marks this layer as generated
                    // by this process.
                    if (lr.SourceName == layName & lr.WorkspacePath == layDirectory & lr.IsProcessGenerated) {
                        layerCheck = false;
                        break;
                    } else {
                        layerCheck = true;
                    }
                }
                // With an empty status table, the row loop never runs. Any compliant layer then
                // counts as present.
                if (mapAppStatus.LAYER.Count == 0 & layerContainer.Count > 0) {
                    layerCheck = true;
                }
                // One qualifying layer is enough, so the search stops at the first.
                if (layerCheck) break;
            }

            if (layerCheck) {
                // There are one or more compliant layers present. Return to initialize SDV object model processing
                return true;
            } else {
                return false;
            }

        }

        /// <summary>
        /// This method retrieves a delimited set of unique map unit identifiers that are associated with the various features of the specified map theme (layer).
        /// It also determines if the user has selected map unit features from the target map theme with the use of the ArcMap Selection Tool that require that
        /// the SDV Mapping Components programatically select the corresponding map unit features. 
        /// </summary>
        /// <param name="layer">The ArcGIS ILayer object representing the target map layer.</param>
        /// <param name="columnName">The matching column name which allows the method to locate Soil Data Viewer compliant layers from a published SSURGO MasterFormat geographic map database.</param>
        /// <param name="uniqueMapUnits">A boolean indicator to instruct the method to compile the list using 'distinct' or 'unique' attributes.</param>
        /// <param name="processSelectedMapUnits">The boolean 'out' parameter variable that indicated to the caller whether SDV has already referenced the selected map units.</param>
        /// <returns>A delimited string of available map units for the Soil Data Viewer.</returns>
        public string GetMapUnits(ILayer layer, string columnName, bool uniqueMapUnits, out bool processSelectedMapUnits) {
            // Declare and initialize the utility class
            GSUtil.LayerUtility layUtil = new GSUtil.LayerUtility();
            string mapUnitList = null;
            processSelectedMapUnits = false;

            try {
                // An empty table of contents gives null instead of a list.
                if (map.LayerCount > 0) {// TOC contains layers
                    // Validate the active view/selection count > 0
                    bool featSelected = layUtil.FeaturesSelected(layer);
                    // With features selected, the list covers only the selection. Otherwise all
                    // matching features are used and the flag is set.
                    if (featSelected) {
                        // Only extract map units that meet the layer validation settings in the application resource
                        mapUnitList = layUtil.GetLayerSelectset(layer, columnName, uniqueMapUnits, '|', sdvCmdConnection.sdvDataSourceTypes, Geometry.esriGeometryType.esriGeometryPolygon, false);
                    } else {
                        // Only extract map units that meet the layer validation settings in the application resource
                        mapUnitList = layUtil.GetLayerSelectset(layer, columnName, uniqueMapUnits, '|', sdvCmdConnection.sdvDataSourceTypes, Geometry.esriGeometryType.esriGeometryPolygon, true);
                        // The flag tells GISCreateMap to clear the selection made here once the
                        // map layer is built.
                        processSelectedMapUnits = true;
                    }

                } else {
                    return null;
                }
            } catch (Exception exc) {
                // Rethrow the exception
                throw exc;
            }

            // return the NA Fixed Mapunit symbol list (a single quote pipe delimited list)
            return mapUnitList;
        }

        // Private Methods
        private void SetSdvMxHookEventListeners() {
            // SdvMxHook_GIS CreateMap event connection
            if (gisCreateMapEH == null) {
                gisCreateMapEH = new SdvMxHook_GISCreateMapEventHandler(this.GISCreateMap);
                SdvMxHook.SdvGISCreateMap += gisCreateMapEH;
            }

            // SdvMxHook_GIS DeleteThemes event connection
            if (gisDeleteThemesEH == null) {
                gisDeleteThemesEH = new SdvMxHook_GISDeleteThemesEventHandler(this.GISDeleteThemes);
                SdvMxHook.SdvGISDeleteThemes += gisDeleteThemesEH;
            }

            // SdvMxHook_GIS LayersExist event connection
            if (gisLayersExistEH == null) {
                gisLayersExistEH = new SdvMxHook_GISLayersExistEventHandler(this.GISLayersExist);
                SdvMxHook.SdvGISLayersExist += gisLayersExistEH;
            }

            // SdvMxHook_GIS NotifyClosed event connection
            if (gisNotifyClosedEH == null) {
                gisNotifyClosedEH = new SdvMxHook_GISNotifyClosedEventHandler(this.GISNotifyClosed);
                SdvMxHook.SdvGISNotifyClosed += gisNotifyClosedEH;
            }

            // SdvMxHook_GIS NotifyOpened event connection
            if (gisNotifyOpenedEH == null) {
                gisNotifyOpenedEH = new SdvMxHook_GISNotifyOpenedEventHandler(this.GISNotifyOpened);
                SdvMxHook.SdvGISNotifyOpened += gisNotifyOpenedEH;
            }

            // SdvMxHook_MASDataRequestLayers event connection
            if (gisRequestLayersEH == null) {
                gisRequestLayersEH = new SdvMxHook_GISRequestLayersEventHandler(this.GISRequestLayers);
                SdvMxHook.SdvGISRequestLayers += gisRequestLayersEH;
            }

            // SdvMxHook_SDVMapunitSymbolListRequest event connection
            if (gisRequestMapunitsEH == null) {
                gisRequestMapunitsEH = new SdvMxHook_GISRequestMapunitsEventHandler(this.GISRequestMapunits);
                SdvMxHook.SdvGISRequestMapunits += gisRequestMapunitsEH;
            }
        }

        private void RemoveMxActiveViewEventListeners()
        {
            // if our onItemAdded event handler has been initialized, remove it.
            if (!(onItemAddedEH == null) & !(map == null))
            {
                // APPLIES TO: APPLICATION
                ((IActiveViewEvents_Event)map).ItemAdded -= onItemAddedEH;
            }

            // if our onItemDeleted event handler has been initialized, remove it.
            if (!(onItemDeletedEH == null) & !(map == null))
            {
                // APPLIES TO: APPLICATION
                ((IActiveViewEvents_Event)map).ItemDeleted -= onItemDeletedEH;
            }


            // if our itemReOrdered event handler has been initialized, remove it.
            if (!(onItemReorderedEH == null) & !(map == null))
            {
                // APPLIES TO: APPLICATION
                ((IActiveViewEvents_Event)map).ItemReordered -= onItemReorderedEH;
            }

            // if our contentsChanged event handler has been initialized, remove it.
            if (!(onContentsChangedEH == null) & !(map == null))
            {
                // APPLIES TO: APPLICATION
                ((IActiveViewEvents_Event)map).ContentsChanged -= onContentsChangedEH;
            }
        }

        private void RemoveMxDocumentEventListeners()
        {
            // if our onOpenDocument event handler has been initialized, remove it.
            if (!(onOpenDocumentEH == null) & !(mxDocument == null))
            {
                // APPLIES TO: APPLICATION

                ((IDocumentEvents_Event)mxDocument).OpenDocument -= onOpenDocumentEH;
                onOpenDocumentEH = null;
            }

            // if our onDocumentCloseDocument event handler has been initialized, remove it.
            if (!(onDocumentCloseDocumentEH == null) & !(mxDocument == null))
            {
                // APPLIES TO: APPLICATION

                ((IDocumentEvents_Event)mxDocument).CloseDocument -= onDocumentCloseDocumentEH;
                onDocumentCloseDocumentEH = null;
            }

            // if our onDocumentBeforeClose event handler has been initialized, remove it.
            if (!(onDocumentBeforeCloseEH == null) & !(mxDocument == null))
            {
                // APPLIES TO: APPLICATION

                ((IDocumentEvents_Event)mxDocument).BeforeCloseDocument -= onDocumentBeforeCloseEH;
                onDocumentBeforeCloseEH = null;
            }

            // if our onNewDocument event handler has been initialized, remove it.
            if (!(onNewDocumentEH == null) & !(mxDocument == null))
            {
                // APPLIES TO: APPLICATION

                ((IDocumentEvents_Event)mxDocument).NewDocument -= onNewDocumentEH;
                onNewDocumentEH = null;
            }
        }

        /// <summary>
        /// This is static because the handler fields are static. Clearing each field lets the next
        /// instance attach its handlers again.
        /// </summary>
        private static void RemoveSdvMxHookEventListeners()
        {
            // remove the SdvMxHook_GISCreateMap event handler from its donor class object.
            if (gisCreateMapEH != null)
            {
                SdvMxHook.SdvGISCreateMap -= gisCreateMapEH;
                gisCreateMapEH = null;
            }

            // remove the SdvMxHook_GIS DeleteThemes event handler from its donor class object.
            if (gisDeleteThemesEH != null)
            {
                SdvMxHook.SdvGISDeleteThemes -= gisDeleteThemesEH;
                gisDeleteThemesEH = null;
            }

            // remove the SdvMxHook_GIS LayersExist event handler from its donor class object.
            if (gisLayersExistEH != null)
            {
                SdvMxHook.SdvGISLayersExist -= gisLayersExistEH;
                gisLayersExistEH = null;
            }

            // remove the SdvMxHook_GIS NotifyClosed event handler from its donor class object.
            if (gisNotifyClosedEH != null)
            {
                SdvMxHook.SdvGISNotifyClosed -= gisNotifyClosedEH;
                gisNotifyClosedEH = null;
            }

            // remove the SdvMxHook_GIS NotifyOpened event handler from its donor class object.
            if (gisNotifyOpenedEH != null)
            {
                SdvMxHook.SdvGISNotifyOpened -= gisNotifyOpenedEH;
                gisNotifyOpenedEH = null;
            }

            // remove the SdvMxHook_GIS RequestLayers event handler from its donor class object.
            if (gisRequestLayersEH != null)
            {
                SdvMxHook.SdvGISRequestLayers -= gisRequestLayersEH;
                gisRequestLayersEH = null;
            }

            // remove the SdvMxHook_SDVMapunitSymbolListRequest event handler from its donor class object.
            if (gisRequestMapunitsEH != null)
            {
                SdvMxHook.SdvGISRequestMapunits -= gisRequestMapunitsEH;
                gisRequestMapunitsEH = null;
            }
        }

        public void NewDocument() {
            MxDocumentChanged();
        }

        public void OpenDocument() {
            MxDocumentChanged();
        }

        public bool BeforeCloseDocument() {
            GSUtil.StyleUtility styleUtil = new GSUtil.StyleUtility(mxDocument.StyleGallery);
            styleUtil.DeleteStyleItem("Color Ramps", colorRampName);
            // The ramp saved by GISCreateMap is removed from the style gallery before the document
            // closes.
            return false;
        }

        public void CloseDocument() {
            // revise the process object
            MapEngineUtil.Support.ClearSdvMappingCache(ref mapAppStatus, sdvCmdConnection.dSetStorage, sdvCmdConnection.parentProcess);
            // This clears the temporary layer records before the view listeners are removed from
            // the closing map.
            RemoveTempLayersFromMASObject(ref mapAppStatus, null, true);
            RemoveMxActiveViewEventListeners();
        }

        private void MxDocumentChanged() {
            sdvCmdConnection.activeSDVGISLayer.File = null;
            sdvCmdConnection.activeSDVGISLayer.Name = null;
            sdvCmdConnection.activeSDVGISLayer.Index = -1; // there are times when the index is -2
            if (activeLayer != null) {
                // Listeners are told only when a layer was tracked. The cleared values tell them
                // there is no current layer.
                NotifySdvLayerChanged(sdvCmdConnection.activeSDVGISLayer);
            }
            activeLayer = null;

            if (map == null) {
                // The map is re-read only if it is null, then view listeners are attached to it.
                map = mxDocument.FocusMap;
            }

            SetMxActiveViewEventListeners();
        }

        // Various event handlers for active mxDocument instance

        internal void TOCItemAdded(Object tocItem) {
            if (tocItem is ILayer) {
                IGroupLayer groupLayer = tocItem as IGroupLayer;
                if (groupLayer == null) {
                    ILayer lay = tocItem as ILayer;
                    if (lay.Valid) {
                        // A new layer is taken to shift the tracked position down by one. A value
                        // of -1 means nothing is tracked and stays unchanged.
                        if (sdvCmdConnection.activeSDVGISLayer.Index != -1)
                            ++sdvCmdConnection.activeSDVGISLayer.Index;

                        if (mapAppStatus.PROCESS.Count > 0) {
                            // Notices go out only while the module is marked active and a layer is
                            // tracked.
                            if (mapAppStatus.PROCESS[0].ModuleIsActive & sdvCmdConnection.activeSDVGISLayer.Index != -1) {
                                NotifySdvLayerChanged(sdvCmdConnection.activeSDVGISLayer);
                            }
                        }
                    }
                }
            }
        }

        internal void TOCItemDeleted(Object tocItem) {
            GSUtil.LayerUtility layUtil = new GSUtil.LayerUtility();
            if (activeLayer != null) {
                string wsPath = GSUtil.LayerUtility.GetDataSourceWorkspace(activeLayer);
                string name = GSUtil.LayerUtility.GetDataSourceName(activeLayer);
                // An index of -1 means the tracked layer itself was deleted, so tracking is
                // cleared.
                int index = layUtil.GetLayerIndex(map, activeLayer, GSUtil.esriLayerProgID.fl);
                if (index == -1) {
                    sdvCmdConnection.activeSDVGISLayer.File = null;
                    sdvCmdConnection.activeSDVGISLayer.Name = null;
                    sdvCmdConnection.activeSDVGISLayer.Index = -1;
                    activeLayer = null;
                } else {
                    sdvCmdConnection.activeSDVGISLayer.File = wsPath + '\\' + name;
                    sdvCmdConnection.activeSDVGISLayer.Name = activeLayer.Name;
                    sdvCmdConnection.activeSDVGISLayer.Index = index;
                    // Otherwise the deleted item's status record is dropped and the tracked
                    // position is refreshed.
                    RemoveTempLayersFromMASObject(ref mapAppStatus, tocItem as IFeatureLayer, false);
                }
                if (mapAppStatus.PROCESS[0].ModuleIsActive) {
                    NotifySdvLayerChanged(sdvCmdConnection.activeSDVGISLayer);
                }
            }
        }

        internal void TOCItemReordered(Object tocItem, int toIdx) {
            try {
                if (tocItem is ILayer) {
                    if (activeLayer != null) {
                        GSUtil.LayerUtility layUtil = new GSUtil.LayerUtility();
                        string wsPath = GSUtil.LayerUtility.GetDataSourceWorkspace(activeLayer);
                        string name = GSUtil.LayerUtility.GetDataSourceName(activeLayer);
                        // After a reorder, the tracked position is looked up again.
                        int index = layUtil.GetLayerIndex(map, activeLayer, GSUtil.esriLayerProgID.fl);
                        if (index == -1) {
                                sdvCmdConnection.activeSDVGISLayer.File = null;
                                sdvCmdConnection.activeSDVGISLayer.Name = null;
                                sdvCmdConnection.activeSDVGISLayer.Index = -1;
                                activeLayer = null;
                        } else {
                            sdvCmdConnection.activeSDVGISLayer.File = wsPath + '\\' + name;
                            sdvCmdConnection.activeSDVGISLayer.Name = activeLayer.Name;
                            sdvCmdConnection.activeSDVGISLayer.Index = index;
                        }
                        if (mapAppStatus.PROCESS[0].ModuleIsActive) {
                            NotifySdvLayerChanged(sdvCmdConnection.activeSDVGISLayer);
                        }
                    }
                }
            } catch (Exception exc) {
                throw exc;
            }
        }

        internal void TOCItemChanged() {

            if (activeLayer != null) {
                // The name and file are refreshed only when the display name changed. Listeners
                // are told about every change while a layer is tracked.
                if (activeLayer.Name != sdvCmdConnection.activeSDVGISLayer.Name) {
                    string wsPath = GSUtil.LayerUtility.GetDataSourceWorkspace(activeLayer);
                    string name = GSUtil.LayerUtility.GetDataSourceName(activeLayer);
                    sdvCmdConnection.activeSDVGISLayer.Name = activeLayer.Name;
                    sdvCmdConnection.activeSDVGISLayer.File = wsPath + '\\' + name;
                }
                NotifySdvLayerChanged(sdvCmdConnection.activeSDVGISLayer);
            }
        }

        // private methods to support Map Document and Map Active View contents changed event handling
        private void SetMxReferences(ref ESRI.ArcGIS.Framework.IApplication app, out ESRI.ArcGIS.ArcMapUI.IMxDocument mxdoc, out ESRI.ArcGIS.Carto.IMap map) {
            // this is the current non-multiple application instance solution for the Soil Data Viewer mapping components
            mxdoc = app.Document as IMxDocument;
            map = mxDocument.FocusMap;
        }

        private bool ResetMxReferences {
            get {
                // within ArcMap, the GIS workflow start up requires resetting document dependant sdv mxDocument variable references
                SetMxReferences(ref sdvCmdConnection.mxApplicationRef, out mxDocument, out map);
               // This getter always returns true after it resets the document and map references.
               // Callers testing it get the reset as a side effect, and the `&& map == null` part
               // is never reached.
               return true;
            }
        }

        private void NotifySdvLayerChanged(SDVGISInterface.LAYER layerInfo) {
            // fire the delegate only if it is not null.
           if (ActiveLayerChanged != null) {
                // The event is static, so every instance's changes reach the same subscribers.
                ActiveLayerChanged(layerInfo);
            }
        }

        private void RemoveTempLayersFromMASObject(ref MapEngineUtil.MapApplicationStatus mapAppStatus, IFeatureLayer featLayer, bool allLayers) {
            // revise the process object
            MapEngineUtil.Support.RemoveMASObjectLayer(ref mapAppStatus, featLayer, allLayers);
            // manage the temp layer mapping component file;
            MapEngineUtil.Support.WriteOutputMASXml(ref mapAppStatus, sdvCmdConnection.dSetStorage, thisProcessStatusXmlFileName);
        }

        private System.Collections.ArrayList GetSdvCompliantLayers(ref ArrayList sdvCompliantLayers) {
            // set up and execute a search of the current map for layers that contain validation column criteria features.
            string[] validationColumns = Regex.Split(sdvCmdConnection.validationColumns, ",");
            string[] validationColumnsDataTypes = Regex.Split(sdvCmdConnection.validationColumnsDataTypes, ",");
            // This array is sized by the column list, so a lengths list longer than the column
            // list overflows it.
            int[] validationColumnsLength = new int[validationColumns.Length];
            string[] vcLength = Regex.Split(sdvCmdConnection.validationColumnsLength, ",");
            int vclCount = 0;
            foreach (string len in vcLength) {
                validationColumnsLength.SetValue(Convert.ToInt32(len), vclCount++);
            }

            sdvCompliantLayers = GSUtil.LayerUtility.GetMapLayers(map
                                               , sdvCmdConnection.supportedGeometryType
                                               , validationColumns
                                               , validationColumnsDataTypes
                                               , validationColumnsLength
                                               , GSUtil.esriLayerProgID.fl
                                               , sdvCmdConnection.sdvDataSourceTypes[0].ToString()
                                               );

            // Reject layers whose geometry carries M or Z values (spatial referencing issue resolution)
            int[] rejectIndex = new int[sdvCompliantLayers.Count];
            int lcount = 0;
            int rcount = 0;
            foreach (ILayer lay in sdvCompliantLayers) {
                bool hasM = GSUtil.LayerUtility.LayerGeometryHasMValue(lay as IFeatureLayer);
                bool hasZ = GSUtil.LayerUtility.LayerGeometryHasZValue(lay as IFeatureLayer);
                if (hasM | hasZ){
                    // This records the position of a layer whose geometry has M or Z values. The
                    // value -1 marks a layer that is kept.
                    rejectIndex.SetValue(lcount, rcount);
                } else {
                    rejectIndex.SetValue(-1, rcount);
                }
                rcount++;
                lcount++;
            }
            int countRemoved = 0;
            foreach (int ndx in rejectIndex) {
                if (ndx != -1) {
                    // Each RemoveAt shifts the later items down by one, so the stored index is
                    // reduced by the number already removed. For example, rejecting items 1 and 3
                    // of five removes index 1, then index 3 - 1 = 2.
                    sdvCompliantLayers.RemoveAt(ndx - countRemoved++);
                }
            }

            sdvCompliantLayers.TrimToSize();
            return sdvCompliantLayers;
        }

        private bool CheckForAllNulls(ITable sdvTable, string dSColNam) {
            IQueryFilter nQF = new QueryFilterClass();
            nQF.WhereClause = null;
            ICursor sCursor = sdvTable.Search(nQF, true);
            // The column is checked before the cursor is read, with a clear message if it is
            // missing.
            if (sdvTable.FindField(dSColNam) == -1) {
                throw new Exception("The table used during rendering does not contain a column named '" + dSColNam + "'.");
            }
            int findField = sCursor.FindField(dSColNam);
            int nullCnt = 0;
            int valCnt = 0;
            IRow row = sCursor.NextRow();
            while (row != null) {
                object gotValue = row.get_Value(findField);
                // Both DBNull and null count as missing.
                if ((gotValue is DBNull) | (gotValue == null)) {
                    nullCnt++;
                } else {
                    valCnt++;
                }
                row = sCursor.NextRow();
            }
            GSUtil.GeneralUtilities.GCComObject(sCursor);

            // An empty table also returns true, because it has no values.
            if (valCnt == 0) {
                return true;
            } else {
                return false;
            }
        }

        private bool GetGlobals() {
            // Load global settings
            Globals globals = new Globals();
            // dSetNam is assigned again from SDV_DATASET_NAME below. Only that later value reaches
            // the validation and the shapefile name.
            dSetNam = globals.GetResourceInfo("NEW_SHAPEFILE_NAME", false);
            dSetJoinKey = globals.GetResourceInfo("XML_DATASET_JOINKEY_NAME", false);
            dSetMUTag = globals.GetResourceInfo("XML_RESULT_NODE", false);
            dSetParentTag = globals.GetResourceInfo("XML_PARENT_NODE", false);
            dSetInterNamTag = globals.GetResourceInfo("XML_NASISTABLE_NODE", false);
            dSetThemeNamTag = globals.GetResourceInfo("XML_THEMENAME_NODE", false);
            dSetResultsTag = globals.GetResourceInfo("XML_RESULT_NODE_ELEMENT", false);
            colorRampName = globals.GetResourceInfo("SDV_COLORRAMP_NAME", false);
            dbfFileNam = globals.GetResourceInfo("SDV_TABLE_NAME", false);
            dSetNam = globals.GetResourceInfo("SDV_DATASET_NAME", false);

            // The log path comes from the storage path by replacing each "temp" in it with the
            // configured log location. If the path has no "temp", the log path stays the storage
            // path.
            mapLog = sdvCmdConnection.dSetStorage.Replace("temp", globals.GetResourceInfo("MAP_LOG_LOCATION", false));

            // The resource phrases apply only where nothing has set them yet. A phrase from the
            // attribute XML takes precedence.
            if (sdvNotRatedPhrase1 == null) sdvNotRatedPhrase1 = globals.GetResourceInfo("SDV_UNCLASSIFIED_CLASS_PHRASE_PART1", false);
            if (sdvNotRatedPhrase2 == null) sdvNotRatedPhrase2 = globals.GetResourceInfo("SDV_UNCLASSIFIED_CLASS_PHRASE_PART2", false);

            // Validate the settings
            if (mapLog == null | dSetNam == null | dSetJoinKey == null | dSetMUTag == null | dSetParentTag == null
                | dSetInterNamTag == null | dSetThemeNamTag == null | dSetResultsTag == null
                | sdvCmdConnection.dSetStorage == null | colorRampName == null) {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Disposes the class_level instantiate objects used by SdvMapEngine run-time.
        /// </summary>
        public void Dispose() {
            // Dispose of the mapAppStatus instance if it is not null
            if (mapAppStatus != null) mapAppStatus.Dispose();
        }
    }
}
