/*
 * Wraps an ArcGIS style gallery handed in at construction. It maps integers to simple fill styles,
 * removes named items of one gallery class from every style file the gallery storage lists, adds a
 * color ramp as a named item, and finds an item by class index and name in one style file. The
 * instance methods all work through the stored gallery and reuse the styleGalleryClass field for
 * the class they are visiting, so calls on one instance should not overlap. Errors reach callers
 * as ApplicationException.
 */
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities
{
	public class StyleUtility
	{
		private IStyleGallery styleGallery = null;
		private IStyleGalleryStorage styleGalleryS = null;
		/// <summary>
		/// Holds the class last visited by DeleteStyleItem or GetStyleGalleryItem; its value means
		/// nothing between calls.
		/// </summary>
		private IStyleGalleryClass styleGalleryClass = null;

		public StyleUtility(IStyleGallery styleGalleryIn)
		{
			this.styleGallery = styleGalleryIn;
		}

		/// <summary>
		/// Maps 0 through 7 to fill styles. Any other id, negatives included, keeps the null style,
		/// the same result as 1. For example, 4 gives forward diagonal and 9 gives null.
		/// </summary>
		public static esriSimpleFillStyle GetFillStyle(int id)
		{
			esriSimpleFillStyle style = esriSimpleFillStyle.esriSFSNull;

			switch (id)
			{
				case 0:
					style = esriSimpleFillStyle.esriSFSSolid;
					break;

				case 1:
					style = esriSimpleFillStyle.esriSFSNull;
					break;

				case 2:
					style = esriSimpleFillStyle.esriSFSHorizontal;
					break;

				case 3:
					style = esriSimpleFillStyle.esriSFSVertical;
					break;

				case 4:
					style = esriSimpleFillStyle.esriSFSForwardDiagonal;
					break;

				case 5:
					style = esriSimpleFillStyle.esriSFSBackwardDiagonal;
					break;

				case 6:
					style = esriSimpleFillStyle.esriSFSCross;
					break;

				case 7:
					style = esriSimpleFillStyle.esriSFSDiagonalCross;
					break;
			}

			return style;
		}

		public void DeleteStyleItem(string className, string itemName)
		{
			IEnumStyleGalleryItem enumStyleGalleryItem = null;
			IStyleGalleryStorage styleGalleryStorage = styleGallery as IStyleGalleryStorage;

			try
			{
				// For each storage file, the class whose name matches className has its items in
				// that file enumerated, and every item named itemName is removed. Duplicates
				// within a file and copies in other files therefore all go.
				for (int fileIndex = 0; fileIndex != styleGalleryStorage.FileCount; fileIndex++)
				{
					String styleFilePath = styleGalleryStorage.get_File(fileIndex);

					for (int classIndex = 0; classIndex != styleGallery.ClassCount; classIndex++)
					{
						styleGalleryClass = styleGallery.get_Class(classIndex);

						if (styleGalleryClass.Name == className)
						{
							// Releases the enumerator left from the previous file before fetching
							// the next, because finally releases only the last one.
							if (enumStyleGalleryItem != null)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(enumStyleGalleryItem);
								enumStyleGalleryItem = null;
							}

							enumStyleGalleryItem = styleGallery.get_Items(styleGalleryClass.Name, styleFilePath, null);

							IStyleGalleryItem styleGalleryItem = enumStyleGalleryItem.Next();

							while (styleGalleryItem != null)
							{
								if (styleGalleryItem.Name == itemName)
									styleGallery.RemoveItem(styleGalleryItem);

								styleGalleryItem = enumStyleGalleryItem.Next();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// The COM failure stays reachable as the inner exception.
				throw new System.ApplicationException("An error occurred deleting a style gallery item.", e);
			}
			finally
			{
				if (enumStyleGalleryItem != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(enumStyleGalleryItem);
			}
		}

		/// <summary>
		/// A null ramp adds nothing. The new gallery item takes the name given.
		/// </summary>
		private void AddStyle(IColorRamp ramp, string itemNam)
		{
			// The item is created before the null check, so finally releases it even when nothing
			// is added.
			IStyleGalleryItem styleGalleryItem = new ESRI.ArcGIS.Framework.StyleGalleryItemClass();

			try
			{
				if (ramp != null)
				{
					styleGalleryItem.Item = ramp;
					styleGalleryItem.Name = itemNam;

					this.styleGallery.AddItem(styleGalleryItem);
				}
			}
			catch (System.Exception)
			{
				throw new System.ApplicationException("An error occurred adding an item to the sytle gallery.");
			}
			finally
			{
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(styleGalleryItem);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new System.Runtime.InteropServices.COMException("An error occurred releasing a COM object.");
				}
			}
		}

		/// <summary>
		/// A styleObject that is not an IColorRamp becomes null through the as cast, so nothing is
		/// added and true is still returned. True comes back whenever no exception is thrown, and
		/// classIdx is not read.
		/// </summary>
		public bool SetStyleGalleryItem(object styleObject, int classIdx, string itemNam)
		{
			this.styleGalleryS = this.styleGallery as IStyleGalleryStorage;

			try
			{
				this.AddStyle(styleObject as IColorRamp, itemNam);
			}
			catch (System.Exception e)
			{
				throw new System.ApplicationException("An error occurred setting a style gallery item.", e);
			}
			finally
			{
				try
				{
					this.styleGalleryS = null;
				}
				catch (System.Runtime.InteropServices.COMException x)
				{
					throw new System.Runtime.InteropServices.COMException("An error occurred releasing a COM object.", x);
				}
			}

			return true;
		}

		/// <summary>
		/// Looks up the class by index, then walks its items in styleFile. It returns the first
		/// item whose name equals itemNam under the case-sensitive ordinal comparison of
		/// string.Equals, or null when none match.
		/// </summary>
		public object GetStyleGalleryItem(string styleFile, int classIdx, string itemNam)
		{
			IStyleGalleryStorage styleGalleryS = null;
			IStyleGalleryItem styleGalleryItem = null;
			IEnumStyleGalleryItem enumStyleGalleryItem = null;
			object returnVal = null;

			try
			{
				styleGalleryS = this.styleGallery as IStyleGalleryStorage;

				string defaultPath = styleGalleryS.DefaultStylePath;

				IEnumBSTR enumBSTR = styleGallery.get_Categories("Color Ramps");
				string categoryName = enumBSTR.Next();

				while (categoryName != null)
				{
					categoryName = enumBSTR.Next();
				}

				// Overwrites the shared styleGalleryClass field, which DeleteStyleItem also
				// reassigns.
				styleGalleryClass = this.styleGallery.get_Class(classIdx);

				enumStyleGalleryItem = this.styleGallery.get_Items(this.styleGalleryClass.Name, styleFile, null);

				styleGalleryItem = enumStyleGalleryItem.Next();

				while (styleGalleryItem != null)
				{
					if (styleGalleryItem.Name.Equals(itemNam))
					{
						returnVal = styleGalleryItem;
						break;
					}

					styleGalleryItem = enumStyleGalleryItem.Next();
				}
			}
			catch (System.Exception)
			{
				throw new System.ApplicationException("An error occurred retrieving a style gallery item.");
			}
			finally
			{
				// Only the enumerator is passed here, while the matching item is handed back to
				// the caller.
				GeneralUtilities.GCComObject(enumStyleGalleryItem);
			}

			return returnVal;
		}
	}
}
