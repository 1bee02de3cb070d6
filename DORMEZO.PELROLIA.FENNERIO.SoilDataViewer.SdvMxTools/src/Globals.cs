/*
 * Loads the name and value lists of toolsres.resx from the folder that holds this assembly when
 * constructed, and answers lookups by resource name. The constructor must finish its path work
 * before GetGlobals runs, because the file path is built from that folder.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools
{
	/// <summary>
	/// Reads the resource file located beside this assembly.
	/// </summary>
	public class Globals
	{
		
		private ArrayList resourceNames;
        private ArrayList resourceValues;
        private string assemblyLocation;
		private string resourceFile = "toolsres.resx";
				

		public Globals()
		{			
			assemblyLocation = System.Reflection.Assembly.GetAssembly(this.GetType()).Location;
			// Cuts the file name off the assembly path at the last directory separator, so a path
			// such as X:\Tools\Lib.dll becomes X:\Tools.
			int last = assemblyLocation.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
			assemblyLocation = assemblyLocation.Substring(0,last);
			this.GetGlobals();
		}

		public string GetAssemblyLocation
		{
			get 
			{
				return assemblyLocation;
			}
		}		

		/// <summary>
		/// Returns null when the tag is absent. Otherwise keyName true returns the tag itself and
		/// false returns the value at the same index, which relies on both lists being in the same
		/// order.
		/// </summary>
		public string GetResourceInfo(string resourceTag, bool keyName)
		{
			string info = null;
			
			int index = -1;
			bool found = resourceNames.Contains(resourceTag);
			if(found)
			{
				index = resourceNames.IndexOf(resourceTag);
			}
			else
			{
				return null;
			}
			
			if(keyName)
			{
				info = resourceNames[index].ToString();
			}
			else
			{
				info = resourceValues[index].ToString();
			}
			return info;

		}

		private void GetGlobals()
		{
			try
			{
				resourceFile = this.assemblyLocation + '\\' + resourceFile;
				if(resourceFile != null)
				{
					ReadResources rResources = new ReadResources(resourceFile);
					this.resourceNames = rResources.GetResourceNames;
					this.resourceValues = rResources.GetResourceValues;
				}
				else
				{
					throw new Exception(@"Unable to locate the mapping components resource file at application startup. " + '\n' + @"If this problem persists, please contact technical support.");
				}
			}
			catch
			{
				throw;
			}
		}
	}
}
