/*
 * Describes a one-item toolbar for ArcMap through IToolBarDef and registers it in the
 * MxCommandBars category during COM registration. Its caption and name both come from the
 * SDV_TOOLBAR_NAME resource, read once per instance.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.ADF;
using System.Windows.Forms;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools
{
	/// <summary>
	/// Defines an ArcMap custom toolbar that will be used to launch the Soil Data Viewer Map Engine.
	/// </summary>
	[ComVisible(true)]
	[Guid("47A0FFAC-063F-4d26-9396-95047E7EC7C4")]
	[
	ClassInterface(ClassInterfaceType.None)
	]	
	public class SDVToolBar : IToolBarDef
	{
		//Custom Registration Function for ESRI's Electronic Software
		//Distribution(ESD) support. 
		[ComRegisterFunctionAttribute]
		[ComVisible(false)]
		public static void RegisterFunction(string regKey)
		{
			if (regKey != null)
			{
				ESRI.ArcGIS.ADF.CATIDs.MxCommandBars.Register(regKey);
			}
		}

		[ComVisible(false)]
		[ComUnregisterFunctionAttribute]
		//Unregister.
		public static void UnregisterFunction(string regKey)
		{
			if (regKey != null)
			{
				ESRI.ArcGIS.ADF.CATIDs.MxCommandBars.Unregister(regKey);
			}
		}

		#region Member Variables
		/// <summary>
		/// A new Globals reads the resource file each time a toolbar object is created; a missing
		/// tag leaves the caption null.
		/// </summary>
		private string name = new Globals().GetResourceInfo("SDV_TOOLBAR_NAME", false);
		private int itemCnt = 1;
		#endregion

		public SDVToolBar()
		{
		}


		#region IToolBarDef Members

		/// <summary>
		/// Only position 0 is filled, and it points at the command by its ProgId, so itemCnt must
		/// stay in step with the cases here.
		/// </summary>
		public void GetItemInfo(int pos, IItemDef itemDef)
		{
			int id = pos;
			switch(id)
			{
				case 0:
					itemDef.Group = false;
					itemDef.ID = "SDV_button";
					break;
			}
		}

		public string Caption
		{
			get
			{
				return name;
			}
		}

		public int ItemCount
		{
			get
			{
				return itemCnt;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}
		#endregion
	}
}
