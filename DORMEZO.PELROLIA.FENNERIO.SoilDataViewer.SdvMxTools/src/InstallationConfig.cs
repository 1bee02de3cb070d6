/*
 * Registers the assembly for COM when the installer runs and unregisters it on uninstall, using
 * RegistrationServices. Each override runs the base Installer step first and then the COM step.
 * Any exception from either step is shown in a message box and not rethrown, so the install or
 * uninstall itself carries on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DORMEZO.PELROLIA.FENNERIO.BAF.ExceptionManagement;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools
{
	/// <summary>
	/// Installer that registers this assembly for COM.
	/// </summary>
	[RunInstaller(true)]
	public class InstallationConfig : System.Configuration.Install.Installer
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public InstallationConfig()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		// This function overloads the Installer class's Install() function.
		// It registers this assembly as a COM object.
		public override void Install(IDictionary stateSaver)
		{
			try 
			{
				// Call base class's install function.
				base.Install(stateSaver);      


				// Register assembly as a COM object.
                System.Runtime.InteropServices.RegistrationServices regsrv = new System.Runtime.InteropServices.RegistrationServices();

                // SetCodeBase writes the assembly's file path into the registry entries, so COM
                // clients can load it from its install folder rather than only from the global
                // assembly cache.
                if (!regsrv.RegisterAssembly(this.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
                    throw new System.Configuration.Install.InstallException("Failed to Register for COM");

			}
			catch (System.Exception ex) 
			{
				MessageBox.Show(ex.Message);
			}
		}

		// This function overloads the Installer class's Uninstall() function.
		// It unregisters this assembly as a COM object.

		public override void Uninstall(IDictionary savedState)
		{
			try 
			{
				// Call base class's Uninstall function.
				base.Uninstall(savedState);

                // Now, unregister the assembly as a COM-visible assembly.
                System.Runtime.InteropServices.RegistrationServices regsrv = new System.Runtime.InteropServices.RegistrationServices();

                // A false result means no types were unregistered; it is turned into an
                // InstallException so the same message-box path reports it.
                if (!regsrv.UnregisterAssembly(this.GetType().Assembly))
                    throw new System.Configuration.Install.InstallException("Failed to Unregister for COM");

             
			}
			catch (System.Exception ex) 
			{
				MessageBox.Show(ex.Message);
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
