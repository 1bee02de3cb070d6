/*
 * Holds fixed identity strings for the add-in and its button, plus an extension method that turns
 * such a string into an ArcObjects UID.
 */
using System;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;

namespace SDVArcMapAddin
{
  static class ThisAddIn
  {
    internal static string Name
    {
      get { return "SDVArcMapAddin"; }
    }

    internal static string AddInID
    {
      get { return "{3d91db39-3bdf-453f-a878-1af27aed77fe}"; }
    }

    internal static string Company
    {
      get { return "PELROLIA"; }
    }

    internal static string Version
    {
      get { return "6.2"; }
    }

    internal static string Description
    {
      get { return "An ArcMap add-in to draw thematic soils maps."; }
    }

    internal static string Author
    {
      get { return "FENNERIO"; }
    }

    internal static string Date
    {
      get { return "11/19/2012"; }
    }

    /// <summary>
    /// For example, ThisAddIn.IDs.SDVArcMapButton.ToUID() returns a new UID whose Value is that
    /// button's id string.
    /// </summary>
    internal static ESRI.ArcGIS.esriSystem.UID ToUID(this System.String id)
    {
      ESRI.ArcGIS.esriSystem.UID uid = new ESRI.ArcGIS.esriSystem.UIDClass();
      uid.Value = id;
      return uid;
    }

    internal class IDs
    {
      /// <summary>
      /// Returns the button's id string; pass it through ToUID when a UID object is required.
      /// </summary>
      internal static string SDVArcMapButton
      {
        get { return "PELROLIA_SDVArcMapAddin_SDVArcMapButton"; }
      }
    }
  }
}
