using System;
using System.Collections;
using System.Reflection;
using DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities {
  /// <summary>
  /// Looks up names and values in the geospatial resource file.
  /// </summary>  
  internal class Globals {
    private string resourceFile = "GeospatialUtilities.BusinessLayer.resx";
    private ArrayList resourceNames = null;
    private ArrayList resourceValues = null;

    protected internal Globals() {
      this.GetGlobals();
    }

    /// <summary>
    /// keyName true returns the tag itself once found; false returns the value at the same index.
    /// Unknown tags give null.
    /// </summary>
    public string GetResourceInfo(string resourceTag, bool keyName) {
      string resouceInfo = null;
      int key = -1;
      // Contains then IndexOf scans the list twice; with duplicate names the first match wins.
      bool contains = resourceNames.Contains(resourceTag);

      if (contains) {
        key = resourceNames.IndexOf(resourceTag);
      } else { //Key name not found, developer/administrator needs to adjust the resx file globally.
        return null;
      }

      if (keyName) {
        resouceInfo = resourceNames[key].ToString();
      } else {
        resouceInfo = resourceValues[key].ToString();
      }
      return resouceInfo;
    }

    private void GetGlobals() {
      try {
        //Get the dll file path using the call assembly in case the 
        //business layer is running without the geospatial console.
        string path = Assembly.GetCallingAssembly().Location;
        int i = path.LastIndexOf('\\');
        path = path.Substring(0, i);

        //Instantiate the resource file path.
        resourceFile = path + '\\' + resourceFile;

        // Always true after the concatenation above, so the else branch is never taken.
        if (resourceFile != null) {
          ReadResources readResources = new ReadResources(resourceFile);

          resourceNames = readResources.GetResourceNames;
          resourceValues = readResources.GetResourceValues;
        } else {
          throw new Exception("Required geospatial resource file could not be located.");
        }
      } catch (Exception) {
        throw;
      }
    }
  }
}
