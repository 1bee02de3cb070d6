/*
 * The viewer's side of IGISSDV: a GIS host calls SDVStart to open the viewer beside its map. One
 * window at a time: while it is open, a second start brings it to the front.
 */
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
    public class clsGISSDV : IGISSDV
    {
        /// <summary>
        /// The open window, or null; the window clears it when it closes.
        /// </summary>
        public frmSDVMain frmSDV = null;

        /// <summary>
        /// True once the GIS has been told that the window opened, so the window tells it when it closes.
        /// </summary>
        public bool notified = false;

        /// <summary>
        /// GISPath and GISClass name the assembly and class of the GIS adapter (an ISDVGIS) that the
        /// window creates with the given arguments.
        /// </summary>
        public void SDVStart(string GISPath, string GISClass, object[] GISClassArguments)
        {
            if (frmSDV == null)
            {
                frmSDV = new frmSDVMain(this, GISPath, GISClass, GISClassArguments);
                frmSDV.NotifyGISWeHaveOpened();
                notified = true;
                frmSDV.Show();
            }
            else
            {
                frmSDV.Activate();
            }
        }
    }
}
