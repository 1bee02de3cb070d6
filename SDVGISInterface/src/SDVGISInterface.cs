using System.Data;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface
{
	/// <summary>
	/// A soil map layer of the GIS: its data source file, its name and its index in the map.
	/// </summary>
	public struct LAYER
	{
		public string File;
		public string Name;
		public int Index;
	}

	public delegate void GISLayerChangedEventHandler(LAYER layerInfo);

	/// <summary>
	/// What the soil data viewer asks of the GIS that hosts it.
	/// </summary>
	public interface ISDVGIS
	{
		event GISLayerChangedEventHandler GISLayerChanged;
		void GISCreateMap(DataTable Results, string AttributeXML, string MapLegendXML);
		void GISNotifyClosed();
		LAYER[] GISRequestLayers();
		bool GISLayersExist();
		string GISRequestMapunits(LAYER layerInfo);
		void GISDeleteThemes();
		void GISNotifyOpened();
	}

	/// <summary>
	/// What the GIS asks of the soil data viewer: start it, with the assembly and class of the GIS side.
	/// </summary>
	public interface IGISSDV
	{
		void SDVStart(string GISPath, string GISClass, object[] GISClassArguments);
	}
}
