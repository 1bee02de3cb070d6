using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesOleDB;

using DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO;
using DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities
{
	public class Support
	{
		#region Constructor

		public Support()
		{
		}

		#endregion

		#region Public Methods

		// CreateShapeFile
		//
		// Method will create  a shapefile based on the extent of the user specified
		// layer.
		//
		// Input:
		//	ESRI.ArcGIS.Carto.IMap map: Currently loaded map in ArcMap Session.
		// 	string path: The path to save the new feature class. Path should not
		//			include the file name.
		//	string shapeFileNam: The file name (without extensions) of the new
		//			shapefile that will be created.
		//	string shapeFileNameAlias: The file name alias of the new shapefile that
		//			will be created.
		//	string columnVerification: The column to use to verify if the selected layer
		//			is in our current application's layer set.
		// Output:
		//	bool: Return True if all went well, false if there was a problem.
		public static bool CreateShapeFile(IMap map,
			string path,
			string shapeFileNam,
			string shapeFileNameAlias,
			string columnVerification)
		{
			IFeatureLayer featureLayer = null;
			IFeatureLayer currentFeatureLayer = null;

			GeneralUtilities geoUtil = new GeneralUtilities();

			// Get the current selected feature layer in the map
			// that matches through the input column, inputColumn
			GetTemplateFeatureLayer(map, out currentFeatureLayer, columnVerification);
			try
			{
				// No selected layer matching columnVerification means nothing is created and false
				// is returned.
				if (currentFeatureLayer != null)
				{
					IFields fields = (IFields)currentFeatureLayer.FeatureClass.Fields;
					IFeatureClass featureClass = null;

					// Create the new feature class to edit
					if (geoUtil != null)
					{
						featureClass = geoUtil.CreateShapefile(fields, path, shapeFileNam);
					}

					// Now that new feature class has been created create the shapes in the feature class
					if (featureClass != null)
					{
						if (geoUtil.MergeShapes(map, featureClass, shapeFileNam, path, true, -1, -1))
						{
							featureLayer = new FeatureLayerClass();
							featureLayer.FeatureClass = featureClass;
							featureLayer.Name = shapeFileNameAlias;

							// Add the shapefile to the map
							geoUtil.AddMapLayer(map, featureLayer);
						}
						else
						{
							// delete shape file, there was a problem.
							DeleteShapefile(path, shapeFileNam);
							return false;
						}
					}
					else
					{
						// Delete shape files from the temp location, there was a problem.
						DeleteShapefile(path, shapeFileNam);
						return false;
					}
				}
				else
					return false;
			}
			catch(Exception e)
			{
				// Re-throw information for above class to catch
				throw e;
			}

			return true;
		}

		// CreateShapeFile
		//
		// Method will create  a shapefile based on the extent of the user specified
		// layer.
		//
		// Input:
		//	ESRI.ArcGIS.Carto.IMap map: Currently loaded map in ArcMap Session.
		// 	string path: The path to save the new feature class. Path should not
		//			include the file name.
		//	string shapeFileNam: The file name (without extensions) of the new
		//			shapefile that will be created.
		//	string shapeFileNameAlias: The file name alias of the new shapefile that
		//			will be created.
		//	string columnVerification: The column to use to verify if the selected layer
		//			is in our current application's layer set.
		// Output:
		//	bool: Return True if all went well, false if there was a problem.
		public static bool CreateShapeFile(IMap map,
			ILayer layer,
			string path,
			string shapeFileNam,
			string shapeFileNameAlias,
			string columnVerification)
		{
			// Both the map and the layer must be supplied. A layer that is not a feature layer
			// returns false without creating anything.
			if ((map == null) || (layer == null))
				throw new ArgumentNullException();

			IFeatureLayer featureLayer = null;
			IFields fields = null;
			IFeatureClass featureClass = null;
			IFeatureLayer currentFeatureLayer = layer as IFeatureLayer;
			GeneralUtilities geoUtil = new GeneralUtilities();

			try
			{
				if (currentFeatureLayer != null)
				{
					fields = currentFeatureLayer.FeatureClass.Fields;
					//create shell of a shapefile
					if (geoUtil != null)
					{
						featureClass = geoUtil.CreateShapefile(fields, path, shapeFileNam);
					}
					
					// Now that new feature class has been created create the shapes in the feature class
					if (featureClass != null)
					{
						//add the right shapes...... fetch shapes from joined layers
						if (geoUtil.CopyShapes(layer as IFeatureLayer,  shapeFileNam, path, true))
						{
							featureLayer = new FeatureLayerClass();
							featureLayer.FeatureClass = featureClass;
							featureLayer.Name = shapeFileNameAlias;

							// Add the shapefile to the map
							geoUtil.AddMapLayer(map, featureLayer);
						}
						else
						{
							// delete shape file, there was a problem.
							DeleteShapefile(path, shapeFileNam);
							return false;
						}
					}
					else
					{
						// Delete shape files from the temp location, there was a problem.
						DeleteShapefile(path, shapeFileNam);
						return false;
					}
				}
				else
					return false;
			}
			catch(Exception e)
			{
				// Re-throw information for above class to catch
				throw e;
			}
			finally
			{
				//cleanup com objects
				GeneralUtilities.GCComObject(featureLayer);
				GeneralUtilities.GCComObject(fields);
				GeneralUtilities.GCComObject(featureClass);
			}

			return true;
		}
		#endregion

		#region Internal Methods

		// GetTemplateFeatureLayer
		//
		// GetTemplateFeatureLayer - this method will get the active map feature layer.
		//
		// Input:
		//	IMap map: Current map open.
		//	out IFeatureLayer: Output feature layer.
		//	string columnVerification: The column to use to verify if the selected layer
		//			is in our current application's layer set.
		// Output:
		//	IFeatureLayer
		private static void GetTemplateFeatureLayer(IMap map, out IFeatureLayer fl, string columnVerification)
		{
			LayerUtility layerUtility = new LayerUtility();
			// The cast yields null when the found layer is not a feature layer, and the caller
			// treats that the same as finding no layer.
			fl = layerUtility.GetLayerWithSelectedFeatures(map, columnVerification) as IFeatureLayer;
		}	// end of GetTemplateFeatureLayer

		// DeleteShapefile
		//
		// This method removes a shapefile from a given input workspace.
		//
		// Input:
		// 	string filePath: The path to the shapefile
		//	string fileNam: The file name of the shapefile without the .shp extension.
		// Output:
		//	None.
		public static void DeleteShapefile(string filePath, string fileNam)
		{
			// Every common shapefile component is tried. Files that do not exist are skipped, so a
			// partly created shapefile can also be removed.
			string[] fileExtenstionToRemove = {".dbf", ".shx", ".shp", ".sbn", ".sbx", ".prj"};

			// set up a file info object and see if the file exist
			foreach (string fileExtension in fileExtenstionToRemove)
			{
				// filePath must not end with a backslash, because one is added here between the
				// path and the name.
				FileInfo fi = new FileInfo(filePath + @"\" + fileNam + fileExtension);
				// If the file exist in the passed temporary storage directory; remove it.
				if (fi.Exists)
				{
					fi.Delete();
				}
			}
		} // end of DeleteShapefile

        /// <summary>
        /// This function checks to determine if another SSURGO map application is running.
        /// It is determined that another SSURGO map application is running by reading
        /// all the Map Application Status files that the application places within the common
        /// XML temporary storage location. The file contain information for each instantiation
        /// of the application and the ESRI applications that may be running. If the application
        /// exist then the user will be prompted to choose whether or not to continue.
        /// </summary>
        /// <param name="tempStorage">The location of the temporary storage.</param>
        /// <param name="parentProcessName">The name of the process for the original windows application that started all SSURGO Map Application Status .Net.</param>
        /// <returns>bool</returns>
        public static bool CheckForActiveProcess(string tempStorage, string searchFilePattern, string parentProcessName)
        {
            DirectoryInfo tempDir = new DirectoryInfo(tempStorage);
            bool appIsOpen = false;
            MapApplicationStatus mapAppStartStatus = new MapApplicationStatus();

            try
            {
                // The current process is left out of the id list, so this instance's own status
                // rows never count as another active instance.
                long currentId = Process.GetCurrentProcess().Id;
                ArrayList mapProcessIds = null;
                GetProcessIds(out mapProcessIds, parentProcessName, currentId);

                foreach (FileInfo masXml in tempDir.GetFiles(searchFilePattern))
                {
                    if (masXml.Exists)
                    {
                        // read the xml file into the dataset
                        try
                        {
                            // The same dataset is reused for every file. ReadXml merges into it,
                            // so rows from files read earlier are checked again on later passes.
                            mapAppStartStatus.ReadXml(tempStorage + @"\" + masXml.Name);
                        }
                        catch (Exception)
                        {
                            // Delete the file, it was corrupted...
                            masXml.Delete();
                        }

                        // search xml for PROCESS.ProcessId
                        foreach (MapApplicationStatus.PROCESSRow row in mapAppStartStatus.PROCESS.Rows)
                        {
                            if (row != null)
                            {
                                // If the IsModuleActive equals true then check the ProcessId to
                                // determine whether this application should be ignored.
                                bool isModuleActive = Convert.ToBoolean(row.ModuleIsActive);
                                // An application is active only when its module is marked active
                                // and its process id belongs to a running process with the given
                                // name other than this one.
                                bool isContained = mapProcessIds.Contains(row.ProcessId);
                                if ((isModuleActive) && (isContained))
                                {
                                    appIsOpen = true;
                                    // This break only leaves the row loop. Remaining files are
                                    // still read, but the result stays true.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                mapAppStartStatus.Dispose();
            }

            return appIsOpen;
        }

		// RemoveMASObjectLayer
		//
		// This method removes an application generated log information from the collected storage in the
		// MapApplicationStatus file.
		//
		// Input:
		//	MapApplicationStatus
		//	MapApplicationStatus.LAYERRow
		//	bool
		// Output:
		//	bool
		public static bool RemoveMASObjectLayer(ref MapApplicationStatus mapAppStatus, IFeatureLayer featLayer, bool allLayers)
		{
			// A specific layer combined with allLayers is refused and returns false before
			// anything changes.
			if ((featLayer != null) && allLayers)
			{
				return false;
			}

			// This method removes the MapApplicationStatus.LAYER row from the
			// MapApplicationStatus.PROCESS row. The method looks for references to
			// WorkspacePath and SourceName to determine if the row should be removed
			// from the MapApplicationStatus file

			string workspace = null;
			string sourceName = null;

			// The purpose of this for loop is to only remove MapApplicationStatus rows from
			// the active process.
			if (mapAppStatus.PROCESS.Count > 0)
			{
				foreach (MapApplicationStatus.PROCESSRow processRow  in mapAppStatus.PROCESS.Rows)
				{
					// Rows are removed only when the status holds a PROCESS row for the current
					// process. Otherwise nothing changes, and true is still returned.
					if (processRow.ProcessId == Process.GetCurrentProcess().Id)
					{
						if (mapAppStatus.LAYER.Count > 0)
						{
							if (!allLayers)
							{
								// When allLayers is false, featLayer must identify a layer,
								// because its workspace and source name select the row to remove.
								workspace = LayerUtility.GetDataSourceWorkspace(featLayer);
								sourceName = LayerUtility.GetDataSourceName(featLayer);

								// Remove MapApplicationStatus row since we have the workspace and source name.
								foreach (MapApplicationStatus.LAYERRow lyrRow in mapAppStatus.LAYER)
								{
									if ((lyrRow.SourceName == sourceName) && (lyrRow.WorkspacePath == workspace) && (lyrRow.IsProcessGenerated))
									{
										mapAppStatus.LAYER.RemoveLAYERRow(lyrRow);
										// Only the first matching generated row is removed.
										// Stopping right away also avoids continuing to enumerate
										// the table after it has changed.
										break;
									}
								}
							}
							else
							{
								// Remove all generated layers from MapApplicationStatus file
								while (mapAppStatus.LAYER.Count > 0)
								{
									// Get the layer row...
									MapApplicationStatus.LAYERRow lyrRow = mapAppStatus.LAYER[0];

									// If the layer row is valid then remove it
									// from the MapApplicationStatus file.
									if (lyrRow != null)
									{
										mapAppStatus.LAYER.RemoveLAYERRow(lyrRow);
									}
								}
							}
						}
					}
				}
			}
			return true;
		}	// end of RemoveMASObjectLayer

		/// <summary>
		/// Marked one-way for remoting, so a remote caller does not wait for the write and gets no
		/// exception back. Errors are only shown in a message box.
		/// </summary>
		[OneWay()]
		public static void SetMAS(MapApplicationStatus inAppStatus, string filePathFileName)
		{
			FileIOManager fileWriter = new FileIOManager(filePathFileName);
			Boolean isHeaderOfFile = false;
			Boolean foundProcess = false;

			MapApplicationStatus mapAppStatus = new MapApplicationStatus();

			try
			{
				long processId = -1;
				if(inAppStatus.PROCESS.Count > 0)
					processId = inAppStatus.PROCESS[0].ProcessId;

				// see if file exist
				if (fileWriter.Exists)
				{
					mapAppStatus.ReadXml(filePathFileName);

					foreach (MapApplicationStatus.PROCESSRow processRow in mapAppStatus.PROCESS.Rows)
					{
						if (processRow == null)
							break;

						// If ProcessId equals the ProcessId in the xml MAS then look
						// at updating the layers in that section of the xml.
						if (processRow.ProcessId == processId)
						{
							// Add the Process Module layer to the actual xml file
							foreach (MapApplicationStatus.LAYERRow layerRow in inAppStatus.LAYER)
							{
								layerRow.SetParentRow(inAppStatus.PROCESS[0]);

								// Now set the row from the input appStatus to the appStatus
								// created after reading the MAS file from disk.
								// Add the new application status layers
								Boolean found = false;
								foreach (MapApplicationStatus.LAYERRow appLayerRow in mapAppStatus.LAYER)
								{
									// A layer counts as already recorded when its source, TOC
									// name, previous TOC id and workspace all match. Matching rows
									// are not added again, so calling this repeatedly does not
									// create duplicates.
									if ((layerRow.SourceName == appLayerRow.SourceName) &&
									    (layerRow.TocName == appLayerRow.TocName) &&
										(layerRow.PreviousTocId == appLayerRow.PreviousTocId) &&
										(layerRow.WorkspacePath == appLayerRow.WorkspacePath))
									{
										found = true;
										break;
									}
								}
								if (!found)
								{
									mapAppStatus.LAYER.AddLAYERRow(
											layerRow.SourceName,
											layerRow.TocName,
											layerRow.TocId,
											layerRow.WorkspacePath,
											layerRow.IsProcessGenerated,
											layerRow.IsActiveLayer,
											layerRow.SourceDataType,
											layerRow.PreviousTocId,
											layerRow.PreviousTocName,
											layerRow.PreviousSourceName,
											layerRow.PreviousWorkspacePath,
											processRow);
								}
							}
							foundProcess = true;
							break;
						}
					}
				}

				// If this process has no section in the file, or the file does not exist, the
				// loaded data is cleared. The file is then rewritten to hold only this process and
				// its layers, so sections of other processes read from disk are not kept.
				if (!foundProcess)
				{
					// clears all data
					mapAppStatus.Clear();

					// first set the section of the xml
					if (processId != -1)
					{
						// ImportRow copies the row into mapAppStatus. The input PROCESS row must
						// exist, which the processId != -1 check ensures.
						mapAppStatus.PROCESS.ImportRow(inAppStatus.PROCESS[0]);
						foreach (MapApplicationStatus.LAYERRow layerRow in inAppStatus.LAYER)
						{
							// The parent is set on the input row before it is imported, so the
							// copied LAYER row refers to the imported PROCESS row.
							layerRow.SetParentRow(inAppStatus.PROCESS[0]);
							mapAppStatus.LAYER.ImportRow(layerRow);
						}
					}
				}
				// write xml output
				fileWriter.WriteFile(mapAppStatus.GetXml(), isHeaderOfFile);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
			finally
			{
				mapAppStatus.Dispose();
			}
		}	// end of Set Method

		// GetMASLayerTocId
		//
		// This method opens MapApplicationStatus file and returns a new TocId based off the passed
		// in TocId.
		//
		// Input:
		//	ref int: Reference to the TocId to modify.
		//	string: A string that represents the file path and fileName to write to the output xml
		//		  log.
		// Output:
		//	None.
		public static void GetMASLayerTocId(ref int inId, string filePathFileName, int processId)
		{
			FileIOManager fileReader = new FileIOManager(filePathFileName);
			MapApplicationStatus mapAppStatus = new MapApplicationStatus();

			try
			{
				if (fileReader.Exists)
				{
					mapAppStatus.ReadXml(filePathFileName);

					// Add the new application status layers
					foreach (MapApplicationStatus.PROCESSRow processRow in mapAppStatus.PROCESS.Rows)
					{
						if (processRow == null)
							break;

						if (processRow.ProcessId == processId)
						{
							foreach (MapApplicationStatus.LAYERRow appLayerRow in mapAppStatus.LAYER)
							{
								// Maps an old TOC id to its current one. Rows whose PreviousTocId
								// equals inId give the new id.
								if (appLayerRow.PreviousTocId == inId)
								{
									// Only the TocId of the last matching row survives, because
									// the loop does not stop at the first match. The value must
									// fit in a 16-bit integer, or the conversion throws.
									inId = Convert.ToInt16(appLayerRow.TocId);
								}
							}
						}
					}
				}
			}
			finally
			{
				mapAppStatus.Dispose();
			}
		}	// end of GetMASLayerTocId

		// SetMASLayerTocId
		//
		// Set the TocId to a new value.
		//
		// Input:
		//	ref int: Reference to the new to set the toc id
		//	string: A string that represents the file path and fileName to write to the output xml
		//		  log.
		//	int: The process id of the current of the current instance.
		//	MapApplicationStatus.LAYERROW: The layerrow that is to be updated.
		// Output:
		//	None.
		public static void SetMASLayerTocId(ref int inId, string filePathFileName, int processId, MapApplicationStatus.LAYERRow inLayerRow)
		{
			FileIOManager fileReader = new FileIOManager(filePathFileName);
			MapApplicationStatus mapAppStatus = new MapApplicationStatus();

			try
			{
				if (fileReader.Exists)
				{
					mapAppStatus.ReadXml(filePathFileName);

					// Add the new application status layers
					foreach (MapApplicationStatus.PROCESSRow processRow in mapAppStatus.PROCESS.Rows)
					{
						if (processRow == null)
							break;

						// The two Process Ids should be the same
						if (processRow.ProcessId == processId)
						{
							// Loop thru the LAYER rows and "Update" the row with the new TocId.
							foreach (MapApplicationStatus.LAYERRow appLayerRow in mapAppStatus.LAYER)
							{
								if (appLayerRow.TocName == inLayerRow.TocName &&
									appLayerRow.SourceName == inLayerRow.SourceName &&
									appLayerRow.WorkspacePath == inLayerRow.WorkspacePath &&
									appLayerRow.TocId == inLayerRow.TocId)
								{
									// We found the row so update.
									appLayerRow.PreviousTocId = appLayerRow.TocId;
									appLayerRow.TocId = inId;
								}
							}
						}
					}

					fileReader.WriteFile(mapAppStatus.GetXml(), false);
				}
			}
			finally
			{
				mapAppStatus.Dispose();
			}
		}	// end of SetMASLayer

		// AddMapApplicationStatusLayer
		//
		// This method add a new MapApplicationStatusRow.
		//
		// Input:
		//	MapApplicationStatus appStatus: The current MapApplicationStatus file
		//	MapApplicationStatus.LAYERRow inLayerRow: The MapApplicationStatus layer row
		//	long processId: The application process id.
		//	string filePathFileName: The MapApplicationStatus file path and file name.
		// Output:
		//	MapApplicationStatus:
		public static void AddMapApplicationStatusLayer(ref MapApplicationStatus appStatus,
			MapApplicationStatus.LAYERRow inLayerRow,
			int processId,
			string filePathFileName)
		{
			FileIOManager fileReader = new FileIOManager(filePathFileName);
			bool isHeaderOfFile = false;
			bool foundProcess = false;

			try
			{
				if (fileReader.Exists)
				{
					// ReadXml merges the file's rows into the caller's dataset rather than
					// replacing them. The finally block disposes that same caller-owned dataset
					// when the method ends.
					appStatus.ReadXml(filePathFileName);
					MapApplicationStatus.LAYERRow newLayerRow;

					// Add the new application status layers
					foreach (MapApplicationStatus.PROCESSRow processRow in appStatus.PROCESS.Rows)
					{
						if (processRow != null)
						{
							if (processRow.ProcessId == processId)
							{
								newLayerRow = appStatus.LAYER.NewLAYERRow();
								newLayerRow.SetParentRow(processRow);

								appStatus.LAYER.AddLAYERRow(
									inLayerRow.SourceName,
									inLayerRow.TocName,
									inLayerRow.TocId,
									inLayerRow.WorkspacePath,
									inLayerRow.IsProcessGenerated,
									inLayerRow.IsActiveLayer,
									inLayerRow.SourceDataType,
									inLayerRow.PreviousTocId,
									inLayerRow.PreviousTocName,
									inLayerRow.PreviousSourceName,
									inLayerRow.PreviousWorkspacePath,
									processRow);

								foundProcess = true;
								break;
							}
						}
					}
				}

				// Write new xml message to file.
				if (foundProcess)
				{
					fileReader.WriteFile(appStatus.GetXml(), isHeaderOfFile);
				}
				else
				{
					// A message is shown, and nothing is written, when the file is missing or
					// holds no section for processId.
					MessageBox.Show("This application has lost track of which layer is currently serving as the controlling soil map layer." +
						"\nPlease reestablish a controlling soil map layer before continuing.");
				}
			}
			finally
			{
				appStatus.Dispose();
			}
		}	// end of AddMapApplicationStatusLayer

		// ClearSdvMappingCache
		//
		// This method will clear all generated files, XML files, and shape files of all files EXCEPT the
		// lock files. This method will check to see if there is more than one instance of the process running
		// and if there is more that one running the method will NOT clear temporary storage.
		//
		// Input:
		//	ref MapApplicationStatus
		//	string: The directory to clear
		//	string: The process to search for so multiple instances of applications are not removed
		public static void ClearSdvMappingCache(ref MapApplicationStatus mapAppStatus, string directoryToClear, string processName)
		{
			Boolean shouldDeleteTempFiles = true;
			long myCode = Process.GetCurrentProcess().Id;
			try
			{
				// When the status has no PROCESS rows, nothing is deleted at all.
				if (mapAppStatus.PROCESS.Count > 0)
				{
					// If there is more than one instance of this application running then do NOT remove temporary files.
					foreach(MapApplicationStatus.PROCESSRow processRow in mapAppStatus.PROCESS.Rows)
					{
						if (processRow.ProcessId == myCode)
						{
							ArrayList listOfIds = null;
							GetProcessIds(out listOfIds, processName, myCode);
							// If any other process with this name is running, the temp directory
							// is left alone and only the files recorded for layers are deleted.
							if (listOfIds.Count > 0)
							{
								// Found other instances of the process running.
								// Do NOT remove temp files.
								shouldDeleteTempFiles = false;
								break;
							}
						}
					}

					// Generated files were created after the first XML log was created
					// Therefore we can look for an xml file and delete it for assurance files are cleared.
					if (shouldDeleteTempFiles)
					{
						DirectoryInfo dirInfo = new DirectoryInfo(directoryToClear);

						// Loop thru the files in the directory and remove all files.
						foreach (FileInfo file in dirInfo.GetFiles())
						{
							// Delete all files except the lock files
							if (".lock" != file.Extension)
							{
								file.Delete();
							}
						}
					}
					else
					{
						// Loop thru the Mas Xml and delete any system generated layers.
						foreach (MapApplicationStatus.LAYERRow layerRow in mapAppStatus.LAYER)
						{
							FileIOManager fileObject = new FileIOManager(layerRow.WorkspacePath + @"\" + layerRow.SourceName);
							if (fileObject.Exists && layerRow.IsProcessGenerated && (layerRow.PROCESSRow.ProcessId == myCode))
							{
								// If a folder the folder has to contain the .shp extension as well so take it
								// of anyway, therefore don't do it below
								string searchString = layerRow.SourceName.Remove(layerRow.SourceName.LastIndexOf('.'), 4) + ".*";
								foreach (FileInfo file in fileObject.FileDirectory.GetFiles(searchString))
								{
									file.Delete();
								}
							}

							// Look for any suppor files that may not have been located in the first pass
							foreach (MapApplicationStatus.SUPPORTFILERow supportRow in mapAppStatus.SUPPORTFILE)
							{
								fileObject = new FileIOManager(supportRow.WorkspacePath + @"\" + supportRow.Name);
								if (fileObject.Exists)
								{
									fileObject.DeleteFile();
								}
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				throw e;
			}

		} // end of ClearSdvMappingCache

		// CleanUpTempDir
		//
		// This method will clean the MapApplicationStatus file. It accomplishes this by finding
		// all PROCESS rows with the same Process.ProcesssId as the current instantiation, PassCode, and LAYER row
		// rows whose IsProcessGenerated flag is set to true.
		//
		// Input:
		//	MapApplicationStatus mapAppStatus: The tocEngine MapApplicationStatus file.
		//	IMap map: Current map not sure why but needed to remove dead layers.
		//	string tempStorage: Location where we system files are stored.
		//  string mapLayerXml: Name of the XML Map Application Status file.
		// Output:
		//	None.
		public static void CleanUpTempDir(MapApplicationStatus mapAppStatus,
			IMap map, 
			string tempStorage, 
			string mapLayerXml,
			bool removeFromMX)
		{
			FileIOManager fileMananger = new FileIOManager(tempStorage + @"\" + mapLayerXml);
			// clean the MapApplicationStatus file based on "Zombie" Master Application Status
			if (fileMananger.Exists)
			{
				// Get the current application instantiation identifies
				long myPid = Process.GetCurrentProcess().Id;

				// Loop thru
				int numberOfRows = mapAppStatus.LAYER.Rows.Count;

				MapApplicationStatus.LAYERRow[] layerRows = new MapApplicationStatus.LAYERRow[numberOfRows];
				int index = 0;

				// Get information for arcmap to use to remote "dead" ssurgo layers.
				int numberOfSsurgoShapeFiles = mapAppStatus.LAYER.Count;
				// Both arrays are sized to hold every LAYER row, but only the first
				// numberOfSsurgoShapeFiles slots get filled. Any remaining slots stay null when
				// they are passed to RemoveLayer.
				String[] mapLayers = new String[numberOfSsurgoShapeFiles];
				String[] sourceFiles = new String[numberOfSsurgoShapeFiles];
				numberOfSsurgoShapeFiles = 0;

				foreach (MapApplicationStatus.LAYERRow lyrRow in mapAppStatus.LAYER.Rows)
				{
					// if same process and in the right directory and was generated from this process
					FileInfo tempFileObj = new FileInfo(lyrRow.WorkspacePath + @"\" + lyrRow.SourceName);
					// Only layers generated by this process whose file still exists on disk are
					// handled. Layers from other instances are left intact.
					if ((lyrRow.PROCESSRow.ProcessId == myPid) && (tempFileObj.Exists) &&
						(lyrRow.IsProcessGenerated))
					{
						// Only shapefiles are deleted and removed from the map. Other generated
						// sources are collected in layerRows but their files are kept.
						if (tempFileObj.Extension == ".shp")
						{
							// Strips ".shp" from the file name, because DeleteShapefile adds each
							// extension itself. For example, "soils.shp" becomes "soils".
							DeleteShapefile(lyrRow.WorkspacePath, tempFileObj.Name.Remove(tempFileObj.Name.LastIndexOf('.'), 4));

							// These files are to be removed from ArcMap so set them up...
							mapLayers.SetValue(lyrRow.TocName, numberOfSsurgoShapeFiles);
							// The post-increment keeps mapLayers and sourceFiles in step, so the
							// TOC name and the source name of one layer share the same index.
							sourceFiles.SetValue(lyrRow.SourceName, numberOfSsurgoShapeFiles++);
						}

						layerRows[index++] = lyrRow;
					}

				} // end of foreach LAYERRow

				// Drop the collected rows from the status before it is written.
				for (int i = 0; i < index; i++)
				{
					mapAppStatus.LAYER.RemoveLAYERRow(layerRows[i]);
				}

				// Remove the found layers from ArcMap
				if (map != null)
				{
					LayerUtility.RemoveLayer(map, mapLayers, sourceFiles);
				}

				// write new xml to output
				fileMananger.WriteFile(mapAppStatus.GetXml(), false);
			}
		}

		// GetProcessIds
		//
		// This method will search in the process areana and find all processes that
		// match the process name.
		//
		// Input:
		//	string: process name
		// Output:
		//	array list of process ids that match the name.
		internal static void GetProcessIds(out ArrayList ids, string processName, long excludeId)
		{
			Process[] processes = Process.GetProcessesByName(processName);
			ids = new ArrayList();

			foreach(Process process in processes)
			{
				// Ids are stored as boxed long values. Callers test membership with
				// ArrayList.Contains, which compares by Equals.
				long id = process.Id;
				// The result can be empty but is never null, so callers may read Count without a
				// null check.
				if (id != excludeId)
					ids.Add(id);
			}
		}

		// GetActiveLayer
		//
		// This method will get the active layer form the MapApplicationStatus file.
		//
		// Input:
		//	MapApplicationStatus: xml status log
		//	IMap map: The active ArcMap instance of the current map hosting the layers.
		//	ref IFeatureLayer featLayer: The feature layer to return.
		// Output:
		//	IFeatureLayer
		public static void GetActiveLayer(
			MapApplicationStatus mapAppStatus,
			IMap map,
			ref IFeatureLayer featLayer)
		{
			if (mapAppStatus.PROCESS.Count > 0)
			{
				foreach (MapApplicationStatus.PROCESSRow processRow in mapAppStatus.PROCESS)
				{
					if (processRow.ProcessId == Process.GetCurrentProcess().Id)
					{

						// Have to loop thru all layers...since we read everything
						// we need to verify which is the correct layer
						foreach (MapApplicationStatus.LAYERRow layerRow in mapAppStatus.LAYER)
						{
							// The first active layer of the current process's section is used. If
							// none is marked active, featLayer keeps whatever value the caller
							// passed in.
							if (layerRow.IsActiveLayer)
							{
								int toc = -1;
								toc = Convert.ToInt32(layerRow.TocId);
								featLayer = LayerUtility.GetMapLayer(
									map,
									layerRow.TocName,
									toc,
									esriLayerProgID.FeatureLayer) as IFeatureLayer;
								break;
							}
						}
					}
				}
			}
		}	// end of MASActiveLayer

		public static void SetMASSDVGeneratedLayer(ref MapApplicationStatus mapAppStatus, int tocId, IFeatureLayer featLayer, string[] supportFiles)
		{
			if (mapAppStatus.PROCESS.Count > 0)
			{
				foreach (MapApplicationStatus.PROCESSRow processRow in mapAppStatus.PROCESS)
				{
					// Nothing is recorded unless the status holds a PROCESS row for the current
					// process.
					if (processRow.ProcessId == Process.GetCurrentProcess().Id)
					{
						string workspace = LayerUtility.GetDataSourceWorkspace(featLayer);
						string sourceName = LayerUtility.GetDataSourceName(featLayer);

						// Add the MapApplicationStatus to an Existing xml
						MapApplicationStatus.LAYERRow lyrRow = mapAppStatus.LAYER.NewLAYERRow();

						// New generated layers start inactive with a TocId of -1, and the real TOC
						// id is assigned later. Empty strings and -1 mark the "previous" fields as
						// unset.
						lyrRow.IsActiveLayer = false;
						lyrRow.SourceName = sourceName;
						lyrRow.TocId = -1;
						lyrRow.TocName = featLayer.Name;
						lyrRow.WorkspacePath = workspace;
						lyrRow.IsProcessGenerated = true;

                        lyrRow.PreviousSourceName = "";
                        lyrRow.PreviousTocId = -1;
                        lyrRow.PreviousTocName = "";
                        lyrRow.PreviousWorkspacePath = "";
                        lyrRow.SourceDataType = "";

						lyrRow.SetParentRow(processRow);

						mapAppStatus.LAYER.AddLAYERRow(lyrRow);

						// write support files
						if (supportFiles != null)
						{
							foreach (String files in supportFiles)
							{
								MapApplicationStatus.SUPPORTFILERow supportRow = mapAppStatus.SUPPORTFILE.NewSUPPORTFILERow();
								// Each support file entry must have the form "name,workspace", for
								// example "soils.lyr,C:\temp". The name comes first and the
								// workspace second, and an entry without a comma throws.
								String[] nameWorkspace = Regex.Split(files, ",");

								supportRow.Name = nameWorkspace[0].ToString();
								supportRow.WorkspacePath = nameWorkspace[1].ToString();

								// Support files hang off the new layer row, which is how
								// ClearSdvMappingCache later finds and deletes them.
								supportRow.SetParentRow(lyrRow);
								mapAppStatus.SUPPORTFILE.AddSUPPORTFILERow(supportRow);
							}
						}
					}
				}
			}
		} // end of SetMASSDVGeneratedLayer

        public static void WriteOutputMASXml(ref MapApplicationStatus mapAppStatus, string location, string fileName)
        {
            // Writing happens only when the status and both path parts are given and the directory
            // already exists. Otherwise the call does nothing and raises no error.
            if (!(mapAppStatus == null) && ((location != null) && (fileName != null)))
            {
                FileIOManager outObject = new FileIOManager(location + '\\' + fileName);
                if (outObject.FileDirectory.Exists)
                {
                    outObject.WriteFile(mapAppStatus.GetXml(), false);
                }
            }
        }

        #endregion

	}
}
