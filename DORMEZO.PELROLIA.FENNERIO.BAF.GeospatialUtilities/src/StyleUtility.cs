using System;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	/// <summary>
	/// Used as general utility for managing style objects. This version is
	/// specifically for spatial analyst style objects.
	/// </summary>
	public class StyleUtility
	{
		private IStyleGallery styleGallery;
		private IStyleGalleryStorage styleGalleryS;
		private IStyleGalleryClass styleGalleryClass;

		/// <summary>
		/// Create an instance of StyleUtility.
		/// </summary>
		/// <param name="styleGalleryIn">style gallery</param>
		public StyleUtility(IStyleGallery styleGalleryIn)
		{
			this.styleGallery = styleGalleryIn;
		}//end StyleUtility constructor

		/// <summary>
		/// Used to normalize fill style codes across ArcGIS 8.1-9.2. The first input
		/// parameter may be one of four types: 0 (old), 1 (old), preset 8.1+ or preset 8.3+.
		/// </summary>
		/// <param name="id">Fill style id, 0-7.</param>
		/// <returns>esriSimpleFillStyle</returns>
		public static esriSimpleFillStyle GetFillStyle(int id)
		{
			esriSimpleFillStyle fillStyle = esriSimpleFillStyle.esriSFSNull;
			
			// Per ArcGIS 8.3 version
			switch (id)
			{
				case 0:
					fillStyle = esriSimpleFillStyle.esriSFSSolid;
					break;
				case 1:
					fillStyle = esriSimpleFillStyle.esriSFSNull;
					break;
				case 2:
					fillStyle = esriSimpleFillStyle.esriSFSHorizontal;
					break;
				case 3:
					fillStyle = esriSimpleFillStyle.esriSFSVertical;
					break;
				case 4:
					fillStyle = esriSimpleFillStyle.esriSFSForwardDiagonal;
					break;
				case 5:
					fillStyle = esriSimpleFillStyle.esriSFSBackwardDiagonal;
					break;
				case 6:
					fillStyle = esriSimpleFillStyle.esriSFSCross;
					break;
				case 7:
					fillStyle = esriSimpleFillStyle.esriSFSDiagonalCross;
					break;
			}//end switch

			return fillStyle;

		}//end GetFillStyle method

		/// <summary>
		/// Deletes a specified item from a style gallery named established
		/// on instantiation of this object.
		/// </summary>
		/// <param name="className">Names of classes that will be examined.</param>
		/// <param name="itemName">Names of the specific items</param>
		public void DeleteStyleItem(string className, string itemName)
		{
			IEnumStyleGalleryItem styleGalleryItems = null;
			IStyleGalleryStorage styleGalleryStorage = this.styleGallery as IStyleGalleryStorage;
			
			try
			{
				// Iterate through met gallery files...
				for (int i = 0; i != styleGalleryStorage.FileCount; i++)
				{
					// Each gallery file is searched separately, so matches in every file are
					// removed, and every item with the given name is removed, not only the first.
					string styleSourceFile = styleGalleryStorage.get_File(i);
					
					// Search through classes...
					for (int j = 0; j != styleGallery.ClassCount; j++)
					{
						styleGalleryClass = styleGallery.get_Class(j);
						
						// Identify the correct class...that we want to search.
						if (styleGalleryClass.Name == className)
						{
							// The enumerator of the previous file is released before it is replaced;
							// the final one is released in finally.
							if (styleGalleryItems != null && styleGalleryItems.GetType().IsCOMObject)
							{
								Marshal.ReleaseComObject(styleGalleryItems);
							}//end if
							styleGalleryItems = styleGallery.get_Items(styleGalleryClass.Name, styleSourceFile, null);

							// ...search the class...
							IStyleGalleryItem item = styleGalleryItems.Next();

							// Iterate through each of the items in the class...
							while (item != null)
							{
								if (item.Name == itemName)
								{
									// ...delete the style item...
									this.styleGallery.RemoveItem(item);
								}//end if
								item = styleGalleryItems.Next();
							}//end while
						}//end if
					}//end for (int j)
				}//end for - styleGalleryS.FileCount
			}//end try
			catch (Exception e)
			{
				throw new ApplicationException("An error occurred deleting a style gallery item.", e);
			}//end catch
			finally
			{
				// Ensure release of COM object
				if (styleGalleryItems != null && styleGalleryItems.GetType().IsCOMObject)
				{
					Marshal.ReleaseComObject(styleGalleryItems);
				}//end if
			}//end finally
		}//end deleteStyleGalleryItem method


		/// <summary>
		/// Adds an item to the style galley.
		/// </summary>
		/// <param name="ramp">Color ramp to be added.</param>
		/// <param name="itemNam">Name of the new item.</param>
		private void AddStyle(IColorRamp ramp, string itemNam)
		{
			IStyleGalleryItem styleGalleryItem = new StyleGalleryItemClass();
			
			try
			{
				// Attempt to add the newly created style to the style gallery - this style will then
				// become the default style used in all instances when referencing the gallery,
				// unless of course it is specifically specified.
				if(ramp != null)
				{
					styleGalleryItem.Item = ramp;
					styleGalleryItem.Name = itemNam;
					styleGallery.AddItem(styleGalleryItem);
				}//end if
			}//end try
			catch (Exception)
			{
				throw new ApplicationException("An error occurred adding an item to the sytle gallery.");
			}//end catch
			finally
			{
				try
				{
					// Release the wrapper that is bound to the unmanaged code to ensure that
					// it is immediately purged from memory.
					if (styleGalleryItem.GetType().IsCOMObject) Marshal.ReleaseComObject(styleGalleryItem);
				}//end try
				catch (COMException)
				{
					throw new COMException("An error occurred releasing a COM object.");
				}//end catch
			}//end finally
		}//end addStyle method

		/// <summary>
		/// Attempts to store a datatype as a style gallery item in the style gallery.
		/// Accepted types are: IColorRamp, IMarkerSymbol, IFillSymbol, ILineSymbol, etc.
		/// </summary>
		/// <param name="styleObject">object</param>
		/// <param name="classIdx">Index of the item type to which the new instance 
		/// should be added, i.e., Fill Symbols, Color Ramps, etc.</param>
		/// <param name="itemNam">Name of the new color ramp.</param>
		/// <returns>True if successful.</returns>
		public bool SetStyleGalleryItem(object styleObject, int classIdx, string itemNam)
		{
			// The cast of the shared gallery is the same COM wrapper as styleGallery, so it is
			// dropped, not released, and the instance stays usable.
			styleGalleryS = this.styleGallery as IStyleGalleryStorage;
			try
			{
				// Might expand this to more than just IColorRamps at some point...so
				// I've left the parameter as an object
				AddStyle(styleObject as IColorRamp, itemNam);
			}//end try
			catch (Exception e)
			{
				throw new ApplicationException("An error occurred setting a style gallery item.", e);
			}//end catch
			finally
			{
				styleGalleryS = null;
			}//end finally

			// true is returned even when styleObject is not an IColorRamp, since AddStyle then
			// skips the add.
			return true;
		}//end setStyleGalleryItem method

		/// <summary>
		/// Attempts to retrieve a color ramp from a specified style gallery.
		/// </summary>
		/// <param name="styleFile">Full file path to the style gallery file</param>
		/// <param name="classIdx">"Class" index within the specified style gallery file</param>
		/// <param name="itemNam">Name of the item that is to be retrieved.</param>
		/// <returns></returns>
		public object GetStyleGalleryItem(string styleFile, int classIdx, string itemNam)
		{
			IStyleGalleryStorage styleGalleryS	= null;
			IStyleGalleryItem styleGalleryItem	= null;
			IEnumStyleGalleryItem styleGalleryItems		= null;
			object colorRamp					= null;
			IEnumBSTR enumBStr;

			try
			{
				styleGalleryS = this.styleGallery as IStyleGalleryStorage;
				string defaultStyleGallery = styleGalleryS.DefaultStylePath;

				enumBStr = this.styleGallery.get_Categories("Color Ramps");
				string nowFile = enumBStr.Next();
				while (nowFile != null)
				{
					nowFile = enumBStr.Next();
				}

				styleGalleryClass = styleGallery.get_Class(classIdx);

				// Assign the items within the gallery file - however, exclude any
				// other styles that match the name.
				styleGalleryItems = styleGallery.get_Items(styleGalleryClass.Name, styleFile, null);

				styleGalleryItem = styleGalleryItems.Next();
				while (styleGalleryItem != null)
				{
					if (styleGalleryItem == null)
						break;
					if (styleGalleryItem.Name.Equals(itemNam))
					{
						// Iterate through each of the items in the style gallery file until
						// the required item is found.
						colorRamp = styleGalleryItem;
						break;
					}//end if
					styleGalleryItem = styleGalleryItems.Next();
				}//end while
			}//end try
			catch (Exception)
			{
				throw new ApplicationException("An error occurred retrieving a style gallery item.");
			}//end catch
			finally
			{
				// release reference to COM object
				GeneralUtilities.GCComObject(styleGalleryItems);
			}//end finally

			// return the retrieved color ramp
			return colorRamp;
		}//end getStyleGalleryItem method

	}//end StyleUtility class
}//end namespace
