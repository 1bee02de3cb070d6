using System;
using DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement;
using System.Collections;
using System.Reflection;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine
{
    /// <summary>
    /// This class handles the required global variables that must be available 
    /// at startup.
    /// </summary>
    public class Globals
    {
        private ArrayList resourceNames;
        private ArrayList resourceValues;
        private String assemblyLocation;
        private String resourceFile = "mapengres.resx";

        /// <summary>
        /// Assigns some default values and calls GetGlobals.
        /// </summary>
        public Globals()
        {
            assemblyLocation = Assembly.GetAssembly(this.GetType()).Location;
            // Keeps only the folder part of the assembly path by cutting at the last directory
            // separator.
            int index = assemblyLocation.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            assemblyLocation = assemblyLocation.Substring(0, index);

            GetGlobals();
        }

        /// <summary>
        /// Returns the location of the running assembly
        /// </summary>
        public String GetAssemblyLocation
        {
            get { return assemblyLocation; }
        }
        /// <summary>
        /// Returns the key name or the value of the given resource.
        /// </summary>
        /// <returns>The key name or value, or null if the resource is not found.</returns>
        public string GetResourceInfo(String resourceTag, bool keyName)
        {
            String returnString = null;
            int index = -1; // indicates the datum of interest.

            // Lookup is by exact, case-sensitive match on the key, and the first matching entry
            // wins if a key appears twice.
            bool hasResource = resourceNames.Contains(resourceTag);

            if (hasResource)
                index = resourceNames.IndexOf(resourceTag);
            else
                return null; // Do not throw an exception here. Return a null back to the caller.

            // Names and values are parallel lists, so the same index picks the value that belongs
            // to the key.
            if (keyName)
                returnString = resourceNames[index].ToString();
            else
                returnString = resourceValues[index].ToString();

            return returnString;
        }

        /// <summary>
        /// Gets the application variables needed to run the MapEngine
        /// module.
        /// </summary>
        void GetGlobals()
        {
            try
            {
                // The resource file name is resolved against the assembly folder, so
                // mapengres.resx must sit beside the assembly. The path is never null here, so the
                // else branch below is not reached.
                resourceFile = assemblyLocation + '\\' + resourceFile;
                
                if (resourceFile != null)
                {
                    ReadResources readres = new ReadResources(resourceFile);

                    this.resourceNames = readres.GetResourceNames;
                    this.resourceValues = readres.GetResourceValues;
                }
                else
                    throw new Exception("Unable to locate the mapping components resource file at application startup. " +
                            '\n' + "If this problem persists, please contact technical support.");
            }
            catch (Exception)
            {
                // Rethrows unchanged so the caller sees the original failure and stack trace.
                throw;
            }

        }
    }
}
