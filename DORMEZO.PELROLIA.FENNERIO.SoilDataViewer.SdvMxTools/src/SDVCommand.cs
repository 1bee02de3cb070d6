/*
 * Provides the ArcMap command behind the toolbar button and registers it in the MxCommands
 * category. The constructor loads its captions from resources, and OnCreate keeps the application
 * hook and makes a SdvConnector. OnClick calls OnCreate again with iapp_hack, subscribes to the
 * connector's status event and starts the engine with the application. The connector's status
 * callback sets cmdStatus, which Enabled reports to ArcMap.
 */
using System;
using System.Resources;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMapEngine;
using DORMEZO.PELROLIA.FENNERIO.BAF.ExceptionManagement;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools
{
	/// <summary>
	/// ArcMap command that starts the Soil Data Viewer Map Engine.
	/// </summary>
	[Guid("F72654D0-1E8A-4308-8D42-2FA03BF1645B")]
	[
	ComVisible(true),
	ClassInterface(ClassInterfaceType.None),
	ProgId("SDV_button")]
	   
	public sealed class SDVCommand : ESRI.ArcGIS.ADF.BaseClasses.BaseCommand, ISDVTools_BaseCommand
	{
        /// <summary>
        /// Passed to OnCreate on every click; if it is null or not an IMxApplication, the hook kept
        /// earlier stays in place.
        /// </summary>
        public IApplication iapp_hack;
		#region COM Registration Function(s)
        [ComRegisterFunction()]
        [ComVisible(false)]
        static void RegisterFunction(String regKey)
        {
            if (regKey != null)
            {
                MxCommands.Register(regKey);
            }
        }

        [ComUnregisterFunction()]
        [ComVisible(false)]
        static void UnregisterFunction(String regKey)
        {
            if (regKey != null)
            {
                MxCommands.Unregister(regKey);
            }
        }
		#endregion

		#region Member Variables
		
		private IApplication mxApplicationRef = null;
		private SdvConnector sdvConnection = null;
		private bool cmdStatus = true;
		//User Globals Class
		#region Globals
		private Globals globals = new Globals();
		#endregion
		#endregion
        public SDVCommand()
        {
            try
            {
                m_category = globals.GetResourceInfo("SDV_COMMAND_CATEGORY", false);
                m_caption = globals.GetResourceInfo("SDV_COMMAND_CAPTION", false);
                m_message = globals.GetResourceInfo("SDV_COMMAND_MESSAGE", false);
                m_toolTip = globals.GetResourceInfo("SDV_COMMAND_TOOLTIP", false);
                m_name = globals.GetResourceInfo("SDV_COMMAND_INTERNAL_NAME", false);
            }
            catch(System.Exception ex)  {
                throw ex;  
            }
        }


		/// <summary>
		/// The finalizer disposes the connector and releases the COM reference to the application;
		/// only a COMException is caught and shown.
		/// </summary>
		~SDVCommand()
		{
			try 
			{
				if(null != this.sdvConnection)
				{
					this.sdvConnection.Dispose();
				}
				if(null != mxApplicationRef && mxApplicationRef.GetType().IsCOMObject)
				{
					Marshal.ReleaseComObject(mxApplicationRef);
				}
			}
			catch (COMException comex) 
			{
				System.Windows.Forms.MessageBox.Show("COM exception: " + comex.Message + '\n' + comex.ErrorCode + '\n' + comex.HelpLink);
			}
		}
				

		public override void OnCreate(object hook)
		{
			if(hook != null)
			{
				if(hook is IMxApplication)
				{
					mxApplicationRef = (IApplication)hook; 
				}
			}
			// A fresh connector is made on every call, including each click, so the handler added
			// in OnClick is attached to a new connector each time.
			if(null != this.sdvConnection)
			{
				this.sdvConnection.SdvCommandStatus -= new MxSdvCommandEventHandler(sdvConnection_SdvCommandStatus);
				this.sdvConnection.Dispose();
			}
			this.sdvConnection = new SdvConnector();
		}			

		#region Overridden Class Methods
		
		///<summary>
		///Call override method to process events of the SDV Button Click on the ArcMap Toolbar.
		///</summary> 
		public override void OnClick()
		{
			try
			{
                OnCreate(iapp_hack);

				// The engine receives the application wrapped as the single element of an object
				// array.
				object []getMxApplicationRef = {mxApplicationRef};

				sdvConnection.SdvCommandStatus +=new MxSdvCommandEventHandler(sdvConnection_SdvCommandStatus);
				sdvConnection.SDVStart(null, null, getMxApplicationRef);
				

			}
			catch (Exception e)
			{
				ExceptionHandler.HndException(e, null, true, false, true);
			}
		}

		public override bool Enabled
		{
			get
			{
				return this.cmdStatus;
			}
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// The connector calls this, and ArcMap sees the new value the next time it reads Enabled.
		/// </summary>
		private void sdvConnection_SdvCommandStatus(bool enabledStatus)
		{
			this.cmdStatus = enabledStatus;
		}

		#endregion
	}
}
