namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools
{
	/// <summary>
	/// The Soil Data Viewer command as the ArcMap add-in button makes it.
	/// </summary>
	public interface ISDVTools_BaseCommand
	{
	}
}
