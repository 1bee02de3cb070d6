using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.FileManagement.FileIO
{
	/// <summary>
	/// This class contains method for readin values from a dataset.
	/// </summary>
	public class ReadDataSet
	{
		static DataRowCollection rows = null;
		static DataColumnCollection columns= null;
		static ArrayList outCollection = null;
 
		/// <summary>
		/// This method searches a memory for an object using a lookup
		/// table id.
		/// </summary>
		/// <returns>The first row value if found otherwise returns NULL.</returns>
		public static string GetRowValue(DataSet ds, string table, string column)
		{
			string values = null;
			try
			{
				if (!TabExist(ds, table))
					return null;

				rows = ds.Tables[table].Rows;
            

				if (!ColumnExists(ds, column, table))
					return null;

				foreach(DataRow row in rows)
				{
					values =  row.IsNull(column) ? null : row[column].ToString();
					if(values != null)
						return values;        
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return values;
		}

    
		/// <summary>
		/// This method searches memory for rows.
		/// </summary>
		public static ArrayList GetRowValues(DataSet ds, string table, string column)
		{
			outCollection = new ArrayList();
			string values = null;
			try
			{
				if (!TabExist(ds, table))
					return null;

				rows = ds.Tables[table].Rows;
            
				if (!ColumnExists(ds, column, table))
					return null;

				foreach(DataRow row in rows)
				{
					values =  row[column].ToString();
					if(values != "")
						outCollection.Add(values);        
					else
						outCollection.Add(null);
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return outCollection;
		}

		/// <summary>
		/// This method determines whether a table exists in a dataset.
		/// </summary>
		/// <param name="tabName">Name of table to search for</param>
		static bool TabExist(DataSet ds, string tabName)
		{
			try
			{
				if (!ds.Tables.Contains(tabName))
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return true;
		}


		static bool ColumnExists(DataSet ds, string column, string table)
		{
			columns = ds.Tables[table].Columns;

			try
			{
				if (columns!= null)
				{
					if (!columns.Contains(column))
					{
						return false;
					}
				}
				else
				{
					MessageBox.Show("The DataColumnCollection object does not reference an object.");
					return false;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return true;
		}
	}
}
