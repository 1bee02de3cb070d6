/*
 * Builds a section report of generated map unit descriptions for a given set of map unit keys. The
 * constructor loads the layout through InitializeReport, builds one SQL query, opens an OLE DB
 * connection and hands the open data reader to the report as its data source. During the run, the
 * format handlers adjust text and shading. MapUnitGroupHeader_Format and Detail_Format share
 * OddDetailLine and CurrentMukey to restart the alternating row colour for each map unit. The
 * reader and connection stay open from construction until Report_ReportEnd closes them.
 */
using System;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.SectionReportModel;
using System.Data.OleDb;
using System.Text;
using System.Drawing;


namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
    /// <summary>
    /// Summary description for rptMapUnitDescription.
    /// </summary>
    public class rptMapUnitDescription : GrapeCity.ActiveReports.SectionReport
    {
        // class data
        private OleDbConnection DBConnection;
        /// <summary>
        /// Open reader used as the report's DataSource; it is closed in Report_ReportEnd, or in the
        /// constructor's catch block if setup fails.
        /// </summary>
        private OleDbDataReader DBReader;
        /// <summary>
        /// Detail_Format flips this flag for each detail line, and MapUnitGroupHeader_Format sets
        /// it back to true when the map unit key changes.
        /// </summary>
        private bool OddDetailLine;
        /// <summary>
        /// Last map unit key seen by MapUnitGroupHeader_Format; it starts as null, so the first
        /// header always counts as a change.
        /// </summary>
        private string CurrentMukey;

        /// <summary>
        /// Requires a non-empty MUKeys array, otherwise it throws "Missing Report Parameters"; on
        /// success the report owns an open connection and reader.
        /// </summary>
        public rptMapUnitDescription(string DBConnect, int[] MUKeys)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeReport();

            // Make sure the required criteria are defined
            if (MUKeys.Length > 0)
            {
                // Fixed explanatory text printed once in the report footer; it is set before the
                // query runs, so it is in place even if the query later fails.
                ReportFooterText.Text = "The map units delineated on the detailed soil maps in a soil survey represent the soils or miscellaneous areas in the survey area.  The map unit descriptions in this report, along with the maps, can be used to determine the composition and properties of a unit.\n" +
                              "\nA map unit delineation on a soil map represents an area dominated by one or more major kinds of soil or miscellaneous areas.  A map unit is identified and named according to the taxonomic classification of the dominant soils.  Within a taxonomic class there are precisely defined limits for the properties of the soils.  On the landscape, however, the soils are natural phenomena, and they have the characteristic variability of all natural phenomena.  Thus, the range of some observed properties may extend beyond the limits defined for a taxonomic class.  Areas of soils of a single taxonomic class rarely, if ever, can be mapped without including areas of other taxonomic classes.  Consequently, every map unit is made up of the soils or miscellaneous areas for which it is named and some minor components that belong to taxonomic classes other than those of the major soils.\n" +
                              "\nThe Map Unit Description (Brief, Generated) report displays a generated description of the major soils that occur in a map unit.  Descriptions of non-soil (miscellaneous areas) and minor map unit components are not included.  This description is generated from the underlying soil attribute data.\n" +
                              "\nAdditional information about the map units described in this report is available in other Soil Data Mart reports, which give properties of the soils and the limitations, capabilities, and potentials for many uses.  Also, the narratives that accompany the Soil Data Mart reports define some of the properties included in the map unit descriptions.";

                // Define the commands
                OleDbCommand DBCommand = null;

                // Create the command to run the query
                StringBuilder strSQL = new StringBuilder();
                // compnamephasepct appends ", localphase" and " (pct%)" only when those values are
                // not null, so a component "Alpha" with no local phase and comppct_r 60 becomes
                // "Alpha (60%)"; saverest is returned as an mm/dd/yyyy string named saverdate.
                strSQL.Append("select saversion, format(saverest, 'mm/dd/yyyy') as saverdate, l.lkey, l.areaname, m.mukey, musym, museq, muname, c.cokey, compname + IIf(IsNull(localphase), '', ', ' + localphase) + IIf(IsNull(comppct_r), '', ' (' + LTrim(Str(comppct_r)) + '%)') as compnamephasepct, localphase, comppct_r, text");
                // Tables are listed with commas and joined in the where clause; the bracketed sort
                // specification table is matched on both lkey and mukey.
                strSQL.Append("  from legend l, sacatalog s, mapunit m, [SYSTEM - Mapunit Sort Specifications] q, component c, cotext t");
                strSQL.Append(" where s.areasymbol = l.areasymbol");
                strSQL.Append("   and m.lkey = l.lkey");
                strSQL.Append("   and m.mukey in (");
                // Each integer key is quoted and comma separated, so keys {101, 205} produce
                // "m.mukey in ('101','205')".
                for (int i = 0; i < MUKeys.Length; i++)
                {
                    if (i > 0)
                    {
                        strSQL.Append(",");
                    }
                    strSQL.AppendFormat("'{0}'", MUKeys[i]);
                }
                strSQL.Append(")");
                strSQL.Append("  and q.lkey = l.lkey and q.mukey = m.mukey");
                strSQL.Append("   and c.mukey = m.mukey");
                // Only major components whose non-technical GENSOIL text is not null produce rows,
                // so a map unit without such text does not appear in the report.
                strSQL.Append("   and c.majcompflag = 'Yes'");
                strSQL.Append("   and t.cokey = c.cokey");
                strSQL.Append("   and comptextkind = 'Nontechnical description'");
                strSQL.Append("   and textcat = 'GENSOIL'");
                strSQL.Append("   and text is not null");
                // This order sets the sequence in which rows reach the report: by survey area,
                // then map unit sequence, then components from highest percentage down, with name
                // breaking ties.
                strSQL.Append(" order by l.areaname, museq, comppct_r desc, compname");

                // Open the database connection and return the data to a DataReader
                try
                {
                    // The connection must stay open after the constructor returns, because the
                    // report reads rows from DBReader only when it runs.
                    DBConnection = new OleDbConnection(DBConnect);
                    DBConnection.Open();
                    DBCommand = new OleDbCommand(strSQL.ToString(), DBConnection);
                    DBReader = DBCommand.ExecuteReader();

                    // The report reads the forward-only reader once, so the same instance cannot
                    // supply the data a second time.
                    this.DataSource = DBReader;

                }
                catch (Exception ex)
                {
                    // Problem opening the database connection, close it, and pass the error up the chain
                    // Close the connection
                    if (DBReader != null) { if (!DBReader.IsClosed) { DBReader.Close(); } ; };
                    // After a failure, the reader and then the connection are closed before the
                    // exception is passed to the caller, so no open connection is left behind.
                    if (DBConnection != null) { if (DBConnection.State != System.Data.ConnectionState.Closed) { DBConnection.Close(); }; };
                    throw ex;
                }
                finally
                {
                    // The command is disposed on both the success and failure paths.
                    if (DBCommand != null)
                    {
                        DBCommand.Dispose(); 
                     }
                }


            }
            else
            {
                // Missing parameters
                throw new Exception("Missing Report Parameters");
            }
        }
        /// <summary>
        /// Section and control fields; InitializeReport assigns them from the loaded layout, not
        /// from designer code.
        /// </summary>
        private ReportHeader ReportHeader;
        private PageHeader PageHeader;
        private TextBox ReportTitle;
        private GroupHeader LegendGroupHeader;
        private TextBox AreaName;
        private TextBox LegendGroupHeaderText;
        private GroupHeader MapUnitGroupHeader;
        private TextBox MapUnitKey;
        private TextBox MapUnitSymbol;
        private TextBox MapUnitName;
        private TextBox MapUnitSymbolandName;
        private Label MapUnitSymbolandNameLabel;
        private GroupHeader ComponentGroupHeader;
        private TextBox ComponentNameLocalPhase;
        private TextBox ComponentName;
        private Label ComponentLabel;
        private Detail Detail;
        private TextBox text;
        private GroupFooter ComponentGroupFooter;
        private GroupFooter MapUnitGroupFooter;
        private GroupFooter LegendGroupFooter;
        private PageFooter PageFooter;
        private Picture USDANRCSLogo;
        private Line Line42;
        private TextBox SurveyAreaVersionDate;
        private TextBox SurveyAreaVersion;
        private TextBox PageNum;
        private TextBox PageCnt;
        private ReportFooter ReportFooter;
        private TextBox ReportFooterText;


        /// <summary>
        /// Loads the embedded layout resource, then looks up sections by name and controls by
        /// position within each section. The positions must match the control order in the layout
        /// file; if that order changes, a cast throws InvalidCastException or a field points at the
        /// wrong control.
        /// </summary>
        public void InitializeReport()
        {
            this.LoadLayout(this.GetType(), "DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.rptMapUnitDescription.rpx");
            this.ReportHeader = ((GrapeCity.ActiveReports.SectionReportModel.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((GrapeCity.ActiveReports.SectionReportModel.PageHeader)(this.Sections["PageHeader"]));
            this.LegendGroupHeader = ((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)(this.Sections["LegendGroupHeader"]));
            this.MapUnitGroupHeader = ((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)(this.Sections["MapUnitGroupHeader"]));
            this.ComponentGroupHeader = ((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)(this.Sections["ComponentGroupHeader"]));
            this.Detail = ((GrapeCity.ActiveReports.SectionReportModel.Detail)(this.Sections["Detail"]));
            this.ComponentGroupFooter = ((GrapeCity.ActiveReports.SectionReportModel.GroupFooter)(this.Sections["ComponentGroupFooter"]));
            this.MapUnitGroupFooter = ((GrapeCity.ActiveReports.SectionReportModel.GroupFooter)(this.Sections["MapUnitGroupFooter"]));
            this.LegendGroupFooter = ((GrapeCity.ActiveReports.SectionReportModel.GroupFooter)(this.Sections["LegendGroupFooter"]));
            this.PageFooter = ((GrapeCity.ActiveReports.SectionReportModel.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((GrapeCity.ActiveReports.SectionReportModel.ReportFooter)(this.Sections["ReportFooter"]));
            // Each index below refers to a control's position inside its section, for example the
            // fourth PageFooter control is read as SurveyAreaVersion.
            this.ReportTitle = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageHeader.Controls[0]));
            this.AreaName = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.LegendGroupHeader.Controls[0]));
            this.LegendGroupHeaderText = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.LegendGroupHeader.Controls[1]));
            this.MapUnitKey = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.MapUnitGroupHeader.Controls[0]));
            this.MapUnitSymbol = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.MapUnitGroupHeader.Controls[1]));
            this.MapUnitName = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.MapUnitGroupHeader.Controls[2]));
            this.MapUnitSymbolandName = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.MapUnitGroupHeader.Controls[3]));
            this.MapUnitSymbolandNameLabel = ((GrapeCity.ActiveReports.SectionReportModel.Label)(this.MapUnitGroupHeader.Controls[4]));
            this.ComponentNameLocalPhase = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ComponentGroupHeader.Controls[0]));
            this.ComponentName = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ComponentGroupHeader.Controls[1]));
            this.ComponentLabel = ((GrapeCity.ActiveReports.SectionReportModel.Label)(this.ComponentGroupHeader.Controls[2]));
            this.text = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.Detail.Controls[0]));
            this.USDANRCSLogo = ((GrapeCity.ActiveReports.SectionReportModel.Picture)(this.PageFooter.Controls[0]));
            this.Line42 = ((GrapeCity.ActiveReports.SectionReportModel.Line)(this.PageFooter.Controls[1]));
            this.SurveyAreaVersionDate = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageFooter.Controls[2]));
            this.SurveyAreaVersion = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageFooter.Controls[3]));
            this.PageNum = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageFooter.Controls[4]));
            this.PageCnt = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageFooter.Controls[5]));
            this.ReportFooterText = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportFooter.Controls[0]));
            // Only these sections get handlers; the page header and component group header use the
            // layout's bindings unchanged.
            this.NoData += new System.EventHandler(this.Report_NoData);
            this.PageStart += new System.EventHandler(this.Report_PageStart);
            this.LegendGroupHeader.Format += new EventHandler(this.LegendGroupHeader_Format);
            this.MapUnitGroupHeader.Format += new EventHandler(this.MapUnitGroupHeader_Format);
            this.Detail.Format += new EventHandler(this.Detail_Format);
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.ReportEnd += new System.EventHandler(this.Report_ReportEnd);
        }

        /// <summary>
        /// Runs when the query returned no rows; the exception goes back to whatever code started
        /// the report run.
        /// </summary>
        private void Report_NoData(object sender, System.EventArgs e)
        {
            // Handle the error
            throw new Exception("No Data");
        }

        /// <summary>
        /// Runs at the start of every page, so the printer name is set again on each page.
        /// </summary>
        private void Report_PageStart(object sender, System.EventArgs e)
        {
            // Don't assume the computer has a default printer.  
            // Force the printer to default to ScreenPreview.  Otherwise
            // ActiveReports automatically chooses the first printer
            // in the list if the computer doesn't have a default printer
            this.Document.Printer.PrinterName = "";
        }

        /// <summary>
        /// Nothing puts the text back, so once it is cleared on page 2 or later it stays empty for
        /// every later legend header in the same run.
        /// </summary>
        private void LegendGroupHeader_Format(object sender, System.EventArgs e)
        {
            // Don't repeat the column headings on each page
            if (this.PageNumber > 1)
            {
                LegendGroupHeaderText.Text = "";
            }
        }

        /// <summary>
        /// Runs for each map unit header; the combined caption reads "symbol - name", for example
        /// "12A - Sample loam".
        /// </summary>
        private void MapUnitGroupHeader_Format(object sender, System.EventArgs e)
        {
            // Concatenate the Map Unit Symbol and Map Unit Name
            MapUnitSymbolandName.Text = MapUnitSymbol.Text + " - " + MapUnitName.Text;

            // Has the Map Unit changed?
            if (MapUnitKey.Text != CurrentMukey)
            {
                // Yes, start the color over when the Map Unit is changed
                OddDetailLine = true;
            }

            // Save the Map Unit Key
            CurrentMukey = MapUnitKey.Text;
        }

        /// <summary>
        /// With the flag set to true by the map unit header, three detail lines get Linen,
        /// Transparent, Linen, and the next map unit starts with Linen again.
        /// </summary>
        private void Detail_Format(object sender, System.EventArgs e)
        {
            // Just alternate the background color of each detail line
            this.Detail.BackColor = (OddDetailLine ? Color.Linen : Color.Transparent);
            // Flipping after use makes the next detail line take the other colour.
            OddDetailLine = !OddDetailLine;
        }

        /// <summary>
        /// Prefixes the values bound to these boxes on each page; PageNum shows only "Page 3 of",
        /// and the total comes from the separate PageCnt box.
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs e)
        {
            // Format the footer text
            SurveyAreaVersion.Text = "Survey Area Version: " + SurveyAreaVersion.Text;
            SurveyAreaVersionDate.Text = "Survey Area Version Date: " + SurveyAreaVersionDate.Text;
            PageNum.Text = string.Format("Page {0} of", this.PageNumber);
        }

        /// <summary>
        /// This is the only place the reader and connection are closed after a successful run; the
        /// reader is closed before the connection.
        /// </summary>
        private void Report_ReportEnd(object sender, System.EventArgs e)
        {
            // Close the connection
            if (DBReader != null) { if (!DBReader.IsClosed) { DBReader.Close(); }; };
            if (DBConnection != null) { if (DBConnection.State != System.Data.ConnectionState.Closed) { DBConnection.Close(); }; };
        }
    }
}
