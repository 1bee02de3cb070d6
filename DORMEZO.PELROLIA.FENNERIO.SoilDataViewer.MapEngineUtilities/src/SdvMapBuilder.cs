/*
 * Prepares soil data viewer results for map display. GetSdvAttributeParameters reads result
 * settings from an XML string, and SetNameParameters derives paired, unused names for the
 * shapefile and its text results file. GetTextTable writes the tab-delimited results and a
 * schema.ini section, then opens the text file as an ITable. GetSdvDBFFields, GetTable and
 * PopulateTable instead build and fill a table through the single static tableUtil.
 * AddUnclassifiedClass adds a gray class to a renderer for values that were left unclassified.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesOleDB;
using System.Collections;

using DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities;
using System.IO;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities
{
	/// <summary>
	/// Summary description for SdvMapBuilder.
	/// </summary>
	public class SdvMapBuilder: Support
	{
		/// <summary>
		/// Shared by every method here that creates fields or tables or writes rows.
		/// </summary>
		private static TableUtility tableUtil = new TableUtility();
		/// <summary>
		/// Reads the labelName column of tableName into collection. It returns true on success, and
		/// any failure is rethrown as a new Exception that carries only the original message.
		/// </summary>
		public static bool GetResults(System.Data.DataSet dataSet,
			string tableName,
			string labelName,
			ref ArrayList collection)
		{
			try
			{
				collection = BAF.FileManagement.FileIO.ReadDataSet.GetRowValues(dataSet,tableName,labelName);
			}
			catch (Exception err)
			{
				throw new Exception(err.Message);
			}
			return true;
		}
		public static void GetSdvDBFFields(ref IField[] flds, 
												string field1Name,
												string field1Type,
												string field1Size,
												string field2Name,
												string field2Type,
												string field2Size)
		{
			// A missing size, or an empty size on a text-like type, becomes 256. For example, type
			// "double" with size "" keeps an empty size and ends up as 0 below.
			if ( field2Size == null | (field2Size == "" & (field2Type.ToLower() == ("vtext")
				| field2Type.ToLower() == ("choice") | field2Type.ToLower() == ("string"))))
			{
				field2Size = "256";				
			}
			// The key field is always forced to a 10-character string, whatever the caller passes.
			field1Type = ("string");
			field1Size = "10";

			int tmpField2Size;
			if (field2Size == "")
			{
				 tmpField2Size = 0;
			}
			else
			{
				// Throws if the size is not numeric or falls outside the Int16 range.
				tmpField2Size = Convert.ToInt16(field2Size);
			}
			// flds needs at least two slots: slot 0 takes the key field and slot 1 the result
			// field.
			flds.SetValue(tableUtil.CreateField(field1Name,field1Type,Convert.ToInt16(field1Size),0,0,false,false,false,null),0);
			flds.SetValue(tableUtil.CreateField(field2Name,field2Type,tmpField2Size,0,0,false,false,true,null),1);
		}
		public static void GetTable(ref ITable table, IField[] columns, string filePath, string tableName)
		{
			// Wraps the IField array in an IFields object, because CreateTable takes that type.
			IFields flds = new ESRI.ArcGIS.Geodatabase.FieldsClass();
			tableUtil.GetFieldsObj(ref flds, columns);		
			table = tableUtil.CreateTable(tableName,filePath,flds,null);
		}
		public static void PopulateTable(ref ITable table, string insertColName, ArrayList insertData, string updateColName, ArrayList updateData)
		{
			// Insert runs first, then Update, both through the shared tableUtil.
			tableUtil.Insert(table, insertColName,insertData);
			tableUtil.Update(table,updateColName,updateData);			
		}
		public static void GetTextTable(ref ITable table, ArrayList idCollection, ArrayList resultCollection,
			string sdvColumnNameKey, string sdvResultColumnName, 
			string sdvResultColumnType,
			string dSetStorage, string fileName, ref ArrayList schemaContainer)
		{			
			IWorkspaceFactory workspaceFactory = (IWorkspaceFactory)new TextFileWorkspaceFactoryClass();
				
			// One slot more than the ids, because slot 0 holds the header row.
			string [] lineValues = new string [idCollection.Count + 1];
			lineValues[0] = sdvColumnNameKey + ("\t") + sdvResultColumnName;
			try
			{		
				int count = 0;

				foreach(string val in idCollection)
				{					
					// resultCollection must have at least as many items as idCollection. A null
					// result becomes "" and double quotes are stripped, so id "123" with result
					// "\"Well drained\"" gives "123\tWell drained".
					lineValues[count + 1] = val  + ("\t") + (resultCollection[count] + "").Replace("\"","");
					count++;
				}
				
				// Write the file 
				SetSdvResultsFile(lineValues,dSetStorage, fileName + (".txt"));
				// The section name matches the text file, so the text driver reads the header, the
				// tab delimiter and the column types from it.
				string [] sdvSchemaValues = new string [5];
				sdvSchemaValues[0] = ("[") + fileName + (".txt]");
				sdvSchemaValues[1] = "ColNameHeader=True";
				sdvSchemaValues[2] = "Format=TabDelimited";
				// Width 10 matches the 10-character key field used in GetSdvDBFFields.
				sdvSchemaValues[3] = "Col1=" + sdvColumnNameKey + (" Char Width 10");
				sdvSchemaValues[4] = "Col2=" + sdvResultColumnName + (" ") + GetTextFileFieldType(sdvResultColumnType);
				schemaContainer.Add(sdvSchemaValues);
				// SetSdvSchemaFile appends when schema.ini already exists, so sections for several
				// results build up in one file.
				SetSdvSchemaFile(sdvSchemaValues,dSetStorage,"schema.ini");
			
				// Create a table from a text file 
				table = null;
				table = GetTableFromWorkspace(ref workspaceFactory, dSetStorage, fileName);

			}
			finally
			{
				// Releases the COM factory even when writing or opening fails.
				GeneralUtilities.GCComObject(workspaceFactory);
				workspaceFactory = null;
			}
		}
		private static ITable GetTableFromWorkspace(ref IWorkspaceFactory workspaceFactory, string filePath, string fileName)
		{
			IFeatureWorkspace workspace = null;
			ITable table = null;
			// table was just set to null, so this branch always runs.
			if (table == null) 
			{
				workspace = workspaceFactory.OpenFromFile(filePath, -1) as IFeatureWorkspace;
				table = workspace.OpenTable(fileName + (".txt"));
			}
			// Only the workspace is released; the opened table goes back to the caller.
			GeneralUtilities.GCComObject(workspace);
			return table;
		}
		
		public static string GetTextFileFieldType(string type)
		{
			string textType =  "text";
			try
			{			
				// Matching ignores case; "SmallInt", for example, yields "Integer". Any unlisted
				// type falls back to "Text".
				switch(type.ToLower())
				{                   
					case("vtext"): 
					case("choice"):
					case("string"): 
						textType = ("Text");
						break;
					case("number"):
					case("integer"):
					case("int"):
						textType = ("Integer");
						break;
					case("smallint"):
					case("smallinteger"):
						textType = ("Integer");
						break;
					case("float"):
					case("double"):
						textType = ("Double");
						break;
					default:
						textType = ("Text");
						break;
				}


			}
			catch(Exception err)
			{
				// A null type fails at ToLower and is wrapped here.
				throw new ApplicationException("An error occurred retrieving the column data type.",err);
			}
			return textType;
		}

		/// <summary>
		///	Create the sdv results file in the map engine's supporting files directory.
		/// </summary>
		/// <param name="lineValues"></param>
		/// <param name="filePath"></param> 
		/// <param name="fileName"></param> 
		public static void SetSdvResultsFile(string [] lineValues, string filePath, string fileName)
		{
            BAF.FileManagement.FileIO.FileIOManager fileUtil = new BAF.FileManagement.FileIO.FileIOManager(filePath + '/' + fileName);
			int count = 0;
			foreach(string values in lineValues)
			{
				// Because count++ is post-increment, only the first line can overwrite, and only
				// when the file does not yet exist. Otherwise every line is appended to the
				// existing content.
				if (count++ == 0 && !(fileUtil.Exists))
				{
					fileUtil.WriteFile(values,false);
				}
				else
				{
					fileUtil.WriteFile(values,true);
				}
			}

		}
		/// <summary>
		///	Create the sdv results schema file in the map engine's supporting files directory.
		/// </summary>
		/// <param name="lineValues"></param>
		/// <param name="filePath"></param> 
		/// <param name="fileName"></param> 
		public static void SetSdvSchemaFile(string [] lineValues, string filePath, string fileName)
		{
            BAF.FileManagement.FileIO.FileIOManager fileUtil = new BAF.FileManagement.FileIO.FileIOManager(filePath + '/' + fileName);
			int count = 0;
			foreach(string values in lineValues)
			{
				if (count++ == 0 && !(fileUtil.Exists))
				{
					fileUtil.WriteFile(values,false);
				}
				else
				{
					fileUtil.WriteFile(values,true);
				}
			}
		}
		public static void AddUnclassifiedClass(IFeatureRenderer renderer, string fieldName, string notRatedPhrase, string unclassifiedLabel, ArrayList unclassifiedValues)
		{
			// Class-breaks renderers hand the exclusion to RendererUtility. Unique-value renderers
			// get a class built here.
			if ((renderer is ESRI.ArcGIS.Carto.IClassBreaksRenderer) == true)
			{
				IClassBreaksRenderer classBreaksRenderer = renderer as IClassBreaksRenderer;
				RendererUtility.ExcludeData(ref classBreaksRenderer, fieldName,unclassifiedValues,unclassifiedLabel, true); 
			}
			else if ((renderer is ESRI.ArcGIS.Carto.IUniqueValueRenderer) == true)
			{
				int [] color = new int[3]{0,0,0}; 
				ISimpleFillSymbol simpleFillSymbol = SymbologyUtility.GetFillSymbol(0, Convert.ToDecimal(0.4), color, true);
				RgbColor rgbColor = new RgbColorClass();
				rgbColor.Red = 220;
				rgbColor.Green = 220;
				rgbColor.Blue = 220;
				// The gray 220,220,220 color replaces the black passed to GetFillSymbol.
				simpleFillSymbol.Color = rgbColor;
				
				IUniqueValueRenderer uniqueValueRendererer = renderer as IUniqueValueRenderer;
				bool nullIsRated = false;
				string nullValue = null;
				// Searches for an existing class labeled with the not-rated phrase. If one is
				// found, that value becomes the target for all unclassified values, and the phrase
				// is removed from the caller's list so it is not added twice.
				for (int i = 0; i != uniqueValueRendererer.ValueCount; i++)
				{
					string val = uniqueValueRendererer.get_Value(i);
					string labelVal = uniqueValueRendererer.get_Label(val);
					if (labelVal == notRatedPhrase) // check if null is a rating
					{
						nullIsRated = true; 
						nullValue = val;
						if (unclassifiedValues.Contains(notRatedPhrase))
							unclassifiedValues.Remove(notRatedPhrase);

						break;
					}
				}

				int unclassRangeCount = 0;
				string newCategory = null;
				foreach (string unclassVal in unclassifiedValues)
				{
					
					
					// With no not-rated class, the first unclassified value becomes a new gray
					// class and later values are referenced to it. For example, ["A","B"] adds
					// class A, and B shares A's symbol and label.
					if (unclassRangeCount++ > 0 || nullIsRated == true)
					{
						if (nullIsRated == true)
						{
							uniqueValueRendererer.AddReferenceValue(unclassVal,nullValue);
						}
						else
						{
							uniqueValueRendererer.AddReferenceValue(unclassVal,newCategory);
						}
					}
					else
					{
						uniqueValueRendererer.AddValue(unclassVal,fieldName,simpleFillSymbol as ISymbol);
						uniqueValueRendererer.set_Label(unclassVal,unclassifiedLabel);
						uniqueValueRendererer.set_Symbol(unclassVal,simpleFillSymbol as ISymbol);
						newCategory = unclassVal;
					}
				}
			}
		}
		public static void SetNameParameters(ref string dSetNam, ref string dbfFileNam, string dSetStorage)
		{
			int dSetNamID = -1;
			int dbfFileNamID = -1;
			string [] spaceDelimiters = new string [8] {(" "),("-"),("("),(")"),("/"),("''"),(","),(":")};
			// Equal names, ignoring case, get "_dbf" so the two files stay distinct.
			if (dSetNam.ToLower() == dbfFileNam.ToLower())
			{
				dbfFileNam = dbfFileNam + ("_dbf");
			}
			// Each listed character, including the doubled single quote, becomes an underscore in
			// both names.
			foreach(string strVal in spaceDelimiters)
			{
				dSetNam = dSetNam.Replace(strVal,("_"));
				dbfFileNam = dbfFileNam.Replace(strVal,("_"));
			}
			// Get the numeric value of the first appended file name counter 
			dSetNamID = GetUniqFileID(dSetNam,dSetStorage,(".shp"));
			dbfFileNamID = GetUniqFileID(dbfFileNam,dSetStorage,(".txt"));
			// When either file exists, both names get the same suffix, the larger of the two IDs,
			// so the shapefile and text file stay paired. For example, with Drainage.shp and
			// Drainage_2.shp present and no text file, the IDs are 3 and -1, and both names end in
			// "_3".
			if (!(dSetNamID == -1 & dbfFileNamID == -1))
			{
				if (dSetNamID > dbfFileNamID)
				{
					dSetNam = dSetNam + ("_") + dSetNamID;
					dbfFileNam = dbfFileNam + ("_") + dSetNamID;
				}
				else if	(dSetNamID < dbfFileNamID)
				{
					dSetNam = dSetNam + ("_") +  dbfFileNamID;
					dbfFileNam = dbfFileNam  + ("_") + dbfFileNamID;			
				}
				else if	(dSetNamID == dbfFileNamID)
				{
					dSetNam = dSetNam + ("_") +  dSetNamID;
					dbfFileNam = dbfFileNam  + ("_") + dbfFileNamID;			
				}
			}
		}
		/// <summary>
		/// Returns -1 when the base file is absent. Otherwise it returns the first counter,
		/// starting at 2, for which name_N with the extension does not exist.
		/// </summary>
		private static int GetUniqFileID(string fileNam, string filePath, string fileExt)
		{
			FileInfo fileUtil = new FileInfo(filePath + '/' + fileNam + fileExt);
			string appendFileName = fileNam;
			int count = 2;
			int returnCount = -1;
			if (fileUtil.Exists)
			{
				while (fileUtil.Exists)
				{
					returnCount = count;
					appendFileName = fileNam + ("_") + count++;
					fileUtil = new FileInfo(filePath + '/' + appendFileName + fileExt);
				}
			}
			else
			{
				return -1;
			}
			return returnCount;
		}	

		public static void GetSdvAttributeParameters(string attributeXML,  
			     ref string dSetDisplayNam,
				 ref string sdvResultOptions,
				 ref string sdvResultColumnType ,
			     ref string sdvResultColumnSize ,
				 ref string sdvResultColumnName ,
				 ref string sdvDisplayValuesPrec,
				 ref string sdvNotRatedPhrase, 
				 ref bool   sdvNullsReplaced)
		{
			const int precisionDiff = 1;
			string sdvNullsReplVal = null;

			// sdvNotRatedPhrase and sdvNullsReplaced are not cleared here, so the caller's values
			// survive if not overwritten.
			dSetDisplayNam = null;  
			sdvResultOptions = null; 
			sdvResultColumnType = null; 
			sdvResultColumnSize = null; 
			sdvResultColumnName = null; 
			sdvDisplayValuesPrec = null;
			System.Xml.XmlDocument settings = new System.Xml.XmlDocument();
			// With a null resolver, no external resources named in the XML are fetched.
			settings.XmlResolver = null;

			settings.LoadXml(attributeXML);
			// Each required element must be present, or SelectSingleNode returns null and
			// InnerText throws.
			sdvResultOptions = settings.SelectSingleNode(".//ResultOptions").InnerText; 
			dSetDisplayNam = settings.SelectSingleNode(".//ResultTheme").InnerText; 
			sdvResultColumnType = settings.SelectSingleNode(".//ResultType").InnerText; 
			sdvResultColumnSize = settings.SelectSingleNode(".//ResultSize").InnerText; 
			sdvResultColumnName = settings.SelectSingleNode(".//ResultColumnName").InnerText;
			try
			{
				// NullsReplaced is optional. If it is missing, the value stays null and the flag
				// ends up false.
				sdvNullsReplVal = settings.SelectSingleNode(".//NullsReplaced").InnerText;
			}
			catch (Exception)
			{}
			// Only the exact text "True" sets the flag.
			if (sdvNullsReplVal == "True")
				sdvNullsReplaced = true;
			else
				sdvNullsReplaced = false;


			string tmpNotRatedPhrase = settings.SelectSingleNode(".//NotRatedPhrase").InnerText;
			// An empty phrase leaves the caller's phrase unchanged.
			if (tmpNotRatedPhrase != "")
			{
				sdvNotRatedPhrase = tmpNotRatedPhrase;
			}
			string iSdvPrec = settings.SelectSingleNode(".//ResultPrecision").InnerText;
			if (iSdvPrec != "")
			{
				// Precision is raised by precisionDiff: "2" becomes "3", and an empty value gives
				// "1". Non-numeric text throws.
				sdvDisplayValuesPrec = (Convert.ToInt32(iSdvPrec) + precisionDiff).ToString();
			}
			else
			{
				sdvDisplayValuesPrec = precisionDiff.ToString();
			}
		}
	}
}
