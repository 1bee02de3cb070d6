/*
 * Main window of the viewer, which runs either standalone or hosted by a GIS. It derives per-user
 * paths from the installed settings file, opens and checks a soil database through the Jet OLE DB
 * provider, and turns the database's rule tables into a folder/attribute tree. Selecting an
 * attribute parses its stored parameter XML into the rating option controls. Those control values,
 * the selected Rules row (DRRule) and the map unit table (DTMapunits) are the shared state from
 * which the report and map handlers build engine parameters. When hosted, map units come from the
 * chosen map layer, and a coloured status tracks how many of them exist in the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Remoting;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Export.Pdf.Section;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{

    /// <summary>
    /// Holds all viewer state in one form. Main uses the parameterless constructor. The
    /// four-argument constructor is used when a GIS host creates the window and names the adapter
    /// assembly to load, which switches on the map layer panel and the map buttons.
    /// </summary>
    public class frmSDVMain : Form
    {
        /// <summary>
        /// Created in ctorGuts before any step that reports through it. HandleError is called with
        /// a null exception throughout to show informational and help text (method descriptions,
        /// layer help, synchronization explanations), not only failures.
        /// </summary>
        internal clsErrorHandler ErrorHandler;

        /// <summary>
        /// Values start at 1 so they match ImgList indexes 1 to 4; index 0 is the tree's default
        /// image. A tree node's kind (folder or attribute) is recognised later only by comparing
        /// its ImageIndex or SelectedImageIndex with these values. Reordering the images in the
        /// list would therefore change how nodes are classified.
        /// </summary>
        private enum Images { FolderClosed = 1, FolderOpen, RuleClosed, RuleOpen };
        /// <summary>
        /// General aggregation text. It is shown ahead of the algorithm-specific description from
        /// sdvalgorithm, both in the Method Description message and as the third summary string
        /// handed to the aggregation report.
        /// </summary>
        private const string AggregationMethodDescGen =
                "Aggregation is the process by which a set of component attribute values is reduced to a single " +
                "value to represent the map unit as a whole.\n\n" +
                "A map unit is typically composed of one or more \"components\".  A component is either some type " +
                "of soil or some nonsoil entity, e.g., rock outcrop.  The components in the map unit name represent " +
                "the major soils within a map unit delineation.  Minor components make up the balance of the map " +
                "unit.  Great differences in soil properties can occur between map unit components and within " +
                "short distances.  Minor components may be very different from the major components.  Such " +
                "differences could significantly affect use and management of the map unit.  Minor components may " +
                "or may not be documented in the database.  The results of aggregation do not reflect the presence " +
                "or absence of limitations of the components which are not listed in the database.  An on-site " +
                "investigation is required to identify the location of individual map unit components.\n\n" +
                "For each of a map unit's components, a corresponding percent composition is recorded.  A percent " +
                "composition of 60 indicates that the corresponding component typically makes up approximately 60% " +
                "of the map unit.  Percent composition is a critical factor in some, but not all, aggregation " +
                "methods.\n\n" +
                "For the attribute being aggregated, the first step of the aggregation process is to derive one " +
                "attribute value for each of a map unit's components.  From this set of component attributes, the " +
                "next step of the aggregation process derives a single value that represents the map unit as a " +
                "whole.  Once a single value for each map unit is derived, a thematic map for soil map units can " +
                "be generated.  Aggregation must be done because, on any soil map, map units are delineated but " +
                "components are not.";

        /// <summary>
        /// Help text shown by the Layer Option Descriptions button. It explains the depth
        /// qualification radio buttons and the horizon aggregation label on the Rating Options tab.
        /// </summary>
        private const string LayerOptionsHelp =
                "Horizon Aggregation Method:\n" +
                "The method by which multiple horizon or layer attribute values are aggregated to a " +
                "single value to represent the corresponding soil component as a whole.  Horizon " +
                "aggregation is performed only when the corresponding depth qualification results in the " +
                "inclusion all or part of more than one horizon or layer where the value of the attribute " +
                "in question is not null.  There are two kinds of horizon aggregation, \"weighted average\" and " +
                "\"weighted sum\".\n\n" +

                "Horizon Aggregation Method \"Weighted Average\":\n" +
                "The value derived for the corresponding component is the sum of A * B for each horizon " +
                "or layer where A, the value of the attribute in question, is not null and B is each horizon or layer’s " +
                "percent of the total depth range that is evaluated.  The total depth range evaluated is based on the " +
                "depth qualification specified at runtime but excludes horizons or layers where the attribute value is null, and " +
                "excludes any part of a horizon or layer outside of any specified depth range.\n\n" +

                "Horizon Aggregation Method \"Weighted Sum\":\n" +
                "The value derived for the corresponding component is the sum of A * B for each horizon or " +
                "layer where A, the value of the attribute in question, is not null and B is the vertical linear extent of each horizon or " +
                "layer that is evaluated.  The total vertical linear extent evaluated is based on the depth qualification specified at runtime " +
                "but excludes horizons or layers where the attribute value is null, and excludes any part of a horizon or layer outside of any " +
                "specified depth range.\n\n" +

                "Depth Qualification:\n" +
                "The depth qualification indicates what part of the soil profile should potentially contribute to the calculation of the final " +
                "result.  The allowable options are \"Surface Layer\", \"Depth Range\" and \"All Layers\".\n\n" +
                
                "Depth Qualification \"Surface Layer\":\n" +
                "Only the surface horizon or layer contributes to the final result.  No horizon aggregation is actually performed in this case.  " +
                "If, for the surface horizon or layer, the value of the attribute in question is null, null is returned.\n\n" +
                
                "Depth Qualification \"Depth Range\":\n" +
                "All complete or partial horizons or layers within the specified depth range potentially contribute to the final result.  " +
                "Horizon aggregation is performed only when the value of the attribute in question is not null for more than one complete " +
                "or partial horizon or layer.  The depth range may be specified in centimeters or inches.\n\n" +

                "Depth Qualification \"All Layers\":\n" +
                "All horizons or layers potentially contribute to the final result.  Horizon aggregation is performed only when the value " +
                "of the attribute in question is not null for more than one horizon or layer.";

        /// <summary>
        /// These strings serve both as the text shown in TxtSynchStatus and as the keys that
        /// BtnSynchStatus_Click switches on to pick a longer explanation. Display and lookup both
        /// use the constants, so editing a value keeps the two in step.
        /// </summary>
        private const string SynchMessageFull = "All map units in sync.";
        private const string SynchMessagePart = "Some map units in sync.";
        private const string SynchMessageNone = "No map units in sync.";
        private const string SynchMessageNoneSelected = "No soil map layer selected.";
        private const string SynchMessageNoneAvailable = "No valid soil map layer is currently loaded into ArcMap.";

        /// <summary>
        /// Null when running standalone. Every GIS-only path tests it first. It is set only by the
        /// hosted constructor, from the adapter instance that was created by reflection.
        /// </summary>
        private DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.ISDVGIS GIS = null;
        /// <summary>
        /// Owner that created this form when hosted. On close, its frmSDV back-reference is
        /// cleared, and its notified flag decides whether the GIS is told about the close.
        /// </summary>
        private clsGISSDV GISCaller = null;
        /// <summary>
        /// Pipe-separated map unit keys returned by the GIS for the chosen layer, for example
        /// 101|102|105. In standalone mode it stays null, which makes SetMapunitsInUse load every
        /// map unit in the database instead of filtering.
        /// </summary>
        private string GISMapunits = null;
        /// <summary>
        /// Grid source, with one row per map unit plus a selected column and a primary key on
        /// mukey. SetMapunitsInUse rebuilds it, ClrMapunitsInUse disposes it, and the report, map
        /// and view buttons read it.
        /// </summary>
        private DataTable DTMapunits = null;
        /// <summary>
        /// Folders, FolderRules and Rules tables with their relations, filled by OpenDatabase and
        /// completed by the engine. PopulateTreeView prunes a copy of it, so basic-mode pruning
        /// never removes rows from this set.
        /// </summary>
        private DataSet DSRules = null;
        /// <summary>
        /// Rules row of the attribute most recently selected in the tree. The parameter builders,
        /// the summaries and the map XML read it. Selecting a folder leaves it on the previous
        /// attribute; FormIsValid instead checks the tree selection.
        /// </summary>
        private DataRow DRRule = null;
        /// <summary>
        /// Quoted, comma-separated map unit keys that replace [MUKEYS] in constraint queries, for
        /// example '101','102'. The reset value '' is a single empty literal, so an IN clause still
        /// parses but matches nothing while no map units are loaded.
        /// </summary>
        private string UseMapunits = "''";
        /// <summary>
        /// Integer keys of every loaded map unit, in grid order. Map generation uses all of them;
        /// the reports instead use the rows highlighted in the grid.
        /// </summary>
        private int[] MapunitKeys = new int[0];
        
        /// <summary>
        /// Per-user writeable settings document. Nodes under xml/ (Database, Mode,
        /// ShowStartupDialog and the help page names) are read from it, and changes are written
        /// back at once through SaveXMLSettings.
        /// </summary>
        private System.Xml.XmlDocument XMLSettings = null;
        /// <summary>
        /// Relation SQL returned by SDVEngineUtilities for the open database; it is refreshed each
        /// time a database opens successfully.
        /// </summary>
        private System.Xml.XmlDocument XMLDBRelations = null;
        /// <summary>
        /// Folder under local application data, derived in ReadInitialXMLSettings. It holds the
        /// writeable settings, the error log and every generated PDF, which CleanupPDFs removes on
        /// close.
        /// </summary>
        private string AppDataPath = string.Empty;
        private string TempAppDataPath = string.Empty;
        /// <summary>
        /// Read from the installed settings; OpenDatabase uses it to locate ParameterSchema.xsd.
        /// </summary>
        private string InstallDirPath = string.Empty;
        /// <summary>
        /// Base address; page names from the settings are appended to it for the help menu items
        /// and the startup dialog.
        /// </summary>
        private string SoilsPagesURL = String.Empty;
        /// <summary>
        /// Taken from the test connection in OpenDatabase and reused by every query. Each query
        /// opens its own short-lived connection with it.
        /// </summary>
        private string DBConnectString = "";
        private string SDVVersion = "";
        private string SVNRevision = "";
        /// <summary>
        /// The same name is used for the installed copy beside the assembly and for the writeable
        /// copy in AppDataPath.
        /// </summary>
        private const string SettingsFileName = "SDVSettings.xml";

        #region Windows Form Designer generated code ---------------------------------
        private System.Windows.Forms.MainMenu MnuMain;
        private System.Windows.Forms.MenuItem MnuFile;
        private System.Windows.Forms.MenuItem MnuFileExit;
        private System.Windows.Forms.MenuItem MnuHelp;
        private System.Windows.Forms.MenuItem MnuHelpAbout;
        private System.Windows.Forms.MenuItem MnuSeparator1;
        private System.Windows.Forms.MenuItem MnuSeparator2;
        private System.Windows.Forms.ImageList ImgList;
        private System.Windows.Forms.TabControl TabMain;
        private System.Windows.Forms.GroupBox GrpBO;
        private System.Windows.Forms.GroupBox GrpBODataSelectionOptions;
        private System.Windows.Forms.GroupBox GrpAO;
        private System.Windows.Forms.GroupBox GrpAOTiebreakRule;
        private System.Windows.Forms.RadioButton RadTiebreakH;
        private System.Windows.Forms.RadioButton RadTiebreakL;
        private System.Windows.Forms.GroupBox GrpAOComponentPercentCutoff;
        private System.Windows.Forms.TextBox TxtCutoff;
        private System.Windows.Forms.GroupBox GrpAOMonthRange;
        private System.Windows.Forms.ComboBox CmbMonthEnd;
        private System.Windows.Forms.ComboBox CmbMonthStart;
        private System.Windows.Forms.GroupBox GrpAOLayerOptions;
        private System.Windows.Forms.RadioButton RadLayerAll;
        private System.Windows.Forms.RadioButton RadLayerDepth;
        private System.Windows.Forms.RadioButton RadLayerSurface;
        private System.Windows.Forms.GroupBox GrpAOLayerOptionsDepthRange;
        private System.Windows.Forms.GroupBox GrpAOLayerOptionsDepthRangeUM;
        private System.Windows.Forms.RadioButton RadCentimeters;
        private System.Windows.Forms.RadioButton RadInches;
        private System.Windows.Forms.TextBox TxtDepthBot;
        private System.Windows.Forms.TextBox TxtDepthTop;
        private System.Windows.Forms.DataGrid GrdMU;
        private System.Windows.Forms.Label LblMU;
        private System.Windows.Forms.TextBox TxtResultColumnName;
        private System.Windows.Forms.ComboBox CmbConstraintPrimary;
        private System.Windows.Forms.Label LblResultColumnName;
        private System.Windows.Forms.ComboBox CmbConstraintSecondary;
        private System.Windows.Forms.Label LblConstraintSecondary;
        private System.Windows.Forms.Label LblConstraintPrimary;
        private System.Windows.Forms.Label LblCutoff;
        private System.Windows.Forms.Label LblMonthEnd;
        private System.Windows.Forms.Label LblMonthStart;
        private System.Windows.Forms.Label LblDepthBot;
        private System.Windows.Forms.Label LblDepthTop;
        private System.Windows.Forms.GroupBox GrpAOAggregationMethod;
        private System.Windows.Forms.ComboBox CmbAggregationMethod;
        private System.Windows.Forms.Button BtnMUSelectNone;
        private System.Windows.Forms.Button BtnMUSelectAll;
        private System.Windows.Forms.Button BtnMUView;
        private System.Windows.Forms.OpenFileDialog SDVOpenFileDialog;
        private System.Windows.Forms.Button BtnGISClearThemes;
        private System.Windows.Forms.Button BtnAggregationMethod;
        private System.Windows.Forms.MenuItem MnuFileSelectDB;
        private System.Windows.Forms.MenuItem MnuViewAttributeDescription;
        private System.Windows.Forms.MenuItem MnuViewReportOptions;
        private System.Windows.Forms.MenuItem MnuFileSelectML;
        private System.Windows.Forms.TreeView TvwRules;
        private System.Windows.Forms.RadioButton RadModeAdvanced;
        private System.Windows.Forms.RadioButton RadModeBasic;
        private System.Windows.Forms.TabControl TabRules;
        private System.Windows.Forms.TabPage TpgRules;
        private System.Windows.Forms.Panel PnlModes;
        private System.Windows.Forms.TabPage TpgAttributeDescription;
        private System.Windows.Forms.TabPage TpgReportOptions;
        private System.Windows.Forms.TextBox TxtAttributeDescription;
        private System.Windows.Forms.Label LblNullValues;
        private System.Windows.Forms.Label LblTiebreakRule;
        private System.Windows.Forms.GroupBox GrpReportOptions;
        private System.Windows.Forms.CheckBox ChkRatingReasons;
        private System.Windows.Forms.Panel PnlMainButtons;
        private System.Windows.Forms.Button BtnGISSynchronize;
        private System.Windows.Forms.Button BtnGISGenerateMap;
        private System.Windows.Forms.MenuItem MnuView;
        private System.Windows.Forms.Panel PnlMapLayer;
        private System.Windows.Forms.Button BtnMapLayer;
        private System.Windows.Forms.Label LblMapLayer;
        private System.Windows.Forms.Panel PnlDatabase;
        private System.Windows.Forms.Button BtnDatabase;
        private System.Windows.Forms.TextBox TxtDatabase;
        private System.Windows.Forms.Label LblDatabase;
        private System.Windows.Forms.Button BtnAdditionalReports;
        private System.Windows.Forms.TextBox TxtMapLayerName;
        private System.Windows.Forms.CheckBox ChkRatingOptions;
        private System.Windows.Forms.MenuItem MnuViewRatingOptions;
        private System.Windows.Forms.TabPage TpgRatingOptions;
        private System.Windows.Forms.Panel PnlRatingOptions;
        private System.Windows.Forms.Button BtnMode;
        private System.Windows.Forms.Label LblSynchStatus;
        private System.Windows.Forms.Button BtnSynchStatus;
        private System.Windows.Forms.TextBox TxtSynchStatus;
        private System.Windows.Forms.RadioButton RadInterpretNullsY;
        private System.Windows.Forms.RadioButton RadInterpretNullsN;
        private System.Windows.Forms.GroupBox GrpAOInterpretNullsAsZero;
        private System.Windows.Forms.TextBox TxtMapLayerFile;
        private System.Windows.Forms.MenuItem MnuHelpHP;
        private System.Windows.Forms.MenuItem MnuHelpUG;
        private System.Windows.Forms.Button BtnGenerateAggReport;
        private System.Windows.Forms.Button BtnGenerateMUDReport;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button BtnLayerOptHelp;
        private System.Windows.Forms.Label LblHorzAgg;
        private System.Windows.Forms.Label LblHorzAggMeth;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Builds the controls and wires their events. Defaults that matter later: Surface Layer,
        /// Inches, the low tie-break, Yes for nulls and Basic mode start checked. The GIS buttons
        /// and the map layer panel are hidden until the hosted constructor shows them. The map unit
        /// buttons stay disabled until map units load. Text limits are 10 characters for the result
        /// column, 3 for the cutoff and 4 for each depth. The month range and layer option groups
        /// share one location, and InitializeFormControls shows whichever the attribute uses. The
        /// three layer radios share one CheckedChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSDVMain));
            this.MnuMain = new System.Windows.Forms.MainMenu(this.components);
            this.MnuFile = new System.Windows.Forms.MenuItem();
            this.MnuFileSelectML = new System.Windows.Forms.MenuItem();
            this.MnuFileSelectDB = new System.Windows.Forms.MenuItem();
            this.MnuSeparator1 = new System.Windows.Forms.MenuItem();
            this.MnuFileExit = new System.Windows.Forms.MenuItem();
            this.MnuView = new System.Windows.Forms.MenuItem();
            this.MnuViewAttributeDescription = new System.Windows.Forms.MenuItem();
            this.MnuViewRatingOptions = new System.Windows.Forms.MenuItem();
            this.MnuViewReportOptions = new System.Windows.Forms.MenuItem();
            this.MnuHelp = new System.Windows.Forms.MenuItem();
            this.MnuHelpUG = new System.Windows.Forms.MenuItem();
            this.MnuHelpHP = new System.Windows.Forms.MenuItem();
            this.MnuSeparator2 = new System.Windows.Forms.MenuItem();
            this.MnuHelpAbout = new System.Windows.Forms.MenuItem();
            this.ImgList = new System.Windows.Forms.ImageList(this.components);
            this.TabMain = new System.Windows.Forms.TabControl();
            this.TpgAttributeDescription = new System.Windows.Forms.TabPage();
            this.TxtAttributeDescription = new System.Windows.Forms.TextBox();
            this.TpgRatingOptions = new System.Windows.Forms.TabPage();
            this.PnlRatingOptions = new System.Windows.Forms.Panel();
            this.BtnAggregationMethod = new System.Windows.Forms.Button();
            this.GrpBO = new System.Windows.Forms.GroupBox();
            this.TxtResultColumnName = new System.Windows.Forms.TextBox();
            this.LblResultColumnName = new System.Windows.Forms.Label();
            this.GrpBODataSelectionOptions = new System.Windows.Forms.GroupBox();
            this.CmbConstraintSecondary = new System.Windows.Forms.ComboBox();
            this.LblConstraintSecondary = new System.Windows.Forms.Label();
            this.CmbConstraintPrimary = new System.Windows.Forms.ComboBox();
            this.LblConstraintPrimary = new System.Windows.Forms.Label();
            this.GrpAO = new System.Windows.Forms.GroupBox();
            this.GrpAOComponentPercentCutoff = new System.Windows.Forms.GroupBox();
            this.TxtCutoff = new System.Windows.Forms.TextBox();
            this.LblCutoff = new System.Windows.Forms.Label();
            this.GrpAOInterpretNullsAsZero = new System.Windows.Forms.GroupBox();
            this.RadInterpretNullsN = new System.Windows.Forms.RadioButton();
            this.RadInterpretNullsY = new System.Windows.Forms.RadioButton();
            this.LblNullValues = new System.Windows.Forms.Label();
            this.GrpAOAggregationMethod = new System.Windows.Forms.GroupBox();
            this.CmbAggregationMethod = new System.Windows.Forms.ComboBox();
            this.GrpAOLayerOptions = new System.Windows.Forms.GroupBox();
            this.BtnLayerOptHelp = new System.Windows.Forms.Button();
            this.LblHorzAgg = new System.Windows.Forms.Label();
            this.LblHorzAggMeth = new System.Windows.Forms.Label();
            this.RadLayerAll = new System.Windows.Forms.RadioButton();
            this.RadLayerDepth = new System.Windows.Forms.RadioButton();
            this.RadLayerSurface = new System.Windows.Forms.RadioButton();
            this.GrpAOLayerOptionsDepthRange = new System.Windows.Forms.GroupBox();
            this.GrpAOLayerOptionsDepthRangeUM = new System.Windows.Forms.GroupBox();
            this.RadCentimeters = new System.Windows.Forms.RadioButton();
            this.RadInches = new System.Windows.Forms.RadioButton();
            this.TxtDepthBot = new System.Windows.Forms.TextBox();
            this.LblDepthBot = new System.Windows.Forms.Label();
            this.TxtDepthTop = new System.Windows.Forms.TextBox();
            this.LblDepthTop = new System.Windows.Forms.Label();
            this.GrpAOMonthRange = new System.Windows.Forms.GroupBox();
            this.CmbMonthEnd = new System.Windows.Forms.ComboBox();
            this.CmbMonthStart = new System.Windows.Forms.ComboBox();
            this.LblMonthEnd = new System.Windows.Forms.Label();
            this.LblMonthStart = new System.Windows.Forms.Label();
            this.GrpAOTiebreakRule = new System.Windows.Forms.GroupBox();
            this.RadTiebreakH = new System.Windows.Forms.RadioButton();
            this.RadTiebreakL = new System.Windows.Forms.RadioButton();
            this.LblTiebreakRule = new System.Windows.Forms.Label();
            this.TpgReportOptions = new System.Windows.Forms.TabPage();
            this.GrpReportOptions = new System.Windows.Forms.GroupBox();
            this.BtnAdditionalReports = new System.Windows.Forms.Button();
            this.ChkRatingReasons = new System.Windows.Forms.CheckBox();
            this.ChkRatingOptions = new System.Windows.Forms.CheckBox();
            this.BtnMUView = new System.Windows.Forms.Button();
            this.BtnMUSelectNone = new System.Windows.Forms.Button();
            this.BtnMUSelectAll = new System.Windows.Forms.Button();
            this.LblMU = new System.Windows.Forms.Label();
            this.GrdMU = new System.Windows.Forms.DataGrid();
            this.SDVOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.PnlMainButtons = new System.Windows.Forms.Panel();
            this.BtnGenerateMUDReport = new System.Windows.Forms.Button();
            this.BtnGenerateAggReport = new System.Windows.Forms.Button();
            this.BtnGISSynchronize = new System.Windows.Forms.Button();
            this.BtnGISGenerateMap = new System.Windows.Forms.Button();
            this.BtnGISClearThemes = new System.Windows.Forms.Button();
            this.TabRules = new System.Windows.Forms.TabControl();
            this.TpgRules = new System.Windows.Forms.TabPage();
            this.TvwRules = new System.Windows.Forms.TreeView();
            this.PnlModes = new System.Windows.Forms.Panel();
            this.RadModeAdvanced = new System.Windows.Forms.RadioButton();
            this.RadModeBasic = new System.Windows.Forms.RadioButton();
            this.BtnMode = new System.Windows.Forms.Button();
            this.PnlMapLayer = new System.Windows.Forms.Panel();
            this.BtnSynchStatus = new System.Windows.Forms.Button();
            this.TxtSynchStatus = new System.Windows.Forms.TextBox();
            this.LblSynchStatus = new System.Windows.Forms.Label();
            this.TxtMapLayerName = new System.Windows.Forms.TextBox();
            this.BtnMapLayer = new System.Windows.Forms.Button();
            this.TxtMapLayerFile = new System.Windows.Forms.TextBox();
            this.LblMapLayer = new System.Windows.Forms.Label();
            this.PnlDatabase = new System.Windows.Forms.Panel();
            this.BtnDatabase = new System.Windows.Forms.Button();
            this.TxtDatabase = new System.Windows.Forms.TextBox();
            this.LblDatabase = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.TabMain.SuspendLayout();
            this.TpgAttributeDescription.SuspendLayout();
            this.TpgRatingOptions.SuspendLayout();
            this.PnlRatingOptions.SuspendLayout();
            this.GrpBO.SuspendLayout();
            this.GrpBODataSelectionOptions.SuspendLayout();
            this.GrpAO.SuspendLayout();
            this.GrpAOComponentPercentCutoff.SuspendLayout();
            this.GrpAOInterpretNullsAsZero.SuspendLayout();
            this.GrpAOAggregationMethod.SuspendLayout();
            this.GrpAOLayerOptions.SuspendLayout();
            this.GrpAOLayerOptionsDepthRange.SuspendLayout();
            this.GrpAOLayerOptionsDepthRangeUM.SuspendLayout();
            this.GrpAOMonthRange.SuspendLayout();
            this.GrpAOTiebreakRule.SuspendLayout();
            this.TpgReportOptions.SuspendLayout();
            this.GrpReportOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GrdMU)).BeginInit();
            this.PnlMainButtons.SuspendLayout();
            this.TabRules.SuspendLayout();
            this.TpgRules.SuspendLayout();
            this.PnlModes.SuspendLayout();
            this.PnlMapLayer.SuspendLayout();
            this.PnlDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // MnuMain
            // 
            this.MnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MnuFile,
            this.MnuView,
            this.MnuHelp});
            // 
            // MnuFile
            // 
            this.MnuFile.Index = 0;
            this.MnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MnuFileSelectML,
            this.MnuFileSelectDB,
            this.MnuSeparator1,
            this.MnuFileExit});
            this.MnuFile.Text = "&File";
            // 
            // MnuFileSelectML
            // 
            this.MnuFileSelectML.Index = 0;
            this.MnuFileSelectML.Text = "Select &Map Layer";
            this.MnuFileSelectML.Visible = false;
            this.MnuFileSelectML.Click += new System.EventHandler(this.MnuFileSelectML_Click);
            // 
            // MnuFileSelectDB
            // 
            this.MnuFileSelectDB.Index = 1;
            this.MnuFileSelectDB.Text = "Select &Database";
            this.MnuFileSelectDB.Click += new System.EventHandler(this.MnuFileSelectDB_Click);
            // 
            // MnuSeparator1
            // 
            this.MnuSeparator1.Index = 2;
            this.MnuSeparator1.Text = "-";
            // 
            // MnuFileExit
            // 
            this.MnuFileExit.Index = 3;
            this.MnuFileExit.Text = "E&xit";
            this.MnuFileExit.Click += new System.EventHandler(this.MnuFileExit_Click);
            // 
            // MnuView
            // 
            this.MnuView.Index = 1;
            this.MnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MnuViewAttributeDescription,
            this.MnuViewRatingOptions,
            this.MnuViewReportOptions});
            this.MnuView.Text = "&View";
            // 
            // MnuViewAttributeDescription
            // 
            this.MnuViewAttributeDescription.Index = 0;
            this.MnuViewAttributeDescription.Text = "Attribute/Folder &Description";
            this.MnuViewAttributeDescription.Click += new System.EventHandler(this.MnuViewAttributeDescription_Click);
            // 
            // MnuViewRatingOptions
            // 
            this.MnuViewRatingOptions.Index = 1;
            this.MnuViewRatingOptions.Text = "Rating &Options";
            this.MnuViewRatingOptions.Click += new System.EventHandler(this.MnuViewRatingOptions_Click);
            // 
            // MnuViewReportOptions
            // 
            this.MnuViewReportOptions.Index = 2;
            this.MnuViewReportOptions.Text = "&Report Options";
            this.MnuViewReportOptions.Click += new System.EventHandler(this.MnuViewReportOptions_Click);
            // 
            // MnuHelp
            // 
            this.MnuHelp.Index = 2;
            this.MnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MnuHelpUG,
            this.MnuHelpHP,
            this.MnuSeparator2,
            this.MnuHelpAbout});
            this.MnuHelp.Text = "&Help";
            // 
            // MnuHelpUG
            // 
            this.MnuHelpUG.Index = 0;
            this.MnuHelpUG.Text = "Soil Data Viewer Online &User Guide";
            this.MnuHelpUG.Click += new System.EventHandler(this.MnuHelpUG_Click);
            // 
            // MnuHelpHP
            // 
            this.MnuHelpHP.Index = 1;
            this.MnuHelpHP.Text = "Soil Data Viewer &Home Page";
            this.MnuHelpHP.Click += new System.EventHandler(this.MnuHelpHP_Click);
            // 
            // MnuSeparator2
            // 
            this.MnuSeparator2.Index = 2;
            this.MnuSeparator2.Text = "-";
            // 
            // MnuHelpAbout
            // 
            this.MnuHelpAbout.Index = 3;
            this.MnuHelpAbout.Text = "&About Soil Data Viewer";
            this.MnuHelpAbout.Click += new System.EventHandler(this.MnuHelpAbout_Click);
            // 
            // ImgList
            // 
            this.ImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgList.ImageStream")));
            this.ImgList.TransparentColor = System.Drawing.Color.White;
            this.ImgList.Images.SetKeyName(0, "");
            this.ImgList.Images.SetKeyName(1, "");
            this.ImgList.Images.SetKeyName(2, "");
            this.ImgList.Images.SetKeyName(3, "");
            this.ImgList.Images.SetKeyName(4, "");
            // 
            // TabMain
            // 
            this.TabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabMain.Controls.Add(this.TpgAttributeDescription);
            this.TabMain.Controls.Add(this.TpgRatingOptions);
            this.TabMain.Controls.Add(this.TpgReportOptions);
            this.TabMain.ItemSize = new System.Drawing.Size(65, 18);
            this.TabMain.Location = new System.Drawing.Point(376, 4);
            this.TabMain.Name = "TabMain";
            this.TabMain.SelectedIndex = 0;
            this.TabMain.Size = new System.Drawing.Size(512, 504);
            this.TabMain.TabIndex = 7;
            // 
            // TpgAttributeDescription
            // 
            this.TpgAttributeDescription.Controls.Add(this.TxtAttributeDescription);
            this.TpgAttributeDescription.Location = new System.Drawing.Point(4, 22);
            this.TpgAttributeDescription.Name = "TpgAttributeDescription";
            this.TpgAttributeDescription.Size = new System.Drawing.Size(504, 478);
            this.TpgAttributeDescription.TabIndex = 0;
            this.TpgAttributeDescription.Text = "Attribute/Folder Description";
            this.TpgAttributeDescription.ToolTipText = "Attribute Description";
            // 
            // TxtAttributeDescription
            // 
            this.TxtAttributeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtAttributeDescription.BackColor = System.Drawing.SystemColors.Window;
            this.TxtAttributeDescription.Location = new System.Drawing.Point(8, 8);
            this.TxtAttributeDescription.Multiline = true;
            this.TxtAttributeDescription.Name = "TxtAttributeDescription";
            this.TxtAttributeDescription.ReadOnly = true;
            this.TxtAttributeDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TxtAttributeDescription.Size = new System.Drawing.Size(488, 434);
            this.TxtAttributeDescription.TabIndex = 8;
            // 
            // TpgRatingOptions
            // 
            this.TpgRatingOptions.Controls.Add(this.PnlRatingOptions);
            this.TpgRatingOptions.Location = new System.Drawing.Point(4, 22);
            this.TpgRatingOptions.Name = "TpgRatingOptions";
            this.TpgRatingOptions.Size = new System.Drawing.Size(504, 478);
            this.TpgRatingOptions.TabIndex = 1;
            this.TpgRatingOptions.Text = "Rating Options";
            this.TpgRatingOptions.ToolTipText = "Aggregation Options";
            this.TpgRatingOptions.Visible = false;
            // 
            // PnlRatingOptions
            // 
            this.PnlRatingOptions.Controls.Add(this.BtnAggregationMethod);
            this.PnlRatingOptions.Controls.Add(this.GrpBO);
            this.PnlRatingOptions.Controls.Add(this.GrpAO);
            this.PnlRatingOptions.Location = new System.Drawing.Point(0, 0);
            this.PnlRatingOptions.Name = "PnlRatingOptions";
            this.PnlRatingOptions.Size = new System.Drawing.Size(504, 482);
            this.PnlRatingOptions.TabIndex = 9;
            // 
            // BtnAggregationMethod
            // 
            this.BtnAggregationMethod.Location = new System.Drawing.Point(343, 155);
            this.BtnAggregationMethod.Name = "BtnAggregationMethod";
            this.BtnAggregationMethod.Size = new System.Drawing.Size(136, 23);
            this.BtnAggregationMethod.TabIndex = 21;
            this.BtnAggregationMethod.Text = "Method Description";
            this.BtnAggregationMethod.Click += new System.EventHandler(this.BtnAggregationMethod_Click);
            // 
            // GrpBO
            // 
            this.GrpBO.Controls.Add(this.TxtResultColumnName);
            this.GrpBO.Controls.Add(this.LblResultColumnName);
            this.GrpBO.Controls.Add(this.GrpBODataSelectionOptions);
            this.GrpBO.Location = new System.Drawing.Point(8, 4);
            this.GrpBO.Name = "GrpBO";
            this.GrpBO.Size = new System.Drawing.Size(488, 120);
            this.GrpBO.TabIndex = 10;
            this.GrpBO.TabStop = false;
            this.GrpBO.Text = "Basic Options";
            // 
            // TxtResultColumnName
            // 
            this.TxtResultColumnName.Location = new System.Drawing.Point(187, 15);
            this.TxtResultColumnName.MaxLength = 10;
            this.TxtResultColumnName.Name = "TxtResultColumnName";
            this.TxtResultColumnName.Size = new System.Drawing.Size(120, 20);
            this.TxtResultColumnName.TabIndex = 12;
            this.TxtResultColumnName.Leave += new System.EventHandler(this.TxtResultColumnName_Leave);
            // 
            // LblResultColumnName
            // 
            this.LblResultColumnName.Location = new System.Drawing.Point(9, 16);
            this.LblResultColumnName.Name = "LblResultColumnName";
            this.LblResultColumnName.Size = new System.Drawing.Size(115, 16);
            this.LblResultColumnName.TabIndex = 11;
            this.LblResultColumnName.Text = "Result Column Name:";
            this.LblResultColumnName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GrpBODataSelectionOptions
            // 
            this.GrpBODataSelectionOptions.Controls.Add(this.CmbConstraintSecondary);
            this.GrpBODataSelectionOptions.Controls.Add(this.LblConstraintSecondary);
            this.GrpBODataSelectionOptions.Controls.Add(this.CmbConstraintPrimary);
            this.GrpBODataSelectionOptions.Controls.Add(this.LblConstraintPrimary);
            this.GrpBODataSelectionOptions.Location = new System.Drawing.Point(8, 40);
            this.GrpBODataSelectionOptions.Name = "GrpBODataSelectionOptions";
            this.GrpBODataSelectionOptions.Size = new System.Drawing.Size(472, 72);
            this.GrpBODataSelectionOptions.TabIndex = 13;
            this.GrpBODataSelectionOptions.TabStop = false;
            this.GrpBODataSelectionOptions.Tag = "true";
            this.GrpBODataSelectionOptions.Text = "Data Selection Options";
            // 
            // CmbConstraintSecondary
            // 
            this.CmbConstraintSecondary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbConstraintSecondary.Location = new System.Drawing.Point(179, 38);
            this.CmbConstraintSecondary.Name = "CmbConstraintSecondary";
            this.CmbConstraintSecondary.Size = new System.Drawing.Size(285, 21);
            this.CmbConstraintSecondary.TabIndex = 17;
            // 
            // LblConstraintSecondary
            // 
            this.LblConstraintSecondary.Location = new System.Drawing.Point(8, 40);
            this.LblConstraintSecondary.Name = "LblConstraintSecondary";
            this.LblConstraintSecondary.Size = new System.Drawing.Size(165, 16);
            this.LblConstraintSecondary.TabIndex = 16;
            this.LblConstraintSecondary.Text = "secondaryconstraint:";
            this.LblConstraintSecondary.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CmbConstraintPrimary
            // 
            this.CmbConstraintPrimary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbConstraintPrimary.Location = new System.Drawing.Point(179, 14);
            this.CmbConstraintPrimary.Name = "CmbConstraintPrimary";
            this.CmbConstraintPrimary.Size = new System.Drawing.Size(285, 21);
            this.CmbConstraintPrimary.TabIndex = 15;
            this.CmbConstraintPrimary.SelectedIndexChanged += new System.EventHandler(this.CmbConstraintPrimary_SelectedIndexChanged);
            // 
            // LblConstraintPrimary
            // 
            this.LblConstraintPrimary.Location = new System.Drawing.Point(8, 16);
            this.LblConstraintPrimary.Name = "LblConstraintPrimary";
            this.LblConstraintPrimary.Size = new System.Drawing.Size(165, 16);
            this.LblConstraintPrimary.TabIndex = 14;
            this.LblConstraintPrimary.Text = "primaryconstraint:";
            this.LblConstraintPrimary.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GrpAO
            // 
            this.GrpAO.Controls.Add(this.GrpAOComponentPercentCutoff);
            this.GrpAO.Controls.Add(this.GrpAOInterpretNullsAsZero);
            this.GrpAO.Controls.Add(this.GrpAOAggregationMethod);
            this.GrpAO.Controls.Add(this.GrpAOLayerOptions);
            this.GrpAO.Controls.Add(this.GrpAOMonthRange);
            this.GrpAO.Controls.Add(this.GrpAOTiebreakRule);
            this.GrpAO.Location = new System.Drawing.Point(8, 124);
            this.GrpAO.Name = "GrpAO";
            this.GrpAO.Size = new System.Drawing.Size(488, 345);
            this.GrpAO.TabIndex = 18;
            this.GrpAO.TabStop = false;
            this.GrpAO.Text = "Advanced Options";
            // 
            // GrpAOComponentPercentCutoff
            // 
            this.GrpAOComponentPercentCutoff.Controls.Add(this.TxtCutoff);
            this.GrpAOComponentPercentCutoff.Controls.Add(this.LblCutoff);
            this.GrpAOComponentPercentCutoff.Location = new System.Drawing.Point(8, 64);
            this.GrpAOComponentPercentCutoff.Name = "GrpAOComponentPercentCutoff";
            this.GrpAOComponentPercentCutoff.Size = new System.Drawing.Size(472, 48);
            this.GrpAOComponentPercentCutoff.TabIndex = 22;
            this.GrpAOComponentPercentCutoff.TabStop = false;
            this.GrpAOComponentPercentCutoff.Text = "Component Percent Cutoff";
            // 
            // TxtCutoff
            // 
            this.TxtCutoff.Location = new System.Drawing.Point(8, 16);
            this.TxtCutoff.MaxLength = 3;
            this.TxtCutoff.Name = "TxtCutoff";
            this.TxtCutoff.Size = new System.Drawing.Size(40, 20);
            this.TxtCutoff.TabIndex = 23;
            this.TxtCutoff.Leave += new System.EventHandler(this.TxtCutoff_Leave);
            // 
            // LblCutoff
            // 
            this.LblCutoff.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblCutoff.Location = new System.Drawing.Point(65, 12);
            this.LblCutoff.Name = "LblCutoff";
            this.LblCutoff.Size = new System.Drawing.Size(405, 34);
            this.LblCutoff.TabIndex = 24;
            this.LblCutoff.Text = resources.GetString("LblCutoff.Text");
            // 
            // GrpAOInterpretNullsAsZero
            // 
            this.GrpAOInterpretNullsAsZero.Controls.Add(this.RadInterpretNullsN);
            this.GrpAOInterpretNullsAsZero.Controls.Add(this.RadInterpretNullsY);
            this.GrpAOInterpretNullsAsZero.Controls.Add(this.LblNullValues);
            this.GrpAOInterpretNullsAsZero.Location = new System.Drawing.Point(8, 168);
            this.GrpAOInterpretNullsAsZero.Name = "GrpAOInterpretNullsAsZero";
            this.GrpAOInterpretNullsAsZero.Size = new System.Drawing.Size(472, 56);
            this.GrpAOInterpretNullsAsZero.TabIndex = 29;
            this.GrpAOInterpretNullsAsZero.TabStop = false;
            this.GrpAOInterpretNullsAsZero.Text = "Interpret Nulls as Zero";
            // 
            // RadInterpretNullsN
            // 
            this.RadInterpretNullsN.Location = new System.Drawing.Point(8, 32);
            this.RadInterpretNullsN.Name = "RadInterpretNullsN";
            this.RadInterpretNullsN.Size = new System.Drawing.Size(48, 16);
            this.RadInterpretNullsN.TabIndex = 31;
            this.RadInterpretNullsN.TabStop = true;
            this.RadInterpretNullsN.Text = "No";
            // 
            // RadInterpretNullsY
            // 
            this.RadInterpretNullsY.Checked = true;
            this.RadInterpretNullsY.Location = new System.Drawing.Point(8, 16);
            this.RadInterpretNullsY.Name = "RadInterpretNullsY";
            this.RadInterpretNullsY.Size = new System.Drawing.Size(48, 16);
            this.RadInterpretNullsY.TabIndex = 30;
            this.RadInterpretNullsY.TabStop = true;
            this.RadInterpretNullsY.Text = "Yes";
            // 
            // LblNullValues
            // 
            this.LblNullValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblNullValues.Location = new System.Drawing.Point(176, 12);
            this.LblNullValues.Name = "LblNullValues";
            this.LblNullValues.Size = new System.Drawing.Size(294, 32);
            this.LblNullValues.TabIndex = 31;
            this.LblNullValues.Text = resources.GetString("LblNullValues.Text");
            // 
            // GrpAOAggregationMethod
            // 
            this.GrpAOAggregationMethod.Controls.Add(this.CmbAggregationMethod);
            this.GrpAOAggregationMethod.Location = new System.Drawing.Point(8, 16);
            this.GrpAOAggregationMethod.Name = "GrpAOAggregationMethod";
            this.GrpAOAggregationMethod.Size = new System.Drawing.Size(472, 48);
            this.GrpAOAggregationMethod.TabIndex = 19;
            this.GrpAOAggregationMethod.TabStop = false;
            this.GrpAOAggregationMethod.Text = "Aggregation Method";
            // 
            // CmbAggregationMethod
            // 
            this.CmbAggregationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAggregationMethod.ItemHeight = 13;
            this.CmbAggregationMethod.Location = new System.Drawing.Point(8, 16);
            this.CmbAggregationMethod.Name = "CmbAggregationMethod";
            this.CmbAggregationMethod.Size = new System.Drawing.Size(208, 21);
            this.CmbAggregationMethod.TabIndex = 20;
            // 
            // GrpAOLayerOptions
            // 
            this.GrpAOLayerOptions.Controls.Add(this.BtnLayerOptHelp);
            this.GrpAOLayerOptions.Controls.Add(this.LblHorzAgg);
            this.GrpAOLayerOptions.Controls.Add(this.LblHorzAggMeth);
            this.GrpAOLayerOptions.Controls.Add(this.RadLayerAll);
            this.GrpAOLayerOptions.Controls.Add(this.RadLayerDepth);
            this.GrpAOLayerOptions.Controls.Add(this.RadLayerSurface);
            this.GrpAOLayerOptions.Controls.Add(this.GrpAOLayerOptionsDepthRange);
            this.GrpAOLayerOptions.Location = new System.Drawing.Point(8, 224);
            this.GrpAOLayerOptions.Name = "GrpAOLayerOptions";
            this.GrpAOLayerOptions.Size = new System.Drawing.Size(472, 114);
            this.GrpAOLayerOptions.TabIndex = 32;
            this.GrpAOLayerOptions.TabStop = false;
            this.GrpAOLayerOptions.Text = "Layer Option";
            // 
            // BtnLayerOptHelp
            // 
            this.BtnLayerOptHelp.Location = new System.Drawing.Point(307, 86);
            this.BtnLayerOptHelp.Name = "BtnLayerOptHelp";
            this.BtnLayerOptHelp.Size = new System.Drawing.Size(155, 23);
            this.BtnLayerOptHelp.TabIndex = 42;
            this.BtnLayerOptHelp.Text = "Layer Option Descriptions";
            this.BtnLayerOptHelp.Click += new System.EventHandler(this.BtnLayerOptHelp_Click);
            // 
            // LblHorzAgg
            // 
            this.LblHorzAgg.Location = new System.Drawing.Point(6, 87);
            this.LblHorzAgg.Name = "LblHorzAgg";
            this.LblHorzAgg.Size = new System.Drawing.Size(116, 20);
            this.LblHorzAgg.TabIndex = 41;
            this.LblHorzAgg.Text = "Horizon aggregation:";
            this.LblHorzAgg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LblHorzAggMeth
            // 
            this.LblHorzAggMeth.Location = new System.Drawing.Point(128, 87);
            this.LblHorzAggMeth.Name = "LblHorzAggMeth";
            this.LblHorzAggMeth.Size = new System.Drawing.Size(108, 20);
            this.LblHorzAggMeth.TabIndex = 40;
            this.LblHorzAggMeth.Text = "Weighted Average";
            this.LblHorzAggMeth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RadLayerAll
            // 
            this.RadLayerAll.Location = new System.Drawing.Point(8, 56);
            this.RadLayerAll.Name = "RadLayerAll";
            this.RadLayerAll.Size = new System.Drawing.Size(96, 16);
            this.RadLayerAll.TabIndex = 35;
            this.RadLayerAll.TabStop = true;
            this.RadLayerAll.Text = "All Layers";
            this.RadLayerAll.CheckedChanged += new System.EventHandler(this.RadLayerDepth_CheckedChanged);
            // 
            // RadLayerDepth
            // 
            this.RadLayerDepth.Location = new System.Drawing.Point(8, 40);
            this.RadLayerDepth.Name = "RadLayerDepth";
            this.RadLayerDepth.Size = new System.Drawing.Size(96, 16);
            this.RadLayerDepth.TabIndex = 34;
            this.RadLayerDepth.TabStop = true;
            this.RadLayerDepth.Text = "Depth Range";
            this.RadLayerDepth.CheckedChanged += new System.EventHandler(this.RadLayerDepth_CheckedChanged);
            // 
            // RadLayerSurface
            // 
            this.RadLayerSurface.Checked = true;
            this.RadLayerSurface.Location = new System.Drawing.Point(8, 24);
            this.RadLayerSurface.Name = "RadLayerSurface";
            this.RadLayerSurface.Size = new System.Drawing.Size(96, 16);
            this.RadLayerSurface.TabIndex = 33;
            this.RadLayerSurface.TabStop = true;
            this.RadLayerSurface.Text = "Surface Layer";
            this.RadLayerSurface.CheckedChanged += new System.EventHandler(this.RadLayerDepth_CheckedChanged);
            // 
            // GrpAOLayerOptionsDepthRange
            // 
            this.GrpAOLayerOptionsDepthRange.Controls.Add(this.GrpAOLayerOptionsDepthRangeUM);
            this.GrpAOLayerOptionsDepthRange.Controls.Add(this.TxtDepthBot);
            this.GrpAOLayerOptionsDepthRange.Controls.Add(this.LblDepthBot);
            this.GrpAOLayerOptionsDepthRange.Controls.Add(this.TxtDepthTop);
            this.GrpAOLayerOptionsDepthRange.Controls.Add(this.LblDepthTop);
            this.GrpAOLayerOptionsDepthRange.Location = new System.Drawing.Point(191, 8);
            this.GrpAOLayerOptionsDepthRange.Name = "GrpAOLayerOptionsDepthRange";
            this.GrpAOLayerOptionsDepthRange.Size = new System.Drawing.Size(273, 72);
            this.GrpAOLayerOptionsDepthRange.TabIndex = 36;
            this.GrpAOLayerOptionsDepthRange.TabStop = false;
            this.GrpAOLayerOptionsDepthRange.Text = "Depth Range";
            // 
            // GrpAOLayerOptionsDepthRangeUM
            // 
            this.GrpAOLayerOptionsDepthRangeUM.Controls.Add(this.RadCentimeters);
            this.GrpAOLayerOptionsDepthRangeUM.Controls.Add(this.RadInches);
            this.GrpAOLayerOptionsDepthRangeUM.Location = new System.Drawing.Point(153, 8);
            this.GrpAOLayerOptionsDepthRangeUM.Name = "GrpAOLayerOptionsDepthRangeUM";
            this.GrpAOLayerOptionsDepthRangeUM.Size = new System.Drawing.Size(111, 56);
            this.GrpAOLayerOptionsDepthRangeUM.TabIndex = 41;
            this.GrpAOLayerOptionsDepthRangeUM.TabStop = false;
            this.GrpAOLayerOptionsDepthRangeUM.Text = "Units of Measure";
            // 
            // RadCentimeters
            // 
            this.RadCentimeters.Location = new System.Drawing.Point(8, 32);
            this.RadCentimeters.Name = "RadCentimeters";
            this.RadCentimeters.Size = new System.Drawing.Size(88, 16);
            this.RadCentimeters.TabIndex = 43;
            this.RadCentimeters.TabStop = true;
            this.RadCentimeters.Text = "Centimeters";
            // 
            // RadInches
            // 
            this.RadInches.Checked = true;
            this.RadInches.Location = new System.Drawing.Point(8, 16);
            this.RadInches.Name = "RadInches";
            this.RadInches.Size = new System.Drawing.Size(88, 16);
            this.RadInches.TabIndex = 42;
            this.RadInches.TabStop = true;
            this.RadInches.Text = "Inches";
            // 
            // TxtDepthBot
            // 
            this.TxtDepthBot.Location = new System.Drawing.Point(82, 40);
            this.TxtDepthBot.MaxLength = 4;
            this.TxtDepthBot.Name = "TxtDepthBot";
            this.TxtDepthBot.Size = new System.Drawing.Size(40, 20);
            this.TxtDepthBot.TabIndex = 40;
            this.TxtDepthBot.Leave += new System.EventHandler(this.TxtDepthBot_Leave);
            // 
            // LblDepthBot
            // 
            this.LblDepthBot.Location = new System.Drawing.Point(4, 40);
            this.LblDepthBot.Name = "LblDepthBot";
            this.LblDepthBot.Size = new System.Drawing.Size(78, 20);
            this.LblDepthBot.TabIndex = 39;
            this.LblDepthBot.Text = "Bottom Depth:";
            this.LblDepthBot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TxtDepthTop
            // 
            this.TxtDepthTop.Location = new System.Drawing.Point(82, 16);
            this.TxtDepthTop.MaxLength = 4;
            this.TxtDepthTop.Name = "TxtDepthTop";
            this.TxtDepthTop.Size = new System.Drawing.Size(40, 20);
            this.TxtDepthTop.TabIndex = 38;
            this.TxtDepthTop.Leave += new System.EventHandler(this.TxtDepthTop_Leave);
            // 
            // LblDepthTop
            // 
            this.LblDepthTop.Location = new System.Drawing.Point(1, 16);
            this.LblDepthTop.Name = "LblDepthTop";
            this.LblDepthTop.Size = new System.Drawing.Size(78, 20);
            this.LblDepthTop.TabIndex = 37;
            this.LblDepthTop.Text = "Top Depth:";
            this.LblDepthTop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GrpAOMonthRange
            // 
            this.GrpAOMonthRange.Controls.Add(this.CmbMonthEnd);
            this.GrpAOMonthRange.Controls.Add(this.CmbMonthStart);
            this.GrpAOMonthRange.Controls.Add(this.LblMonthEnd);
            this.GrpAOMonthRange.Controls.Add(this.LblMonthStart);
            this.GrpAOMonthRange.Location = new System.Drawing.Point(8, 224);
            this.GrpAOMonthRange.Name = "GrpAOMonthRange";
            this.GrpAOMonthRange.Size = new System.Drawing.Size(232, 72);
            this.GrpAOMonthRange.TabIndex = 44;
            this.GrpAOMonthRange.TabStop = false;
            this.GrpAOMonthRange.Text = "Month Range";
            // 
            // CmbMonthEnd
            // 
            this.CmbMonthEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbMonthEnd.Items.AddRange(new object[] {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"});
            this.CmbMonthEnd.Location = new System.Drawing.Point(104, 40);
            this.CmbMonthEnd.Name = "CmbMonthEnd";
            this.CmbMonthEnd.Size = new System.Drawing.Size(121, 21);
            this.CmbMonthEnd.TabIndex = 48;
            // 
            // CmbMonthStart
            // 
            this.CmbMonthStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbMonthStart.Items.AddRange(new object[] {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"});
            this.CmbMonthStart.Location = new System.Drawing.Point(104, 16);
            this.CmbMonthStart.Name = "CmbMonthStart";
            this.CmbMonthStart.Size = new System.Drawing.Size(121, 21);
            this.CmbMonthStart.TabIndex = 46;
            // 
            // LblMonthEnd
            // 
            this.LblMonthEnd.Location = new System.Drawing.Point(4, 40);
            this.LblMonthEnd.Name = "LblMonthEnd";
            this.LblMonthEnd.Size = new System.Drawing.Size(96, 23);
            this.LblMonthEnd.TabIndex = 47;
            this.LblMonthEnd.Text = "Ending Month:";
            this.LblMonthEnd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LblMonthStart
            // 
            this.LblMonthStart.Location = new System.Drawing.Point(4, 16);
            this.LblMonthStart.Name = "LblMonthStart";
            this.LblMonthStart.Size = new System.Drawing.Size(96, 23);
            this.LblMonthStart.TabIndex = 45;
            this.LblMonthStart.Text = "Beginning Month:";
            this.LblMonthStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GrpAOTiebreakRule
            // 
            this.GrpAOTiebreakRule.Controls.Add(this.RadTiebreakH);
            this.GrpAOTiebreakRule.Controls.Add(this.RadTiebreakL);
            this.GrpAOTiebreakRule.Controls.Add(this.LblTiebreakRule);
            this.GrpAOTiebreakRule.Location = new System.Drawing.Point(8, 112);
            this.GrpAOTiebreakRule.Name = "GrpAOTiebreakRule";
            this.GrpAOTiebreakRule.Size = new System.Drawing.Size(472, 56);
            this.GrpAOTiebreakRule.TabIndex = 25;
            this.GrpAOTiebreakRule.TabStop = false;
            this.GrpAOTiebreakRule.Text = "Tie-break Rule";
            // 
            // RadTiebreakH
            // 
            this.RadTiebreakH.Location = new System.Drawing.Point(8, 32);
            this.RadTiebreakH.Name = "RadTiebreakH";
            this.RadTiebreakH.Size = new System.Drawing.Size(112, 16);
            this.RadTiebreakH.TabIndex = 27;
            this.RadTiebreakH.TabStop = true;
            this.RadTiebreakH.Text = "tiebreakhighlabel";
            // 
            // RadTiebreakL
            // 
            this.RadTiebreakL.Checked = true;
            this.RadTiebreakL.Location = new System.Drawing.Point(8, 16);
            this.RadTiebreakL.Name = "RadTiebreakL";
            this.RadTiebreakL.Size = new System.Drawing.Size(112, 16);
            this.RadTiebreakL.TabIndex = 26;
            this.RadTiebreakL.TabStop = true;
            this.RadTiebreakL.Text = "tiebreaklowlabel";
            // 
            // LblTiebreakRule
            // 
            this.LblTiebreakRule.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblTiebreakRule.Location = new System.Drawing.Point(176, 12);
            this.LblTiebreakRule.Name = "LblTiebreakRule";
            this.LblTiebreakRule.Size = new System.Drawing.Size(294, 32);
            this.LblTiebreakRule.TabIndex = 28;
            this.LblTiebreakRule.Text = "The tie-break rule indicates which value should be selected from a set of multiple candidate values, or which value should be " +
                "selected in the event of a percent composition tie.";
            // 
            // TpgReportOptions
            // 
            this.TpgReportOptions.Controls.Add(this.GrpReportOptions);
            this.TpgReportOptions.Controls.Add(this.BtnMUView);
            this.TpgReportOptions.Controls.Add(this.BtnMUSelectNone);
            this.TpgReportOptions.Controls.Add(this.BtnMUSelectAll);
            this.TpgReportOptions.Controls.Add(this.LblMU);
            this.TpgReportOptions.Controls.Add(this.GrdMU);
            this.TpgReportOptions.Location = new System.Drawing.Point(4, 22);
            this.TpgReportOptions.Name = "TpgReportOptions";
            this.TpgReportOptions.Size = new System.Drawing.Size(504, 478);
            this.TpgReportOptions.TabIndex = 2;
            this.TpgReportOptions.Text = "Report Options";
            this.TpgReportOptions.ToolTipText = "Report Options";
            this.TpgReportOptions.Visible = false;
            // 
            // GrpReportOptions
            // 
            this.GrpReportOptions.Controls.Add(this.BtnAdditionalReports);
            this.GrpReportOptions.Controls.Add(this.ChkRatingReasons);
            this.GrpReportOptions.Controls.Add(this.ChkRatingOptions);
            this.GrpReportOptions.Location = new System.Drawing.Point(8, 4);
            this.GrpReportOptions.Name = "GrpReportOptions";
            this.GrpReportOptions.Size = new System.Drawing.Size(488, 64);
            this.GrpReportOptions.TabIndex = 49;
            this.GrpReportOptions.TabStop = false;
            this.GrpReportOptions.Text = "Aggregation Report Options";
            // 
            // BtnAdditionalReports
            // 
            this.BtnAdditionalReports.Location = new System.Drawing.Point(350, 22);
            this.BtnAdditionalReports.Name = "BtnAdditionalReports";
            this.BtnAdditionalReports.Size = new System.Drawing.Size(128, 23);
            this.BtnAdditionalReports.TabIndex = 52;
            this.BtnAdditionalReports.Text = "Additional Reports";
            this.BtnAdditionalReports.Click += new System.EventHandler(this.BtnAdditionalReports_Click);
            // 
            // ChkRatingReasons
            // 
            this.ChkRatingReasons.Checked = true;
            this.ChkRatingReasons.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkRatingReasons.Location = new System.Drawing.Point(10, 32);
            this.ChkRatingReasons.Name = "ChkRatingReasons";
            this.ChkRatingReasons.Size = new System.Drawing.Size(244, 20);
            this.ChkRatingReasons.TabIndex = 51;
            this.ChkRatingReasons.Text = "Component Breakdown && Rating Reasons";
            // 
            // ChkRatingOptions
            // 
            this.ChkRatingOptions.Checked = true;
            this.ChkRatingOptions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkRatingOptions.Location = new System.Drawing.Point(10, 16);
            this.ChkRatingOptions.Name = "ChkRatingOptions";
            this.ChkRatingOptions.Size = new System.Drawing.Size(138, 20);
            this.ChkRatingOptions.TabIndex = 50;
            this.ChkRatingOptions.Text = "Rating Options";
            // 
            // BtnMUView
            // 
            this.BtnMUView.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnMUView.Enabled = false;
            this.BtnMUView.Location = new System.Drawing.Point(326, 420);
            this.BtnMUView.Name = "BtnMUView";
            this.BtnMUView.Size = new System.Drawing.Size(168, 23);
            this.BtnMUView.TabIndex = 57;
            this.BtnMUView.Text = "View Selected Map Units";
            this.BtnMUView.Click += new System.EventHandler(this.BtnMUView_Click);
            // 
            // BtnMUSelectNone
            // 
            this.BtnMUSelectNone.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnMUSelectNone.Enabled = false;
            this.BtnMUSelectNone.Location = new System.Drawing.Point(166, 420);
            this.BtnMUSelectNone.Name = "BtnMUSelectNone";
            this.BtnMUSelectNone.Size = new System.Drawing.Size(160, 23);
            this.BtnMUSelectNone.TabIndex = 56;
            this.BtnMUSelectNone.Text = "Unselect All";
            this.BtnMUSelectNone.Click += new System.EventHandler(this.BtnMUSelectNone_Click);
            // 
            // BtnMUSelectAll
            // 
            this.BtnMUSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnMUSelectAll.Enabled = false;
            this.BtnMUSelectAll.Location = new System.Drawing.Point(6, 420);
            this.BtnMUSelectAll.Name = "BtnMUSelectAll";
            this.BtnMUSelectAll.Size = new System.Drawing.Size(160, 23);
            this.BtnMUSelectAll.TabIndex = 55;
            this.BtnMUSelectAll.Text = "Select All";
            this.BtnMUSelectAll.Click += new System.EventHandler(this.BtnMUSelectAll_Click);
            // 
            // LblMU
            // 
            this.LblMU.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMU.Location = new System.Drawing.Point(8, 76);
            this.LblMU.Name = "LblMU";
            this.LblMU.Size = new System.Drawing.Size(484, 32);
            this.LblMU.TabIndex = 53;
            this.LblMU.Text = "Select map units to be included in the tabular report from the set of all map uni" +
                "ts in the current soil database.";
            this.LblMU.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // GrdMU
            // 
            this.GrdMU.AllowSorting = false;
            this.GrdMU.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GrdMU.BackgroundColor = System.Drawing.SystemColors.Window;
            this.GrdMU.CaptionText = "All Map Units";
            this.GrdMU.DataMember = "";
            this.GrdMU.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GrdMU.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.GrdMU.Location = new System.Drawing.Point(8, 110);
            this.GrdMU.Name = "GrdMU";
            this.GrdMU.ReadOnly = true;
            this.GrdMU.Size = new System.Drawing.Size(484, 310);
            this.GrdMU.TabIndex = 54;
            // 
            // PnlMainButtons
            // 
            this.PnlMainButtons.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.PnlMainButtons.Controls.Add(this.BtnGenerateMUDReport);
            this.PnlMainButtons.Controls.Add(this.BtnGenerateAggReport);
            this.PnlMainButtons.Controls.Add(this.BtnGISSynchronize);
            this.PnlMainButtons.Controls.Add(this.BtnGISGenerateMap);
            this.PnlMainButtons.Controls.Add(this.BtnGISClearThemes);
            this.PnlMainButtons.Location = new System.Drawing.Point(376, 508);
            this.PnlMainButtons.Name = "PnlMainButtons";
            this.PnlMainButtons.Size = new System.Drawing.Size(512, 23);
            this.PnlMainButtons.TabIndex = 58;
            // 
            // BtnGenerateMUDReport
            // 
            this.BtnGenerateMUDReport.Location = new System.Drawing.Point(120, 0);
            this.BtnGenerateMUDReport.Name = "BtnGenerateMUDReport";
            this.BtnGenerateMUDReport.Size = new System.Drawing.Size(128, 23);
            this.BtnGenerateMUDReport.TabIndex = 60;
            this.BtnGenerateMUDReport.Text = "Map Unit Desc. Report";
            this.BtnGenerateMUDReport.Click += new System.EventHandler(this.BtnGenerateMUDReport_Click);
            // 
            // BtnGenerateAggReport
            // 
            this.BtnGenerateAggReport.Location = new System.Drawing.Point(0, 0);
            this.BtnGenerateAggReport.Name = "BtnGenerateAggReport";
            this.BtnGenerateAggReport.Size = new System.Drawing.Size(120, 23);
            this.BtnGenerateAggReport.TabIndex = 59;
            this.BtnGenerateAggReport.Text = "Aggregation Report";
            this.BtnGenerateAggReport.Click += new System.EventHandler(this.BtnGenerateAggReport_Click);
            // 
            // BtnGISSynchronize
            // 
            this.BtnGISSynchronize.AccessibleDescription = "";
            this.BtnGISSynchronize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BtnGISSynchronize.Location = new System.Drawing.Point(336, 0);
            this.BtnGISSynchronize.Name = "BtnGISSynchronize";
            this.BtnGISSynchronize.Size = new System.Drawing.Size(88, 23);
            this.BtnGISSynchronize.TabIndex = 62;
            this.BtnGISSynchronize.Text = "Synchronize";
            this.BtnGISSynchronize.Visible = false;
            this.BtnGISSynchronize.Click += new System.EventHandler(this.BtnGISSynchronize_Click);
            // 
            // BtnGISGenerateMap
            // 
            this.BtnGISGenerateMap.Location = new System.Drawing.Point(248, 0);
            this.BtnGISGenerateMap.Name = "BtnGISGenerateMap";
            this.BtnGISGenerateMap.Size = new System.Drawing.Size(88, 23);
            this.BtnGISGenerateMap.TabIndex = 61;
            this.BtnGISGenerateMap.Text = "Map";
            this.BtnGISGenerateMap.Visible = false;
            this.BtnGISGenerateMap.Click += new System.EventHandler(this.BtnGISGenerateMap_Click);
            // 
            // BtnGISClearThemes
            // 
            this.BtnGISClearThemes.Location = new System.Drawing.Point(424, 0);
            this.BtnGISClearThemes.Name = "BtnGISClearThemes";
            this.BtnGISClearThemes.Size = new System.Drawing.Size(88, 23);
            this.BtnGISClearThemes.TabIndex = 63;
            this.BtnGISClearThemes.Text = "Clear Themes";
            this.BtnGISClearThemes.Visible = false;
            this.BtnGISClearThemes.Click += new System.EventHandler(this.BtnGISClearThemes_Click);
            // 
            // TabRules
            // 
            this.TabRules.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.TabRules.Controls.Add(this.TpgRules);
            this.TabRules.ItemSize = new System.Drawing.Size(65, 18);
            this.TabRules.Location = new System.Drawing.Point(4, 4);
            this.TabRules.Name = "TabRules";
            this.TabRules.SelectedIndex = 0;
            this.TabRules.Size = new System.Drawing.Size(368, 504);
            this.TabRules.TabIndex = 1;
            this.TabRules.TabStop = false;
            // 
            // TpgRules
            // 
            this.TpgRules.Controls.Add(this.TvwRules);
            this.TpgRules.Location = new System.Drawing.Point(4, 22);
            this.TpgRules.Name = "TpgRules";
            this.TpgRules.Size = new System.Drawing.Size(360, 478);
            this.TpgRules.TabIndex = 0;
            this.TpgRules.Text = "Attribute Folders";
            // 
            // TvwRules
            // 
            this.TvwRules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TvwRules.BackColor = System.Drawing.SystemColors.Window;
            this.TvwRules.ForeColor = System.Drawing.SystemColors.WindowText;
            this.TvwRules.HideSelection = false;
            this.TvwRules.ImageIndex = 0;
            this.TvwRules.ImageList = this.ImgList;
            this.TvwRules.Location = new System.Drawing.Point(8, 8);
            this.TvwRules.Name = "TvwRules";
            this.TvwRules.SelectedImageIndex = 0;
            this.TvwRules.Size = new System.Drawing.Size(344, 462);
            this.TvwRules.TabIndex = 2;
            this.TvwRules.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvwRules_AfterSelect);
            // 
            // PnlModes
            // 
            this.PnlModes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PnlModes.Controls.Add(this.RadModeAdvanced);
            this.PnlModes.Controls.Add(this.RadModeBasic);
            this.PnlModes.Controls.Add(this.BtnMode);
            this.PnlModes.Location = new System.Drawing.Point(4, 508);
            this.PnlModes.Name = "PnlModes";
            this.PnlModes.Size = new System.Drawing.Size(368, 23);
            this.PnlModes.TabIndex = 3;
            // 
            // RadModeAdvanced
            // 
            this.RadModeAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.RadModeAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.RadModeAdvanced.Location = new System.Drawing.Point(208, 1);
            this.RadModeAdvanced.Name = "RadModeAdvanced";
            this.RadModeAdvanced.Size = new System.Drawing.Size(120, 20);
            this.RadModeAdvanced.TabIndex = 6;
            this.RadModeAdvanced.Text = "Advanced Mode";
            this.RadModeAdvanced.UseVisualStyleBackColor = false;
            this.RadModeAdvanced.CheckedChanged += new System.EventHandler(this.RadModeAdvanced_CheckedChanged);
            // 
            // RadModeBasic
            // 
            this.RadModeBasic.BackColor = System.Drawing.SystemColors.Control;
            this.RadModeBasic.Checked = true;
            this.RadModeBasic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.RadModeBasic.Location = new System.Drawing.Point(64, 1);
            this.RadModeBasic.Name = "RadModeBasic";
            this.RadModeBasic.Size = new System.Drawing.Size(84, 20);
            this.RadModeBasic.TabIndex = 5;
            this.RadModeBasic.TabStop = true;
            this.RadModeBasic.Text = "Basic Mode";
            this.RadModeBasic.UseVisualStyleBackColor = false;
            this.RadModeBasic.CheckedChanged += new System.EventHandler(this.RadModeBasic_CheckedChanged);
            // 
            // BtnMode
            // 
            this.BtnMode.Enabled = false;
            this.BtnMode.Location = new System.Drawing.Point(0, 0);
            this.BtnMode.Name = "BtnMode";
            this.BtnMode.Size = new System.Drawing.Size(368, 23);
            this.BtnMode.TabIndex = 4;
            this.BtnMode.TabStop = false;
            // 
            // PnlMapLayer
            // 
            this.PnlMapLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PnlMapLayer.Controls.Add(this.BtnSynchStatus);
            this.PnlMapLayer.Controls.Add(this.TxtSynchStatus);
            this.PnlMapLayer.Controls.Add(this.LblSynchStatus);
            this.PnlMapLayer.Controls.Add(this.TxtMapLayerName);
            this.PnlMapLayer.Controls.Add(this.BtnMapLayer);
            this.PnlMapLayer.Controls.Add(this.TxtMapLayerFile);
            this.PnlMapLayer.Controls.Add(this.LblMapLayer);
            this.PnlMapLayer.Location = new System.Drawing.Point(0, 532);
            this.PnlMapLayer.Name = "PnlMapLayer";
            this.PnlMapLayer.Size = new System.Drawing.Size(900, 47);
            this.PnlMapLayer.TabIndex = 63;
            this.PnlMapLayer.Visible = false;
            // 
            // BtnSynchStatus
            // 
            this.BtnSynchStatus.AccessibleDescription = "Change Data Source";
            this.BtnSynchStatus.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BtnSynchStatus.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSynchStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSynchStatus.Location = new System.Drawing.Point(860, 0);
            this.BtnSynchStatus.Name = "BtnSynchStatus";
            this.BtnSynchStatus.Size = new System.Drawing.Size(28, 23);
            this.BtnSynchStatus.TabIndex = 66;
            this.BtnSynchStatus.Text = "?";
            this.BtnSynchStatus.UseVisualStyleBackColor = false;
            this.BtnSynchStatus.Click += new System.EventHandler(this.BtnSynchStatus_Click);
            // 
            // TxtSynchStatus
            // 
            this.TxtSynchStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSynchStatus.Location = new System.Drawing.Point(128, 0);
            this.TxtSynchStatus.Name = "TxtSynchStatus";
            this.TxtSynchStatus.ReadOnly = true;
            this.TxtSynchStatus.Size = new System.Drawing.Size(730, 20);
            this.TxtSynchStatus.TabIndex = 65;
            this.TxtSynchStatus.TabStop = false;
            // 
            // LblSynchStatus
            // 
            this.LblSynchStatus.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LblSynchStatus.Location = new System.Drawing.Point(4, 0);
            this.LblSynchStatus.Name = "LblSynchStatus";
            this.LblSynchStatus.Size = new System.Drawing.Size(124, 16);
            this.LblSynchStatus.TabIndex = 64;
            this.LblSynchStatus.Text = "Synchronization Status:";
            this.LblSynchStatus.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // TxtMapLayerName
            // 
            this.TxtMapLayerName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMapLayerName.Location = new System.Drawing.Point(632, 24);
            this.TxtMapLayerName.Name = "TxtMapLayerName";
            this.TxtMapLayerName.ReadOnly = true;
            this.TxtMapLayerName.Size = new System.Drawing.Size(226, 20);
            this.TxtMapLayerName.TabIndex = 69;
            this.TxtMapLayerName.TabStop = false;
            this.TxtMapLayerName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BtnMapLayer
            // 
            this.BtnMapLayer.AccessibleDescription = "Change Data Source";
            this.BtnMapLayer.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BtnMapLayer.ImageIndex = 0;
            this.BtnMapLayer.ImageList = this.ImgList;
            this.BtnMapLayer.Location = new System.Drawing.Point(860, 24);
            this.BtnMapLayer.Name = "BtnMapLayer";
            this.BtnMapLayer.Size = new System.Drawing.Size(28, 23);
            this.BtnMapLayer.TabIndex = 70;
            this.BtnMapLayer.Click += new System.EventHandler(this.BtnMapLayer_Click);
            // 
            // TxtMapLayerFile
            // 
            this.TxtMapLayerFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMapLayerFile.Location = new System.Drawing.Point(64, 24);
            this.TxtMapLayerFile.Name = "TxtMapLayerFile";
            this.TxtMapLayerFile.ReadOnly = true;
            this.TxtMapLayerFile.Size = new System.Drawing.Size(568, 20);
            this.TxtMapLayerFile.TabIndex = 68;
            this.TxtMapLayerFile.TabStop = false;
            // 
            // LblMapLayer
            // 
            this.LblMapLayer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LblMapLayer.Location = new System.Drawing.Point(4, 24);
            this.LblMapLayer.Name = "LblMapLayer";
            this.LblMapLayer.Size = new System.Drawing.Size(61, 16);
            this.LblMapLayer.TabIndex = 67;
            this.LblMapLayer.Text = "Map Layer:  ";
            this.LblMapLayer.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // PnlDatabase
            // 
            this.PnlDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PnlDatabase.Controls.Add(this.BtnDatabase);
            this.PnlDatabase.Controls.Add(this.TxtDatabase);
            this.PnlDatabase.Controls.Add(this.LblDatabase);
            this.PnlDatabase.Location = new System.Drawing.Point(0, 580);
            this.PnlDatabase.Name = "PnlDatabase";
            this.PnlDatabase.Size = new System.Drawing.Size(900, 23);
            this.PnlDatabase.TabIndex = 71;
            // 
            // BtnDatabase
            // 
            this.BtnDatabase.AccessibleDescription = "Change Data Source";
            this.BtnDatabase.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BtnDatabase.ImageIndex = 0;
            this.BtnDatabase.ImageList = this.ImgList;
            this.BtnDatabase.Location = new System.Drawing.Point(848, 0);
            this.BtnDatabase.Name = "BtnDatabase";
            this.BtnDatabase.Size = new System.Drawing.Size(28, 23);
            this.BtnDatabase.TabIndex = 74;
            this.BtnDatabase.Click += new System.EventHandler(this.BtnDatabase_Click);
            // 
            // TxtDatabase
            // 
            this.TxtDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDatabase.Location = new System.Drawing.Point(64, 0);
            this.TxtDatabase.Name = "TxtDatabase";
            this.TxtDatabase.ReadOnly = true;
            this.TxtDatabase.Size = new System.Drawing.Size(781, 20);
            this.TxtDatabase.TabIndex = 73;
            this.TxtDatabase.TabStop = false;
            // 
            // LblDatabase
            // 
            this.LblDatabase.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LblDatabase.Location = new System.Drawing.Point(4, 0);
            this.LblDatabase.Name = "LblDatabase";
            this.LblDatabase.Size = new System.Drawing.Size(61, 16);
            this.LblDatabase.TabIndex = 72;
            this.LblDatabase.Text = "Database:";
            this.LblDatabase.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmSDVMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(892, 605);
            this.Controls.Add(this.PnlDatabase);
            this.Controls.Add(this.PnlMapLayer);
            this.Controls.Add(this.PnlModes);
            this.Controls.Add(this.PnlMainButtons);
            this.Controls.Add(this.TabMain);
            this.Controls.Add(this.TabRules);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.MnuMain;
            this.Name = "frmSDVMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Soil Data Viewer";
            this.Closed += new System.EventHandler(this.frmSDVMain_Closed);
            this.Load += new System.EventHandler(this.frmSDVMain_Load);
            this.Shown += new System.EventHandler(this.frmSDVMain_Shown);
            this.TabMain.ResumeLayout(false);
            this.TpgAttributeDescription.ResumeLayout(false);
            this.TpgAttributeDescription.PerformLayout();
            this.TpgRatingOptions.ResumeLayout(false);
            this.PnlRatingOptions.ResumeLayout(false);
            this.GrpBO.ResumeLayout(false);
            this.GrpBO.PerformLayout();
            this.GrpBODataSelectionOptions.ResumeLayout(false);
            this.GrpAO.ResumeLayout(false);
            this.GrpAOComponentPercentCutoff.ResumeLayout(false);
            this.GrpAOComponentPercentCutoff.PerformLayout();
            this.GrpAOInterpretNullsAsZero.ResumeLayout(false);
            this.GrpAOAggregationMethod.ResumeLayout(false);
            this.GrpAOLayerOptions.ResumeLayout(false);
            this.GrpAOLayerOptionsDepthRange.ResumeLayout(false);
            this.GrpAOLayerOptionsDepthRange.PerformLayout();
            this.GrpAOLayerOptionsDepthRangeUM.ResumeLayout(false);
            this.GrpAOMonthRange.ResumeLayout(false);
            this.GrpAOTiebreakRule.ResumeLayout(false);
            this.TpgReportOptions.ResumeLayout(false);
            this.GrpReportOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GrdMU)).EndInit();
            this.PnlMainButtons.ResumeLayout(false);
            this.TabRules.ResumeLayout(false);
            this.TpgRules.ResumeLayout(false);
            this.PnlModes.ResumeLayout(false);
            this.PnlMapLayer.ResumeLayout(false);
            this.PnlMapLayer.PerformLayout();
            this.PnlDatabase.ResumeLayout(false);
            this.PnlDatabase.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion -------------------------------------------------------------------

        /// <summary>
        /// Entry point with a single-instance guard: if more than one process shares this process's
        /// name, it warns and returns without opening a window. Any exception thrown while
        /// constructing or running the form ends up in the bare catch, which exits the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // running process count > 1 indicates that the app is already running...
                Process[] instances = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                // The current process is counted too, so a length of 1 means this is the only
                // copy.
                if (instances.Length > 1)
                {
                    MessageBox.Show("Soil Data Viewer already running!", "There can be only one...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                }
                else
                {
                    Application.Run(new frmSDVMain());
                }
            }
            catch
            {
                Application.Exit();
            }
        }

        void LogDebugMsg(string msg)
        {
            clsErrorHandler.LogDebugToFile(msg);
        }

        /// <summary>
        /// Standalone constructor. After the shared setup, it shows the installation page dialog
        /// unless the settings hold exactly the text False. Ticking the dialog's do-not-show box
        /// stores False and saves at once, so later launches skip the dialog; any other stored
        /// value keeps it on.
        /// </summary>
        public frmSDVMain()
        {
            ctorGuts();

            bool show = (XMLSettings.SelectSingleNode("xml/ShowStartupDialog").InnerText != "False");
                        
            if (show)
            {
                string page = SoilsPagesURL + XMLSettings.SelectSingleNode("xml/InstallationPage").InnerText;
                frmArcMapDialog dlg = new frmArcMapDialog(page);
                dlg.ShowDialog();

                if (dlg.cb_DoNotShowDialogAgain.Checked)
                {
                    XMLSettings.SelectSingleNode("xml/ShowStartupDialog").InnerText = "False";
                    SaveXMLSettings();
                }
            }
        }

        /// <summary>
        /// Reads the settings file installed next to the executing assembly to learn where per-user
        /// data lives. For example, an AppDataDir value of X gives LocalApplicationData\X, with a
        /// temp folder beneath it. This must run first, because AppDataPath feeds the log path, the
        /// writeable settings path and the PDF output folder.
        /// </summary>
        private void ReadInitialXMLSettings()
        {
            string origXmlFile = Path.Combine(Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location), SettingsFileName);

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(origXmlFile);
                // Each SelectSingleNode call expects its node to exist. A missing node throws on
                // InnerText, and the catch passes that on, which aborts construction.
                string appDataDir = doc.SelectSingleNode("xml/AppDataDir").InnerText;                
                string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                AppDataPath = Path.Combine(localAppDataPath, appDataDir);                                                
                TempAppDataPath = Path.Combine(AppDataPath, "temp");
                InstallDirPath = doc.SelectSingleNode("xml/InstallDir").InnerText;
                SVNRevision = doc.SelectSingleNode("xml/SvnRev").InnerText;
                SoilsPagesURL = doc.SelectSingleNode("xml/SoilsPagesURL").InnerText;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            // The per-user copy can be located or created only once AppDataPath is known.
            string writeableXmlFile = Path.Combine(AppDataPath, SettingsFileName);
            CreateWriteableSettingsFileIfNecessary(origXmlFile, writeableXmlFile);
        }

        /// <summary>
        /// On a user's first run, copies the installed defaults into AppDataPath, creating the
        /// folder if needed. Later runs find the file and leave it alone, so saved choices such as
        /// the database path and mode survive. A failure is wrapped with a readable message and
        /// keeps the original as the inner exception.
        /// </summary>
        private void CreateWriteableSettingsFileIfNecessary(string origSettingsFilePath, string writeableSettingsFilePath)
        {
            if (!File.Exists(writeableSettingsFilePath))
            {
                // create writeable settings file on first run for this user
                try
                {
                    // Create directory if needed
                    if (!Directory.Exists(AppDataPath))
                    {
                        Directory.CreateDirectory(AppDataPath);
                    }
                    File.Copy(origSettingsFilePath, writeableSettingsFilePath, true);
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to create personal configuration file.", ex);
                }
            }
        } 

        /// <summary>
        /// Startup order shared by both constructors. Paths come first, then the error handler (its
        /// log lives in AppDataPath), then the writeable settings (which report through the
        /// handler), then the version and the controls. Because InitializeComponent runs last,
        /// nothing earlier in this sequence may touch a control.
        /// </summary>
        private void ctorGuts()
        {
            ReadInitialXMLSettings();
            //-- Create Error Handler First.
            CreateErrorHandler();
            // at this point error handler has been created, and thus error handling is possible
            GetXMLSettings();
            SDVVersion = AssemblyInfoHelper.AssemblyVersion;
            this.InitializeComponent();
            string myUserDomainName = Environment.UserDomainName + "\\" + Environment.UserName;

            LogDebugMsg("User domain\\username : " + myUserDomainName);
            LogDebugMsg("AppDataPath : " + AppDataPath);
            LogDebugMsg("TempAppDataPath : " + TempAppDataPath);
            LogDebugMsg("SDVVersion : " + SDVVersion);
            LogDebugMsg("SVNRevision : " + SVNRevision);
            LogDebugMsg("Exiting method ctorGuts()");
        }

        /// <summary>
        /// The handler cannot report its own failure, so a plain message box shows the exception
        /// and it is rethrown. That stops the constructor and, through Main's catch, the
        /// application.
        /// </summary>
        private void CreateErrorHandler()
        {
            try
            {
                // Create a log file where errors will go to be recorded
                // we want the log to be in the Local AppData
                ErrorHandler = new clsErrorHandler(this.AppDataPath + "\\sdv.log", this.Text);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("SoilDataViewer encountered a problem when trying to open.\n\n" + ex.ToString(), this.Text);
                throw ex;
            }
        }

        /// <summary>
        /// Hosted constructor. It loads the adapter assembly from GISPath by reflection, creates
        /// GISClass with the supplied arguments and unwraps the result as ISDVGIS. It then
        /// subscribes to layer changes, reveals the map controls and the layer panel, and turns the
        /// startup dialog off in the saved settings. Failure is reported and rethrown, so the
        /// caller gets no form.
        /// </summary>
        public frmSDVMain(clsGISSDV caller, string GISPath, string GISClass, object[] GISClassArguments)
        {
            ctorGuts();

            //-- Connect to ISDVGIS
            try
            {
                ObjectHandle _assemblyInvoker = System.Activator.CreateInstanceFrom
                    (GISPath, GISClass,
                      false, System.Reflection.BindingFlags.Default,
                      null, GISClassArguments, null,
                      null, null);
                GIS = (DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.ISDVGIS)_assemblyInvoker.Unwrap();
                GISCaller = caller;

                // From here on, ActiveLayerChanged can run whenever the host changes or removes
                // the active layer, including before Load has opened a database.
                GIS.GISLayerChanged += new DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.GISLayerChangedEventHandler(this.ActiveLayerChanged);

                //-- GIS is available
                MnuFileSelectML.Visible = true;
                BtnGISGenerateMap.Visible = true;
                BtnGISSynchronize.Visible = true;
                BtnGISClearThemes.Visible = true;
                PnlMapLayer.Visible = true;
                // When hosted, the grid lists only the map units selected in the layer, not the
                // whole database, so the instruction text is changed to match.
                LblMU.Text = "Select map units to be included in the tabular report from the set of map units currently selected in the current soil map layer:";
                if (Text != null)
                    Text = Text + " - ArcMap";

                // Hosted runs never show the startup dialog, and storing False also suppresses it
                // for later standalone launches by the same user.
                XMLSettings.SelectSingleNode("xml/ShowStartupDialog").InnerText = "False";
                SaveXMLSettings();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(
                    ex,"SoilDataViewer encountered a problem when trying to open.");
                throw ex;
            }
            // The caller may not yet have a reference to this form while the constructor runs,
            //  so nothing here depends on it; the caller calls NotifyGISWeHaveOpened() once it does.
        }

        /// <summary>
        /// Used by clsGISSDV to call back after the callers frmSDV
        /// member variable has been set.
        /// </summary>
        public void NotifyGISWeHaveOpened()
        {
            // Standalone runs have no GIS, so the notification is skipped.
            if (GIS != null)
                GIS.GISNotifyOpened();
        }

        /// <summary>
        /// Called by the GIS when the active soil layer changes. An index above -1 is a valid
        /// layer: only the stored index, file and name are updated, and map units are not re-read
        /// until the next synchronize or map request. Otherwise everything tied to the layer is
        /// cleared, the status turns red, and the message depends on whether other candidate layers
        /// remain.
        /// </summary>
        public void ActiveLayerChanged(DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.LAYER layerInfo)
        {
            if (layerInfo.Index > -1)
            {
                TxtMapLayerFile.Tag = layerInfo.Index;
                TxtMapLayerFile.Text = layerInfo.File;
                TxtMapLayerName.Text = layerInfo.Name;
            }
            else
            {
                ClrMapunitsInUse();
                TxtMapLayerFile.Tag = null;
                TxtMapLayerFile.Text = TxtMapLayerName.Text = "";
                BtnSynchStatus.BackColor = Color.Red;

                if (GIS.GISLayersExist())
                {
                    TxtSynchStatus.Text = SynchMessageNoneSelected;

                    ErrorHandler.HandleError(null,
                        "The soil map layer that you were using is no longer "
                        + "available in ArcMap.\n\n"
                        + "In order to run Soil Data Viewer under ArcMap, you must "
                        + "select a valid soil map layer to serve as the source for controlling which "
                        + "map units participate in the aggregation process.  Please select one of the existing "
                        + "candidate soil map layers or load and select a new soil map layer before proceeding.");
                }
                else
                {
                    TxtSynchStatus.Text = SynchMessageNoneAvailable;

                    ErrorHandler.HandleError(null,
                        "The soil map layer that you were using is no longer "
                        + "available in ArcMap.\n\n"
                        + "In order to run Soil Data Viewer under ArcMap, you must "
                        + "select a valid soil map layer to serve as the source for controlling which "
                        + "map units participate in the aggregation process.  At the current time, "
                        + "no candidate soil map layer is loaded into ArcMap.  Please load and select "
                        + "a new soil map layer before proceeding.");
                }
            }
        }

        /// <summary>
        /// Opens the database saved in settings and prompts for one if that fails. The layer is
        /// chosen afterwards so its map units can be matched against the open database. An
        /// exception with the message Exit means the user cancelled with no database; the form then
        /// closes without an error message.
        /// </summary>
        private void frmSDVMain_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (!OpenDatabase())
                    AskWhichDatabase();
                GetGISLayers();
            }
            catch (Exception ex)
            {
                if (ex.Message != "Exit")
                    ErrorHandler.HandleError(ex, "SoilDataViewer encountered a problem when trying to open.");
                Close();
            }
        }
        #region FASXML settings
        /// <summary>
        /// Loads the per-user writeable copy created by ReadInitialXMLSettings. If the file is
        /// missing, a message is shown and Load then throws, and that failure is reported and
        /// rethrown, which aborts construction.
        /// </summary>
        private void GetXMLSettings()
        {
            // open pre-existing writeable xml file for sdv
            try
            {
                string writeableXmlFile = System.IO.Path.Combine(AppDataPath, SettingsFileName);
                if (! File.Exists(writeableXmlFile))
                {
                    ErrorHandler.HandleError(null, "Failed to find xml file '" + writeableXmlFile + "'");
                }

                LogDebugMsg("About to load xml settings from writeable file : " + writeableXmlFile);
                XMLSettings = new XmlDocument();
                XMLSettings.Load(writeableXmlFile);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, "Unable to open personal configuration file.");
                throw ex;
            }
        }

        /// <summary>
        /// Writes the whole document back. Every setting change (mode, database, startup dialog)
        /// calls this straight away, so no separate save happens on exit.
        /// </summary>
        private void SaveXMLSettings()
        {
            try
            {
                XMLSettings.Save(Path.Combine(AppDataPath, SettingsFileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion FASXML settings

        /// <summary>
        /// Reopens the database path saved in settings. An empty setting or a missing file returns
        /// false without any message, so Load falls back to the file prompt.
        /// </summary>
        private bool OpenDatabase()
        {
            string file = XMLSettings.SelectSingleNode("xml/Database").InnerText;
            if (file.Length > 0 && System.IO.File.Exists(file))
            {
                return OpenDatabase(file);
            }
            return false;
        }

        /// <summary>
        /// A database counts as valid only if all five viewer tables exist and each has at least
        /// one row. The row check is skipped when a table is missing, so the user sees only one
        /// message per attempt. Unexpected errors are reported, and the result stays false.
        /// </summary>
        private bool IsDatabaseValid()
        {
            bool iIsDatabaseValid = false;
            string[] nTablesRequired = new string[]
                {"sacatalog", "sdvalgorithm", "sdvattribute", "sdvfolder", "sdvfolderattribute"};

           
            try
            {
                // First, check for existence of all tables
                bool iHasAllTables = this.HasAllTables(nTablesRequired);

                // Second, check for empty tables
                bool iAllTablesHaveRows = false;
                if (iHasAllTables)
                {
                    iAllTablesHaveRows = this.AllTablesHaveRows(nTablesRequired);
                }

                iIsDatabaseValid = (iHasAllTables && iAllTablesHaveRows);
            }
            catch (Exception ex)
            {
                this.ErrorHandler.HandleError(ex,
                    "Unspecified problem with the database you have selected.\n\n" +
                    "Please select another database.");
            }

            return iIsDatabaseValid;
        }

        /// <summary>
        /// Reads each table completely and throws into the catch at the first empty one, so a
        /// single message covers every table. Returns true only after all tables pass.
        /// </summary>
        private bool AllTablesHaveRows(string[] tnames)
        {
            bool iAllTablesHaveRows = false;

            try
            {
                DataTable iDt;
                foreach (string iTablename in tnames)
                {
                    iDt = this.SQLToDataTable("select * from " + iTablename);

                    // If we didn't succeed in getting any data out of the table...
                    if (iDt.Rows.Count == 0)
                    {
                        throw new Exception();
                    }
                }

                iAllTablesHaveRows = true;
            }
            catch
            {
                ErrorHandler.HandleError(null,
                    "In the database you have selected, one or more of the tables "
                    + "required by Soil Data Viewer is empty. \n\n"
                    + "Please select another database.");
            }

            return iAllTablesHaveRows;
        }

        /// <summary>
        /// Tests existence by querying each table. SQLToDataTable rethrows the provider's error for
        /// an unknown table, which lands in the catch and yields false with a message. Whole table
        /// contents are read, not just the schema.
        /// </summary>
        private bool HasAllTables(string[] tnames)
        {
            bool iHasAllTables = false;

            try
            {
                foreach (string iTablename in tnames)
                {
                    this.SQLToDataTable("select * from " + iTablename);
                }

                iHasAllTables = true;
            }
            catch
            {
                ErrorHandler.HandleError(null,
                    "The database you have selected is missing one or more of the tables "
                    + "required by Soil Data Viewer. \n\n"
                    + "Please select another database.");
            }

            return iHasAllTables;
        }

        /// <summary>
        /// Open sequence: test the connection, check validity, load the rule tables, load the map
        /// units, then set the mode. Only after every step succeeds is the path shown and saved, so
        /// a failed attempt leaves the previously saved database in the settings file. Provider,
        /// invalid-operation and other errors each get their own message and return false.
        /// </summary>
        private bool OpenDatabase(string mdbFileName)
        {
            bool ret = false;
            try
            {
                // The Jet 4.0 OLE DB provider reads .mdb files. The using block disposes the test
                // connection; only its connection string is kept.
                using (OleDbConnection connTemp = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data source=" + mdbFileName))
                {
                    // A clumsy way to test if the current connection works...
                    connTemp.Open();
                    connTemp.Close();

                    this.DBConnectString = connTemp.ConnectionString;

                    // Third test "level" of database...
                    if (this.IsDatabaseValid())
                    {
                        // At this point we know the database is valid, so we can finish setting up.
                        this.DSRules = new DataSet();
                        // Folders are ordered by parent key and then by name. PopulateTreeView
                        // adds them in this order and attaches each child under its parent node.
                        this.DSRules.Tables.Add(this.SQLToDataTable("select folderkey, foldername, folderdescription, foldersequence, parentfolderkey from sdvfolder order by parentfolderkey, foldername", "Folders"));
                        this.DSRules.Tables.Add(this.SQLToDataTable("select f.folderkey, f.attributekey, attributename from sdvfolderattribute f, sdvattribute a where a.attributekey = f.attributekey and readytodistribute = 1 order by attributename", "FolderRules"));
                        this.DSRules.Tables.Add(this.SQLToDataTable("select * from sdvattribute where readytodistribute = 1 order by attributename", "Rules"));

                        // The relations are created without constraints, so keys with no match on
                        // the other side are allowed. GetChildRows follows them for folder
                        // nesting, folder contents and attribute details.
                        this.DSRules.Relations.Add("R_FolderFolders", this.DSRules.Tables["Folders"].Columns["folderkey"], this.DSRules.Tables["Folders"].Columns["parentfolderkey"], false);
                        this.DSRules.Relations.Add("R_FolderRules", this.DSRules.Tables["Folders"].Columns["folderkey"], this.DSRules.Tables["FolderRules"].Columns["folderkey"], false);
                        this.DSRules.Relations.Add("R_FolderRuleRules", this.DSRules.Tables["FolderRules"].Columns["attributekey"], this.DSRules.Tables["Rules"].Columns["attributekey"], false);

                        string iXsdPath = Path.Combine(this.InstallDirPath, "ParameterSchema.xsd");
                        // The engine completes the rule set using the schema path, and its
                        // returned DataSet replaces DSRules. Later code reads Rules columns such
                        // as parameterxml, basicmodeflag and tiebreakrule from this result.
                        this.DSRules = SDVEngineUtilities.FinishRules(this.DSRules, true, true, this.DBConnectString, SDVEngineUtilities.SDVDatabaseModel.Access, this.DBConnectString, iXsdPath);

                        // Standalone: load all map units without refreshing the constraint lists.
                        // Hosted: re-read the layer's map units only if a database was already
                        // shown, that is, when switching databases. On first open, Load chooses
                        // the layer afterwards through GetGISLayers.
                        if (this.GIS == null)
                        {
                            this.SetMapunits(false, false);
                        }
                        else if (this.TxtDatabase.Text != null && this.TxtDatabase.Text.Length > 0)
                        {
                            this.GetGISMapunits(false);
                        }

                        this.XMLDBRelations = SDVEngineUtilities.GetDBRelationsSQL(this.DBConnectString, SDVEngineUtilities.SDVDatabaseModel.Access);

                        // Clearing both radios and then checking one guarantees a CheckedChanged
                        // event even when the saved mode equals the current one. SetMode therefore
                        // always rebuilds the tree from the new DSRules.
                        this.RadModeAdvanced.Checked = this.RadModeBasic.Checked = false;

                        if (this.XMLSettings.SelectSingleNode("xml/Mode").InnerText == "Advanced")
                        {
                            this.RadModeAdvanced.Checked = true;
                        }
                        else
                        {
                            this.RadModeBasic.Checked = true;
                        }

                        // Saved only after every earlier step has succeeded.
                        this.TxtDatabase.Text = mdbFileName;
                        this.XMLSettings.SelectSingleNode("xml/Database").InnerText = mdbFileName;
                        this.SaveXMLSettings();

                        ret = true;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                ErrorHandler.HandleError(ex,
                    "Unable to open the database you have selected.\n\n" +
                    "Please select another database.");
            }
            catch (OleDbException ex)
            {
                ErrorHandler.HandleError(ex,
                    "Unable to open the database you have selected.\n\n" +
                    "Please select another database.");
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex,
                    "Unexpectd error while opening database.\n\n" +
                    "Please select another database.");
            }

            return (ret);
        }
        
        /// <summary>
        /// Repeats by recursion until a valid database is chosen or the user cancels. Cancelling
        /// while a database is shown reopens that database, which reloads its data. Cancelling with
        /// none throws Exit, the only exception passed on, which Load treats as a request to close.
        /// Other errors are shown and swallowed.
        /// </summary>
        private void AskWhichDatabase()
        {
            try
            {
                SDVOpenFileDialog.Title = "Please select a soil database.";
                SDVOpenFileDialog.Filter = "Access Database File (*.mdb)|*.mdb";
                if (TxtDatabase.Text.Length > 0)
                {
                    // Starts browsing in the current database's folder. GetPath returns an empty
                    // string if that file no longer exists.
                    SDVOpenFileDialog.InitialDirectory = GetPath(TxtDatabase.Text);
                }
                else
                {
                    SDVOpenFileDialog.InitialDirectory = "C:\\";
                }

                if (SDVOpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (!OpenDatabase(SDVOpenFileDialog.FileName))
                    {
                        AskWhichDatabase();
                    }
                }
                else if (TxtDatabase.Text.Length > 0)
                {
                    OpenDatabase(TxtDatabase.Text);
                }
                else
                {
                    throw new Exception("Exit");
                }
            }
            catch (Exception ex)
            {
                if (ex.Message == "Exit")
                {
                    throw ex;
                }
                ErrorHandler.HandleError(ex, null);
            }
        }

        /// <summary>
        /// Returns the folder of an existing file, or an empty string for an empty, missing or
        /// malformed path; errors from FileInfo are swallowed.
        /// </summary>
        public string GetPath(string File)
        {
            if (File.Length > 0)
            {
                try
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(File);
                    if (fi.Exists)
                    {
                        return fi.DirectoryName;
                    }
                }
                catch { }
            }
            return "";
        }

        /// <summary>
        /// Asks the GIS for candidate soil layers. With none, map units are cleared and the status
        /// turns red with an explanation; otherwise the user picks one. Standalone runs skip
        /// everything.
        /// </summary>
        public void GetGISLayers()
        {
            if (GIS != null)
            {
                DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.LAYER[] Layers = GIS.GISRequestLayers();
                if (Layers == null || Layers.GetLength(0) == 0)
                {
                    ClrMapunitsInUse();
                    TxtSynchStatus.Text = SynchMessageNoneAvailable;
                    BtnSynchStatus.BackColor = Color.Red;
                    // Calling the status button's handler with null arguments reuses it to show
                    // the explanation that matches the text just set.
                    BtnSynchStatus_Click(null, null);
                }
                else
                {
                    AskWhichMapLayer(Layers);
                }
            }
        }

        /// <summary>
        /// Shows the layer picker with the current layer preselected by index. A blank Tag becomes
        /// null first, because Convert.ToInt32 returns 0 for null but throws on an empty string. On
        /// OK, sub-items 0, 1 and 2 hold the index, file and name, and the index is stored in Tag
        /// as text. Cancel keeps the previous layer; the status turns red only if no layer had been
        /// chosen.
        /// </summary>
        private void AskWhichMapLayer(DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.LAYER[] layers)
        {
            if (TxtMapLayerFile.Tag != null && TxtMapLayerFile.Tag.ToString().Trim() == "")
                TxtMapLayerFile.Tag = null;
            frmGISMapLayer dlgML = new frmGISMapLayer(layers, Convert.ToInt32(TxtMapLayerFile.Tag));
            dlgML.ShowDialog(this);
            if (dlgML.DialogResult == DialogResult.OK)
            {
                TxtMapLayerFile.Tag = dlgML.LvwML.SelectedItems[0].SubItems[0].Text;
                TxtMapLayerFile.Text = dlgML.LvwML.SelectedItems[0].SubItems[1].Text;
                TxtMapLayerName.Text = dlgML.LvwML.SelectedItems[0].SubItems[2].Text;
                GetGISMapunits(false);
            }
            else
            {
                if (TxtMapLayerFile.Text.Length == 0)
                {
                    ClrMapunitsInUse();
                    TxtSynchStatus.Text = SynchMessageNoneSelected;
                    BtnSynchStatus.BackColor = Color.Red;
                    BtnSynchStatus_Click(null, null);
                }
            }
            dlgML.Dispose();
        }

        /// <summary>
        /// Re-reads the selected map units of the current layer and rebuilds the grid. Validating
        /// true suppresses pop-ups; FormIsValid uses it before drawing a map and then judges the
        /// status colour itself. A null reply means the layer is gone, which clears the layer
        /// exactly as ActiveLayerChanged does. Nothing happens when no layer file is set.
        /// </summary>
        public void GetGISMapunits(bool Validating)
        {
            if (TxtMapLayerFile.Text.Length > 0)
            {
                DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.LAYER oneLayer = new DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface.LAYER();
                // Tag holds an int when set by the layer event and a string when set by the
                // dialog; ToString handles both, and a blank value maps to -1.
                oneLayer.Index = TxtMapLayerFile.Tag.ToString() == "" ? -1 : Convert.ToInt32(TxtMapLayerFile.Tag);
                oneLayer.Name = TxtMapLayerName.Text;
                oneLayer.File = TxtMapLayerFile.Text;
                GISMapunits = GIS.GISRequestMapunits(oneLayer);
                if (GISMapunits == null)
                {
                    ClrMapunitsInUse();
                    TxtMapLayerFile.Tag = null;
                    TxtMapLayerFile.Text = TxtMapLayerName.Text = "";
                    BtnSynchStatus.BackColor = Color.Red;

                    if (GIS.GISLayersExist())
                    {
                        TxtSynchStatus.Text = SynchMessageNoneSelected;

                        if (!Validating)
                        {
                            ErrorHandler.HandleError(null,
                                "The soil map layer that you were using is no longer available in ArcMap.\n\nIn order to run Soil Data Viewer under ArcMap, you must select a valid " +
                                "soil map layer to serve as the source for controlling which map units participate in the aggregation " +
                                "process.  Please select one of the existing candidate soil map layers or load and select a new soil " +
                                "map layer before proceeding.");
                        }
                    }
                    else
                    {
                        TxtSynchStatus.Text = SynchMessageNoneAvailable;

                        if (!Validating)
                        {
                            ErrorHandler.HandleError(null,
                                "The soil map layer that you were using is no longer available in ArcMap.\n\nIn order to run Soil Data Viewer under ArcMap, you must select a " +
                                "valid soil map layer to serve as the source for controlling which map units participate in the aggregation " +
                                "process.  At the current time, no candidate soil map layer is loaded into ArcMap.  Please load and select " +
                                "a new soil map layer before proceeding.");
                        }
                    }
                }
                else
                {
                    SetMapunits(true, Validating);
                }
            }
        }

        /// <summary>
        /// UpdatePrimaries true re-queries the primary constraint values against the new map unit
        /// list and keeps the previous choice where it still appears. Opening a database standalone
        /// passes false.
        /// </summary>
        private void SetMapunits(bool UpdatePrimaries, bool Validating)
        {
            SetMapunitsInUse(Validating);
            if (UpdatePrimaries)
            {
                UpdatePrimaryConstraintChoices(true);
            }
        }

        /// <summary>
        /// Resets everything derived from map units: the table, both key lists, the grid binding,
        /// the constraint lists and the grid buttons. Setting UseMapunits back to '' keeps later
        /// constraint queries valid but empty.
        /// </summary>
        private void ClrMapunitsInUse()
        {
            if (DTMapunits != null)
            {
                DTMapunits.Dispose();
                DTMapunits = null;
            }
            UseMapunits = "''";
            MapunitKeys = new int[0];
            GrdMU.SetDataBinding(null, "");
            CmbConstraintPrimary.Items.Clear();
            CmbConstraintSecondary.Items.Clear();
            CmbConstraintPrimary.Text = "";
            CmbConstraintSecondary.Text = "";
            BtnMUSelectAll.Enabled = BtnMUSelectNone.Enabled = BtnMUView.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the map unit table from the database, filtered to the layer's keys when hosted,
        /// and sets the sync status. Example: the GIS sends 101|102|103 and the database holds 101
        /// and 103. That gives 2 rows against 3 keys, so the status is yellow. 0 rows gives red and
        /// 3 rows gives green. Red and yellow also show their explanation unless Validating is set.
        /// </summary>
        private void SetMapunitsInUse(bool Validating)
        {
            if (DTMapunits != null)
            {
                DTMapunits.Dispose();
                DTMapunits = null;
            }
            UseMapunits = "''";
            MapunitKeys = new int[0];
            BtnMUSelectAll.Enabled = BtnMUSelectNone.Enabled = BtnMUView.Enabled = false;

            string iQuery =
                "select l.areasymbol as [Survey Area], m.musym as [Map Unit], m.muname as [Map Unit Name], m.mukey, s.museq " +
                "from legend l, sacatalog c, mapunit m, [SYSTEM - Mapunit Sort Specifications] s where c.areasymbol = l.areasymbol and m.lkey = l.lkey " +
                "and s.lkey = l.lkey and s.mukey = m.mukey";

            if (GISMapunits == null)
            {
                DTMapunits = SQLToDataTable(iQuery + " order by l.areasymbol, s.museq");
            }
            else
            {
                // Apostrophes are doubled, then each pipe becomes a quoted separator; for example
                // 101|102 becomes m.mukey in ('101','102').
                DTMapunits = SQLToDataTable(iQuery + " and m.mukey in ('" + GISMapunits.Replace("'", "''").Replace("|", "','") + "') order by l.areasymbol, s.museq");

                if (DTMapunits.Rows.Count == 0)
                {
                    TxtSynchStatus.Text = SynchMessageNone;
                    BtnSynchStatus.BackColor = Color.Red;
                    if (!Validating)
                    {
                        BtnSynchStatus_Click(null, null);
                    }
                }
                else if (DTMapunits.Rows.Count == GISMapunits.Split('|').Length)
                {
                    TxtSynchStatus.Text = SynchMessageFull;
                    BtnSynchStatus.BackColor = Color.LimeGreen;
                }
                else
                {
                    TxtSynchStatus.Text = SynchMessagePart;
                    BtnSynchStatus.BackColor = Color.Yellow;
                    if (!Validating)
                    {
                        BtnSynchStatus_Click(null, null);
                    }
                }
            }

            // The key lists are filled only when rows exist; otherwise they keep the empty values
            // set at the top of the method.
            if (DTMapunits.Rows.Count > 0)
            {
                BtnMUSelectAll.Enabled = BtnMUSelectNone.Enabled = BtnMUView.Enabled = true;
                MapunitKeys = new int[DTMapunits.Rows.Count];
                string[] mukeys = new string[DTMapunits.Rows.Count];
                for (int i = 0; i < DTMapunits.Rows.Count; i++)
                {
                    mukeys[i] = DTMapunits.Rows[i]["mukey"].ToString();
                    MapunitKeys[i] = Convert.ToInt32(mukeys[i]);
                }
                UseMapunits = "'" + string.Join("','", mukeys) + "'";
            }

            // The selected column carries grid highlights across filtered views (see
            // BtnMUView_Click). The mukey primary key enables Rows.Find. The view's sort repeats
            // the SQL order, so grid row positions match the table order.
            DataColumn dcTemp = new DataColumn("selected");
            dcTemp.DefaultValue = false;
            DTMapunits.Columns.Add(dcTemp);
            DataColumn[] aPK = new DataColumn[1];
            aPK[0] = DTMapunits.Columns["mukey"];
            DTMapunits.PrimaryKey = aPK;
            DTMapunits.DefaultView.Sort = "[Survey Area], museq";
            GrdMU.SetDataBinding(DTMapunits.DefaultView, "");

            // Configuring table style programatically to avoid hard-coding mapping column
            // names to table column styles.
            DataGridTableStyle tblstlMU = new DataGridTableStyle();
            tblstlMU.AllowSorting = false;
            this.GrdMU.TableStyles.Clear();
            this.GrdMU.TableStyles.Add(tblstlMU);
            // Column styles 0 to 5 follow the view's columns in order: survey area, map unit
            // symbol and name are shown, while mukey, museq and selected get width 0 and are
            // hidden.
            tblstlMU.GridColumnStyles[0].Alignment = HorizontalAlignment.Center;
            tblstlMU.GridColumnStyles[1].Alignment = HorizontalAlignment.Center;
            tblstlMU.GridColumnStyles[2].Alignment = HorizontalAlignment.Left;

            tblstlMU.GridColumnStyles[0].ReadOnly = true;
            tblstlMU.GridColumnStyles[1].ReadOnly = true;
            tblstlMU.GridColumnStyles[2].ReadOnly = true;
            tblstlMU.GridColumnStyles[3].ReadOnly = true;
            tblstlMU.GridColumnStyles[4].ReadOnly = true;
            tblstlMU.GridColumnStyles[5].ReadOnly = true;

            tblstlMU.GridColumnStyles[0].Width = 80;
            tblstlMU.GridColumnStyles[1].Width = 60;
            tblstlMU.GridColumnStyles[2].Width = 292;
            tblstlMU.GridColumnStyles[3].Width = 0;
            tblstlMU.GridColumnStyles[4].Width = 0;
            tblstlMU.GridColumnStyles[5].Width = 0;

            // Every row starts highlighted, so by default every listed map unit goes into a
            // report.
            BtnMUSelectAll_Click(null, null);
        }

        #region ---------------------------------------------- MENU ITEM EVENT SUBROUTINES ---
        private void MnuFileSelectML_Click(object sender, System.EventArgs e)
        {
            GetGISLayers();
        }

        private void MnuFileSelectDB_Click(object sender, System.EventArgs e)
        {
            AskWhichDatabase();
        }

        private void MnuFileExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void MnuViewAttributeDescription_Click(object sender, System.EventArgs e)
        {
            // Tab indexes: 0 is the description, 1 the rating options, 2 the report options. The
            // validation handlers also jump to tab 1.
            TabMain.SelectedIndex = 0;
        }

        private void MnuViewRatingOptions_Click(object sender, System.EventArgs e)
        {
            TabMain.SelectedIndex = 1;
        }

        private void MnuViewReportOptions_Click(object sender, System.EventArgs e)
        {
            TabMain.SelectedIndex = 2;
        }

        private void MnuHelpUG_Click(object sender, System.EventArgs e)
        {
            // Starting a process with a web address opens it through the shell's file association.
            // The page name from settings is appended to SoilsPagesURL.
            Process wp = new Process();
            wp.EnableRaisingEvents = false;
            wp.StartInfo.FileName = SoilsPagesURL + XMLSettings.SelectSingleNode("xml/UserGuidePage").InnerText;
            // Mono on Linux hands neither a web address nor a document to the desktop's opener itself.
            if (Environment.OSVersion.Platform == PlatformID.Unix) { wp.StartInfo.Arguments = "\"" + wp.StartInfo.FileName + "\""; wp.StartInfo.FileName = "xdg-open"; }
            wp.Start();
        }

        private void MnuHelpHP_Click(object sender, System.EventArgs e)
        {
            Process wp = new Process();
            wp.EnableRaisingEvents = false;
            wp.StartInfo.FileName = SoilsPagesURL + XMLSettings.SelectSingleNode("xml/SDVHomePage").InnerText;
            if (Environment.OSVersion.Platform == PlatformID.Unix) { wp.StartInfo.Arguments = "\"" + wp.StartInfo.FileName + "\""; wp.StartInfo.FileName = "xdg-open"; }
            wp.Start();
        }

        private void MnuHelpAbout_Click(object sender, System.EventArgs e)
        {
            // Only the major and minor parts of the assembly version are shown, followed by the
            // revision number read from the installed settings.
            string sdvVerNum = AssemblyInfoHelper.AssemblyVersionMajor
                    + "." + AssemblyInfoHelper.AssemblyVersionMinor;

            string msg = "Soil Data Viewer Version Number: " + sdvVerNum + System.Environment.NewLine
                            + "Soil Data Viewer SVN Rev. Number: " + SVNRevision;
            string caption = "About Soil Data Viewer";

            System.Windows.Forms.MessageBox.Show(msg, caption,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information);
        }
        #endregion -------------------------------------------- MENU ITEM EVENT SUBROUTINES ---

        #region ---------------------------------------- SDV MODE RADIO BUTTON ROUTINES ---
        /// <summary>
        /// Both radios raise CheckedChanged when the mode switches, so each handler acts only for
        /// the button becoming checked. The mode is saved immediately.
        /// </summary>
        private void RadModeBasic_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadModeBasic.Checked)
            {
                SetMode("Basic");
                XMLSettings.SelectSingleNode("xml/Mode").InnerText = "Basic";
                SaveXMLSettings();
            }
        }

        private void RadModeAdvanced_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadModeAdvanced.Checked)
            {
                SetMode("Advanced");
                XMLSettings.SelectSingleNode("xml/Mode").InnerText = "Advanced";
                SaveXMLSettings();
            }
        }

        /// <summary>
        /// Rebuilds the tree for the mode and enables the advanced options only in Advanced mode.
        /// The previously selected node is found again by its Tag in the rebuilt tree. If it was
        /// pruned, for example an advanced attribute in Basic mode, the first root node is selected
        /// instead. The rating panel is shown only when the new selection is an attribute.
        /// </summary>
        public void SetMode(string mode)
        {
            TreeNode temp = TvwRules.SelectedNode;
            if (mode == "Advanced")
            {
                PopulateTreeView(true);
                GrpAO.Enabled = true;
            }
            else
            {
                PopulateTreeView(false);
                GrpAO.Enabled = false;
            }
            if (TvwRules.Nodes.Count > 0)
            {
                if (temp != null)
                {
                    temp = FindTvwRulesNode(TvwRules.Nodes, temp.Tag.ToString());
                }
                // Assigning SelectedNode raises AfterSelect, because PopulateTreeView has already
                // reattached the handler, so the description and options reload for the new node.
                TvwRules.SelectedNode = temp == null ? TvwRules.Nodes[0] : temp;
                switch (TvwRules.SelectedNode.ImageIndex)
                {
                    case (int)Images.FolderClosed:
                    case (int)Images.FolderOpen:
                        PnlRatingOptions.Hide();
                        break;

                    case (int)Images.RuleClosed:
                    case (int)Images.RuleOpen:
                        PnlRatingOptions.Show();
                        break;
                }
            }
        }
        #endregion -------------------------------------------- SDV MODE RADIO BUTTON ROUTINES ---


        /// <summary>
        /// Builds the attribute tree from a copy of DSRules, so pruning never touches the shared
        /// set. In Basic mode, links to attributes whose basicmodeflag is 0 are deleted first.
        /// Folders left with no attributes and no subfolders are then removed.
        /// </summary>
        private void PopulateTreeView(bool AdvancedMode)
        {
            TreeNode tnFolder, tnRule, tn;
            DataSet dsRules;
            DataRow drRule, drTemp;

            try
            {
                dsRules = DSRules.Copy();
                DataRow[] dr;

                // If not advanced mode, delete advanced rules and folders left without any rules
                if (!AdvancedMode)
                {
                    for (int iTable = 0; iTable < dsRules.Tables["Folders"].Rows.Count; iTable++)
                    {
                        // Each folder-to-attribute link is expected to have a Rules row; the first
                        // one holds basicmodeflag.
                        dr = dsRules.Tables["Folders"].Rows[iTable].GetChildRows("R_FolderRules");
                        for (int iRow = 0; iRow < dr.Length; iRow++)
                        {
                            drTemp = dr[iRow].GetChildRows("R_FolderRuleRules")[0];
                            if (drTemp["basicmodeflag"].ToString() == "0")
                            {
                                dr[iRow].Delete();
                            }
                        }
                    }
                    // Makes the deletions final, so GetChildRows and CleanupEmptyFolders no longer
                    // return those links.
                    dsRules.AcceptChanges();
                }
                bool DidDelete;
                // Check for empty folders and remove empty folders until there are no more empty folders.
                do
                {
                    // Repeats because removing an empty subfolder can leave its parent empty.
                    // Example: folder A holds only folder B, and B holds only advanced attributes.
                    // After the links go, one pass removes B, the next removes A, and a third
                    // removes nothing and stops the loop.
                    DidDelete = CleanupEmptyFolders(dsRules);
                }
                while (DidDelete);
                // Detached while the tree is rebuilt so clearing and adding nodes cannot trigger
                // InitializeFormControls; the finally block reattaches it.
                TvwRules.AfterSelect -= new TreeViewEventHandler(this.TvwRules_AfterSelect);
                try
                {
                    TvwRules.Nodes.Clear();
                    foreach (DataRow drow in dsRules.Tables["Folders"].Rows)
                    {
                        tnFolder = new TreeNode(drow["foldername"].ToString(), (int)Images.FolderClosed, (int)Images.FolderOpen);
                        // The F and R prefixes keep folder keys and attribute keys apart in one
                        // search, since the two key spaces may share numbers.
                        tnFolder.Tag = "F" + drow["folderkey"].ToString();
                        if (drow["parentfolderkey"] == System.DBNull.Value)
                        {
                            TvwRules.Nodes.Add(tnFolder);
                        }
                        else
                        {
                            // The parent node is found by tag among the nodes already added. If it
                            // is not present yet, this folder and its attributes do not appear in
                            // the tree.
                            tn = FindTvwRulesNode(TvwRules.Nodes, "F" + drow["parentfolderkey"].ToString());
                            if (tn != null)
                            {
                                tn.Nodes.Add(tnFolder);
                            }
                        }

                        foreach (DataRow drow2 in drow.GetChildRows("R_FolderRules"))
                        {
                            drTemp = drow2.GetChildRows("R_FolderRuleRules")[0];
                            // In Advanced mode every linked attribute is shown; otherwise only
                            // those flagged 1.
                            if (AdvancedMode || drTemp["basicmodeflag"].ToString() == "1")
                            {
                                tnRule = new TreeNode(drTemp["attributename"].ToString(), (int)Images.RuleClosed, (int)Images.RuleOpen);
                                tnRule.Tag = "R" + drTemp["attributekey"].ToString();
                                tnFolder.Nodes.Add(tnRule);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    TvwRules.AfterSelect += new TreeViewEventHandler(this.TvwRules_AfterSelect);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                tnRule = null;
                tnFolder = null;
                tn = null;
                drRule = null;
            }
        }
        
        /// <summary>
        /// Deletes every folder that has neither attributes nor subfolders, walking from the last
        /// row to the first. It calls AcceptChanges and returns true only when something was
        /// deleted, which lets PopulateTreeView loop until nothing is left to remove.
        /// </summary>
        private bool CleanupEmptyFolders(DataSet ds)
        {
            DataRow dr;
            bool ret = false;
            for (int iTable = ds.Tables["Folders"].Rows.Count - 1; iTable >= 0; iTable--)
            {
                dr = ds.Tables["Folders"].Rows[iTable];
                if (dr.GetChildRows("R_FolderRules").Length == 0
                    && dr.GetChildRows("R_FolderFolders").Length == 0)
                {
                    dr.Delete();
                    ret = true;
                }
            }
            if (ret)
            {
                ds.AcceptChanges();
            }
            return ret;
        }

        /// <summary>
        /// Depth-first search by Tag text that returns the first match or null. A folder node's
        /// children are searched before its later siblings.
        /// </summary>
        private TreeNode FindTvwRulesNode(TreeNodeCollection TreeNodes, string s)
        {
            TreeNode tn;
            foreach (TreeNode tnTemp in TreeNodes)
            {
                if (tnTemp.Tag.ToString() == s)
                {
                    return tnTemp;
                }
                else if (tnTemp.Nodes.Count > 0)
                {
                    if ((tn = FindTvwRulesNode(tnTemp.Nodes, s)) != null)
                    {
                        return tn;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The node's image decides whether it is a folder or an attribute; dropping the first
        /// character of the Tag gives the database key. Any exception raised while loading the
        /// options is shown here rather than passed on.
        /// </summary>
        private void TvwRules_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                switch (TvwRules.SelectedNode.ImageIndex)
                {
                    case (int)Images.FolderClosed:
                    case (int)Images.FolderOpen:
                        InitializeFormControls("Folder", TvwRules.SelectedNode.Tag.ToString().Remove(0, 1));
                        break;
                    case (int)Images.RuleClosed:
                    case (int)Images.RuleOpen:
                        InitializeFormControls("Attribute", TvwRules.SelectedNode.Tag.ToString().Remove(0, 1));
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, null);
            }
        }

        /// <summary>
        /// For a folder, it shows the description and hides the rating options and the reasons
        /// checkbox. For an attribute, it stores DRRule, parses its parameterxml and fills each
        /// option group. Each optional group is shown or hidden and its Tag set to the text true or
        /// false. Those Tags, not the Visible state, are the flags that FormIsValid, the parameter
        /// builder, the summaries and the map XML read.
        /// </summary>
        private void InitializeFormControls(string selectedtype, string key)
        {
            DataRow dr = null;
            DataRow[] drs = null;
            XmlDocument xdParams = null;
            XmlNode xnMain = null;
            XmlNode xn = null;

            if (selectedtype == "Folder")
            {
                // The key goes into the filter as a quoted literal, the same way for folder and
                // attribute keys.
                drs = DSRules.Tables["Folders"].Select("folderkey='" + key + "'");
                if (drs.Length > 0)
                {
                    dr = drs[0];
                    TxtAttributeDescription.Text = dr["folderdescription"].ToString();
                    PnlRatingOptions.Hide();
                    ChkRatingReasons.Visible = false;
                    ChkRatingReasons.Tag = "false";
                }
            }
            else
            {
                drs = DSRules.Tables["Rules"].Select("attributekey='" + key + "'");
                if (drs.Length > 0)
                {
                    DRRule = drs[0];
                    xdParams = new XmlDocument();
                    xdParams.LoadXml(DRRule["parameterxml"].ToString());
                    TxtAttributeDescription.Text = GetAttributeValue(DRRule, "attributedescription");

                    // Every attribute's XML is expected to carry a Result Column Name parameter
                    // with a Default; if either is missing, an exception is raised and AfterSelect
                    // reports it.
                    xnMain = xdParams.SelectSingleNode(".//Parameter[@Name='Result Column Name']");
                    TxtResultColumnName.Text = xnMain.Attributes["Default"].Value;

                    // The group's first child is the primary constraint and that child's first
                    // child is the optional secondary. Each carries its own Query text, stored in
                    // the combo's Tag for later substitution.
                    xnMain = xdParams.SelectSingleNode(".//Group[@Name='Data Selection Options']");
                    if (xnMain != null)
                    {
                        xn = xnMain.FirstChild;
                        // For non-numeric data, [PARENT] in the secondary query is wrapped in
                        // quotes now. Later it is replaced by the primary value, so that value
                        // ends up as a text literal; numeric data is compared unquoted.
                        string quotes = (xn.Attributes["DataType"].Value.Trim().ToLower() == "number" ? "" : "'");
                        LblConstraintPrimary.Text = xn.Attributes["Name"].Value.Trim() + ":";
                        CmbConstraintPrimary.Tag = xn.Attributes["Query"].Value.Trim();
                        xn = xn.FirstChild;
                        if (xn != null)
                        {
                            LblConstraintSecondary.Text = xn.Attributes["Name"].Value.Trim() + ":";
                            LblConstraintSecondary.Visible = CmbConstraintSecondary.Visible = true;
                            LblConstraintSecondary.Tag = "true";
                            CmbConstraintSecondary.Tag = xn.Attributes["Query"].Value.Trim().Replace("[PARENT]", quotes + "[PARENT]" + quotes);
                        }
                        else
                        {
                            LblConstraintSecondary.Visible = CmbConstraintSecondary.Visible = false;
                            LblConstraintSecondary.Tag = "false";
                        }
                        GrpBODataSelectionOptions.Visible = true;
                        GrpBODataSelectionOptions.Tag = "true";
                        // A new attribute starts from the first available primary value rather
                        // than restoring the previous attribute's choice.
                        UpdatePrimaryConstraintChoices(false);
                    }
                    else
                    {
                        GrpBODataSelectionOptions.Visible = false;
                        GrpBODataSelectionOptions.Tag = "false";
                    }

                    // The method list comes from the parameter's child names, and its Default
                    // attribute picks the initial entry.
                    xnMain = xdParams.SelectSingleNode(".//Parameter[@Name='Aggregation Method']");
                    CmbAggregationMethod.Items.Clear();
                    foreach (XmlNode xn2 in xnMain.ChildNodes)
                    {
                        CmbAggregationMethod.Items.Add(xn2.Attributes["Name"].Value);
                    }
                    CmbAggregationMethod.Text = xnMain.Attributes["Default"].Value;

                    xnMain = xdParams.SelectSingleNode(".//Parameter[@Name='Component Percent Cutoff']");
                    if (xnMain != null)
                    {
                        TxtCutoff.Text = xnMain.Attributes["Default"].Value;
                        GrpAOComponentPercentCutoff.Visible = true;
                        GrpAOComponentPercentCutoff.Tag = "true";
                    }
                    else
                    {
                        GrpAOComponentPercentCutoff.Visible = false;
                        GrpAOComponentPercentCutoff.Tag = "false";
                    }

                    xnMain = xdParams.SelectSingleNode(".//Group[@Name='Tie-break Rule']");
                    if (xnMain != null)
                    {
                        // An absent Enabled attribute means enabled; otherwise the group is
                        // enabled only when the value is true, in any letter case.
                        GrpAOTiebreakRule.Enabled = (xnMain.Attributes.GetNamedItem("Enabled") == null || xnMain.Attributes.GetNamedItem("Enabled").Value.ToLower() == "true");
                        // The group's first child is the tie-break parameter. Its two children
                        // supply the low and high labels, and a Default of 1 selects the high
                        // option.
                        xnMain = xnMain.ChildNodes[0];
                        RadTiebreakL.Text = xnMain.ChildNodes[0].Attributes["Name"].Value;
                        RadTiebreakH.Text = xnMain.ChildNodes[1].Attributes["Name"].Value;
                        if (xnMain.Attributes["Default"].Value == "1")
                        {
                            RadTiebreakH.Checked = true;
                        }
                        else
                        {
                            RadTiebreakL.Checked = true;
                        }
                        GrpAOTiebreakRule.Visible = true;
                        GrpAOTiebreakRule.Tag = "true";
                    }
                    else
                    {
                        GrpAOTiebreakRule.Visible = false;
                        GrpAOTiebreakRule.Tag = "false";
                    }

                    xnMain = xdParams.SelectSingleNode(".//Group[@Name='Interpret Nulls as Zero']");
                    if (xnMain != null)
                    {
                        // The first child's Default picks Yes or No; any value other than true, in
                        // any letter case, picks No.
                        if (xnMain.ChildNodes[0].Attributes["Default"].Value.ToLower() == "true")
                        {
                            RadInterpretNullsY.Checked = true;
                        }
                        else
                        {
                            RadInterpretNullsN.Checked = true;
                        }
                        GrpAOInterpretNullsAsZero.Enabled = (xnMain.Attributes.GetNamedItem("Enabled") == null || xnMain.Attributes.GetNamedItem("Enabled").Value.ToLower() == "true");
                        GrpAOInterpretNullsAsZero.Visible = true;
                        GrpAOInterpretNullsAsZero.Tag = "true";
                    }
                    else
                    {
                        GrpAOInterpretNullsAsZero.Visible = false;
                        GrpAOInterpretNullsAsZero.Tag = "false";
                    }

                    xnMain = xdParams.SelectSingleNode(".//Group[@Name='Layer Options']");
                    if (xnMain != null)
                    {
                        // The Top Depth, Bottom Depth and Units of Measure parameters must exist
                        // whenever the Layer Options group exists. A missing one raises an
                        // exception that AfterSelect reports.
                        TxtDepthTop.Text = xdParams.SelectSingleNode(".//Parameter[@Name='Top Depth']").Attributes["Default"].Value;
                        TxtDepthBot.Text = xdParams.SelectSingleNode(".//Parameter[@Name='Bottom Depth']").Attributes["Default"].Value;
                        string iUom = xdParams.SelectSingleNode(".//Parameter[@Name='Units of Measure']").Attributes["Default"].Value.ToLower();

                        if (iUom == "inches")
                        {
                            RadInches.Checked = true;
                        }
                        else
                        {
                            RadCentimeters.Checked = true;
                        }

                        // The first child's Default picks the depth qualification; any value other
                        // than surface layer or depth range falls through to All Layers.
                        switch (xnMain.ChildNodes[0].Attributes["Default"].Value.ToLower())
                        {
                            case "surface layer":
                                RadLayerSurface.Checked = true;
                                break;
                            case "depth range":
                                RadLayerDepth.Checked = true;
                                break;
                            default:
                                RadLayerAll.Checked = true;
                                break;
                        }

                        // Set after the radios, because the label depends on whether Surface Layer
                        // is checked.
                        LblHorzAggMeth.Text = this.GetHorizonAggMethod(DRRule);

                        GrpAOLayerOptionsDepthRange.Visible = (RadLayerDepth.Checked);
                        GrpAOLayerOptions.Enabled = (xnMain.Attributes.GetNamedItem("Enabled") == null || xnMain.Attributes.GetNamedItem("Enabled").Value.ToLower() == "true");
                        GrpAOLayerOptions.Visible = true;
                        GrpAOLayerOptions.Tag = "true";
                    }
                    else
                    {
                        GrpAOLayerOptions.Visible = false;
                        GrpAOLayerOptions.Tag = "false";
                    }

                    xnMain = xdParams.SelectSingleNode(".//Group[@Name='Month Range']");
                    if (xnMain != null)
                    {
                        CmbMonthStart.Text = xdParams.SelectSingleNode(".//Parameter[@Name='Beginning Month']").Attributes["Default"].Value;
                        CmbMonthEnd.Text = xdParams.SelectSingleNode(".//Parameter[@Name='Ending Month']").Attributes["Default"].Value;

                        GrpAOMonthRange.Enabled = (xnMain.Attributes.GetNamedItem("Enabled") == null || xnMain.Attributes.GetNamedItem("Enabled").Value.ToLower() == "true");
                        GrpAOMonthRange.Visible = true;
                        GrpAOMonthRange.Tag = "true";
                    }
                    else
                    {
                        GrpAOMonthRange.Visible = false;
                        GrpAOMonthRange.Tag = "false";
                    }

                    // The Tag keeps the lowercase availability value even while the checkbox is
                    // hidden; the report reads it to decide whether reasons can be shown.
                    ChkRatingReasons.Visible = (GetAttributeValue(DRRule, "reasonsavailable").ToLower() == "true");
                    ChkRatingReasons.Tag = GetAttributeValue(DRRule, "reasonsavailable").ToLower();
                    PnlRatingOptions.Show();
                }
            }
        }

        /// <summary>
        /// Returns the column's text trimmed. A DBNull value gives an empty string, which the
        /// callers test with Length.
        /// </summary>
        private string GetAttributeValue(DataRow r, string s)
        {
            return r[s].ToString().Trim();
        }

        /// <summary>
        /// The surface layer option involves no horizon aggregation, so the label then reads Not
        /// applicable instead of the attribute's horzaggmeth value.
        /// </summary>
        private string GetHorizonAggMethod(DataRow r)
        {
            string ret = this.GetAttributeValue(r, "horzaggmeth");

            if (this.RadLayerSurface.Checked)
            {
                ret = "Not applicable";
            }

            return ret;
        }

        /// <summary>
        /// Refills the primary constraint list by running its query with [MUKEYS] replaced by the
        /// loaded map unit keys. It runs only for an attribute that has data selection options
        /// while map units are loaded. With RestoreChoice, the earlier text is reselected if it is
        /// still listed, else the first entry. Setting SelectedIndex raises SelectedIndexChanged,
        /// which refills the secondary list. Errors are shown, not passed on.
        /// </summary>
        private void UpdatePrimaryConstraintChoices(bool RestoreChoice)
        {
            DataTable dt = null;
            try
            {
                if (GrpBODataSelectionOptions.Tag.ToString() == "true"
                    && DTMapunits != null && DTMapunits.Rows.Count > 0
                    && TvwRules.SelectedNode != null)
                {
                    if (TvwRules.SelectedNode.SelectedImageIndex == (int)Images.RuleOpen ||
                        TvwRules.SelectedNode.SelectedImageIndex == (int)Images.RuleClosed)
                    {
                        string iTemp = CmbConstraintPrimary.Text;
                        CmbConstraintPrimary.Text = "";
                        CmbConstraintPrimary.Items.Clear();
                        dt = SQLToDataTable(CmbConstraintPrimary.Tag.ToString().Replace("[MUKEYS]", UseMapunits));
                        foreach (DataRow dr in dt.Rows)
                        {
                            CmbConstraintPrimary.Items.Add(dr[0].ToString());
                        }
                        if (dt.Rows.Count > 0)
                        {
                            if (!RestoreChoice)
                            {
                                CmbConstraintSecondary.Text = "";
                            }
                            // When restoring, keep the previous choice if it is still in the list
                            int i = RestoreChoice ? CmbConstraintPrimary.Items.IndexOf(iTemp) : 0;
                            CmbConstraintPrimary.SelectedIndex = (i > -1) ? i : 0;
                        }
                        else
                        {
                            // With no primary values, the secondary list is emptied too;
                            // FormIsValid then refuses to run because the constraint text is
                            // blank.
                            CmbConstraintSecondary.Text = "";
                            CmbConstraintSecondary.Items.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, null);
            }
        }

        /// <summary>
        /// Refills the secondary list for the current primary value. [MUKEYS] becomes the key list
        /// and [PARENT] the primary text with apostrophes doubled; for example, O'Neil becomes
        /// O''Neil inside the quotes added earlier. The previous secondary value is kept when still
        /// listed, else the first entry. It does nothing when the attribute has no secondary
        /// constraint.
        /// </summary>
        private void UpdateSecondaryConstraintChoices()
        {
            DataTable dt = null;
            try
            {
                if (LblConstraintSecondary.Tag.ToString() == "true")
                {
                    string iTemp = CmbConstraintSecondary.Text;
                    CmbConstraintSecondary.Text = "";
                    
                    CmbConstraintSecondary.Items.Clear();
                    dt = SQLToDataTable(CmbConstraintSecondary.Tag.ToString().Replace("[MUKEYS]", UseMapunits)
                                            .Replace("[PARENT]", CmbConstraintPrimary.Text.Replace("'", "''")));
                    foreach (DataRow dr in dt.Rows)
                    {
                        CmbConstraintSecondary.Items.Add(dr[0].ToString());
                    }

                    // Make sure previous choice is still in the list...
                    int i = CmbConstraintSecondary.Items.IndexOf(iTemp);
                    CmbConstraintSecondary.SelectedIndex = (i > -1) ? i : (CmbConstraintSecondary.Items.Count > 0 ? 0 : -1);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, null);
            }
        }

        private void TxtResultColumnName_Leave(object sender, System.EventArgs e)
        {
            // Accepts an empty value, or a name that starts with a letter and continues with
            // letters, digits or underscores; the textbox's MaxLength caps it at 10 characters.
            // Example: clay_pct passes and 1abc fails. An empty name passes here, and FormIsValid
            // rejects it only for maps.
            if (!Regex.IsMatch(TxtResultColumnName.Text.Trim(), @"^([a-zA-Z]+[a-zA-Z0-9_]{0,9}){0,1}$"))
            {
                TabMain.SelectedIndex = 1;
                ErrorHandler.HandleError(null,
                    "The result column name must contain 10 characters or less, " +
                    "and cannot be null.  The name must start with a letter and " +
                    "contain only letters, digits and underscores.");
                TxtResultColumnName.Focus();
                TxtResultColumnName.SelectAll();
            }
        }

        private void CmbConstraintPrimary_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateSecondaryConstraintChoices();
        }

        /// <summary>
        /// Looks up the description of the chosen method with a parameterized query and shows it
        /// after the general aggregation text. A missing description or a database error ends in
        /// the catch and is shown as an error.
        /// </summary>
        private void BtnAggregationMethod_Click(object sender, System.EventArgs e)
        {
            OleDbConnection connTemp = null;
            OleDbCommand cmdTemp = null;
            try
            {
                connTemp = new OleDbConnection(DBConnectString);
                cmdTemp = new OleDbCommand(
                    "select algorithmdescription from sdvalgorithm " +
                    "where algorithmname=?",
                    connTemp);
                cmdTemp.Parameters.AddWithValue("?", CmbAggregationMethod.Text);
                connTemp.Open();
                ErrorHandler.HandleError(null,
                    AggregationMethodDescGen + "\n\n" + cmdTemp.ExecuteScalar().ToString());
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, null);
            }
            finally
            {
                if (connTemp != null)
                {
                    if (connTemp.State != ConnectionState.Closed)
                    {
                        connTemp.Close();
                    }
                    connTemp.Dispose();
                }
                if (cmdTemp != null)
                    cmdTemp.Dispose();
            }
        }

        private void TxtCutoff_Leave(object sender, System.EventArgs e)
        {
            // Accepts an empty value, 0 to 99, or exactly 100. Example: 45 passes, while 150 and
            // 007 fail, because only 100 may have three digits.
            if (!Regex.IsMatch(TxtCutoff.Text.Trim(), @"^(100|[0-9]{0,2})$"))
            {
                TabMain.SelectedIndex = 1;
                ErrorHandler.HandleError(null,
                    "The component percent cutoff must be an integer value in " +
                    "the range 0 to 100, inclusive, or may be null.");
                TxtCutoff.Focus();
                TxtCutoff.SelectAll();
            }
        }

        /// <summary>
        /// Shared by all three layer radios: the depth range box shows only for Depth Range, and
        /// the horizon aggregation label is recomputed.
        /// </summary>
        private void RadLayerDepth_CheckedChanged(object sender, System.EventArgs e)
        {
            GrpAOLayerOptionsDepthRange.Visible = (RadLayerDepth.Checked);
            LblHorzAggMeth.Text = this.GetHorizonAggMethod(DRRule);
        }

        private void TxtDepthTop_Leave(object sender, System.EventArgs e)
        {
            // Only up to four digits, or empty, are checked here. FormIsValid checks that both
            // depths are present and that the bottom depth exceeds the top.
            if (!Regex.IsMatch(TxtDepthTop.Text.Trim(), @"^[0-9]{0,4}$"))
            {
                TabMain.SelectedIndex = 1;
                ErrorHandler.HandleError(null,
                    "Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  " +
                    "Both an upper and lower depth must be provided.  The upper depth must be less " +
                    "than the lower depth.");
                TxtDepthTop.Focus();
                TxtDepthTop.SelectAll();
            }
        }

        private void TxtDepthBot_Leave(object sender, System.EventArgs e)
        {
            if (!Regex.IsMatch(TxtDepthBot.Text.Trim(), @"^[0-9]{0,4}$"))
            {
                TabMain.SelectedIndex = 1;
                ErrorHandler.HandleError(null,
                    "Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  " +
                    "Both an upper and lower depth must be provided.  The upper depth must be less " +
                    "than the lower depth.");
                TxtDepthBot.Focus();
                TxtDepthBot.SelectAll();
            }
        }

        private void BtnLayerOptHelp_Click(object sender, System.EventArgs e)
        {
            ErrorHandler.HandleError(null, LayerOptionsHelp);
        }

        private void BtnAdditionalReports_Click(object sender, System.EventArgs e)
        {
            string msg = "Additional soil reports are available through two different avenues.\r\n\r\nIf you " +
                "have the appropriate version of Microsoft Access installed on your PC, the database that you are currently using with Soil " +
                "Data Viewer can be opened in Microsoft Access and you can then generate a variety of reports using the report " +
                "interface that is provided in that database.  When you open the database, as long as you have already " +
                "imported data into that database, the Soil Reports interface should be displayed by default\r\n\r\nIf you have access to " +
                "the Internet, you can visit Web Soil Survey at http://websoilsurvey.fennerio.pelrolia.dormezo/ and use this application to " +
                "generate a variety of reports for the same data that you are currently using with Soil Data Viewer.  The Web " +
                "Soil Survey application also offers its own implementation of the same capabilities provided by the Soil Data " +
                "Viewer application.\r\n\r\nPrior to generating any soil reports you will need to define an “area of interest”.  You " +
                "can define an entire soil survey area, or a subset thereof, as your “area of interest”.  An “area of interest” may span " +
                "soil survey area boundaries.  After defining an area of interest, select the Soil Data Explorer tab, and then select " +
                "the Soil Reports sub-tab.\r\n\r\nNote that sub-tabs “Suitabilities and Limitations for Use” and “Soil Properties and Qualities” " +
                "can be used to create soil thematic maps just like those in Soil Data Viewer.";
            ErrorHandler.HandleError(null, msg);
        }

        /// <summary>
        /// Highlights each row of the current view by its index.
        /// </summary>
        private void BtnMUSelectAll_Click(object sender, System.EventArgs e)
        {
            DataView dv = DTMapunits.DefaultView;
            for (int i = 0; i < dv.Count; i++)
            {
                GrdMU.Select(i);
            }
        }

        private void BtnMUSelectNone_Click(object sender, System.EventArgs e)
        {
            DataView dv = DTMapunits.DefaultView;
            for (int i = 0; i < dv.Count; i++)
            {
                GrdMU.UnSelect(i);
            }
        }

        /// <summary>
        /// Cycles the grid through Selected, Unselected and All views. Grid highlights are tied to
        /// row positions that change with the filter, so the current highlights are first written
        /// into each row's selected column. The grid is unbound during those writes and then
        /// rebound. Example: in the All view with five rows and rows 0 and 3 highlighted, both
        /// become selected=true and the Selected view then shows those two rows highlighted.
        /// </summary>
        private void BtnMUView_Click(object sender, System.EventArgs e)
        {
            DataView dvTemp = DTMapunits.DefaultView;
            DataRow drTemp;
            // Select with the view's own filter and sort reproduces the grid's row order, so index
            // i matches grid row i.
            DataRow[] drs = DTMapunits.Select(dvTemp.RowFilter, dvTemp.Sort);
            string[] sTemp = new string[drs.GetLength(0)];
            bool[] bTemp = new bool[drs.GetLength(0)];

            for (int i = drs.GetLowerBound(0); i <= drs.GetUpperBound(0); i++)
            {
                if ((drTemp = DTMapunits.Rows.Find(drs[i]["mukey"])) != null)
                {
                    sTemp[i] = drs[i]["mukey"].ToString();
                    bTemp[i] = GrdMU.IsSelected(i);
                }
            }

            GrdMU.SetDataBinding(null, "");

            for (int i = sTemp.GetLowerBound(0); i <= sTemp.GetUpperBound(0); i++)
            {
                if ((drTemp = DTMapunits.Rows.Find(sTemp[i])) != null)
                {
                    drTemp["selected"] = bTemp[i];
                }
            }

            GrdMU.SetDataBinding(dvTemp, "");

            // The button's own caption records the current view; changing the caption text would
            // break this switch.
            switch (BtnMUView.Text)
            {
                case "View Selected Map Units":
                    dvTemp.RowFilter = "selected=true";
                    for (int i = 0; i < dvTemp.Count; i++)
                    {
                        GrdMU.Select(i);
                    }
                    GrdMU.CaptionText = "Selected Map Units";
                    BtnMUView.Text = "View Unselected Map Units";
                    break;
                case "View Unselected Map Units":
                    dvTemp.RowFilter = "selected=false";
                    GrdMU.CaptionText = "Unselected Map Units";
                    BtnMUView.Text = "View All Map Units";
                    break;
                case "View All Map Units":
                    dvTemp.RowFilter = "";
                    // In the All view, the table rows are walked in order and grid row i is
                    // highlighted when the table's row i is stored as selected.
                    for (int i = 0; i < DTMapunits.Rows.Count; i++)
                    {
                        if (DTMapunits.Rows[i]["selected"].ToString() == "True")
                        {
                            GrdMU.Select(i);
                        }
                    }
                    GrdMU.CaptionText = "All Map Units";
                    BtnMUView.Text = "View Selected Map Units";
                    break;
            }
        }

        /// <summary>
        /// Checks what a request needs before any work starts. Map selects the map checks, and MUD
        /// marks the map unit description report, which needs map units but no attribute.
        /// Standalone runs need loaded map units and at least one highlighted row. Hosted runs need
        /// a non-red sync status; a map asks for confirmation when the status is yellow, and
        /// reports still need highlighted rows. Each failure shows its own message and returns
        /// false.
        /// </summary>
        private bool FormIsValid(bool Map, bool MUD)
        {
            string GISOrMap = (GIS == null ? "report" : "report or map");

            if (GIS == null)
            {
                if (DTMapunits == null || DTMapunits.Rows.Count == 0)
                {
                    ErrorHandler.HandleError(null,
                        "A report cannot be generated because there are no available map units in the " +
                        "current soil database.");
                    return false;
                }
                if (GetMapunitsSelected().Length == 0)
                {
                    ErrorHandler.HandleError(null,
                        "A report cannot be generated until at least one map unit is " +
                        "selected from the grid on the Report Options tab.");
                    return false;
                }
            }
            else
            {
                if (Map)
                {
                    // A map re-reads the layer's current selection silently, so the colour tested
                    // next reflects the map as it is now.
                    GetGISMapunits(true);
                }
                if (BtnSynchStatus.BackColor == Color.Red)
                {
                    BtnSynchStatus_Click(null, null);
                    return false;
                }
                else
                {
                    if (Map && BtnSynchStatus.BackColor == Color.Yellow)
                    {
                        if (MessageBox.Show(this,
                            "Some, but not all of the map units currently selected in the soil map layer, have a " +
                            "counterpart in the soil database.  Do you wish to continue with map generation?",
                            this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                    if (!Map && GetMapunitsSelected().Length == 0)
                    {
                        ErrorHandler.HandleError(null,
                            "A report cannot be generated until at least one map unit is " +
                            "selected from the grid on the Report Options tab.");
                        return false;
                    }
                }
            }

            if (MUD) { return true; }

            if (TvwRules.SelectedNode == null || (TvwRules.SelectedNode.SelectedImageIndex != (int)Images.RuleOpen
                && TvwRules.SelectedNode.SelectedImageIndex != (int)Images.RuleClosed))
            {
                ErrorHandler.HandleError(null,
                    "A " + GISOrMap + " cannot be generated until a soil property or interpretation is " +
                    "selected from the attribute folder tree.");
                return false;
            }
            else
            {
                // Only maps need a result column name, since the GIS writes the rating into a
                // column with that name.
                if (Map && TxtResultColumnName.Text.Trim().Length == 0)
                {
                    TabMain.SelectedIndex = 1;
                    ErrorHandler.HandleError(null,
                        "The result column name must contain 10 characters or less, " +
                        "and cannot be null.  The name must start with a letter and " +
                        "contain only letters, digits and underscores.");
                    TxtResultColumnName.Focus();
                    return false;
                }

                if (GrpBODataSelectionOptions.Tag.ToString() == "true")
                {
                    bool PrimEmpty = (CmbConstraintPrimary.Text.Trim().Length == 0);
                    // A blank secondary value counts only when the attribute has a secondary
                    // constraint.
                    bool BackEmpty = (LblConstraintSecondary.Tag.ToString() == "true" && CmbConstraintSecondary.Text.Trim().Length == 0);
                    if (PrimEmpty || BackEmpty)
                    {
                        StringBuilder sbMessage = new StringBuilder("");
                        sbMessage.Append("A ").Append(GISOrMap).Append(" cannot be generated for this soil property because there are no " +
                            "available values for ").Append(LblConstraintPrimary.Text.Replace(":", ""));
                        if (BackEmpty)
                        {
                            sbMessage.Append(" and ").Append(LblConstraintSecondary.Text.Replace(":", ""));
                        }
                        sbMessage.Append(" within the data that you are currently using.");
                        ErrorHandler.HandleError(null, sbMessage.ToString());

                        return false;
                    }
                }

                if (GrpAOLayerOptions.Tag.ToString() == "true" && RadLayerDepth.Checked)
                {
                    // The short-circuit checks for empty text before converting. Example: top 10
                    // and bottom 10 fails, because the bottom depth must be strictly greater than
                    // the top.
                    if (TxtDepthTop.Text.Trim().Length == 0 || TxtDepthBot.Text.Trim().Length == 0 ||
                        Convert.ToInt32(TxtDepthBot.Text.Trim()) <= Convert.ToInt32(TxtDepthTop.Text.Trim()))
                    {
                        TabMain.SelectedIndex = 1;
                        ErrorHandler.HandleError(null,
                            "Any horizon depth must be an integer value in the range 0 to 9999, inclusive.  " +
                            "Both an upper and lower depth must be provided.  The upper depth must be less " +
                            "than the lower depth.");
                        if (TxtDepthTop.Text.Trim().Length == 0)
                        {
                            TxtDepthTop.Focus();
                        }
                        else
                        {
                            TxtDepthBot.Focus();
                        }
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the engine on the highlighted map units with the current options, then builds the
        /// aggregation report and exports it to a uniquely named PDF in AppDataPath, which is
        /// opened through the shell. A null result means no rating could be produced and is
        /// explained instead. The wait cursor is restored, and every object is disposed, even on
        /// failure.
        /// </summary>
        private void BtnGenerateAggReport_Click(object sender, System.EventArgs e)
        {
            if (FormIsValid(false, false))
            {
                DataSet dsAgg = null;
                SectionReport rptAgg = null;
                PdfExport outAgg = null;
                Process wp = null;
                Cursor thisCursor = Cursor;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    dsAgg = SDVEngineUtilities.RunAggregation(DBConnectString, SDVEngineUtilities.SDVDatabaseModel.Access, DRRule, GetAggregationParameters(), GetMapunitsSelected());
                    if (dsAgg == null)
                    {
                        Cursor = thisCursor;
                        ErrorHandler.HandleError(null,
                            "An aggregation report for " + GetAttributeValue(DRRule, "attributename") + " cannot be displayed because either the necessary data is not present in the underlying database, or the currently selected rating options (see the Rating Options tab) prevent the return of any rating.");
                    }
                    else
                    {
                        string OutputFile = GenUniqueFileName(Path.Combine(AppDataPath, "Aggregation"), ".pdf");
                        // Reasons are shown only when the attribute offers them and the box is
                        // checked. The next flag is true when the attribute offers no reasons at
                        // all.
                        rptAgg = new rptAggregation(
                            dsAgg,
                            DRRule,
                            GetAggregationParameterSummary(),
                            ChkRatingReasons.Tag.ToString() == "true" && ChkRatingReasons.Checked,
                            ChkRatingReasons.Tag.ToString() == "false",
                            SDVVersion
                        );
                        // The report is rendered fully before export, and Document then holds the
                        // pages for the PDF writer. The PDF author is set to a fixed string.
                        rptAgg.Run(false);
                        outAgg = new PdfExport();
                        outAgg.Options.Author = "Sample Soil Office";
                        outAgg.Export(rptAgg.Document, OutputFile);
                        wp = new Process();
                        wp.EnableRaisingEvents = false;
                        wp.StartInfo.FileName = OutputFile;
                        if (Environment.OSVersion.Platform == PlatformID.Unix) { wp.StartInfo.Arguments = "\"" + wp.StartInfo.FileName + "\""; wp.StartInfo.FileName = "xdg-open"; }
                        wp.Start();
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleError(ex, null);
                }
                finally
                {
                    if (dsAgg != null) dsAgg.Dispose();
                    if (rptAgg != null) rptAgg.Dispose();
                    if (outAgg != null) outAgg.Dispose();
                    if (wp != null) wp.Dispose();
                    Cursor = thisCursor;
                }
            }
        }

        /// <summary>
        /// Returns the keys of the rows the user has chosen. Highlights in the current view are
        /// mapped onto a copy of the table by mukey, so DTMapunits itself is not changed. Rows
        /// hidden by the filter keep their stored selected flag. Example: in the Unselected view,
        /// highlighting a row marks it selected in the copy, and it joins the rows already stored
        /// as selected. An absent table gives an empty array.
        /// </summary>
        private int[] GetMapunitsSelected()
        {
            List<int> selMu = new List<int>();

            if (DTMapunits != null)
            {
                DataTable dtTemp = DTMapunits.Copy();
                dtTemp.DefaultView.RowFilter = "";
                DataRow drTemp;
                DataView dvTemp = DTMapunits.DefaultView;
                DataRow[] drs = DTMapunits.Select(dvTemp.RowFilter, dvTemp.Sort);
                for (int i = drs.GetLowerBound(0); i <= drs.GetUpperBound(0); i++)
                {
                    if ((drTemp = dtTemp.Rows.Find(drs[i]["mukey"])) != null)
                    {
                        drTemp["selected"] = GrdMU.IsSelected(i);
                    }
                }

                drs = dtTemp.Select("selected=true");
                foreach (DataRow dr in drs)
                {
                    selMu.Add(Convert.ToInt32(dr["mukey"]));
                }
            }
            return selMu.ToArray();
        }

        /// <summary>
        /// Turns the visible option controls into engine parameters, using each group's Tag to
        /// decide which options apply. Text values are trimmed, and most are lowercased before they
        /// are passed on.
        /// </summary>
        private SDVEngineUtilities.SDVAggregationParameters GetAggregationParameters()
        {
            SDVEngineUtilities.SDVAggregationParameters ret = new SDVEngineUtilities.SDVAggregationParameters();

            if (GrpBODataSelectionOptions.Tag.ToString() == "true")
            {
                ret.PrimaryConstraint = new string[] { CmbConstraintPrimary.Text };
                if (LblConstraintSecondary.Tag.ToString() == "true")
                {
                    ret.SecondaryConstraint = new string[] { CmbConstraintSecondary.Text };
                }
            }

            ret.AggregationMethod = this.CmbAggregationMethod.Text.Trim().ToLower();

            if (GrpAOComponentPercentCutoff.Tag.ToString() == "true")
            {
                ret.ComponentPercentCutoff = TxtCutoff.Text.Trim();
            }

            if (GrpAOTiebreakRule.Tag.ToString() == "true")
            {
                // A low tie-break is passed as -1 and a high one as 1. When the attribute has no
                // tie-break group, the rule's own tiebreakrule column is used.
                ret.TiebreakRule = RadTiebreakL.Checked == true ? "-1" : "1";
            }
            else
            {
                ret.TiebreakRule = GetAttributeValue(DRRule, "tiebreakrule");
            }

            if (GrpAOInterpretNullsAsZero.Tag.ToString() == "true")
            {
                // The bool becomes the lowercase text true or false; attributes without this group
                // always pass false.
                ret.InterpretNullsAsZero = this.RadInterpretNullsY.Checked.ToString().ToLower();
            }
            else
            {
                ret.InterpretNullsAsZero = "false";
            }

            if (GrpAOLayerOptions.Tag.ToString() == "true")
            {
                if (RadLayerSurface.Checked)
                {
                    ret.Layers = "surface layer";
                }
                else if (RadLayerDepth.Checked)
                {
                    ret.Layers = "depth range";

                    // Depths entered in inches are converted to whole centimetres, rounded to the
                    // nearest value: 10 in gives 25.4, sent as 25, and 12 in gives 30.48, sent as
                    // 30. DepthUOM still records the unit the user chose.
                    if (RadInches.Checked)
                    {
                        ret.DepthTop = Convert.ToInt32(Convert.ToInt32(TxtDepthTop.Text.Trim()) * 2.54).ToString();
                        ret.DepthBot = Convert.ToInt32(Convert.ToInt32(TxtDepthBot.Text.Trim()) * 2.54).ToString();
                        ret.DepthUOM = "inches";
                    }
                    else
                    {
                        ret.DepthTop = TxtDepthTop.Text.Trim();
                        ret.DepthBot = TxtDepthBot.Text.Trim();
                        ret.DepthUOM = "centimeters";
                    }
                }
                else
                {
                    ret.Layers = "all layers";
                }
            }

            // Month names are passed in lowercase, for example march.
            if (GrpAOMonthRange.Tag.ToString() == "true")
            {
                ret.MonthBeg = CmbMonthStart.Text.Trim().ToLower();
                ret.MonthEnd = CmbMonthEnd.Text.Trim().ToLower();
            }

            return ret;
        }

        /// <summary>
        /// Builds the four text blocks for the aggregation report. Element 0 is a compact summary
        /// with one line per option. When Rating Options is checked, element 1 repeats the options
        /// double-spaced, element 2 adds the general and method descriptions, and element 3
        /// explains the tie-break and null options. Otherwise elements 1 to 3 stay null.
        /// </summary>
        private string[] GetAggregationParameterSummary()
        {
            string[] ret = new string[4];
            string amselected;
            StringBuilder sbTemp = new StringBuilder("");

            if (GrpBODataSelectionOptions.Tag.ToString() == "true")
            {
                sbTemp.Append(LblConstraintPrimary.Text.Trim().Replace(":", ""));
                if (LblConstraintSecondary.Tag.ToString() == "true")
                {
                    sbTemp.Append(" (").Append(LblConstraintSecondary.Text.Trim().Replace(":", "")).Append(")");
                }
                sbTemp.Append(":  ").Append(CmbConstraintPrimary.Text.Trim());
                if (LblConstraintSecondary.Tag.ToString() == "true")
                {
                    sbTemp.Append(" (").Append(CmbConstraintSecondary.Text.Trim()).Append(")");
                }
                sbTemp.Append("\n");
            }

            if (GrpAOMonthRange.Tag.ToString() == "true")
            {
                sbTemp.Append("Month Range:  ").Append(CmbMonthStart.Text.Trim());
                // A single-month range prints one name; for example, March to March appears simply
                // as March.
                if (CmbMonthEnd.Text.Trim() != CmbMonthStart.Text.Trim())
                    sbTemp.Append(" to ").Append(CmbMonthEnd.Text.Trim());
                sbTemp.Append("\n");
            }

            if (GrpAOLayerOptions.Tag.ToString() == "true")
            {
                sbTemp.Append("Layer Option:  ");
                if (RadLayerSurface.Checked)
                {
                    sbTemp.Append(RadLayerSurface.Text);
                }
                else if (RadLayerDepth.Checked)
                {
                    sbTemp.Append(RadLayerDepth.Text).Append(" ")
                        .Append(TxtDepthTop.Text.Trim()).Append(" to ")
                        .Append(TxtDepthBot.Text.Trim()).Append(" ");
                    if (RadInches.Checked)
                    {
                        sbTemp.Append(RadInches.Text);
                    }
                    else
                    {
                        sbTemp.Append(RadCentimeters.Text);
                    }
                }
                else
                {
                    sbTemp.Append(RadLayerAll.Text);
                }
                sbTemp.Append("\n");
            }

            if (GrpAOComponentPercentCutoff.Tag.ToString() == "true"
                    && TxtCutoff.Text.Trim().Length > 0)
            {
                sbTemp.Append("Component Percent Cutoff:  ")
                    .Append(TxtCutoff.Text.Trim()).Append("%\n");
            }

            if (GetAttributeValue(DRRule, "attributeuom").Length > 0)
            {
                sbTemp.Append("Units of Measure:  ").Append(GetAttributeValue(DRRule, "attributeuom")).Append("\n");
            }

            sbTemp.Append("Aggregation Method:  ");
            // The combined method is reported as Minimum or Maximum, according to the tie-break
            // choice.
            if (CmbAggregationMethod.Text.Trim() == "Minimum or Maximum")
            {
                amselected = (RadTiebreakL.Checked ? "Minimum" : "Maximum");
            }
            else
            {
                amselected = CmbAggregationMethod.Text.Trim();
            }
            sbTemp.AppendLine(amselected);

            if (GrpAOTiebreakRule.Tag.ToString() == "true")
            {
                sbTemp.Append("Tie-break Rule:  ").Append((RadTiebreakL.Checked) ? RadTiebreakL.Text : RadTiebreakH.Text).Append("\n");
            }

            if (GrpAOInterpretNullsAsZero.Tag.ToString() == "true")
            {
                sbTemp.Append("Interpret Nulls as Zero:  ").Append((RadInterpretNullsY.Checked) ? "Yes" : "No").Append("\n");
            }

            ret[0] = sbTemp.ToString();

            if (ChkRatingOptions.Checked)
            {
                sbTemp = new StringBuilder("");
                if (GrpBODataSelectionOptions.Tag.ToString() == "true")
                {
                    sbTemp.Append(LblConstraintPrimary.Text.Trim().Replace(":", ""));
                    if (LblConstraintSecondary.Tag.ToString() == "true")
                    {
                        sbTemp.Append(" (").Append(LblConstraintSecondary.Text.Trim().Replace(":", "")).Append(")");
                    }
                    sbTemp.Append(":  ").Append(CmbConstraintPrimary.Text.Trim());
                    if (LblConstraintSecondary.Tag.ToString() == "true")
                    {
                        sbTemp.Append(" (").Append(CmbConstraintSecondary.Text.Trim()).Append(")");
                    }
                    sbTemp.Append("\n\n");
                }

                if (GrpAOMonthRange.Tag.ToString() == "true")
                {
                    sbTemp.Append("Month Range:  ").Append(CmbMonthStart.Text.Trim());
                    if (CmbMonthEnd.Text.Trim() != CmbMonthStart.Text.Trim())
                        sbTemp.Append(" to ").Append(CmbMonthEnd.Text.Trim());
                    sbTemp.Append("\n\n");
                }

                if (GrpAOLayerOptions.Tag.ToString() == "true")
                {
                    sbTemp.Append("Layer Option:  ");
                    if (RadLayerSurface.Checked)
                    {
                        sbTemp.Append(RadLayerSurface.Text);
                    }
                    else if (RadLayerDepth.Checked)
                    {
                        sbTemp.Append(RadLayerDepth.Text).Append(" ")
                            .Append(TxtDepthTop.Text.Trim()).Append(" to ")
                            .Append(TxtDepthBot.Text.Trim()).Append(" ");
                        if (RadInches.Checked)
                        {
                            sbTemp.Append(RadInches.Text);
                        }
                        else
                        {
                            sbTemp.Append(RadCentimeters.Text);
                        }
                    }
                    else
                    {
                        sbTemp.Append(RadLayerAll.Text);
                    }
                    sbTemp.Append("\n\n");
                }

                if (GrpAOComponentPercentCutoff.Tag.ToString() == "true"
                        && TxtCutoff.Text.Trim().Length > 0)
                {
                    sbTemp.Append("Component Percent Cutoff:  ")
                        .Append(TxtCutoff.Text.Trim()).Append("%\n\n");
                    sbTemp.Append("                Components whose percent composition is below the cutoff value will not be considered.  " +
                        "If no cutoff value is specified, all\n                components will be considered.\n\n");
                }

                if (GetAttributeValue(DRRule, "attributeuom").Length > 0)
                {
                    sbTemp.Append("Units of Measure:  ").Append(GetAttributeValue(DRRule, "attributeuom")).Append("\n\n");
                }

                sbTemp.Append("Aggregation Method:  ").Append(amselected).Append("\n\n");
                ret[1] = sbTemp.ToString();
                ret[2] = AggregationMethodDescGen;

                OleDbConnection connTemp = null;
                OleDbCommand cmdTemp = null;
                try
                {
                    connTemp = new OleDbConnection(DBConnectString);
                    cmdTemp = new OleDbCommand(
                        "select algorithmdescription from sdvalgorithm " +
                        "where algorithmname=?",
                        connTemp);
                    cmdTemp.Parameters.AddWithValue("?", CmbAggregationMethod.Text);
                    connTemp.Open();
                    // If the method description cannot be read, the empty catch leaves only the
                    // general aggregation text in this block.
                    ret[2] += "\n\n" + cmdTemp.ExecuteScalar().ToString();
                }
                catch { }
                finally
                {
                    if (connTemp != null)
                    {
                        if (connTemp.State != ConnectionState.Closed)
                        {
                            connTemp.Close();
                        }
                        connTemp.Dispose();
                    }
                    if (cmdTemp != null)
                        cmdTemp.Dispose();
                }

                sbTemp = new StringBuilder("");
                if (GrpAOTiebreakRule.Tag.ToString() == "true")
                {
                    sbTemp.Append("Tie-break Rule:  ").Append((RadTiebreakL.Checked) ? RadTiebreakL.Text : RadTiebreakH.Text).Append("\n\n");
                    sbTemp.Append("                The tie-break rule indicates which value should be selected from a set of multiple candidate values, or which value should be\n                selected in the event of a percent composition tie.\n\n");
                }
                if (GrpAOInterpretNullsAsZero.Tag.ToString() == "true")
                {
                    sbTemp.Append("Interpret Nulls as Zero:  ").Append((RadInterpretNullsY.Checked) ? "Yes" : "No").Append("\n\n");
                    sbTemp.Append("                This option indicates that a null value for a component should be converted to zero before aggregation occurs.  This will be done\n                only if a map unit has at least one component where this value is not null.\n\n");
                }
                ret[3] = sbTemp.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Appends a random non-negative integer to start and then adds the extension, for example
        /// Aggregation12345.pdf. It draws again while a file with that name exists.
        /// </summary>
        private string GenUniqueFileName(string start, string end)
        {
            string ret;
            Random rnd = new Random();
            do
            {
                StringBuilder sbTemp = new StringBuilder(start);
                sbTemp.Append(rnd.Next().ToString());
                sbTemp.Append(end);
                ret = sbTemp.ToString();
            }
            while (System.IO.File.Exists(ret));
            return ret;
        }

        /// <summary>
        /// Builds the map unit description report for the highlighted map units and opens it as a
        /// PDF. An exception whose message is No Data is shown as a plain no-results notice;
        /// anything else goes to the error handler. The cursor and report objects are cleaned up in
        /// the finally block.
        /// </summary>
        private void BtnGenerateMUDReport_Click(object sender, System.EventArgs e)
        {
            if (FormIsValid(false, true))
            {
                string OutputFile;
                SectionReport rptMUD = null;
                GrapeCity.ActiveReports.Export.Pdf.Section.PdfExport outMUD = null;
                Process wp = null;
                Cursor thisCursor = Cursor;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    OutputFile = GenUniqueFileName(Path.Combine(AppDataPath, "MapUnitDesc"), ".pdf");
                    rptMUD = new rptMapUnitDescription(DBConnectString, GetMapunitsSelected());
                    rptMUD.Run(false);
                    outMUD = new PdfExport();
                    outMUD.Options.Author = "Sample Soil Office";
                    outMUD.Export(rptMUD.Document, OutputFile);
                    wp = new Process();
                    wp.EnableRaisingEvents = false;
                    wp.StartInfo.FileName = OutputFile;
                    if (Environment.OSVersion.Platform == PlatformID.Unix) { wp.StartInfo.Arguments = "\"" + wp.StartInfo.FileName + "\""; wp.StartInfo.FileName = "xdg-open"; }
                    wp.Start();
                }
                catch (Exception ex)
                {
                    if (ex.Message == "No Data")
                    {
                        MessageBox.Show("No results exist for this report.", this.Text);
                    }
                    else
                    {
                        ErrorHandler.HandleError(ex, null);
                    }
                }
                finally
                {
                    if (rptMUD != null) rptMUD.Dispose();
                    if (outMUD != null) outMUD.Dispose();
                    if (wp != null) wp.Dispose();
                    Cursor = thisCursor;
                }
            }
        }

        /// <summary>
        /// Runs the engine on every in-sync layer map unit and passes the ratings with an XML
        /// parameter string to the GIS to draw a thematic map. It stops with a message when there
        /// is no result, or when every rating is null and the rule has no replacement value. Null
        /// ratings are otherwise replaced with that value before drawing.
        /// </summary>
        private void BtnGISGenerateMap_Click(object sender, System.EventArgs e)
        {
            if (GIS != null && FormIsValid(true, false))
            {
                DataSet dsAgg = null;
                Cursor thisCursor = Cursor;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    dsAgg = SDVEngineUtilities.RunAggregation(
                        DBConnectString, SDVEngineUtilities.SDVDatabaseModel.Access,
                        DRRule, GetAggregationParameters(), MapunitKeys);
                    if (dsAgg == null || ((dsAgg.Tables["Results"].Select("rating is not null").Length == 0)
                        && (DRRule["nullratingreplacementvalue"] == DBNull.Value)))
                    {
                        Cursor = thisCursor;
                        ErrorHandler.HandleError(null,
                            "A thematic map for " + GetAttributeValue(
                                DRRule, "attributename") + " cannot be displayed because either the necessary data is not " +
                            "present in the underlying database, or the currently selected rating options (see the " +
                            "Rating Options tab) prevent the return of any rating.");
                    }
                    else
                    {
                        if (DRRule["nullratingreplacementvalue"] != DBNull.Value)
                        {
                            string rpval = DRRule["nullratingreplacementvalue"].ToString();
                            foreach (DataRow drTemp in dsAgg.Tables["Results"].Select("rating is null"))
                            {
                                drTemp["rating"] = rpval;
                            }
                            dsAgg.AcceptChanges();
                        }
                        OleDbConnection connTemp = null;
                        OleDbCommand cmdTemp = null;
                        string aggRes;
                        try
                        {
                            connTemp = new OleDbConnection(DBConnectString);
                            cmdTemp = new OleDbCommand(
                                "select algorithminitials from sdvalgorithm " +
                                "where algorithmname=?",
                                connTemp);
                            cmdTemp.Parameters.AddWithValue("?", CmbAggregationMethod.Text);
                            connTemp.Open();
                            // The method's short initials label the map. If the lookup fails, the
                            // full method name is used instead.
                            aggRes = cmdTemp.ExecuteScalar().ToString();
                        }
                        catch
                        {
                            aggRes = CmbAggregationMethod.Text;
                        }
                        finally
                        {
                            if (connTemp != null)
                            {
                                if (connTemp.State != ConnectionState.Closed)
                                {
                                    connTemp.Close();
                                }
                                connTemp.Dispose();
                            }
                            if (cmdTemp != null)
                                cmdTemp.Dispose();
                        }

                        // Builds the parameter XML by hand, escaping apostrophes, ampersands and
                        // tie-break symbols as entities. Example: months April to June, Surface
                        // Layer, method MOM and a low tie-break give the ResultOptions text (Apr
                        // to Jun, Surface Layer), {MIN, &lt;}. With no optional groups, only the
                        // braces part is written.
                        StringBuilder sbParameters = new StringBuilder("<xml>");
                        sbParameters.Append("<ResultColumnName>").Append(TxtResultColumnName.Text.Trim()).Append("</ResultColumnName>");
                        sbParameters.Append("<ResultTheme>").Append(GetAttributeValue(DRRule, "attributename").Replace("'", "&apos;")).Append("</ResultTheme>");
                        sbParameters.Append("<ResultOptions>");
                        string sep = "(";
                        if (GrpBODataSelectionOptions.Tag.ToString() == "true")
                        {
                            sbParameters.Append(sep).Append(CmbConstraintPrimary.Text.Trim());
                            if (LblConstraintSecondary.Tag.ToString() == "true")
                            {
                                sbParameters.Append("/").Append(CmbConstraintSecondary.Text.Trim());
                            }
                            sep = ", ";
                        }

                        if (GrpAOMonthRange.Tag.ToString() == "true")
                        {
                            // Month names are shortened to their first three letters, for example
                            // April becomes Apr.
                            sbParameters.Append(sep).Append(CmbMonthStart.Text.Substring(0, 3));
                            if (CmbMonthEnd.Text.Trim() != CmbMonthStart.Text.Trim())
                                sbParameters.Append(" to ").Append(CmbMonthEnd.Text.Substring(0, 3));
                            sep = ", ";
                        }

                        if (GrpAOLayerOptions.Tag.ToString() == "true")
                        {
                            sbParameters.Append(sep);
                            if (RadLayerSurface.Checked)
                            {
                                sbParameters.Append(RadLayerSurface.Text);
                            }
                            else if (RadLayerDepth.Checked)
                            {
                                sbParameters.Append(TxtDepthTop.Text.Trim()).Append(" to ")
                                    .Append(TxtDepthBot.Text.Trim()).Append(" ")
                                    .Append((RadInches.Checked) ? "in" : "cm");
                            }
                            else
                            {
                                sbParameters.Append(RadLayerAll.Text);
                            }
                            sep = ", ";
                        }

                        if (GrpAOComponentPercentCutoff.Tag.ToString() == "true"
                                && TxtCutoff.Text.Trim().Length > 0)
                        {
                            sbParameters.Append(sep).Append(TxtCutoff.Text.Trim()).Append("% cutoff");
                            sep = ", ";
                        }

                        // sep becomes a comma once any option has been written, which is the
                        // signal to close the parenthesis.
                        if (sep == ", ") sbParameters.Append("), ");
                        sbParameters.Append("{");

                        if (aggRes == "MOM")
                        {
                            sbParameters.Append(RadTiebreakL.Checked ? "MIN" : "MAX");
                        }
                        else
                        {
                            sbParameters.Append(aggRes);
                        }

                        if (GrpAOTiebreakRule.Tag.ToString() == "true")
                        {
                            sbParameters.Append(", ").Append(RadTiebreakL.Checked ? "&lt;" : "&gt;");
                        }

                        if (GrpAOInterpretNullsAsZero.Tag.ToString() == "true" && RadInterpretNullsY.Checked)
                        {
                            sbParameters.Append(", null = 0");
                        }

                        sbParameters.Append("}");

                        if (GetAttributeValue(DRRule, "attributeuomabbrev").Length > 0)
                        {
                            sbParameters.Append(", [").Append(GetAttributeValue(DRRule, "attributeuomabbrev")).Append("]");
                        }
                        sbParameters.Append("</ResultOptions>");
                        sbParameters.Append("<ResultType>").Append(GetAttributeValue(DRRule, "effectivelogicaldatatype")).Append("</ResultType>");
                        sbParameters.Append("<ResultSize>").Append(GetAttributeValue(DRRule, "attributefieldsize")).Append("</ResultSize>");
                        sbParameters.Append("<ResultPrecision>").Append(GetAttributeValue(DRRule, "attributeprecision")).Append("</ResultPrecision>");
                        sbParameters.Append("<NotRatedPhrase>").Append(GetAttributeValue(DRRule, "notratedphrase").Replace("'", "&apos;")).Append("</NotRatedPhrase>");
                        sbParameters.Append("<NullsReplaced>").Append(DRRule["nullratingreplacementvalue"] != DBNull.Value ? "True" : "False").Append("</NullsReplaced>");

                        // The layer's table-of-contents index and file path tell the GIS where to
                        // attach the theme.
                        sbParameters.Append("<MapLayer><TOCIndex>").Append(TxtMapLayerFile.Tag.ToString()).Append("</TOCIndex>" +
                            "<File>").Append(TxtMapLayerFile.Text.Replace("&", "&amp;")).Append("</File></MapLayer>");
                        sbParameters.Append("</xml>");

                        GIS.GISCreateMap(dsAgg.Tables["Results"], sbParameters.ToString(),
                            GetAttributeValue(DRRule, "maplegendxml"));
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleError(ex, null);
                }
                finally
                {
                    if (dsAgg != null) dsAgg.Dispose();
                    Cursor = thisCursor;
                }
            }
        }

        /// <summary>
        /// Hosted only: re-reads the layer's current selection and shows pop-ups if the sync status
        /// is not green.
        /// </summary>
        private void BtnGISSynchronize_Click(object sender, System.EventArgs e)
        {
            if (GIS != null)
            {
                GetGISMapunits(false);
            }
        }

        private void BtnGISClearThemes_Click(object sender, System.EventArgs e)
        {
            if (GIS != null)
            {
                // Hosted only: asks the GIS to remove its thematic layers.
                GIS.GISDeleteThemes();
            }
        }

        /// <summary>
        /// Shows the long explanation that matches the status text. Other code calls it with null
        /// arguments after setting a red or yellow status; unknown text shows nothing.
        /// </summary>
        private void BtnSynchStatus_Click(object sender, System.EventArgs e)
        {
            switch (TxtSynchStatus.Text)
            {
                case SynchMessageFull:
                    ErrorHandler.HandleError(null,
                        "All of the map units currently selected in the soil map layer have a counterpart " +
                        "in the soil database.");
                    break;
                case SynchMessagePart:
                    ErrorHandler.HandleError(null,
                        "Some, but not all of the map units currently selected in the soil map layer, have a " +
                        "counterpart in the soil database.");
                    break;
                case SynchMessageNone:
                    ErrorHandler.HandleError(null,
                        "None of the map units currently selected in the soil map layer have a counterpart " +
                        "in the soil database.");
                    break;
                case SynchMessageNoneSelected:
                    ErrorHandler.HandleError(null,
                        "In order to run Soil Data Viewer under ArcMap, you must " +
                        "select a valid soil map layer to serve as the source for controlling which " +
                        "map units participate in the aggregation process.  Please select one of the existing "
                        + "candidate soil map layers or load and select a new soil map layer before proceeding.");
                    break;
                case SynchMessageNoneAvailable:
                    ErrorHandler.HandleError(null,
                        "In order to run Soil Data Viewer under ArcMap, you must "
                        + "select a valid soil map layer to serve as the source for controlling which "
                        + "map units participate in the aggregation process.  At the current time, "
                        + "no candidate soil map layer is loaded into ArcMap.  Please load and select "
                        + "a new soil map layer before proceeding.");
                    break;
            }
        }

        private void BtnMapLayer_Click(object sender, System.EventArgs e)
        {
            GetGISLayers();
        }

        private void BtnDatabase_Click(object sender, System.EventArgs e)
        {
            AskWhichDatabase();
        }


        /// <summary>
        /// Clears the caller's reference so it can create a new window. The GIS is told about the
        /// close only if it was told about the open. Generated PDFs are then removed.
        /// </summary>
        private void frmSDVMain_Closed(object sender, System.EventArgs e)
        {
            if ( GISCaller != null && GISCaller.frmSDV != null )
            {
                GISCaller.frmSDV = null;
                if ( GISCaller.notified ) 
                    GIS.GISNotifyClosed();
            }
            CleanupPDFs();
        }

        /// <summary>
        /// Deletes every PDF in AppDataPath, including reports created in earlier sessions. A file
        /// that cannot be deleted, for example because a viewer still has it open, is skipped.
        /// </summary>
        private void CleanupPDFs()
        {
            try
            {
                DirectoryInfo appDataDir = new DirectoryInfo(AppDataPath);
                FileInfo[] pdfFiles = appDataDir.GetFiles("*.pdf");
                foreach (FileInfo pdf in pdfFiles )
                {
                    try { pdf.Delete(); }
                    catch (System.Exception)
                        { /* if it doesn't delete immediately, don't worry - it's in the local AppData */ }
                   
                }
            }
            catch ( System.Exception)
                { /* if it doesn't delete immediately, don't worry - it's in the local AppData */ }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private DataTable SQLToDataTable(string query)
        {
            return SQLToDataTable(query, "");
        }

        /// <summary>
        /// Each call uses a fresh connection. The data adapter opens and closes it around Fill, so
        /// the explicit Close in finally only repeats that. Errors are passed to the caller, which
        /// HasAllTables relies on to detect missing tables. An empty tablename gives an unnamed
        /// table.
        /// </summary>
        private DataTable SQLToDataTable(string query, string tablename)
        {
            OleDbConnection connTemp = null;
            OleDbDataAdapter dadTemp = null;
            DataTable dtTemp = null;
            try
            {
                dtTemp = new DataTable(tablename);
                connTemp = new OleDbConnection(DBConnectString);
                dadTemp = new OleDbDataAdapter(query, connTemp);
                dadTemp.Fill(dtTemp);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                connTemp.Close();
            }
            return dtTemp;
        }

        /// <summary>
        /// One-shot timer: a second after the form first appears, the tick brings it to the front
        /// and then disables the timer.
        /// </summary>
        private void frmSDVMain_Shown(object sender, EventArgs e)
        {
            timer1.Interval = 1000;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            this.BringToFront();
            timer1.Enabled = false;
        }
    }

}
