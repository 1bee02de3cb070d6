using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.GeospatialUtilities {
  public class GeoDatabaseUtility {
    /// <summary>
    /// Create a connection to an SDE geodatabase.
    /// </summary>
    /// <param name="server">The server the SDE database resides on.</param>
    /// <param name="instance">The instance of the SQL Server.</param>
    /// <param name="database">The database name.</param>
    /// <param name="user">The user name.</param>
    /// <param name="password">The password.</param>
    /// <param name="version">The version of the SDE database.</param>
    /// <returns>The workspace to the SDE geodatabase.</returns>
    /// <exception cref="System.ArgumentNullException">server, instance, database, user or password is null.</exception>
    /// <exception cref="System.Exception" />
    public static IWorkspace GetSdeConnection(string server, string instance,
    string database, string user, string password, string version) {
      // Checked before any COM object is made; version may be null and is passed to the property
      // set as is.
      if (server == null || instance == null || database == null ||
      user == null || password == null) throw new ArgumentNullException();

      IWorkspace workspace = null;

      // The property set is released in finally whether or not the open succeeds; the factory is
      // not released here.
      IPropertySet propertySet = new PropertySetClass();
      IWorkspaceFactory workspaceFactory = new SdeWorkspaceFactoryClass();
      try {
        //Set the connection properties.
        propertySet.SetProperty("server", server);
        propertySet.SetProperty("instance", instance);
        propertySet.SetProperty("database", database);
        propertySet.SetProperty("user", user);
        propertySet.SetProperty("password", password);
        propertySet.SetProperty("version", version);

        //Establish the SDE connection.
        workspace = workspaceFactory.Open(propertySet, -1);
      } catch (Exception e) {
        // Rethrowing the caught object resets its stack trace to this line.
        throw e;
      } finally {
        Marshal.ReleaseComObject(propertySet);
      }

      // Null only when the open returned null without throwing.
      return workspace;
    }

    /// <summary>
    /// Create an SDE connection.
    /// </summary>
    /// <param name="sdeConnectionParameters">A propertySet containing
    /// the SDE connection parameters.</param>
    /// <returns>A workspace - that being a connection to the database.</returns>
    /// <exception cref="System.ArgumentNullException">sdeConnectionParameters is null.</exception>
    /// <exception cref="System.ApplicationException">A connection could not
    /// be established to the specified SDE database.</exception>
    public static IWorkspace GetSdeWorkspace(IPropertySet
    sdeConnectionParameters) {
      // Unlike GetSdeConnection, this does not release the property set; the caller owns it.
      if (sdeConnectionParameters == null) throw new
         ArgumentNullException("sdeConnectionParameters");

      IWorkspace sdeWorkspace = null;

      //Allocate a workspace factory for SDE.
      IWorkspaceFactory sdeWorkspaceFactory = new SdeWorkspaceFactoryClass();

      try {
        sdeWorkspace = sdeWorkspaceFactory.Open(sdeConnectionParameters, -1);
      } catch (Exception) {
        // The cause is dropped, so the caller sees only this message and not the factory error.
        throw new System.ApplicationException("A connection could not " +
          "be established to the specified SDE database.");
      }
      return sdeWorkspace;
    }
  }
}
