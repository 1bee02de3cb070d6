/*
 * Builds the aggregation report's data and fills its fixed text. The constructor copies titles,
 * option summaries and version into the header and footers. It then flattens the Results table and
 * its related component and reason rows into one "Report" table, which becomes the DataSource.
 * InitializeReport must run first, because it loads the layout and assigns every section and
 * control field used here. The format handlers hide component and reason sections whose bound text
 * is empty, and the page footer shows the running page number.
 */
using System;
using System.Data;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.SectionReportModel;


namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
    /// <summary>
    /// Aggregation (rating) report: one line per map unit of the engine's Results table with its
    /// rating, grouped by survey area. For interpretations the components that share the map unit
    /// rating are listed under it (Components table), each with its rating reasons (Reasons table)
    /// when asked for.
    /// </summary>
    public class rptAggregation : GrapeCity.ActiveReports.SectionReport
    {
        public rptAggregation(DataSet dsAgg, DataRow drRule, string[] Summaries, bool ShowReasons, bool NoReasons, string Version)
        {
            // Runs before any control is touched: until the layout is loaded, the section and
            // control fields set below are still null.
            InitializeReport();

            // drRule must carry attributename, attributedescription and notratedphrase columns;
            // Trim drops the stored text's surrounding whitespace.
            ReportTitle.Text = drRule["attributename"].ToString().Trim();
            AttributeDescription.Text = drRule["attributedescription"].ToString().Trim();
            // Summaries needs at least two entries, and four when entry 1 is not null; entry 0 is
            // always shown.
            RatingOptionsSummary.Text = Summaries[0];
            // The detailed rating options are given only when the Rating Options box was checked.
            if (Summaries[1] == null)
            {
                ReportFooter.Visible = false;
            }
            else
            {
                // Entries 2 and 3 are read only in this branch, so they need values only when
                // entry 1 is given.
                RatingOptions.Text = Summaries[1];
                AggregationMethodDescription.Text = Summaries[2];
                TiebreakAndNullsDescription.Text = Summaries[3];
            }
            // For example, Version "6.2" prints "Version 6.2" in the page footer.
            VersionText.Text = "Version " + Version;

            // The components are listed when the reasons are asked for, and always for an
            // interpretation that has no reasons to offer (there is then no box to ask with).
            bool ShowComponents = dsAgg.Relations.Contains("MapunitComponents") && (ShowReasons || NoReasons);
            // Reason rows are reached only through component rows, so without the
            // MapunitComponents relation no reason prints even when this is true.
            bool ShowReasonRows = ShowReasons && dsAgg.Relations.Contains("ComponentReasons");
            // The page header's column headings follow the same two flags as the rows below.
            ComponentHeading.Visible = ShowComponents;
            ReasonsHeading.Visible = ShowReasonRows;

            // One row per map unit, component and reason, so that the map unit and component group
            // headers print each once, followed by the component's reasons.
            DataTable dtReport = new DataTable("Report");
            // Every row repeats the five map unit values, so the placeholder, component and reason
            // rows of one map unit all carry the same ones.
            foreach (string col in new string[] { "areasymbol", "area", "musym", "muname", "rating", "cokey", "component", "reason" })
            {
                dtReport.Columns.Add(col, typeof(string));
            }
            // Holds the index i of the Results row. Map units with equal symbols therefore still
            // get distinct values.
            dtReport.Columns.Add("resultrow", typeof(int));
            // Printed in place of a null rating, so a map unit whose rating is DBNull shows this
            // phrase rather than an empty cell.
            string NotRated = drRule["notratedphrase"].ToString().Trim();
            DataTable dtResults = dsAgg.Tables["Results"];
            for (int i = 0; i < dtResults.Rows.Count; i++)
            {
                DataRow drMapunit = dtResults.Rows[i];
                object[] mapunit = new object[] {
                    drMapunit["areasymbol"],
                    drMapunit["areaname"].ToString() + " (" + drMapunit["areasymbol"].ToString() + ")",
                    drMapunit["musym"],
                    drMapunit["muname"],
                    (drMapunit["rating"] == DBNull.Value ? NotRated : drMapunit["rating"].ToString())
                };
                // When components are hidden, the empty array sends every map unit to the single
                // placeholder row below.
                DataRow[] drComponents = (ShowComponents ? drMapunit.GetChildRows("MapunitComponents") : new DataRow[0]);
                if (drComponents.Length == 0)
                {
                    // The placeholder has null component and reason, which the format handlers use
                    // to hide those sections.
                    AddReportRow(dtReport, i, mapunit, null, null, null);
                }
                foreach (DataRow drComponent in drComponents)
                {
                    // For example, compname "Loam" with comppct_r 85 gives "Loam (85%)"; a null
                    // percent leaves just the name.
                    string component = drComponent["compname"].ToString() + (drComponent["comppct_r"] == DBNull.Value ? "" : " (" + drComponent["comppct_r"].ToString() + "%)");
                    // When reasons are hidden or absent, the component still gets one row, with no
                    // reason.
                    DataRow[] drReasons = (ShowReasonRows ? drComponent.GetChildRows("ComponentReasons") : new DataRow[0]);
                    if (drReasons.Length == 0)
                    {
                        AddReportRow(dtReport, i, mapunit, drComponent["cokey"].ToString(), component, null);
                    }
                    foreach (DataRow drReason in drReasons)
                    {
                        // The reason and its numeric rating, for example "Slope (0.50)".
                        string reason = drReason["interphrc"].ToString() + (drReason["interphr"] == DBNull.Value ? "" : " (" + Convert.ToDouble(drReason["interphr"]).ToString("0.00") + ")");
                        // Each reason row repeats the component's cokey and name, so one
                        // component's reasons follow each other directly in the table.
                        AddReportRow(dtReport, i, mapunit, drComponent["cokey"].ToString(), component, reason);
                    }
                }
            }
            // Assigned last, once every map unit, component and reason row has been added.
            this.DataSource = dtReport;
        }

        /// <summary>
        /// mapunit must hold, in this order: areasymbol, area label, musym, muname and rating.
        /// cokey, component and reason may be null for placeholder rows.
        /// </summary>
        private static void AddReportRow(DataTable dtReport, int resultrow, object[] mapunit, string cokey, string component, string reason)
        {
            DataRow dr = dtReport.NewRow();
            dr["areasymbol"] = mapunit[0];
            dr["area"] = mapunit[1];
            dr["musym"] = mapunit[2];
            dr["muname"] = mapunit[3];
            dr["rating"] = mapunit[4];
            dr["resultrow"] = resultrow;
            dr["cokey"] = cokey;
            dr["component"] = component;
            dr["reason"] = reason;
            dtReport.Rows.Add(dr);
        }

        /// <summary>
        /// These fields are assigned only by InitializeReport; each refers to an object inside the
        /// loaded layout.
        /// </summary>
        private ReportHeader ReportHeader;
        private PageHeader PageHeader;
        private TextBox ReportTitle;
        private TextBox AttributeDescription;
        private TextBox RatingOptionsSummary;
        private Label ComponentHeading;
        private Label ReasonsHeading;
        private GroupHeader AreaGroupHeader;
        private GroupHeader MapUnitGroupHeader;
        private GroupHeader ComponentGroupHeader;
        private TextBox ComponentName;
        private Detail Detail;
        private TextBox Reason;
        private PageFooter PageFooter;
        private TextBox VersionText;
        private TextBox PageNum;
        private ReportFooter ReportFooter;
        private TextBox RatingOptions;
        private TextBox AggregationMethodDescription;
        private TextBox TiebreakAndNullsDescription;


        public void InitializeReport()
        {
            // Reads the layout from the named resource in this type's assembly; the section
            // lookups below throw if a named section is missing.
            this.LoadLayout(this.GetType(), "DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.rptAggregation.rpx");
            this.ReportHeader = ((GrapeCity.ActiveReports.SectionReportModel.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((GrapeCity.ActiveReports.SectionReportModel.PageHeader)(this.Sections["PageHeader"]));
            this.AreaGroupHeader = ((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)(this.Sections["AreaGroupHeader"]));
            this.MapUnitGroupHeader = ((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)(this.Sections["MapUnitGroupHeader"]));
            this.ComponentGroupHeader = ((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)(this.Sections["ComponentGroupHeader"]));
            this.Detail = ((GrapeCity.ActiveReports.SectionReportModel.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((GrapeCity.ActiveReports.SectionReportModel.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((GrapeCity.ActiveReports.SectionReportModel.ReportFooter)(this.Sections["ReportFooter"]));
            // Controls are fetched by position, so the indices must follow the layout's control
            // order; for example, ReportHeader index 2 and ReportFooter index 0 are not used here.
            this.ReportTitle = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportHeader.Controls[0]));
            this.AttributeDescription = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportHeader.Controls[1]));
            this.RatingOptionsSummary = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportHeader.Controls[3]));
            this.ComponentHeading = ((GrapeCity.ActiveReports.SectionReportModel.Label)(this.PageHeader.Controls[3]));
            this.ReasonsHeading = ((GrapeCity.ActiveReports.SectionReportModel.Label)(this.PageHeader.Controls[4]));
            this.ComponentName = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ComponentGroupHeader.Controls[0]));
            this.Reason = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.Detail.Controls[0]));
            this.VersionText = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageFooter.Controls[0]));
            this.PageNum = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.PageFooter.Controls[1]));
            this.RatingOptions = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportFooter.Controls[1]));
            this.AggregationMethodDescription = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportFooter.Controls[2]));
            this.TiebreakAndNullsDescription = ((GrapeCity.ActiveReports.SectionReportModel.TextBox)(this.ReportFooter.Controls[3]));
            // These handlers run each time their section is formatted, after the bound controls
            // received the current row's values.
            this.ComponentGroupHeader.Format += new EventHandler(this.ComponentGroupHeader_Format);
            this.Detail.Format += new EventHandler(this.Detail_Format);
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

        /// <summary>
        /// A map unit without listed components has one row with no component, which prints no
        /// component line.
        /// </summary>
        private void ComponentGroupHeader_Format(object sender, System.EventArgs e)
        {
            ComponentGroupHeader.Visible = (ComponentName.Text.Length > 0);
        }

        /// <summary>
        /// A component without listed reasons has one row with no reason, which prints no reason
        /// line.
        /// </summary>
        private void Detail_Format(object sender, System.EventArgs e)
        {
            Detail.Visible = (Reason.Text.Length > 0);
        }

        private void PageFooter_Format(object sender, System.EventArgs e)
        {
            // For example, on page 3 this gives "Page 3 of".
            PageNum.Text = string.Format("Page {0} of", this.PageNumber);
        }
    }
}
