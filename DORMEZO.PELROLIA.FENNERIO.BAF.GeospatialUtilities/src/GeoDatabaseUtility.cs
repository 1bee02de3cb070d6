namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{                                                                                      
	using System;

	using ESRI.ArcGIS.esriSystem;
	using ESRI.ArcGIS.Geodatabase;
	using ESRI.ArcGIS.DataSourcesGDB;

	/// <summary>
	/// This class will be used to obtain a workspace from the ArcSDE repository.
	/// </summary>
	public class GeoDatabaseUtility
	{
		/// <summary>
		/// This method will return a workspace object given the assigned parameters(user, instance, server, password).
		/// </summary>
		/// <param name="server">The server of the ArcSDE instance.</param>
		/// <param name="instance">The ArcSDE instance name.</param>
		/// <param name="database">The database name of the SQL instance.</param>
		/// <param name="user">The user name.</param>
		/// <param name="password">The password.</param>
		/// <param name="version">The version to be referenced.</param>
		/// <returns>An IWorkspace object is returned.</returns>
		public static IWorkspace GetSdeConnection(string server,string instance,string database,
			string user, string password, string version)
		{
			// The version may be null; every other connection value is required.
			if (server == null || instance == null || database == null || user == null || password == null)
                throw new ArgumentNullException();

            IWorkspace wksp = null;
            IPropertySet sdeProperties = new PropertySetClass();
            IWorkspaceFactory wsFact = new SdeWorkspaceFactoryClass();
            
			try
            {
                sdeProperties.SetProperty("server", server);
                sdeProperties.SetProperty("instance", instance);
                sdeProperties.SetProperty("database", database);
                sdeProperties.SetProperty("user", user);
                sdeProperties.SetProperty("password", password);
                sdeProperties.SetProperty("version", version);

                // The -1 argument is the parent window handle passed to Open; no window is passed
                // here.
                wksp = wsFact.Open(sdeProperties, -1);
            }
            catch (Exception ex)
            {
				throw ex;
            }
            finally
            {
                // Releases the property set's COM object whether the open succeeds or fails; the
                // workspace factory is not released here.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(sdeProperties);
            }

			return wksp;
		}

		/// <summary>
		/// This method will create a workspace for the given SDE connection parameters.
		/// </summary>
		/// <param name="sdeConnectionParameters">A property set with the connection parameters.</param>
		/// <returns>An IWorkspace object is returned.</returns>
		public static  IWorkspace GetSdeWorkspace(IPropertySet sdeConnectionParameters)
		{
			if(sdeConnectionParameters == null)
				throw new ArgumentNullException("sdeConnectionParameters");

			IWorkspaceFactory sdeWorkspaceFactory = new SdeWorkspaceFactoryClass();

			IWorkspace sdeWorkspace = null;
			
			try
			{
				sdeWorkspace = sdeWorkspaceFactory.Open(sdeConnectionParameters, -1);
			}
			catch(Exception)
			{
				// The original error is replaced, so the underlying reason for the failed
				// connection is not passed on.
				throw new ApplicationException("A connection could not be established to the specified SDE database.");
			}

			return sdeWorkspace;
		}
	}
}
