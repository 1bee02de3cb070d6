// Stand-in for ArcObjects (the ArcMap host's object model): the user-interface pieces the map
// engine names (ESRI.ArcGIS.CartoUI, ESRI.ArcGIS.GeoDatabaseUI) and the add-in framework
// (ESRI.ArcGIS.Desktop.AddIns).
using System;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.CartoUI
{
	public interface IRendererPropertyPage { UID ClassID { get; } }

	public class UniqueValuePropertyPageClass : IRendererPropertyPage
	{
		public UID ClassID { get { UID u = new UIDClass(); u.Value = "esriCartoUI.UniqueValuePropertyPage"; return u; } }
	}
}

namespace ESRI.ArcGIS.GeoDatabaseUI
{
	public enum esriExportTableOptions { esriExportAllRecords = 0, esriExportSelectedRecords = 1 }

	public interface IExportOperation
	{
		IDatasetName GetOptions(IFeatureClass inputClass, string inputName, bool hasSelection, bool showGeometryOptions, int hWnd,
			out bool useMapReference, out esriExportTableOptions exportOptions);
		void ExportFeatureClass(IDatasetName inputName, IQueryFilter queryFilter, ISelectionSet selectionSet, IGeometryDef geometryDef,
			IFeatureClassName outputName, int hWnd);
	}

	public class ExportOperationClass : IExportOperation
	{
		public IDatasetName GetOptions(IFeatureClass inputClass, string inputName, bool hasSelection, bool showGeometryOptions, int hWnd,
			out bool useMapReference, out esriExportTableOptions exportOptions)
		{
			throw new NotImplementedException("The export dialog is not part of the stand-in.");
		}

		/// <summary>Copies the input feature class (only the selected features when a selection
		/// set is given) into a new feature class with the same fields.</summary>
		public void ExportFeatureClass(IDatasetName inputName, IQueryFilter queryFilter, ISelectionSet selectionSet, IGeometryDef geometryDef,
			IFeatureClassName outputName, int hWnd)
		{
			FeatureClassImpl input = (FeatureClassImpl)inputName.Open();
			IDatasetName outName = (IDatasetName)outputName;
			IFeatureWorkspace ws = (IFeatureWorkspace)outName.WorkspaceName.Open();
			FeatureClassImpl output = (FeatureClassImpl)ws.CreateFeatureClass(outName.Name, input.Fields, null, null, input.FeatureType, input.ShapeFieldName, "");
			ICursor c;
			if (selectionSet != null) selectionSet.Search(queryFilter, false, out c);
			else c = input.Search(queryFilter, false);
			for (IRow r = c.NextRow(); r != null; r = c.NextRow()) output.AddCopy(r);
		}
	}
}

namespace ESRI.ArcGIS.Desktop.AddIns
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class StartupObjectAttribute : Attribute { }

	/// <summary>The add-in's startup object; the host calls Load with its hook and Unload when it
	/// shuts the add-in down.</summary>
	public abstract class AddInEntryPoint
	{
		protected virtual bool Initialize(object hook) { return true; }
		protected virtual void Shutdown() { }
		public bool Load(object hook) { return Initialize(hook); }
		public void Unload() { Shutdown(); }

		/// <summary>Makes and loads the [StartupObject] class of an add-in assembly.</summary>
		public static AddInEntryPoint Start(System.Reflection.Assembly addIn, object hook)
		{
			Type t = addIn.GetTypes().First(x => x.IsDefined(typeof(StartupObjectAttribute), false));
			AddInEntryPoint entry = (AddInEntryPoint)Activator.CreateInstance(t);
			entry.Load(hook);
			return entry;
		}
	}

	/// <summary>An add-in button; the host calls Click when the user clicks it and Update when it
	/// refreshes the button's state.</summary>
	public abstract class Button
	{
		public bool Enabled { get; set; } = true;
		public bool Checked { get; set; }
		protected virtual void OnClick() { }
		protected virtual void OnUpdate() { }
		public void Click() { OnClick(); }
		public void Update() { OnUpdate(); }
	}
}
