using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Collections;
//*****************************************************************************************
namespace DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO
{
	/// <summary>
	/// Reads row values from the tables of a DataSet.
	/// </summary>
	public class ReadDataSet
	{
		/// <summary>
		/// Static fields are held per thread, so calls on different threads each keep their
		/// own rows and columns.
		/// </summary>
		[ThreadStatic]
		private static DataRowCollection rows;
        [ThreadStatic]
        private static DataColumnCollection columns;
        [ThreadStatic]
        private static ArrayList outCollection;
        /// <summary>
        /// Returns the column text of the first row that has a value, or null when the table or
        /// column is missing; an empty table also gives null.
        /// </summary>
        public static string GetRowValue(DataSet ds, string table, string column)
        {
            string value = null;
            try
            {
                if (TabExist(ds, table))
                {
                    rows = ds.Tables[table].Rows;
		            if (ColumnExists(ds, column, table))
                    {
                        foreach (DataRow dr in rows)
                        {
                            // A DBNull cell gives null, so the first row with a value ends the loop.
                            value = dr.IsNull(column) ? null : dr[column].ToString();
		                    if( value != null)
			                {
                                return value;
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Only the message survives; the original exception type and stack trace are
                // dropped.
                throw new Exception(ex.Message);
            }
            return value;
        }
        //  Method loads an array list with row values
        public static ArrayList GetRowValues(DataSet ds, string table, string column)
        {
            // A fresh list on each call, but held in a static field, so an earlier returned list
            // stays valid while the field moves on.
            outCollection = new ArrayList();
            string value;
            try
            {
                if( TabExist(ds, table))
                {
                    rows = ds.Tables[table].Rows;
                    if (ColumnExists(ds, column, table))
                    {
                        foreach (DataRow dr in rows)
                        {
                            value = dr[column].ToString();
                            // Empty text, including DBNull cells, becomes a null entry, so the
                            // list keeps one entry per row in row order.
                            if (value != "")
                            {
                                outCollection.Add(value);
                            }
                            else
                            {
                                outCollection.Add(null);
                            }
                        }
                    }
                    else
                    {
                        // Null, not an empty list, signals a missing table or column; an existing
                        // table with no rows gives an empty list.
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return outCollection;
        }
        private static bool TabExist(DataSet ds, string tabName)
        {
            try
            {
                // Contains matches the table name without regard to case; a null ds throws and is
                // rethrown with only its message.
                if (!ds.Tables.Contains(tabName))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return true;
        }
        //
        //	Column specific methods
        //
        private static bool ColumnExists(DataSet ds, string column, string table)
        {
            // Callers check the table first, because indexing a missing table returns null and the
            // next access throws.
            columns = ds.Tables[table].Columns;
            try
            {
                if (columns != null)
                {
                    if (!columns.Contains(column))
                    {
                        return false;
                    }
                }
                else
                {
                    // Shows a message box, so this helper needs a UI thread and blocks until it is
                    // dismissed.
                    System.Windows.Forms.MessageBox.Show("The DataColumnCollection object does not reference an object.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return true;
        }	
	}
}
