/*
 * Implements the add-in button that runs the soil data command. A click builds a fresh SDVCommand,
 * hands it the application and runs it, and each update copies the command's Enabled state back
 * onto the button.
 */
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools;
using ESRI.ArcGIS.Desktop.AddIns;
using System.Windows.Forms;

namespace SDVArcMapAddin
{
    public class SDVArcMapButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        private bool _shouldBeEnabled = true;
        private SDVCommand _cmd = null;
        public bool ShouldBeEnabled
        {
            get { return _shouldBeEnabled; }
            set
            {
                if (_shouldBeEnabled != value)
                {
                    _shouldBeEnabled = value;
                    // Enabled is flipped rather than assigned, and only when the flag actually
                    // changes, so writing the same value again leaves the button alone.
                    this.Enabled = !this.Enabled;
                }
                _shouldBeEnabled = value;
            }
        }

        public SDVArcMapButton()
        {
        }

        protected override void OnClick()
        {
            SDVArcMapButton pButton = this;
            pButton.ShouldBeEnabled = false;
            // Clears the active map tool before the command runs.
            ArcMap.Application.CurrentTool = null;

            IMxDocument pMxDoc = ArcMap.Document;
            //Grab a base IApplication to be passed to command
            IApplication app = ArcMap.Application;
            IMxApplication mxapp = (IMxApplication)app;
            ISDVTools_BaseCommand cmd = new SDVCommand();
            _cmd = (SDVCommand)cmd;
            _cmd.iapp_hack = app;
            _cmd.OnClick();
        }

        protected override void OnUpdate()
        {
            // Before the first click there is no command, so the button keeps its own state.
            if (_cmd != null)
            {
                // get the enabled status of command and mirror it in the add-in
                this.ShouldBeEnabled = _cmd.Enabled;            
            }
        }
    }

}
