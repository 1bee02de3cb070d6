using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

using DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement;//Misc

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities {
	/// <summary>
	/// Utility class for all geospatial layer specific objects.
	/// </summary>
	public class LayerUtility {
		private const string geoFeatureLayerUID = "E156D7E5-22AF-11D3-9F99-00C04F6BC78E";
		private const string graphicsLayerUID = "34B2EF81-F4AC-11D1-A245-080009B6F22B";
		private const string dataLayerUID = "6CA416B1-E160-11D2-9F4E-00C04F6BC78E";
		private const string groupLayerUID = "EDAD6644-1810-11D1-86AE-0000F8751720";
		private const string fdoGraphicsLayerUID = "5CEAE408-4C0A-437F-9DB3-054D83919850";
		private const string coverageAnnotationLayerUID = "0C22A4C7-DAFD-11D2-9F46-00C04F6BC78E";
		private const string defaultLayerUID = "6CA416B1-E160-11D2-9F4E-00C04F6BC78E";

		public LayerUtility() {
		}
		
		/// <summary>Creates a feature class with the specified name in the workspace 
		/// directory specified.
		/// </summary>
		/// <param name="outputName">Name of the output feature class name.</param>
		/// <param name="outputDir">Workspace directory of class file.</param>
		/// <param name="fields">Fields contained within the class.</param>
		/// <param name="shapeFieldName">Name of the geometry column.</param>
		/// <returns>A feature class object.</returns>
		public static IFeatureClass CreateFeatureClass(string outputName, string outputDir, IFields fields, 
			string geomColumnName) {
			GeneralUtilities gUtil = new GeneralUtilities();
			// The workspace comes from outputDir. The empty string and nulls passed below leave
			// the class ID and extension arguments unset.
			IFeatureWorkspace featWS = gUtil.GetFeatureWorkSpace(null, outputDir);
            IFeatureClass newFeatClass = null;
			try {
				// Create a featureclass.
                newFeatClass = featWS.CreateFeatureClass(outputName, fields, null,
                null, esriFeatureType.esriFTSimple, geomColumnName, "");
			}
            catch (Exception e) {
				// Only the message is kept. The exception type and inner details from the
				// workspace call are dropped.
				throw new Exception(e.Message);
			}
			return newFeatClass;
		}

        // Copy data from an in-mem layer source into an existing
        // disk-based layer.
        public static bool CopyFeatures(ILayer inputLayer, ILayer outputLayer,
            string whereClause, string[] columns, object[] attributes) {

            // store the geometry field contained within the source    
            string shapeFieldName = (outputLayer as IFeatureLayer).FeatureClass.ShapeFieldName;

            ICursor inMemCur = null;
            ICursor diskBasedCur = null;

            try {
                // Get a query filter and search source layer for valid 
                // features.
                IQueryFilter queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = whereClause;
                // inputLayer is cast straight to ITable, so it must be a feature layer. Otherwise
                // the Search call below fails on a null reference.
                ITable sourceTable = inputLayer as ITable;
                // The search cursor is recycling, so each sourceRow is replaced on the next
                // NextRow call. All reads from it happen before advancing.
                inMemCur = sourceTable.Search(queryFilter, true);
                // Get a row from the source
                IRow sourceRow = inMemCur.NextRow();

                // Get the output layer as a table reference.
                ITable table = outputLayer as ITable;

                // Start the edit using a cursor.
                diskBasedCur = table.Insert(true);

                // Get the row buffer.
                IRowBuffer rowBuffer = table.CreateRowBuffer();

                int count = 0;
                int geomColumnDesIdx = -1;
                int geomColumnSrcIdx = -1;
                if (sourceRow != null) {
                    // Get index of the geometry columns within layer and table.
                    geomColumnDesIdx = rowBuffer.Fields.FindFieldByAliasName(shapeFieldName);
                    // Both geometry indexes are looked up by alias using the output layer's shape
                    // field name. A source whose shape field uses a different alias gets -1, and
                    // the loop then throws.
                    geomColumnSrcIdx = sourceRow.Fields.FindFieldByAliasName(shapeFieldName);
                }
                // Loop through all of the features within the source.
                while (sourceRow != null) {
                    // fetch the source's geometry value.
                    object srcGeomValue = null;
                    if (geomColumnSrcIdx != -1) {
                        srcGeomValue = sourceRow.get_Value(geomColumnSrcIdx);
                    } else // throw exception 
                    {
                        throw new Exception("Geometry column could not be found.");
                    }

                    int n = 0;
                    foreach (string col in columns) {
                        int desCol = table.Fields.FindFieldByAliasName(col);
                        int rowIdx = rowBuffer.Fields.FindFieldByAliasName(col);
                        int sourceIdx = sourceRow.Fields.FindFieldByAliasName(col);
                        // attributes is matched to columns by position and must be at least as
                        // long. A null entry means the value is copied from the source column with
                        // the same name.
                        if (desCol == -1 || (attributes[n] == null && sourceIdx == -1)) {
                            throw new Exception("Copy process cannot proceed. Column: "
                                + col + " does not exist within the specified dataset.");
                        }
                        object objValue = null;
                        // if the attribute array value is not present, grab the 
                        // value stored in the source.
                        if (attributes[n] == null) {
                            objValue = sourceRow.get_Value(sourceIdx);
                        }
                        else {
                            objValue = attributes[n];
                        }
                        // The buffer is reused between rows, so every listed column is rewritten
                        // on each pass.
                        rowBuffer.set_Value(rowIdx, objValue);
                        ++n;
                    }

                    // The geometry is written on every row, null for a source row without one,
                    // because the buffer is reused between rows.
                    rowBuffer.set_Value(geomColumnDesIdx, 
                        srcGeomValue as IGeometry);

                    diskBasedCur.InsertRow(rowBuffer);

                    // Release the source row 
                    Marshal.ReleaseComObject(sourceRow);
                    // Get the next source row
                    sourceRow = inMemCur.NextRow();
                    ++count;
                }
                // Flush the insert cursor buffer.
                diskBasedCur.Flush();
            }
            catch (Exception ex) {
                // Rethrowing this way resets the stack trace to this line.
                throw ex;
            }
            finally {
                // release the cursors
                GeneralUtilities.GCComObject(inMemCur);
                GeneralUtilities.GCComObject(diskBasedCur);
            }
            return true;
        }

		/// <summary>
		/// Retrieve the layer on the map that contains selected features.
		/// </summary>
		/// <param name="map">The map to be interogated.</param>
		/// <returns>A Layer</returns>
		public ILayer GetLayerWithSelectedFeatures(IMap map, string columnNamePresent) {
			ILayer layerFound = null;
			try {
				if (map != null) {
					// UNKNOWN walks every layer, including layers nested in groups.
					IEnumLayer enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);
					layerFound = enumLayer.Next();
					while (layerFound != null) {
						IGroupLayer grpLayer = layerFound as IGroupLayer;
						if (grpLayer == null) {
							IFeatureLayer fLayer = layerFound as IFeatureLayer;
							// A layer that is not a feature layer has no feature class.
							IFeatureClass features = fLayer != null ? fLayer.FeatureClass : null;
							int colIdx = -1;
							if (features != null) {
								colIdx = features.FindField(columnNamePresent);
								if (FeaturesSelected(layerFound) && colIdx > -1) {
									break;
								}
							}
							else {
								// A layer with no feature class is cleared, but the next line
								// reads the following layer anyway.
								layerFound = null;
							}
						}
						layerFound = enumLayer.Next();
					}
				}
			}
			catch (COMException e) {
				throw new 
					ApplicationException("An error occurred creating an object.", e);
			}
			// The result is null when no layer has both a selection and the column, because the
			// enumerator ends at null.
			return layerFound;
		}

		/// <summary>Determines if features within a layer have been selected.
		/// </summary>
		/// <param name="layer">Layer to check for selected features.</param>
		/// <returns>True if layer contains selected features             else 
		/// false.</returns>
		public bool FeaturesSelected(ILayer layer) {
			if (layer == null) {
				return false;
			}
			IFeatureSelection featSelection;
			bool featuresFound = false;
			try {
				featSelection = layer as IFeatureSelection;
				if (featSelection != null) {
					ISelectionSet selectionSet = featSelection.SelectionSet;
					if (selectionSet != null) {
						int count = selectionSet.Count;
						// Only a count above zero counts as selected. An empty or missing
						// selection set gives false.
						if (selectionSet.Count > 0) {
							featuresFound = true;
						}
					}
				}
			}
			catch (COMException e) {
				throw new ApplicationException(
					"An error occurred locating selected features for layer: " 
					+ layer.Name, e);
			}
			return featuresFound;
		}
		
		/// <summary>
		/// Select features within the a layer and store the selectedset resident within the layers.
		/// </summary>
		/// <param name="mapLayer">The layer to act against.</param>
		/// <param name="whereClause">The expression on which to select the features.</param>
		/// <returns>The number of features selected.</returns>
		public int SelectFeatures(ILayer mapLayer, string whereClause) {
			if (mapLayer == null) {
				throw new ArgumentNullException();
			}
			if (mapLayer.Valid == false) {
				throw new ApplicationException("The layer used in selecting features is now not valid.");
			}
			string layer = mapLayer.Name;

			esriSelectionResultEnum selResult = esriSelectionResultEnum.esriSelectionResultNew;
			int recordCount = -1;
			try {
				IFeatureSelection featSel = mapLayer as IFeatureSelection;
				IQueryFilter queryFilter = new QueryFilterClass();
				if (whereClause == null) {
					// A null filter selects every feature in the layer.
					queryFilter = null;
				}
				else {
					queryFilter.WhereClause = whereClause;
				}
				
				// esriSelectionResultNew replaces any prior selection instead of adding to it.
				featSel.SelectFeatures(queryFilter, selResult, false);
				recordCount = featSel.SelectionSet.Count;
			}
			catch (Exception e) {
				throw new ApplicationException("An error occurred while selecting features" 
					+ " from a layer. Layer: " 
					+ layer, e);
			}
			return recordCount;
		}
		
		/// <summary>
		/// Select features within the a layer and store the selectedset resident within the layers.
		/// </summary>
		/// <param name="mapLayer">The layer to act against.</param>
		/// <param name="whereClause">The expression on which to select the features.</param>
		/// <param name="oneFeature">Set true for one feature set else false.</param>
		/// <returns>Select features object.</returns>
		public static IFeatureSelection SelectFeatures(ILayer mapLayer, string whereClause, bool oneFeature) {
			if (mapLayer == null) {
				throw new ArgumentNullException();
			}
			if (mapLayer.Valid == false) {
				throw new 
					ApplicationException("Feature selection process cannot continue. The layer used" 
					+ " in selecting features is not valid.");
			}
			IFeatureSelection featSel = null;
			esriSelectionResultEnum selResult = esriSelectionResultEnum.esriSelectionResultNew;
			string layer = mapLayer.Name;
			int recordCount = -1;
			try {
				featSel = mapLayer as IFeatureSelection;
				IQueryFilter queryFilter = new QueryFilterClass();
				if (whereClause == null) {
					queryFilter = null;
				}
				else {
					queryFilter.WhereClause = whereClause;
				}

				// oneFeature set to true asks the selection to stop at the first match.
				featSel.SelectFeatures(queryFilter, selResult, oneFeature);
				recordCount = featSel.SelectionSet.Count;
			}
            catch (Exception e) {
				throw new ApplicationException("An error occurred while selecting features" 
					+ " from a layer. Layer: " 
					+ layer, e);
			}
			return featSel;
		}
		
		/// <summary>Select features within a specified table.
		/// </summary>
		/// <param name="table">The table to query.</param>
		/// <param name="whereClause">Query expression.</param>
		/// <param name="oneFeature">True for a selection set                count of
		///                 1 else false.</param>
		/// <returns>Feature selection object.</returns>
		public static IFeatureSelection SelectFeatures(ITable table, string whereClause, bool oneFeature) {
			if (table == null) {
				throw new ArgumentNullException();
			}
            IFeatureClass featureClass = table as IFeatureClass;
			IFeatureSelection featSel = null;
			esriSelectionResultEnum selResult = esriSelectionResultEnum.esriSelectionResultNew;
			// table must also be an IFeatureClass, or reading AliasName throws before the try
			// block.
			string layer = featureClass.AliasName;
			try {
                // The feature class is wrapped in a feature layer, which provides
                // IFeatureSelection for the selection below.
                IFeatureLayer featLayer = new FeatureLayerClass();
                featLayer.FeatureClass = featureClass;
                featSel = featLayer as IFeatureSelection;
				IQueryFilter queryFilter = new QueryFilterClass();
				if (whereClause == null) {
					queryFilter = null;
				}
				else {
					queryFilter.WhereClause = whereClause;
				}

				featSel.SelectFeatures(queryFilter, selResult, oneFeature);
			}
            catch (Exception e) {
				throw new 
					ApplicationException("An error occurred while selecting features" 
					+ " from a layer. Layer: " 
					+ layer, e);
			}
			return featSel;
		}
		
		/// <summary>
		/// Select features within the a layer and return an IGeometry geometry object.
		/// </summary>
		/// <param name="mapLayer">The layer to act against.</param>
		/// <param name="whereClause">The expression on which to select the features.</param>
		/// <param name="multipleFeatures">True if you want to allow                       mulitple
		///                 features else false.</param>
		/// <returns>The IGeeometry object of the feature.</returns>
        public static IGeometry SelectGeometry(ITable table, string whereClause, bool multipleFeatures) {
            // Only the first selected feature's geometry is returned, even when several are
            // selected.
            IFeatureSelection featSel = SelectFeatures(table, whereClause, multipleFeatures);
            ICursor cursor = null;
            try {
                featSel.SelectionSet.Search(null, false, out cursor);
                IFeature feature = (cursor as IFeatureCursor).NextFeature();
                if (feature != null) {
                    // ShapeCopy returns a copy, so the caller can change it without affecting the
                    // stored feature.
                    return feature.ShapeCopy;
                }
                return null;
            }
            finally {
                GeneralUtilities.GCComObject(cursor);
            }
        }
		
		/// <summary>
		/// Select features within the a layer and return an IGeometry geometry object.
		/// </summary>
		/// <param name="mapLayer">The layer to act against.</param>
		/// <param name="whereClause">The expression on which to select the features.</param>
		/// <param name="multipleFeatures">True if you want to allow                       mulitple
		///                 features else false.</param>
		/// <returns>The IGeeometry object of the feature.</returns>
		public static IGeometry SelectGeometry(ILayer mapLayer, string whereClause, bool multipleFeatures) {
			// The multipleFeatures value is passed as oneFeature, so true asks for at most one
			// feature.
			IFeatureSelection featSel = SelectFeatures(mapLayer, whereClause, multipleFeatures);
			ICursor cursor = null;
			try {
				featSel.SelectionSet.Search(null, false, out cursor);
				IFeature feature = (cursor as IFeatureCursor).NextFeature();
				if (feature != null) {
					return feature.ShapeCopy;
				}
				return null;
			}
			finally {
				GeneralUtilities.GCComObject(cursor);
			}
		}

		/// <summary>
		/// Select features of a layer and return a search cursor.
		/// </summary>
		/// <param name="mapLayer">The layer to process.</param>
		/// <param name="whereClause">The expression used to select the                              features.</param>
		/// <param name="recyclingCursor">True for a recycling                             cursor else false.</param>
		/// <param name="cursor">The cursor object.</param>
		public static void SelectFeatures(ILayer mapLayer, string whereClause, bool recyclingCursor, out ICursor cursor) {
			cursor = null;

			if (mapLayer == null) {
				throw new ArgumentNullException("mapLayer");
			}
			if (mapLayer.Valid == false) {
				throw new ApplicationException("The layer used in selecting features is not valid.");
			}
			string layer = mapLayer.Name;

			try {
				// This always makes a new selection, replacing the layer's current one, before the
				// cursor opens on it.
				IFeatureSelection featSel = SelectFeatures(mapLayer, whereClause, false);
				featSel.SelectionSet.Search(null, recyclingCursor, out cursor);
			}
            catch (Exception e) {
                throw new ApplicationException("An error occurred while selecting features" 
                    + " from a layer. Layer: " + layer, e);
            }
        }
                                                                                       
        /// <summary>
        /// Unselect the selected features within the a layer.
        /// </summary>
        /// <param name="mapLayer">The layer to act against.</param>
        /// <param name="whereClause">The expression on which to select the features.</param>
        public static void UnSelectFeatures(ILayer mapLayer, string whereClause) {
            if (mapLayer == null) {
                throw new ArgumentNullException();
            }

            string layer = mapLayer.Name;

            try {
                IFeatureSelection featSel = mapLayer as IFeatureSelection;
                IQueryFilter queryFilter = new QueryFilterClass();
                if (whereClause == null) {
                    queryFilter = null;
                }
                else {
                    queryFilter.WhereClause = whereClause;
                }

                // Subtract removes only the features that match from the current selection. A null
                // clause removes every feature.
                featSel.SelectFeatures(queryFilter, esriSelectionResultEnum.esriSelectionResultSubtract, false);
                int recordCount = featSel.SelectionSet.Count;
            }
            catch (Exception e) {
                throw new ApplicationException("An error occurred while unselecting features"
                    + " from this layer: " + layer, e);
            }
        }

		/// <summary>
		/// Remove specified layers from the ArcMap application.
		/// </summary>
		/// <param name="map">A Map containing the layers targeted for removal.</param>
		/// <param name="layerTOCNames">Array of strings containing layer names as displayed in the TOC.</param>
		/// <param name="layerSourcePathNames">Array of strings containing the names of layer sources.</param>
		public static void RemoveLayer(IMap map, string[] layerTOCNames, string[] layerSourcePathNames) {
			if ( (map == null) | (layerTOCNames == null) | 
				(layerSourcePathNames == null) ) {
				throw new ArgumentNullException();
			}
			
			// The two arrays are paired by position. Each layer name must match both the name and
			// the data source name to be removed.
			if ( layerTOCNames.Length != layerSourcePathNames.Length ) {
				throw new Exception("The layers name array and the layers source name array are not equal.");
			}

			int sTOCNames = 0;
			IEnumLayer enumLayer = GetEnumLayer(map, esriLayerProgID.IDataLayer);
			foreach (string layerFile in layerTOCNames) {
				string srcFile = layerSourcePathNames[sTOCNames++];
				// The enumerator is reset after each name, so every pair scans the whole layer
				// list.
				ILayer layer = enumLayer.Next();
				while (layer != null) {
					if ((layer.Name == layerFile) &
						(GetDataSourceName(layer) == srcFile)) {
						// Deleting during enumeration changes the map's layer list while the
						// enumerator walks it.
						map.DeleteLayer(layer);
					}
					layer = enumLayer.Next();
				}
				enumLayer.Reset();
			}
		}
		
		/// <summary>
		/// Retrieve a list of attributes from a select             set   
		/// contained within the a map.
		/// </summary>
		/// <param name="map">Map containing the select set.</param>
		/// <param name="columnName">Column from which to retrieve             attributes.</param>
		/// <param name="uniqueAttributes">True for unique             attributes else 
		/// false.</param>
		/// <param name="listDelineator">Character used to delineate             attributes.</param>
		/// <returns>Form delineated string.</returns>
		public string GetMapSelectset(IMap map, string columnName, 
			bool uniqueAttributes, char listDelineator) {

			if ( (map == null) | (columnName == null) ) {
				throw new ArgumentNullException();
			}

			IFeature feature = null;
			int countSelectset = 0;
			StringBuilder newList = new StringBuilder();
			ArrayList values = null;

			try {
				// SelectionCount covers all layers, so the list can mix values from different
				// layers that have the column.
				countSelectset = map.SelectionCount;
				if (countSelectset > 0) {
					if (uniqueAttributes) {
						// Reserve the capacity 
						values = new ArrayList(countSelectset);
					}

					IEnumFeature enumFeats = map.FeatureSelection as IEnumFeature;
					IEnumFeatureSetup featSetup = enumFeats as IEnumFeatureSetup;
					// AllFields is set so that enumerated features carry every field, not just the
					// shape. Without it the column lookup could fail.
					featSetup.AllFields = true;
					feature = enumFeats.Next();

					while (feature != null) {
						int colIdx = feature.Fields.FindField(columnName);
						if (colIdx > -1) {
							// Values are compared as strings, so 1 and "1" count as duplicates.
							string value = (feature.get_Value(colIdx)).ToString();
							if (uniqueAttributes) {
								// Check if the collection contains the value.
								if (!values.Contains(value)) {
									if (newList.Length > 0) {
										newList.Append(listDelineator + value);
									}
									else {
										newList.Append(value);
									}
									// Add to the collection to verify for dubplicity condition.
									values.Add(value);
								}
							}
							else {
								if (newList.Length > 0) {
									newList.Append(listDelineator + value);
								}
								else {
									newList.Append(value);
								}
							}
						}
						feature = enumFeats.Next();
					}
				}
			}
			catch (Exception) {
				throw new 
					ApplicationException("An error occurred populating an attribute list.");
			}
			return newList.ToString();
		}
		
		/// <summary>
		/// Retrieve the select set attributes of a given column passed in from the map.
		/// </summary>
		/// <param name="map">Map reference.</param>
		/// <param name="columnName">Column containing the attributes.</param>
		/// <param name="uniqueAttributes">True for set of unique attributes else no.</param>
		/// <param name="listDelineator">Character used to delineate attributes.</param>
		/// <param name="dataSourceTypes">Generic filter applied against the layers map.</param>
		/// <param name="geomFilter">Generic filter applied against the layers map.</param>
		/// <returns>String containing attributes.</returns>
		public string GetMapSelectset_2(IMap map, string columnName, bool uniqueAttributes, 
			char listDelineator, string[] dataSourceTypes, esriGeometryType geomType) {

			if ( (map == null) | (columnName == null) ) {
				throw new ArgumentNullException();
			}

			int selectsetCount = 0;
			StringBuilder newList = new StringBuilder();
			ArrayList values = null;

			try {
				selectsetCount = map.SelectionCount;
				if (selectsetCount > 0) {
					if (uniqueAttributes) {
						// Reserve the capacity 
						values = new ArrayList(selectsetCount);
					}

					IEnumLayer enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);
					ILayer layer = enumLayer.Next();
					while (layer != null) {
						// Reset the bool flag to false.
						IFeatureLayer fLayer = layer as IFeatureLayer;
						bool layerSearch = false;
						// A layer must match one listed source type and the geometry type to be
						// read. An empty type list reads no layer.
						foreach (string dataType in dataSourceTypes) {
							if (fLayer == null) {
								break;
							}
							esriGeometryType lyrGeomType = fLayer.FeatureClass.ShapeType;

							if ( (fLayer.DataSourceType == dataType) & 
								(lyrGeomType == geomType) ) {
								layerSearch = true; // retrieve attributes
								break;
							}
						}
						if ( (layerSearch) && (FeaturesSelected(layer)) ) {

							IFeatureSelection featSelection = fLayer as IFeatureSelection;

							ICursor cursor = null;
							featSelection.SelectionSet.Search(null, false, out cursor);
							IRow row = cursor.NextRow();
							while (row != null) {
								if (row != null) {
									int colIdx = row.Fields.FindField(columnName);
									if (colIdx > -1) {
										string value = (row.get_Value(colIdx)).ToString();
										if (uniqueAttributes) {
											// Check if the collection contains the value.
											if (!values.Contains(value)) {
												if (newList.Length > 0) {
													newList.Append(listDelineator + value);
												}
												else {
													newList.Append(value);
												}
												// Add to the collection to verify for dubplicity condition.
												values.Add(value);
											}
										}
										else {
											if (newList.Length > 0) {
												newList.Append(listDelineator + value);
											}
											else {
												newList.Append(value);
											}
										}
									}
								}
								row = cursor.NextRow();
							}
							if (cursor != null) {
								System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
							}
						}
						// Layers that are not feature layers are passed over and the walk goes on.
						layer = enumLayer.Next();
					}
				}
			}
			catch (Exception) {
				throw new 
					ApplicationException("An error occurred populating an attribute list.");
			}
			return newList.ToString();
		}

		/// <summary>
		///  Retrieve a layers select set attributes and return the attributes as a set of 
		///  deliinated strings.
		/// </summary>
		/// <param name="layerName">The layer from which the attributes will be        parsed.</param>
		/// <param name="columnName">The column containing the attributes.</param>
		/// <param name="uniqueAttributes">True for a set of unique attributes only.</param>
		/// <param name="listDelineator">The character used to deliniate the              attributes.</param>
		/// <param name="dataSourceTypes">		/// <returns></returns>
		public string GetLayerSelectset(ILayer layer, string columnName, bool uniqueAttributes, 
			char listDelineator, string[] dataSourceTypes, esriGeometryType geomType, 
			bool selectAll) {

			if ( (layer == null) | (columnName == null) ) {
				throw new ArgumentNullException();
			}

			StringBuilder newList = new StringBuilder();
			ArrayList values = new ArrayList();

			ICursor cursor = null;
			IQueryFilter queryFilter = new QueryFilterClass();

			try {
				IFeatureSelection featSel;
				// Select all features in the layer.
				if (selectAll) {
					// With selectAll, every feature is selected first, and that selection is
					// cleared after reading.
					featSel = SelectFeatures(layer, null, false);
				}
				else {
					featSel = layer as IFeatureSelection;
				}

				// null is returned only when the layer has no selection interface. An empty
				// selection returns an empty string.
				if (featSel == null) {
					return null;
				}

				featSel.SelectionSet.Search(null, false, out cursor);
				IRow row = cursor.NextRow();
				while (row != null) {
					if (row != null) {
						int colIdx = row.Fields.FindField(columnName);
						if (colIdx > -1) {
							string value = (row.get_Value(colIdx)).ToString();
							if (uniqueAttributes) {
								// Check if the collection contains the value.
								if (!values.Contains(value)) {
									if (newList.Length > 0) {
										newList.Append(listDelineator + value);
									}
									else {
										newList.Append(value);
									}
									// Add to the collection to verify for dubplicity condition.
									values.Add(value);
								}
							}
							else {
								if (newList.Length > 0) {
									newList.Append(listDelineator + value);
								}
								else {
									newList.Append(value);
								}
							}
						}
					}
					row = cursor.NextRow();
				}
				if (selectAll) {
					// The clear runs only on success. An exception leaves every feature selected.
					featSel.Clear();
				}
			}
			catch (Exception) {
				throw new 
					ApplicationException("An error occurred populating an attribute list.");
			}
			finally {
				GeneralUtilities.GCComObject(cursor);
			}
			return newList.ToString();
		}

		/// <summary>
		/// Group selected features into their own layer contained within a grouplayer.
		/// </summary>
		/// <param name="map">Map containing the selected features.</param>
		/// <param name="groupedLayerName">The name of the grouplayer.</param>
		/// <param name="geomTypeToGroup">The geometry type to group.</param>
		/// <returns>The IGroupLayer reference.</returns>
		public IGroupLayer GroupSelectedFeatures(IMap map, string groupedLayerName,
			esriGeometryType geomTypeToGroup) {

			bool selectionFound = false;

			IGroupLayer groupLayer = null;
			IEnumLayer enumLayer = null;

			try {
				if (map != null) {
					// Build a collection of layers (available) and set off a query
					// of whethter the layer contains a selectset.
					enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);
					// A new group layer is always returned, even when no selection is found. Its
					// name is set only when something is grouped.
					groupLayer = new GroupLayerClass();

					ILayer layer = enumLayer.Next();
					while (layer != null) {
						// Group layers are skipped by the text of their type name, which depends
						// on the interop class name.
						if (layer.ToString().ToString() != "ESRI.ArcGIS.Carto.GroupLayerClass") {
							IFeatureLayer fLayer = layer as IFeatureLayer;
							if (fLayer != null && fLayer.FeatureClass.ShapeType == geomTypeToGroup) {
								IFeatureSelection featureSelection = fLayer as IFeatureSelection;
								if (featureSelection.SelectionSet.Count > 0) {
									selectionFound = true;
									groupLayer.Add(CreateFeatureLayer(fLayer.Name, 
										featureSelection));
								}
							}
						}
						layer = enumLayer.Next();
					}
					if (selectionFound == true && groupedLayerName != null) {
						groupLayer.Name = groupedLayerName;
					}
				}
			}
			catch (COMException e) {
				throw new 
					ApplicationException("An error occurred grouping layer features.", e);
			}
			return groupLayer;
		}

		public IFeatureLayer CreateFeatureLayer(string newFeatureLayerName,
			IFeatureSelection featureSelection) {

			IFeatureLayer newLayer = null;
			try {
				if (featureSelection != null) {
					IFeatureLayerDefinition layerDef = featureSelection as IFeatureLayerDefinition;
					if (layerDef != null) {
						// The selection layer is built from the current selection. Later changes
						// to that selection do not alter it.
						newLayer = layerDef.CreateSelectionLayer(newFeatureLayerName,
                            true, null, null);
					}
				}
			}
			catch (COMException e) {
				throw new Exception("An error occurred creating the feature layer.\n\n",
					e);
			}
			return newLayer;
		}
		
		/// <summary>
		/// Retrieve a layers geometry definition if applicable.
		/// </summary>
		/// <param name="layer">Layer from            which geometry resides.</param>
		/// <returns>The IGeometryDef interface         for querying z, m, envelope properties.</returns>
		public static IGeometryDef GetLayerGeometryDef(ILayer layer) {
			if (layer == null) {
				throw new ArgumentException();
			}

			IGeometryDef geomDef = null;
			try {
				IFeatureLayer fLayer = layer as IFeatureLayer;
				IFields fields = fLayer.FeatureClass.Fields;
				// Any failure is swallowed and null is returned, including for layers that are not
				// feature layers.
				int colIdx = fields.FindField(fLayer.FeatureClass.ShapeFieldName);
				IField currField = fields.get_Field(colIdx);
				geomDef = currField.GeometryDef;
			}
			catch (Exception) {
			}
			return geomDef;
		}

        /// <summary>
        /// Determines if the specified column exists within the layer.
        /// </summary>
        /// <param name="layer">ArcGIS map layer that may contain the column name.</param>
        /// <param name="columnName">The column name.</param>
        /// <returns>True confirms existence of column, else no.</returns>
        public bool ColumnExists(ILayer layer, string columnName) {
            if ((layer == null) | (columnName == null)) {
                throw new ArgumentNullException();
            }

            bool validFieldFound = false;
            ILayerFields layerFields = layer as ILayerFields;

            if (layerFields != null) {
                int colIDX = layerFields.FindField(columnName);
                if (colIDX != -1) {
                    validFieldFound = true;
                }
            }
            else {
                // A layer without field access raises NullReferenceException on purpose, rather
                // than returning false.
                throw new NullReferenceException();
            }
            return validFieldFound;
        }

		/// <summary>
		/// Retrieve a layer from the map of a specified layer type an name.
		/// </summary>
		/// <param name="map">The map containing the layers.</param>
		/// <param name="name">The name of the layer.</param>
		/// <param name="layerIdx">The index located within the map of a grouplayer, if layer is grouped.</param>
		/// <param name="layerType">The type of layer to search.</param>
		/// <returns></returns>
		public static ILayer GetMapLayer(IMap map, string name, int layerIdx, esriLayerProgID layerType) {
			if ((map == null) | (name == null)) {
				throw new ArgumentNullException();
			}
			// Only -1 is rejected. Other negative values simply never match.
			if (layerIdx == -1) {
				throw new ArgumentOutOfRangeException(layerIdx.ToString());
			}

			int currIndex = 0;
			bool layerFound = false;
			IEnumLayer enumLayer = GetEnumLayer(map, layerType);
			try {
				if (enumLayer != null) {
					ILayer layer = enumLayer.Next();
					while (layer != null) {
						if (layer.Valid) {
							string currName = layer.Name.ToLower();
							// layerIdx counts only valid layers with any name. It picks the layer
							// at that position, which must also have the given name, compared
							// case-insensitively.
							if ((currName == name.ToLower()) & (currIndex == layerIdx)) {
								layerFound = true;
								break;
							}
							// The index advances for every valid layer, not just name matches. For
							// example, index 2 means the third valid layer, and that layer must
							// also have the name.
							currIndex++;
						}
						layer = enumLayer.Next();
					}
					if (layerFound) {
						return layer;
					}
					return null;
				}
				return null;
			}
			catch (Exception) {
				throw new Exception("An unknown error occurred locating the layer.");
			}
		}
		
		/// <summary>
		/// Retrieve the layer index within the map, not counting grouplayers.
		/// </summary>
		/// <param name="map">The map containing the layers.</param>
		/// <param name="layer">The layer object.</param>
		/// <param name="layerType">The type of layer to search                 for.</param>
		/// <returns>The index of the layer within the map.</returns>
		public int GetLayerIndex(IMap map, ILayer layer, esriLayerProgID layerType) {
			int layerIdx = 0;
			bool layerFound = false;
			ILayer currentLayer = null;
            IEnumLayer enumLayer = null;
			try {
				if ( (map != null) & (layer != null) ) {
					enumLayer = GetEnumLayer(map, layerType);
					if (enumLayer == null) {
						return -1;
					}
					currentLayer = enumLayer.Next();
					while (currentLayer != null) {
						if (currentLayer.Valid) {
							// Counting skips invalid layers, so the index may differ from the
							// map's own layer positions.
							if (currentLayer.Equals(layer)) {
								layerFound = true;
								break;
							}
							layerIdx++;
						}
						currentLayer = enumLayer.Next();
					}
				}
				else {
					throw new ArgumentNullException();
				}
			}
			catch (COMException e) {
				throw new 
					ApplicationException("An error occurred locating the layer"
					+ " index on the map.\n\n", e);
			}
			if (!layerFound) {
				return -1;
			}
			return layerIdx;
		}
		
		/// <summary>
		/// Retrieve the layers index within the map, grouplayer included.
		/// </summary>
		/// <param name="map">The map containing the layers.</param>
		/// <param name="layer">The layer to search for.</param>
		/// <returns></returns>
		public int GetLayerIndex(IMap map, ILayer layer) {
			int layerIdx = 0;
			bool layerFound = false;
			ILayer currentLayer = null;
			IEnumLayer enumLayer = null;
			try {
				if ( (map != null) & (layer != null) ) {
					enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);
					if (enumLayer == null) {
						return -1;
					}

					currentLayer = enumLayer.Next();
					while (currentLayer != null) {
						// Group layers are not counted, so the index is among non-group layers,
						// including nested ones.
						if (currentLayer is IGroupLayer) {
							layerFound = false;
						}
						else {
							if (currentLayer.Equals(layer)) {
								layerFound = true;
								break;
							}
							layerIdx++;
						}
						currentLayer = enumLayer.Next();
					}
				}
				else {
					throw new ArgumentNullException();
				}
			}
			catch (COMException e) {
				throw new 
					ApplicationException("An error occurred locating the layer"
					+ " index on the map.\n\n", e);
			}
			if (!layerFound) {
				return -1;
			}
			return layerIdx;
		}
		
		/// <summary>
		/// Retrieve the layers index within the map, grouplayer included.
		/// </summary>
		/// <param name="map">The map containing the layers.</param>
		/// <param name="layerName">The layers name.</param>
		/// <returns>The layers index within the map.</returns>
		public int GetLayerIndex(IMap map, string layerName) {
			int layerIdx = 0;
			bool layerFound = false;
			ILayer currentLayer = null;
			IEnumLayer enumLayer = null;
			try {
				if ( (map != null) & (layerName != null) ) {
					enumLayer = GetEnumLayer(map, esriLayerProgID.UNKNOWN);

					currentLayer = enumLayer.Next();
					while (currentLayer != null) {
						if (currentLayer is IGroupLayer) {
							layerFound = false;
						}
						else {
							if (currentLayer.Name.ToLower() == layerName.ToLower()) {
								layerFound = true;
								break;
							}
						}
						// Unlike the other overload, group layers are counted here too, because
						// the index advances for every layer.
						layerIdx++;
						currentLayer = enumLayer.Next();
					}
				}
				else {
					throw new ArgumentNullException();
				}
			}
			catch (COMException e) {
				throw new 
					ApplicationException("An error occurred locating the layer" 
					+ " index on the map.\n\n", e);
			}
			if (!layerFound) {
				return -1;
			}
			return layerIdx;
		}
		
		/// <summary>
		/// Retrieve the group index based on a grouplayer.
		/// </summary>
		/// <param name="map">The map contaiing the layers.</param>
		/// <param name="groupLayerName">The name of the layer.</param>
		/// <returns>The index location of the grouplayer, counting only               grouplayers.</returns>
		public int GetGroupLayerIndex(IMap map, string groupLayerName) {
			int groupLayerIdx = 0;
			bool layerFound = false;
			ILayer currentLayer = null;
			IEnumLayer enumLayer = null;
			try {
				if ( (map != null) & (groupLayerName != null) ) {
					enumLayer = GetEnumLayer(map, esriLayerProgID.IGroupLayer);

					currentLayer = enumLayer.Next();
					while (currentLayer != null) {
						if (currentLayer is IGroupLayer && 
							currentLayer.Name.ToLower() == groupLayerName.ToLower()) {
							layerFound = true;
							break;
						}
						groupLayerIdx++;
						currentLayer = enumLayer.Next();
					}
				}
				else {
					throw new ArgumentNullException();
				}
			}
			catch (COMException e) {
				throw new 
					ApplicationException("An error occurred locating the grouplayer" 
					+ " index on the map.\n\n", e);
			}
			if (!layerFound) {
				return -1;
			}
			return groupLayerIdx;
		}
		
		/// <summary>
		/// Retrieve a layer's source workspace path.
		/// </summary>
		/// <param name="layer">The layer on which to process.</param>
		/// <returns>The full qualified path name to the layers source.</returns>
		public static string GetDataSourceWorkspace(ILayer layer) {
			if (layer == null) {
				throw new ArgumentNullException();
			}

			string workspacePath = null;
			IDataset dataset = null;

			if (layer is IFeatureLayer) {
				IFeatureLayer fLayer = layer as IFeatureLayer;
				if (fLayer != null) {
					dataset = fLayer as IDataset;
				}
			}
			if (dataset != null) {
				IWorkspace workspace = null;
				workspace = dataset.Workspace;
				if (workspace != null) {
					workspacePath = workspace.PathName;
				}
			}
			return workspacePath;	
		}
		
		/// <summary>
		/// Retrieve a layer's datasource type.
		/// </summary>
		/// <param name="layer">The layer on which to process.</param>
		/// <returns>A string of the datasource type.</returns>
		public static string GetDataSourceType(ILayer layer) {
			if (layer == null) {
				throw new ArgumentNullException();
			}
			string dataSourceType = null;
			if (layer is IFeatureLayer) {
				dataSourceType = (layer as IFeatureLayer).DataSourceType;
			}
			return dataSourceType;
		}
		
		/// <summary>
		/// Get the name of a layer's source including the extension.
		/// </summary>
		/// <param name="layer">The layer on which to process.</param>
		/// <returns>String containing the layers source name.</returns>
		public static string GetDataSourceName(ILayer layer) {
			if (layer == null) {
				throw new ArgumentNullException();
			}

			string dataInfo = null;
            IDataLayer dataLayer = (layer as IFeatureLayer) as IDataLayer;
			if (dataLayer != null) {
				IName dataSourceName = dataLayer.DataSourceName;
				IDatasetName datasetName=null;
				if (dataSourceName != null) {
					datasetName = dataSourceName as IDatasetName;
				}
				// datasetName is null when the source name is not a dataset name, and this read
				// then throws.
				dataInfo = datasetName.Name;
			}
			else {
				return null;
			}

			string extension = GetDataSourcePrefix(GetDataSourceType(layer));	
			// For geodatabase sources the extension is null, giving a trailing dot, for example
			// "parcels.".
			return dataInfo + "." + extension;
		}
		
		/// <summary>
		/// Retrieve an enumerated layer from an ArcMap Map.
		/// </summary>
		/// <param name="map">The map to retrieve enumerated                 layers from.</param>
		/// <param name="layerType">The layer type to retrieve.</param>
		/// <returns>An IEnumLayer object.</returns>
		public static IEnumLayer GetEnumLayer(IMap map, esriLayerProgID layerType) {
			UID uid = null;
			uid = GetLayerTypeGUID(layerType);
			IEnumLayer enumLayer = null;
			
			// A map with no layers gives a null enumerator rather than an empty one. Callers that
			// call Next() without a null check throw on an empty map.
			if ( (map != null) && (map.LayerCount>0) ) {
                // The second argument asks for a recursive walk, so layers nested inside group
                // layers are returned too. Index counts in the GetLayerIndex overloads therefore
                // include nested layers.
                enumLayer = map.get_Layers(uid, true);
                enumLayer.Reset();
            }
			return enumLayer;
		}
		
		/// <summary>
		/// Retrieve view laayers of the specified geometry type contained within a map that meets the validation 
		/// criteria.
		/// </summary>
		/// <param name="map">The ArcMap contenated within the DocumentMxd.</param>
		/// <param name="geomType">The supported geometry type.</param>
		/// <param name="validationColumns">Required columns to restrict query.</param>
		/// <param name="validationColumnsDatatypes">The data type of the validation                 column.</param>
		/// <param name="validationColumnsLengths">ILength of the column if string                 type.</param>
		/// <param name="layerType">The type of layer you want to             return.</param>
		/// <param name="dataSourceType">The layers datasource type.</param>
		/// <returns>A strongly typed arraylist containing a list of                 layers.</returns>
		public static ArrayList GetMapLayers(IMap map, esriGeometryType geomType, 
			string[] validationColumns, 
			string[] validationColumnsDatatypes, int[] validationColumnsLengths, 
			esriLayerProgID layerType, string dataSourceType) {

			if ( (map == null) | (validationColumns == null) | (dataSourceType == null) ) {
				throw new ArgumentNullException();
			}

			bool valid = true;

			ArrayList layerList = new ArrayList();
			IEnumLayer enumLayer = GetEnumLayer(map, layerType);
			if (enumLayer == null) {
				return layerList;
			}

			ILayer layer = enumLayer.Next();
			IFeatureLayer fLayer = null;
			TableUtility table = new TableUtility();

			while (layer != null) {
				if (layer.Valid) {
					fLayer = layer as IFeatureLayer;
					if (fLayer == null) {
						valid = false;
					}

					// Check and make sure it is the correct data source.
					if (dataSourceType != null && GetDataSourceType(layer) != dataSourceType) {
						valid = false;
					}

					// Check the geometry type
					IFeatureClass fc = (fLayer != null) ? fLayer.FeatureClass : null;
					if (fc != null) {
						if (fc.ShapeType != geomType) {
							valid = false;
						}
					}
					else { // Not a valid feature class
						valid = false;
					}
					// Do the validation check.
					if (valid) {
						if (validationColumns != null) {
							// Check for required validation column types.
							int validColIdx = 0;
							foreach (string validColumn in validationColumns) {
								int currColIdx = fLayer.FeatureClass.Fields.FindField(validColumn);
								if (currColIdx == -1) {
									valid = false;
									break;// Column could not be found, break from                                        validation check.
								}
								// Test for Datatype properties
								if (validationColumnsDatatypes != null) {
									IField currColumn = fLayer.FeatureClass.Fields.get_Field(currColIdx);
									string currDataType = validationColumnsDatatypes[validColIdx];
									if (currColumn.Type != table.GetFieldType(currDataType)) {
										valid = false;
										break;
									}
									// Column length properties.
									if (validationColumnsLengths != null) {
										int currColumnLength = currColumn.Length;
										int dataLength = validationColumnsLengths[validColIdx];
										if (currColumnLength != dataLength) {
											valid = false;
											break;
										}
									}
								}
								validColIdx++;
							}
						}
					}

					// If valid then add the layer to the list.
					if (valid) {
						layerList.Add(layer);
					}
					// Reset valid flag so we can continue.
					valid = true;
				}
				layer = enumLayer.Next();
			}
			return layerList;
		}

		/// <summary>Clip a feature geometry using a clip geometry and then copy attribute values 
		/// to an output table using a custom attribute array input.
		/// </summary>
		/// <param name="inputLayer">The layer to be clipped.</param>
		/// <param name="clipGeom">The geometry used as the clipping mechanism.</param>
		/// <param name="outputLayer">The layer to receive the new features from the 
		/// clipping.</param>
		/// <param name="outColumns">The output columns.</param>
		/// <param name="inColumns">The input columns.</param>
		/// <param name="attributes">An array containing attribute values which can override the 
		/// attributes located in the input column or provide attribute values for the output columns.</param>
		/// <param name="inputLayerGeometryDimension">The IGeometry type.</param>
		/// <returns></returns>
		public static int ClipLayer(ILayer inputLayer, IGeometry clipGeom, ILayer outputLayer, 
			string[] outColumns, string[] inColumns, string[] attributes, 
			esriGeometryDimension inputLayerGeometryDimension) {

			int countOfClipFeatures = 0;
			// The search cursor is recycling, so searchRow is overwritten on each NextRow call.
			// Values are copied into the row buffer before the cursor advances.
			ICursor searchCursor = SpatialSelection(clipGeom, inputLayer as IFeatureLayer, 
				esriSpatialRelEnum.esriSpatialRelIntersects, true);

			// Flesh out the interfaces.
            IPolygon clipPolygon = clipGeom as IPolygon;
            // clipGeom must be a polygon. Otherwise topoOperator is null and the first Intersect
            // call throws.
            ITopologicalOperator2 topoOperator = clipPolygon as ITopologicalOperator2;

			string geomColumn = (outputLayer as IFeatureLayer).FeatureClass.ShapeFieldName;

			ITable table = outputLayer as ITable;
			ICursor insertCursor = table.Insert(true);
			IRowBuffer rowBuffer = table.CreateRowBuffer();

			// Move to the first row.
			IRow searchRow = searchCursor.NextRow();

			try {
				while (searchRow != null) {
					int n = 0;
					foreach (string col in outColumns) {
						// The three arrays are matched by position: outColumns[n], inColumns[n]
						// and attributes[n] describe one output column. inColumns and attributes
						// must be at least as long as outColumns.
						if (table.FindField(col) == -1 || 
							(attributes[n] == null && searchRow.Fields.FindField(inColumns[n]) == -1)) {
							throw new ApplicationException("Clip process cannot proceed." 
								+ " Column: " + col + " does not exist within the specified dataset.");
						}

						// Get columns index values.
						int rowIdx = rowBuffer.Fields.FindField(col);
						string sourceColumn = inColumns[n];
						int sourceIdx = searchRow.Fields.FindField(sourceColumn);

						// Non-editable output fields, such as the object ID or shape length
						// fields, are skipped silently instead of being set.
						if (rowBuffer.Fields.get_Field(rowIdx).Editable) {
							object objValue = null;
							// if the attribute array value is not present, grab the 
							// value stored in the source.
							if (attributes[n] == null) {
								objValue = searchRow.get_Value(sourceIdx);
							}
							else {
								objValue = attributes[n];
							}
							rowBuffer.set_Value(rowIdx, objValue);
						}
						++n;
					}

					// If valid insert the new row into the new table
					int inputGeomColumnIndex = rowBuffer.Fields.FindField(geomColumn);
					int searchRowGeomColumnIndex = searchRow.Fields.FindField(geomColumn);

					IGeometry interGeometry = null;
					IGeometry inputGeometry = null;

					try {
						object geomFound = searchRow.get_Value(searchRowGeomColumnIndex);
						if (geomFound is IGeometry) {
                            inputGeometry = geomFound as IGeometry;
                            // The intersection uses the dimension given by the caller. Choosing a
                            // lower dimension than the input's returns only shared edges or
                            // points.
                            interGeometry = topoOperator.Intersect(inputGeometry, inputLayerGeometryDimension);
						}

						// A row is inserted only when the intersection is not null. The count
						// therefore includes inserted rows even when their geometry is empty.
						if (interGeometry != null) {
							rowBuffer.set_Value(inputGeomColumnIndex, interGeometry);
							// The same row buffer is reused for every insert. Attribute values
							// skipped as non-editable keep whatever was last written to the
							// buffer.
							insertCursor.InsertRow(rowBuffer);
							++countOfClipFeatures;
						}
					}
					finally {
						GeneralUtilities.GCComObject(inputGeometry);
						GeneralUtilities.GCComObject(interGeometry);
					}

					GeneralUtilities.GCComObject((object)searchRow);
					searchRow = searchCursor.NextRow();
				}
				insertCursor.Flush();
			}
			finally {
				// Release all cursors. The output table is the caller's outputLayer cast to
				// ITable, so it is left to the caller.
				GeneralUtilities.GCComObject((object)searchCursor);
				GeneralUtilities.GCComObject(insertCursor);
			}
			return countOfClipFeatures;
		}

        /// <summary>Clip a feature geometry using a clip geometry and then copy attribute 
        /// values to an output table using a custom attribute array input.
        /// </summary>
        /// <param name="inputTable">The layer to be clipped.</param>
        /// <param name="clipGeom">The geometry used as the clipping mechanism.</param>
        /// <param name="outputTable">The table to receive the new features from the
        /// clipping.</param>
        /// <param name="outColumns">The output columns.</param>
        /// <param name="inColumns">The input columns.</param>
        /// <param name="attributes">An array containing attribute values which can override the 
        /// attributes located in the input column or provide attribute values for the output columns.</param>
        /// <param name="spRef">The spatial reference object.</param>
        /// <param name="geomColumnName">Name of the geometry column.</param>
        /// <returns></returns>
        public static int ClipLayer(ITable inputTable, IGeometry clipGeom, ITable outputTable,
            string[] outColumns, string[] inColumns, string[] attributes, ISpatialReference spRef, 
            string geomColumnName) {

            int countOfClipFeatures = 0;
            // The table overload always intersects in two dimensions. It suits polygon inputs
            // only.
            esriGeometryDimension inputLayerGeometryDimension = esriGeometryDimension.esriGeometry2Dimension;
            // spRef is applied to clipGeom and used as the output spatial reference for the
            // search.
            ICursor searchCursor = SpatialSelection(clipGeom, inputTable, 
                esriSpatialRelEnum.esriSpatialRelIntersects, true, spRef, geomColumnName);

            // Flesh out the interfaces.
            IPolygon clipPolygon = clipGeom as IPolygon;
            ITopologicalOperator2 topoOperator = clipPolygon as ITopologicalOperator2;

            ICursor insertCursor = outputTable.Insert(true);
            IRowBuffer rowBuffer = outputTable.CreateRowBuffer();

            // Move to the first row.
            IRow searchRow = searchCursor.NextRow();

            try {
                while (searchRow != null) {
                    int n = 0;
                    foreach (string col in outColumns) {
                        if (outputTable.FindField(col) == -1 ||
                            (attributes[n] == null && searchRow.Fields.FindField(inColumns[n]) == -1)) {
                            throw new ApplicationException("Clip process cannot proceed."
                                + " Column: " + col + " does not exist within the specified dataset.");
                        }

                        // Get columns index values.
                        int rowIdx = rowBuffer.Fields.FindField(col);
                        int srcIdx = searchRow.Fields.FindField(inColumns[n]);

                        // Non-editable output fields are skipped, as in the layer overload.
                        if (rowBuffer.Fields.get_Field(rowIdx).Editable) {
                            object objValue = null;
                            // if the attribute array value is not present, grab the 
                            // value stored in the source.
                            if (attributes[n] == null) {
                                objValue = searchRow.get_Value(srcIdx);
                            }
                            else {
                                objValue = attributes[n];
                            }
                            rowBuffer.set_Value(rowIdx, objValue);
                        }
                        ++n;
                    }

                    // If valid insert the new row into the new table
                    int inputGeomColumnIndex = rowBuffer.Fields.FindField(geomColumnName);
                    int searchRowGeomColumnIndex = searchRow.Fields.FindField(geomColumnName);

                    IGeometry interGeometry = null;
                    IGeometry inputGeometry = null;

                    try {
                        object geomFound = searchRow.get_Value(searchRowGeomColumnIndex);
                        if (geomFound is IGeometry) {
                            inputGeometry = geomFound as IGeometry;
                            interGeometry = topoOperator.Intersect(inputGeometry, inputLayerGeometryDimension);
                        }

                        if (interGeometry != null) {
                            rowBuffer.set_Value(inputGeomColumnIndex, interGeometry);
                            insertCursor.InsertRow(rowBuffer);
                            ++countOfClipFeatures;
                        }
                    }
                    finally {
                        GeneralUtilities.GCComObject(inputGeometry);
                        GeneralUtilities.GCComObject(interGeometry);
                    }

                    // Each source row is released before advancing, because rows are recycled and
                    // would otherwise hold COM references.
                    GeneralUtilities.GCComObject((object)searchRow);
                    searchRow = searchCursor.NextRow();
                }
            }
            finally {
                // Release all cursors.
                GeneralUtilities.GCComObject((object)searchCursor);
                GeneralUtilities.GCComObject(insertCursor);
            }
            return countOfClipFeatures;
        }

        /// <summary>Clip a feature layer into a new feature layer.
        /// </summary>
        /// <param name="inputLayer">The layer to be clipped.</param>
        /// <param name="useInputSelectset">Use the layers selectedset as the                input to be clipped.</param>
        /// <param name="clipLayer">The layer containing the clip features.</param>
        /// <param name="clipSelect">Use the layer's selected features for the                clip boundary input.</param>
        /// <param name="outputName">Output Name of the output feature.</param>
        /// <param name="outputPath">Output path of the output feature.</param>
        /// <param name="outputWorkspaceName">The output                workspaceName.         Can be null.</param>
        /// <param name="featClassName">The output featureClassName.             Can be null.</param>
        /// <param name="outputFeatLayer">The output featurelayer containing                the clipped results.</param>
        /// <param name="sde">Is the source an SDE connection.</param>
        /// <returns>The IFeatureLayer containing the clip features.</returns>
        public IFeatureLayer ClipLayer(ILayer inputLayer, bool useInputSelectset, ILayer clipLayer, bool clipSelect, 
            string outputName, string outputPath, IWorkspaceName outputWorkspaceName, 
            IFeatureClassName featClassName, ref IFeatureLayer outputFeatLayer, bool sde) {

            if ((inputLayer == null) | (clipLayer == null) | (outputPath == null)) {
                throw new ArgumentNullException();
            }

            IFeatureLayer srcFeatLayer = inputLayer as IFeatureLayer;
            IFeatureClass resultFeatClass = null;

            // Defaults.
            string name = "clip_result";
            if (outputName == null) {
                // When no name is given, the output is named from GetUniqFileID, which looks for
                // shapefiles at outputPath.
                outputName = name + GetUniqFileID(name, outputPath, null);
            }

            IDatasetName dataSetName = null;
            if (outputWorkspaceName == null) {
                outputWorkspaceName = new WorkspaceNameClass();
                if (sde == true) {
                    outputWorkspaceName.WorkspaceFactoryProgID = @"esriDataSourcesGDB.SdeWorkspaceFactory";
                }
                else {
                    outputWorkspaceName.WorkspaceFactoryProgID = @"esriDataSourcesFile.ShapefileWorkspaceFactory";
                }
                outputWorkspaceName.PathName = outputPath;
            }

            if (featClassName == null) {
                featClassName = new FeatureClassNameClass();
                featClassName.FeatureType = esriFeatureType.esriFTSimple;
                featClassName.ShapeType = srcFeatLayer.FeatureClass.ShapeType;
                featClassName.ShapeFieldName = srcFeatLayer.FeatureClass.ShapeFieldName;
                // The dataset name and workspace are only set when this method builds
                // featClassName. A caller-supplied name must already carry them.
                dataSetName = featClassName as IDatasetName;
                dataSetName.Name = outputName;
                dataSetName.WorkspaceName = outputWorkspaceName;
            }

            // A tolerance of 0.0 is passed to the geoprocessor for clipping.
            double searchTolerance = 0.0;
            IBasicGeoprocessor basicGeoProc = new BasicGeoprocessorClass();

            try {
                IGeoDataset geoDataSet = inputLayer as IGeoDataset;
                // The result is written in the input layer's spatial reference.
                basicGeoProc.SpatialReference = geoDataSet.SpatialReference;
                resultFeatClass =
                    basicGeoProc.Clip(inputLayer as ITable, useInputSelectset, clipLayer as ITable, 
                    clipSelect, searchTolerance, featClassName);
            }
            catch (COMException comExc) {
                // The new exception carries only the message and stack text, so the original
                // HRESULT is not kept.
                throw new COMException(comExc.Message + " " + comExc.StackTrace);
            }

            // outputFeatLayer must be a layer created by the caller. It receives the result class
            // and name and is also returned.
            outputFeatLayer.FeatureClass = resultFeatClass;
            outputFeatLayer.Name = outputName;
            return outputFeatLayer;
        }

        /// <summary>Perform a intersection intersect operator.
        /// </summary>
        /// <param name="inputLayer">The input layer for the intersect operator.</param>
        /// <param name="clipLayer">The clip layer for the intersect operator.</param>
        /// <param name="clipSelect">True for clip and useinput selectset.</param>
        /// <param name="outputName">The output name.</param>
        /// <param name="outputPath">The output path for the output results.</param>
        /// <param name="outputWorkspaceName">The out output IWorkspaceName                object.</param>
        /// <param name="featClassName">The output IFeatureClassName object can be null.</param>
        /// <param name="outputFeatLayer">The resultant layer containing the intersect results.</param>
        /// <param name="sde">Is the geodatabase an SDE instance.</param>
        /// <returns>Ifeaturelayer of the new featureclass. Null if no intersect features were                found.</returns>
        public IFeatureLayer Intersect(ILayer inputLayer, ILayer clipLayer, bool clipSelect, 
            string outputName, string outputPath, IWorkspaceName outputWorkspaceName, 
            IFeatureClassName featClassName, ref IFeatureLayer outputFeatLayer, bool sde) {

            if ((inputLayer == null) | (clipLayer == null) | (outputPath == null)) {
                throw new ArgumentNullException();
            }

            IFeatureLayer srcFeatLayer = inputLayer as IFeatureLayer;
            IFeatureClass resultFeatClass = null;

            // Defaults.
            string name = "clip_result";
            if (outputName == null) {
                // As in ClipLayer, the default name comes from GetUniqFileID, which looks for
                // shapefiles at outputPath.
                outputName = name + GetUniqFileID(name, outputPath, null);
            }

            IDatasetName dataSetName = null;
            if (outputWorkspaceName == null) {
                outputWorkspaceName = new WorkspaceNameClass();
                if (sde) {
                    outputWorkspaceName.WorkspaceFactoryProgID = @"esriDataSourcesGDB.SdeWorkspaceFactory";
                }
                else {
                    outputWorkspaceName.WorkspaceFactoryProgID = @"esriDataSourcesFile.ShapefileWorkspaceFactory";
                }
                outputWorkspaceName.PathName = outputPath;
            }

            if (featClassName == null) {
                featClassName = new FeatureClassNameClass();
                featClassName.FeatureType = esriFeatureType.esriFTSimple;
                featClassName.ShapeType = srcFeatLayer.FeatureClass.ShapeType;
                featClassName.ShapeFieldName = srcFeatLayer.FeatureClass.ShapeFieldName;
                dataSetName = featClassName as IDatasetName;
            }

            // If the output is not SDE, or its feature class name was made here, name the output
            // and assign its workspace.
            if (sde == false | dataSetName != null) {
                dataSetName = featClassName as IDatasetName;
                dataSetName.Name = outputName;
                dataSetName.WorkspaceName = outputWorkspaceName;
            }

            double searchTolerance = 0.0;
            IBasicGeoprocessor basicGeoProc = new BasicGeoprocessorClass();

            try {
                IGeoDataset geoDataSet = inputLayer as IGeoDataset;
                basicGeoProc.SpatialReference = geoDataSet.SpatialReference;
                resultFeatClass =
                    basicGeoProc.Intersect(inputLayer as ITable, false, clipLayer as ITable, 
                    clipSelect, searchTolerance, featClassName);
            }
            catch (COMException comExc) {
                throw new COMException(comExc.Message + " " + comExc.StackTrace);
            }

            // When the geoprocessor returns null, outputFeatLayer is returned unchanged, keeping
            // whatever feature class it already held.
            if (resultFeatClass != null) {
                outputFeatLayer.FeatureClass = resultFeatClass;
                outputFeatLayer.Name = outputName;
            }
            return outputFeatLayer;
        }

		/// <summary>Topological Intersection of 2 polygons.
		/// </summary>
		/// <param name="geom">A geometry.</param>
		/// <param name="geom2">Another geometry.</param>
		/// <returns>Intersected geometry or null.</returns>
		public IGeometry TopoIntersect(IGeometry geom, IGeometry geom2) {
			IPolygon poly = geom as IPolygon;
			ITopologicalOperator topo = poly as ITopologicalOperator;

            IGeometry geo = topo.Intersect(geom2, esriGeometryDimension.esriGeometry2Dimension);
			return geo;
		}

		/// <summary>
		/// Perform a spatial selection against a layer.  Return a dataset.
		/// </summary>
		/// <param name="selectorGeometry">The IGeometry object.</param>
		/// <param name="queryLayer">The layer to query.</param>
		/// <param name="attributeColumns">The columns to be returned.</param>
		/// <param name="outputDataTableName">The name assigned to the data set containing the results.</param>
		/// <returns></returns>
		public static DataSet SpatialSelection(
			IGeometry selectorGeometry, IFeatureLayer queryLayer, string attributeColumns, string outputDataTableName) {

			if ( (selectorGeometry == null) | (queryLayer == null) | (attributeColumns == null) | (outputDataTableName == null) ) {
				throw new ArgumentNullException();
			}
			if (selectorGeometry.IsEmpty) {
				throw new ApplicationException("The geometry used for the spatial selection was an empty geometry.");
			}

			esriSpatialRelEnum searchType = esriSpatialRelEnum.esriSpatialRelIntersects;

			// Get the query layer's name. Used for exception handling.
			string queryLayerName = queryLayer.Name;

			// Use the geometry columnn to search against.
			string queryLayerShapeColumn = queryLayer.FeatureClass.ShapeFieldName;
			if (queryLayerShapeColumn == null) {
				throw new 
					ApplicationException("Could not identify the geometry column for layer: '" 
					+ queryLayerName + "'.");
			}

			IFeatureCursor featureCursor = null;
			ISpatialFilter spatialFilter = new SpatialFilterClass();

			DataSet dtSet = new DataSet();
			// The DataSet holds one table, named after outputDataTableName, and the name is used
			// to reach it below.
			dtSet.Tables.Add(outputDataTableName);

			try {
				spatialFilter.GeometryField = queryLayerShapeColumn; // Apply search against the geometry column.
				spatialFilter.Geometry = selectorGeometry;
				spatialFilter.SpatialRel = searchType;
				// SubFields limits the fetched columns to the requested list. The shape field is
				// not added, so only these attribute columns come back.
				spatialFilter.SubFields = attributeColumns;

				// Extract all of the column names passed in from the 
				// search columns.
				string[] searchColumnNames = (attributeColumns.Split(','));
				int[] columnIndexs = new int[searchColumnNames.Length];
				int arrayIdx = 0;
				// Seed the dataset with column names used for searching.
				foreach (string colName in searchColumnNames) {
					int colIdx = queryLayer.FeatureClass.FindField(colName);
					if (colIdx > -1) {
						// Columns are added to the DataTable in the same order as columnIndexs, so
						// the position of each value in the row matches its column.
						columnIndexs.SetValue(colIdx, arrayIdx++);
						// Add the column to the output dataset.
						dtSet.Tables[outputDataTableName].Columns.Add(colName);
					}
					else {
						throw new 
							Exception("Layer: '" + queryLayerName + "' does not contain" 
							+ " column: '" + colName + "'.");
					}
				}
				
				// Search cursor
				{
					IFeature feature = null;
					featureCursor = queryLayer.FeatureClass.Search(spatialFilter, false);
					feature = featureCursor.NextFeature();
					
					arrayIdx = 0;
					while (feature != null) {
						// Insert a new row within the dataset.
						System.Data.DataRow dataRow = dtSet.Tables[outputDataTableName].NewRow();

						// Add the corresponding attribute values found within the feature.
						foreach (int idx in columnIndexs) {
							// Every value is stored as its string form. A null field value throws
							// here because ToString is called on it.
							dataRow[arrayIdx++] = 
								feature.get_Value(idx).ToString();
						}
					
						// Enter the data row into the table.
						dtSet.Tables[outputDataTableName].Rows.Add(dataRow);

						// Release the feature.
						GeneralUtilities.GCComObject(feature);
						feature = null;

						feature = featureCursor.NextFeature();
						arrayIdx = 0;
					}
				}
			}
			catch (Exception e) {
				throw e;
			}
			finally {
				GeneralUtilities.GCComObject(spatialFilter);
				GeneralUtilities.GCComObject(featureCursor);
			}
			return dtSet;
		}
		
		/// <summary>
		/// Perform a spatial selection against a layer.  Return a dataset.
		/// </summary>
		/// <param name="selectorGeometry">The IGeometry object.</param>
		/// <param name="queryTable">The table to query.</param>
		/// <param name="attributeColumns">Columns to be included.</param>
		/// <param name="outputDataTableName">The name of the datatable.</param>
		/// <returns></returns>
		public static DataSet SpatialSelection(
			IGeometry selectorGeometry, ITable queryTable, string attributeColumns, 
			string outputDataTableName) {

			if ( (selectorGeometry == null) | (queryTable == null) | 
				(attributeColumns == null) |(outputDataTableName == null)) {
				throw new ArgumentNullException();
			}
			if (selectorGeometry.IsEmpty) {
				throw new 
					ApplicationException("The geometry used for the spatial selection "
					+ "was an empty geometry.");
			}

			esriSpatialRelEnum searchType = esriSpatialRelEnum.esriSpatialRelIntersects;
			
			// Get the query layer's name. Used for exception handling.
			string queryLayerName = (queryTable as IDataset).Name;

			// Use the geometry columnn to search against.
			string queryLayerShapeColumn = (queryTable as IFeatureClass).ShapeFieldName;
			if (queryLayerShapeColumn == null) {
				throw new ApplicationException("Could not identify the geometry column for" 
					+ " layer: '" 
					+ queryLayerName + "'.");
			}

			IFeatureCursor featureCursor = null;
			ISpatialFilter spatialFilter = new SpatialFilterClass();

			DataSet dtSet = new DataSet();
			dtSet.Tables.Add(outputDataTableName);

			try {
				spatialFilter.GeometryField = queryLayerShapeColumn; // Apply search against the geometry column.
				spatialFilter.Geometry = selectorGeometry;
				spatialFilter.SpatialRel = searchType;
				spatialFilter.SubFields = attributeColumns;

				// Extract all of the column names passed in from the 
				// search columns.
				string[] searchColumnNames = (attributeColumns.Split(','));
				int[] columnIndexs = new int[searchColumnNames.Length];
				int arrayIdx = 0;
				// Seed the dataset with column names used for searching.
				foreach (string colName in searchColumnNames) {
                    int colIdx = (queryTable as IFeatureClass).FindField(colName);
					if (colIdx > -1) {
						columnIndexs.SetValue(colIdx, arrayIdx++);
						// Add the column to the output dataset.
						dtSet.Tables[outputDataTableName].Columns.Add(colName);
					}
					else {
						throw new 
							Exception("Layer: '" + queryLayerName + "' does not contain" 
							+ " column: '" + colName + "'.");
					}
				}
				
				// Search cursor
				{
					IFeature feature = null;
					featureCursor = 
						(queryTable as IFeatureClass).Search(spatialFilter, false);
					feature = featureCursor.NextFeature();
					
					arrayIdx = 0;
					while (feature != null) {
						// Insert a new row within the dataset.
						System.Data.DataRow dataRow = dtSet.Tables[outputDataTableName].NewRow();

						// Add the corresponding attribute values found within the feature.
						foreach (int idx in columnIndexs) {
							dataRow[arrayIdx++] = 
								feature.get_Value(idx).ToString();
						}
					
						// Enter the data row into the table.
						dtSet.Tables[outputDataTableName].Rows.Add(dataRow);

						// Release the feature.
						GeneralUtilities.GCComObject(feature);
						feature = null;

						feature = featureCursor.NextFeature();
						arrayIdx = 0;
					}
				}
			}
			catch (Exception e) {
				throw e;
			}
			finally {
				GeneralUtilities.GCComObject(spatialFilter);
				GeneralUtilities.GCComObject(featureCursor);
			}
			return dtSet;
		}
		
		/// <summary>
		/// Perform a spatial selection against a layer.  Return a datacursor.
		/// </summary>
		/// <param name="selectorGeometry">The IGeometry object.</param>
		/// <param name="queryLayer">The layer against which we query the IGeometry object.</param>
		/// <param name="spatialRelationshipType">The esriSpatialRelEnum searchType.</param>
		/// <param name="recyclingCursor">True for recycled cursor.</param>
		/// <returns>Cursor containing table data.</returns>
		public static ICursor SpatialSelection(IGeometry selectorGeometry, IFeatureLayer queryLayer,
			esriSpatialRelEnum spatialRelationshipType, bool recyclingCursor) {

			if ( (selectorGeometry == null) | (queryLayer == null) ) {
				throw new ArgumentNullException();
			}

			ICursor searchCursor = null;
			ISpatialReference inputSR = null;
			ISpatialFilter spatialFilter = new SpatialFilterClass();

			// Use the geometry columnn to search against.
			string queryLayerShapeColumn = queryLayer.FeatureClass.ShapeFieldName;
			if (queryLayerShapeColumn == null) {
				throw new ApplicationException("Could not identify the geometry column for" 
					+ " layer: '" 
					+ queryLayer + "'.");
			}

			try {
				// A spatial search is using Contains, Crosses, Intersects, etc.
				
				// Write search results in the same spatial reference as its feature class.
				inputSR = SpatialRefUtility.GetSpatialReference(queryLayer);
				// The selector geometry is projected into the layer's spatial reference. The
				// caller's geometry is changed, and ClipLayer overlays it in that system.
				selectorGeometry.Project(inputSR);

				spatialFilter.GeometryField = queryLayerShapeColumn; // Apply search against the geometry column.
				spatialFilter.Geometry = selectorGeometry;
				spatialFilter.SpatialRel = spatialRelationshipType;
				// Results are returned in the same spatial reference as the query layer.
				spatialFilter.set_OutputSpatialReference(queryLayerShapeColumn, inputSR);
				ITable table = queryLayer as ITable;
				searchCursor = table.Search(spatialFilter, recyclingCursor);
			}
			catch (Exception e) {
				throw e;
			}
			finally {
				// The spatial reference is released in finally after it has been assigned to both
				// the geometry and the filter. Those objects keep their own references.
				if (inputSR!=null)
					GeneralUtilities.GCComObject(inputSR);
			}
			return searchCursor;
		}
		
		/// <summary>
		/// Perform a spatial selection against a layer.  Return a datacursor.
		/// </summary>
		/// <param name="selectorGeometry">The IGeometry object.</param>
		/// <param name="queryTable">The Table against which we query the IGeometry object.</param>
		/// <param name="spatialRelationshipType">The esriSpatialRelEnum searchType.</param>
		/// <param name="recyclingCursor">True for recycled cursor.</param>
		/// <param name="spRef">The spatial reference object.</param>
		/// <param name="geomColumnName">The geometry column name.</param>
		/// <returns>Cursor containing table data.</returns>
		public static ICursor SpatialSelection(IGeometry selectorGeometry, ITable queryTable,
			esriSpatialRelEnum spatialRelationshipType, bool recyclingCursor,
            ISpatialReference spRef, string geomColumnName) {

			if ( (selectorGeometry == null) | (queryTable == null) ) {
				throw new ArgumentNullException();
			}

			ICursor searchCursor = null;
			ISpatialFilter spatialFilter = new SpatialFilterClass();

			// Use the geometry columnn to search against.
			if (geomColumnName == null) {
				throw new ApplicationException("Could not identify the geometry column for" 
					+ " layer: '" 
					+ queryTable + "'.");
			}

			try {
				// A spatial search is using Contains, Crosses, Intersects, etc.
				
				// Write search results in the same spatial reference as its feature class.
				selectorGeometry.SpatialReference = spRef;

				spatialFilter.GeometryField = geomColumnName; // Apply search against the geometry column.
				spatialFilter.Geometry = selectorGeometry;
				spatialFilter.SpatialRel = spatialRelationshipType;
				spatialFilter.set_OutputSpatialReference(geomColumnName, spRef);
				searchCursor = queryTable.Search(spatialFilter, recyclingCursor);
			}
			catch (Exception e) {
				throw e;
			}
			return searchCursor;
		}

		/// <summary>
		/// Set a featurelayers area property.
		/// </summary>
		/// <param name="featLayer">The F</param>
		/// <param name="areaColName"></param>
		public static void SetArea(IFeatureLayer featLayer, string areaColName) {
			if (featLayer == null) {
				throw new ArgumentNullException();
			}

			IFeature feature = null;
			IFeatureCursor featCur = null;
			try {
				int colIdx = featLayer.FeatureClass.FindField(areaColName);
				if (colIdx == -1) {
					throw new RowNotInTableException("Area column not found!");
				}

				esriFieldType fieldType = featLayer.FeatureClass.Fields.get_Field(colIdx).Type;
				// The area column must be a double field. Any other field type fails before any
				// feature is touched.
				if (fieldType != esriFieldType.esriFieldTypeDouble) {
					throw new Exception("Data is not of correct data type!");
				}

				// A null filter searches every feature in the layer, not only the selected ones.
				featCur = featLayer.Search(null, false);
				feature = featCur.NextFeature();
				while (feature != null) {
					// A feature that is not a polygon aborts the whole pass by throwing. Features
					// already stored before it keep their new area values.
					if (feature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon) {	//only listed Polygon, as it will contain all area of Poly and MultiPoly
						IArea area = feature.Shape as IArea;
						// The raw area is written in the squared units of the layer's coordinate
						// system, with no unit conversion.
						feature.set_Value(colIdx, area.Area);
						feature.Store();
					}
					else {
						throw new Exception("Geometry not correct type for this operation.");
					}
					feature = featCur.NextFeature();
				}
			}
			catch (Exception e) {
				throw e;
			}
			finally {
				if (featCur != null) {
					Marshal.ReleaseComObject(featCur);
				}
			}
		}

		/// <summary>
		/// Set the area value to an output units of measure design to work from US State Plane specs and not
		/// geographic coordinates.
		/// </summary>
		/// <param name="geom"></param>
		/// <param name="spRef"></param>
		/// <returns></returns>
		public static double GetArea(IGeometry geom, ISpatialReference spRef) {
			if (geom == null) {
				throw new ArgumentNullException();
			}

			// -1 is returned for any geometry that is not a polygon, because only polygons reach
			// the area call.
			double shapeArea = -1;
			IGeometry clonedGeom = null;
			try {
				IClone clone = geom as IClone;
				clonedGeom = clone.Clone() as IGeometry;
				if (spRef != null) {
					// The clone is projected rather than geom, so the caller's geometry keeps its
					// original spatial reference.
					clonedGeom.Project(spRef);
				}
				// Do the operation
				if (geom.GeometryType == esriGeometryType.esriGeometryPolygon) {	//only listed Polygon, as it will contain all area of Poly and MultiPoly
					IArea area = clonedGeom as IArea;
					shapeArea = area.Area;
				}
			}
			finally {
				if (clonedGeom != null) {
					Marshal.ReleaseComObject(clonedGeom);
				}
			}
			return shapeArea;
		}

		/// <summary>
		/// Calculate the feature's acres.
		/// </summary>
		/// <param name="featLayer">The feature layer.</param>
		/// <param name="columnName">The column which to set the computed acres into.</param>
		/// <param name="units">The units by which compute the acres</param>
		public static void CalculateAcres(IFeatureLayer featLayer, string columnName, esriUnits units) {
			if (featLayer == null | columnName == null) {
				throw new ArgumentNullException();
			}

			IFeature feature = null;
			IFeatureCursor featCur = null;
			int colIdx = featLayer.FeatureClass.FindField(columnName);
			if (colIdx == -1) {
				throw new RowNotInTableException("Column not found.");
			}

			esriFieldType fieldType = featLayer.FeatureClass.Fields.get_Field(colIdx).Type;
			if (fieldType != esriFieldType.esriFieldTypeDouble) {
				throw new Exception("Data is not of correct data type.");
			}

			try {
			// The cursor is non-recycling, which is needed because each feature is modified and
			// stored while iterating.
			featCur = featLayer.Search(null, false);
			feature = featCur.NextFeature();
			while (feature != null) {
				// As in SetArea, one non-polygon feature stops the pass, and features already
				// stored stay updated.
				if (feature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon) {	//only listed Polygon, as it will contain all area of Poly and MultiPoly
					IArea area = feature.Shape as IArea;
					double areaResult = area.Area;
					switch (units) {
						case esriUnits.esriMeters:
							// Dividing square meters by 4046.873 gives acres. For example,
							// 8093.746 square meters / 4046.873 = 2.0 acres. The area is in the
							// units of the layer's own coordinate system, so the chosen case must
							// match those units.
							areaResult = area.Area / 4046.873;
							break;
						case esriUnits.esriMiles:
							areaResult = area.Area / 0.001562506;
							break;
						case esriUnits.esriFeet:
							// Dividing square feet by 43560.17 gives acres. For example, 87120.34
							// square feet / 43560.17 = 2.0 acres.
							areaResult = area.Area / 43560.17;
							break;
						case esriUnits.esriKilometers:
							areaResult = area.Area / 0.004046873;
							break;
                        default:
                            // Any unit not listed is treated as meters, using the same divisor as
                            // the meters case.
                            areaResult = area.Area / 4046.873;
                            break;
					}
					feature.set_Value(colIdx, areaResult);
					feature.Store();
				}
				else {
					throw new Exception("Geometry not correct type for this operation.");
				}
				feature = featCur.NextFeature();
			}
			}
			finally {
				if (featCur != null) {
					Marshal.ReleaseComObject(featCur);
				}
			}
		}

		/// <summary>
		/// Calculate the acres from a geometry.
		/// </summary>
		/// <param name="geom">The input geometry.</param>
		/// <param name="spRef">The output spatialreference object.</param>
		/// <param name="outUnits">The out units.</param>
		/// <returns>An acreage.</returns>
		public static double CalculateAcres(IGeometry geom, ISpatialReference spRef, esriUnits outUnits) {
			if (geom == null) {
				throw new ArgumentNullException();
			}

			double shapeArea;
			IGeometry clonedGeom = null;
			try {
				IClone clone = geom as IClone;
				clonedGeom = clone.Clone() as IGeometry;
				if (spRef != null) {
					// Only the clone is projected. The caller's geometry is left in its own
					// spatial reference.
					clonedGeom.Project(spRef);
				}
				// Do the operation
				if (geom.GeometryType == esriGeometryType.esriGeometryPolygon) {	//only listed Polygon, as it will contain all area of Poly and MultiPoly
					IArea area = clonedGeom as IArea;
					double areaResult = area.Area;
					switch (outUnits) {
						case esriUnits.esriMeters:
							// The cloned geometry has already been projected when spRef is given,
							// so the area is in spRef's linear units squared. For example,
							// 4046.873 square meters gives 1.0 acre.
							shapeArea = areaResult / 4046.873;
							break;
						case esriUnits.esriMiles:
							shapeArea = areaResult / 0.001562506;
							break;
						case esriUnits.esriFeet:
							shapeArea = areaResult / 43560.17;
							break;
						case esriUnits.esriKilometers:
							shapeArea = areaResult / 0.004046873;
							break;
						default:
							// Any unit not listed is treated as meters, using the same divisor as
							// the meters case.
							shapeArea = areaResult / 4046.873;
							break;
					}
				}
				else {
					// Non-polygon input throws rather than returning a value, unlike GetArea,
					// which returns -1.
					throw new Exception("Geometry not correct type for this operation.");
				}
			}
			finally {
				if (clonedGeom != null) {
					GeneralUtilities.GCComObject(clonedGeom);
				}
			}
			return shapeArea;
		}

		/// <summary>
		/// Calculate the feature's acres.
		/// </summary>
		/// <param name="layer">The feature layer.</param>
		/// <param name="acres"></param>
		/// <param name="areas"></param>
		/// <param name="spRef"></param>
		/// <param name="whereClause"></param>
		public static void CalcAcreageAndArea(ILayer layer, 
			out double[] acres, out double[] areas, ISpatialReference spRef, string whereClause) {
			
			// The third argument is passed as oneFeature, so false selects every match. The
			// arrays below are sized from the selection's count.
			IFeatureSelection featSelection = SelectFeatures(layer, whereClause, false);
			ICursor cursor = null;
			
			// The cursor is recycling, so each row object is reused by the next NextRow call.
			// Values must be read before the cursor advances.
			featSelection.SelectionSet.Search(null, true, out cursor);
			int rowCount = featSelection.SelectionSet.Count;
			
			acres = new double[rowCount];
			areas = new double[rowCount];

			if (rowCount > 0) {
				IRow row = cursor.NextRow();
				// The shape field is looked up by the literal name "Shape", not by the feature
				// class's ShapeFieldName. If no field has that name, the index is -1.
				string shapeName = "Shape";
				int shapeColIdx = row.Fields.FindField(shapeName);
					
				// The loop runs SelectionSet.Count times and does not check whether row is null.
				// This relies on the cursor returning exactly that many rows.
				for (int idx = 0; idx != rowCount; idx++) {
					IGeometry iGeom = row.get_Value(shapeColIdx) as IGeometry;
					// The geometry is projected in place. This changes the row's geometry object
					// rather than a copy, so later readers of the same row see the projected
					// shape.
					iGeom.Project(spRef);
					IArea area = iGeom as IArea;
					double areaFound = area.Area;
					// Dividing square meters by 4046.873 gives acres, as in 40468.73 / 4046.873 =
					// 10.0. The divisor is fixed, so spRef is expected to be in meters. If spRef
					// uses feet, the value is not acres.
					acres[idx] = areaFound / 4046.873; // convert to acres
					areas[idx] = areaFound; // shape area
					row = cursor.NextRow();
				}
			}
			if (cursor != null) {
				Marshal.ReleaseComObject(cursor);
			}
		}

		/// <summary>
		/// Set the layer's transparency.
		/// </summary>
		/// <param name="featLayer">The layer to act on.</param>
		/// <param name="percentTransparent">The transparency value (percent)</param>
		public static void SetTransparency(ref IFeatureLayer featLayer, short percentTransparent) {
			// Set the layer's transparency properties.
			ILayerEffects layerEffects = featLayer as ILayerEffects;
			// Layers without transparency support are left unchanged.
			if (layerEffects.SupportsTransparency) {
				layerEffects.Transparency = percentTransparent;
			}
		}
		
		/// <summary>
		/// Retrieve the next unique layer name based on the feature layer name.
		/// </summary>
		/// <param name="fileNam"></param>
		/// <param name="filePath"></param>
		/// <param name="fileExt"></param>
		/// <returns></returns>
		private int GetUniqFileID(string fileNam, string filePath, string fileExt) {
			// A null extension stands for the shapefile extension. The first probe is the name a
			// -1 return produces, since callers append the returned number directly.
			if (fileExt == null)
				fileExt = ".shp";
			FileInfo fileInfo = new FileInfo(filePath + "/" + fileNam + "-1" + fileExt);
			string uniqFileName = fileNam;
			
			// When that name is taken, numbering starts at 2, and the value returned is the
			// number the caller appends.
			int cnt = 2;
			int uniqID = -1;
			if (fileInfo.Exists == true) {
				do {
					uniqID = cnt;
					uniqFileName = fileNam + cnt++;
					fileInfo = new FileInfo(filePath + "/" + uniqFileName + fileExt);
				}
				while (fileInfo.Exists == true);
			}
			else {
				// -1 means that name is free: callers append it, so "clip_result" becomes
				// "clip_result-1".
				return -1;
			}
			return uniqID;
		}

		/// <summary>
		/// Retrieve a file extension name from the data source type.
		/// </summary>
		/// <param name="dataSourceType"></param>
		/// <returns></returns>
		private static string GetDataSourcePrefix(string dataSourceType) {
			string extension = null;
			switch (dataSourceType) {
				case "Personal Geodatabase Feature Class":
					extension = null;
					break;
				case "SDE Feature Class":
					extension = null;
					break;
				case "Shapefile Feature Class":
					extension = "shp";
					break;
				case "Annotation Feature Class":
				case "Point Feature Class":
				case "Arc Feature Class":
				case "Polygon Feature Class":
					extension = "cov";
					break;
			}
			return extension;
		}
		
		/// <summary>
		/// Set a feature layer's definition expression to reflect only the features supported within this layer.
		/// </summary>
		/// <param name="fLayer">The featurelayer</param>
		/// <param name="defExpression">The effects object.</param>
		public static void SetFeatureLayerDef(IFeatureLayer fLayer, string defExpression) {
			try {
				if (fLayer != null) {
					IFeatureLayerDefinition featLayerDef = fLayer as IFeatureLayerDefinition;
					// An empty expression shows all features again.
					featLayerDef.DefinitionExpression = defExpression;
				}
				else {
					throw new ArgumentNullException("fLayer");
				}
			}
			catch (Exception e) {
				throw e;
			}
		}
		
		/// <summary>
		/// Retrieve the GUID associated with a geospatial object type.
		/// </summary>
		/// <param name="layerTypeName"></param>
		/// <returns></returns>
		public static UID GetLayerTypeGUID(esriLayerProgID layerTypeName) {

			UID uid = new UIDClass();
			// The enum name is lower-cased and prefixed before matching, so matching ignores the
			// casing of the enum member name. UNKNOWN yields a null UID, which the callers pass to
			// get_Layers to ask for layers of every type. Any member not listed falls back to the
			// same UID that IDataLayer uses.
			switch ("esricarto." + layerTypeName.ToString().ToLower()) {
				case "esricarto.igeofeaturelayer":
				case "esricarto.ifeaturelayer":
					uid.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
					break;
				case "esricarto.igraphicslayer":
					uid.Value = "{34B2EF81-F4AC-11D1-A245-080009B6F22B}";
					break;
				case "esricarto.idatalayer":
					uid.Value = "{6CA416B1-E160-11D2-9F4E-00C04F6BC78E}";
					break;
				case "esricarto.igrouplayer":
					uid.Value = "{EDAD6644-1810-11D1-86AE-0000F8751720}";
					break;
				case "esricarto.ifdographicslayer":
					uid.Value = "{5CEAE408-4C0A-437F-9DB3-054D83919850}";
					break;
				case "esricarto.icoverageannotationlayer":
					uid.Value = "{0C22A4C7-DAFD-11D2-9F46-00C04F6BC78E}";
					break;
				case "esricarto.unknown":
					// A null UID here is intended: GetEnumLayer passes it straight to get_Layers,
					// so a request for UNKNOWN walks every layer, group layers included.
					uid = null;
					break;
				default:
					uid.Value = "{6CA416B1-E160-11D2-9F4E-00C04F6BC78E}";
					break;
			}
			return uid;
		}

        /// <summary>
        /// Does the feature layer have valid M values?
        /// </summary>
        /// <param name="featLayer"></param>
        /// <returns></returns>
        public static bool LayerGeometryHasMValue(IFeatureLayer featLayer) {
            string shapeField = featLayer.FeatureClass.ShapeFieldName;
            int shapeIdx = featLayer.FeatureClass.FindField(shapeField);
            // The shape field is found by ShapeFieldName, so this assumes a feature class with a
            // geometry field.
            IField shapeField2 = featLayer.FeatureClass.Fields.get_Field(shapeIdx);
            IGeometryDef geomDef = shapeField2.GeometryDef;

            return geomDef.HasM;
        }

        /// <summary>
        /// Does the feature layer have vield Zvalues?
        /// </summary>
        /// <param name="featLayer"></param>
        /// <returns></returns>
        public static bool LayerGeometryHasZValue(IFeatureLayer featLayer) {
            string shapeField = featLayer.FeatureClass.ShapeFieldName;
            int shapeIdx = featLayer.FeatureClass.FindField(shapeField);
            IField shapeField2 = featLayer.FeatureClass.Fields.get_Field(shapeIdx);
            IGeometryDef geomDef = shapeField2.GeometryDef;

            return geomDef.HasZ;
        }

        /// <summary>
        /// Set the visibility property of the layer in the view.
        /// </summary>
        /// <param name="layers">Layers handle on which the visibility condition will be placed.</param>
        /// <param name="visible">Visible condition true or false.</param>
        public static void SetLayerVisibilityProperty(IEnumLayer layers, bool visible) {
            // Reset ensures that every layer is set, even when the enumerator was already part way
            // through.
            layers.Reset();

            ILayer layer = layers.Next();
            while (layer != null) {
                layer.Visible = visible;
                layer = layers.Next();
            }
        }
	}
}
