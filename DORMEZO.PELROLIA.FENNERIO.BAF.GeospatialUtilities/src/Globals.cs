/*
 * Loads parallel name and value lists from a resource file beside the calling assembly when
 * constructed, then looks entries up by name. Both lists are filled in GetGlobals during
 * construction, so GetResourceInfo depends on that having succeeded, and a name's value sits at
 * the same index in the value list.
 */
namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	using System;
	using System.Collections;

internal class Globals
	{
		private string resourceFile = @"GeospatialUtilities.BusinessLayer.resx";
		private ArrayList resourceNames;
		private ArrayList resourceValues;

		protected internal Globals()
		{
			GetGlobals();
		}

		/// <summary>
		/// Returns null when the tag is absent; otherwise returns the matched name when keyName is
		/// true, or the value at the same index when false, e.g. a tag found at index 3 yields
		/// resourceValues[3].
		/// </summary>
		public string GetResourceInfo(string resourceTag, bool keyName)
		{
			string resourceInfo = null;
			int index = -1;

			bool exists = resourceNames.Contains(resourceTag);
			if (exists)
			{
				index = resourceNames.IndexOf(resourceTag);
			}
			else
				return null;

			if (keyName)
			{
				resourceInfo = resourceNames[index].ToString();
			}
			else
			{
				resourceInfo = resourceValues[index].ToString();
			}

			return resourceInfo;
		}

		private void GetGlobals()
		{
			try
			{
				// Read in the resource file.
				// To get the calling dll's location, use the System.Reflection.Assembly.GetCallingAssembly().Location property.
				string resourceLoc = System.Reflection.Assembly.GetCallingAssembly().Location;
				// Keeps only the directory by cutting at the last backslash, then joins the
				// relative file name onto it; a location with no backslash gives -1 and Substring
				// throws.
				int start = resourceLoc.LastIndexOf('\\');
				resourceLoc = resourceLoc.Substring(0, start);
				resourceFile = resourceLoc + '\\' + resourceFile;

				if (resourceFile != null)
				{
					BAF.ResourceManagement.ReadResources serverList = new BAF.ResourceManagement.ReadResources(resourceFile); 
					resourceNames = serverList.GetResourceNames;
					resourceValues = serverList.GetResourceValues;
				}
				else
					throw new Exception("Required geospatial resource file could not be located.");
			}
			catch (Exception)
			{
				throw;
			}

		}
	}
}
