/*
 * Fills a table with aggregated soil ratings for every map unit in one survey area, running as a
 * SQL Server CLR stored procedure. It reads the area's map unit keys in sequence order and creates
 * one new row per key in an in-memory copy of the target table. Then, for each column configured
 * for that table, it loads the attribute definition, aggregation settings and constraints, and
 * runs the aggregation once over all keys. It copies each key's value into that column and inserts
 * all rows in a single update at the end. Any error is sent to the caller and rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;
namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine
{
    public class AggregateTableGenerator
    {
        /// <summary>
        /// Fills an aggregate table with one row per map unit of a survey area and the aggregated value of each configured column
        /// </summary>
        /// <param name="tableName">The physical name of the aggregate table to fill</param>
        /// <param name="areasymbol">The area symbol of the survey area whose map units are aggregated</param>
        [SqlProcedure]
        public static void GenerateTable(string tableName, string areasymbol)
        {
            try
            {
                // The context connection reuses the calling session inside the server, so every
                // query here runs in the caller's transaction and permissions.
                using (SqlConnection conn = new SqlConnection("context connection=true"))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("select mukey from legend join mapunit on legend.lkey = mapunit.lkey where areasymbol = @areasym order by museq", conn);
                    cmd.Parameters.AddWithValue("@areasym", areasymbol);
                    SqlDataReader dr = cmd.ExecuteReader();
                    List<int> mukeys = new List<int>();
                    while (dr.Read())
                    {
                        // Convert.ToInt32 throws on a null or non-numeric key, which ends the
                        // procedure through the catch block before anything is written.
                        mukeys.Add(Convert.ToInt32(dr[0]));
                    }
                    // Only one reader can be open on the context connection, so this one is closed
                    // before the adapter queries the target table.
                    dr.Close();

                    DataTable tbl = new DataTable();
                    // QuoteIdentifier brackets the name and escapes any closing bracket inside it.
                    // FillSchema loads only columns and keys, not rows, so tbl starts empty.
                    SqlDataAdapter da = new SqlDataAdapter("select * from " + new SqlCommandBuilder().QuoteIdentifier(tableName), conn);
                    da.FillSchema(tbl, SchemaType.Mapped);
                    // The builder derives the insert command from the select, which da.Update
                    // needs for the rows added below.
                    SqlCommandBuilder builder = new SqlCommandBuilder(da);
                    foreach (int mukey in mukeys)
                    {
                        DataRow row = tbl.NewRow();
                        // Only mukey is set here; every other column keeps its default until the
                        // column loop fills it. The target table must have a column named mukey.
                        row["mukey"] = mukey;
                        tbl.Rows.Add(row);
                    }
                    cmd = new SqlCommand("select * from SDMMGT.dbo.aggtabcol where TablePhysicalName = @tableName", conn);
                    // A null table name is sent as a SQL NULL, and the equality filter then
                    // matches no settings rows.
                    cmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
                    // The column settings are loaded into memory first, so the loop can run
                    // further commands on the same context connection.
                    DataTable attributeColumns = new DataTable();
                    attributeColumns.Load(cmd.ExecuteReader());
                    DataTableReader attributeReader = attributeColumns.CreateDataReader();
                    while (attributeReader.Read())
                    {
                        string columnPhysicalName = attributeReader["ColumnPhysicalName"].ToString();
                        string attributename = attributeReader["attributename"].ToString();
                        DataTable attributeTable = new DataTable();
                        SqlDataAdapter attributeTableAdapter = new SqlDataAdapter("select * from SDMMGT.dbo.sdvattribute where attributename = @attributename", conn);
                        attributeTableAdapter.SelectCommand.Parameters.AddWithValue("@attributename", attributename);
                        attributeTableAdapter.Fill(attributeTable);
                        if (attributeTable.Rows.Count == 0)
                        {
                            // Throwing here skips the final update, so an unknown attribute means
                            // no rows are written at all.
                            throw new ApplicationException("SDV attribute name not found: " + attributename);
                        }
                        DataRow attributeInformation = attributeTable.Rows[0];
                        SDVEngineUtilities.SDVAggregationParameters aggregationParameters =
                            new SDVEngineUtilities.SDVAggregationParameters();

                        aggregationParameters.AggregationMethod = attributeReader["algorithmname"].ToString();
                        // Each setting is copied only when the column's value is not null;
                        // otherwise the parameter object keeps whatever default it has.
                        if (DBNull.Value != attributeReader["componentpercentcutoff"])
                            aggregationParameters.ComponentPercentCutoff = attributeReader["componentpercentcutoff"].ToString();
                        if (DBNull.Value != attributeReader["tiebreakrule"])
                            aggregationParameters.TiebreakRule = attributeReader["tiebreakrule"].ToString();
                        if (DBNull.Value != attributeReader["interpnullsaszeroflag"])
                            aggregationParameters.InterpretNullsAsZero = attributeReader["interpnullsaszeroflag"].ToString();
                        if (DBNull.Value != attributeReader["interpnullsaszeroflag"])
                            aggregationParameters.InterpretNullsAsZero = attributeReader["interpnullsaszeroflag"].ToString();
                        if (DBNull.Value != attributeReader["depthqualifiermode"])
                            aggregationParameters.Layers = attributeReader["depthqualifiermode"].ToString();

                        if (DBNull.Value != attributeReader["layerdepthtotop"])
                            aggregationParameters.DepthTop = attributeReader["layerdepthtotop"].ToString();
                        if (DBNull.Value != attributeReader["layerdepthtobottom"])
                            aggregationParameters.DepthBot = attributeReader["layerdepthtobottom"].ToString();

                        if (DBNull.Value != attributeReader["beginningmonth"])
                            aggregationParameters.MonthBeg = attributeReader["beginningmonth"].ToString();
                        if (DBNull.Value != attributeReader["endingmonth"])
                            aggregationParameters.MonthEnd = attributeReader["endingmonth"].ToString();

                        // The depth unit comes from the attribute definition row, not from the
                        // column settings.
                        if (DBNull.Value != attributeInformation["layerdepthuom"])
                            aggregationParameters.DepthUOM = attributeInformation["layerdepthuom"].ToString();

                        DataTable secondaryConstraintTable = new DataTable();
                        attributeTableAdapter = new SqlDataAdapter("select * from SDMMGT.dbo.aggtabcolconstraint where TablePhysicalName = @tablePhysicalName and ColumnPhysicalName = @columnPhysicalName", conn);
                        attributeTableAdapter.SelectCommand.Parameters.AddWithValue("@tablePhysicalName", attributeReader["TablePhysicalName"].ToString());
                        attributeTableAdapter.SelectCommand.Parameters.AddWithValue("@columnPhysicalName", attributeReader["ColumnPhysicalName"].ToString());
                        attributeTableAdapter.Fill(secondaryConstraintTable);
                        if (secondaryConstraintTable.Rows.Count > 0)
                        {
                            // The arrays are paired by index: PrimaryConstraint[j] and
                            // SecondaryConstraint[j] come from the same constraint row. For
                            // example, two constraint rows give two-element arrays. With no rows,
                            // both arrays are left unset.
                            aggregationParameters.PrimaryConstraint = new string[secondaryConstraintTable.Rows.Count];
                            aggregationParameters.SecondaryConstraint = new string[secondaryConstraintTable.Rows.Count];
                            for (int j = 0; j < secondaryConstraintTable.Rows.Count; j++)
                            {
                                aggregationParameters.PrimaryConstraint[j] = secondaryConstraintTable.Rows[j]["primaryconstraintvalue"].ToString();
                                aggregationParameters.SecondaryConstraint[j] = secondaryConstraintTable.Rows[j]["secondaryconstraintvalue"].ToString();
                            }
                        }

                        // The aggregation runs once per configured column, covering all map units
                        // at once rather than one key at a time.
                        DataTable results = SDVEngineUtilities.RunAggregation(conn, SDVEngineUtilities.SDVDatabaseModel.SoilDataMart, attributeInformation, aggregationParameters, mukeys.ToArray()).Tables["Results"];
                        // Only a value whose text is exactly "1" selects the percentage; null or
                        // any other value selects the rating.
                        bool isMupercent = attributeReader["reportmupercent"].ToString() == "1";

                        foreach (DataRow row in tbl.Rows)
                        {
                            // The key is matched as text, e.g. mukey 123 gives the filter
                            // mukey='123'. If several result rows match, only the first is used.
                            DataRow[] mukeyRows = results.Select("mukey='" + row["mukey"] + "'");
                            if (mukeyRows.Length == 0)
                            {
                                // A map unit that the aggregation returned nothing for gets a null
                                // in this column.
                                row[columnPhysicalName] = DBNull.Value;
                            }
                            else
                            {
                                row[columnPhysicalName] = isMupercent ? mukeyRows[0]["pctofmapunit"] : mukeyRows[0]["rating"];
                            }
                        }
                    }
                    // All rows are in the Added state, so this one call inserts them, one per map
                    // unit. If an earlier step fails, it never runs.
                    da.Update(tbl);
                }
            }
            catch (Exception ex)
            {
                // Pipe.Send returns the text to the client as a message, separate from the error
                // raised by the rethrow.
                SqlContext.Pipe.Send(ex.Message);
                // The stack trace follows the message so the caller sees where the failure
                // happened; the exception is then rethrown, so the procedure ends with an error status.
                SqlContext.Pipe.Send(ex.StackTrace);
                // A bare throw keeps the original stack trace on the exception.
                throw;
            }
        }
    };
}
