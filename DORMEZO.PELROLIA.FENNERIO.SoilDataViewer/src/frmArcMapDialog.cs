/*
 * Startup dialog of the standalone viewer. It points the user at the installation page, where the
 * ArcMap version of the viewer is described, and offers to stop showing itself.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
    /// <summary>
    /// The layout is built in code with fixed pixel positions inside a 424 by 159 client area. The
    /// window is a FixedDialog with no maximize or minimize box, so the user cannot resize it.
    /// </summary>
    public class frmArcMapDialog : Form
    {
        private System.Windows.Forms.Label LblMessage;
        private System.Windows.Forms.LinkLabel LnkInstallationPage;
        /// <summary>
        /// This box is public, unlike the other controls, so code outside the form can read Checked
        /// after the dialog closes.
        /// </summary>
        public System.Windows.Forms.CheckBox cb_DoNotShowDialogAgain;
        private System.Windows.Forms.Button BtnOK;

        /// <summary>
        /// The link opens the page through the shell, as the Help menu opens its pages.
        /// </summary>
        public frmArcMapDialog(string url)
        {
            this.LblMessage = new System.Windows.Forms.Label();
            this.LnkInstallationPage = new System.Windows.Forms.LinkLabel();
            this.cb_DoNotShowDialogAgain = new System.Windows.Forms.CheckBox();
            this.BtnOK = new System.Windows.Forms.Button();
            // Layout stays suspended until ResumeLayout(false) at the end, so it is not recomputed
            // after every property set.
            this.SuspendLayout();

            this.LblMessage.Location = new System.Drawing.Point(12, 12);
            this.LblMessage.Size = new System.Drawing.Size(400, 48);
            this.LblMessage.Text = "Soil Data Viewer can also run as an extension of ArcMap, where it creates thematic soil maps. " +
                "The installation page tells how to install and use it:";

            this.LnkInstallationPage.Location = new System.Drawing.Point(12, 64);
            this.LnkInstallationPage.Size = new System.Drawing.Size(400, 20);
            // The shown text is the same string the click handler launches, so changing it also
            // changes which page opens.
            this.LnkInstallationPage.Text = url;
            this.LnkInstallationPage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkInstallationPage_LinkClicked);

            this.cb_DoNotShowDialogAgain.Location = new System.Drawing.Point(12, 96);
            this.cb_DoNotShowDialogAgain.Size = new System.Drawing.Size(260, 20);
            this.cb_DoNotShowDialogAgain.Text = "Do not show this dialog again";

            // When the form is shown modally, clicking OK closes it with DialogResult.OK.
            // AcceptButton lets the Enter key do the same.
            this.BtnOK.DialogResult = DialogResult.OK;
            this.BtnOK.Location = new System.Drawing.Point(337, 124);
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.Text = "OK";

            this.AcceptButton = this.BtnOK;
            this.ClientSize = new System.Drawing.Size(424, 159);
            this.Controls.Add(this.LblMessage);
            this.Controls.Add(this.LnkInstallationPage);
            this.Controls.Add(this.cb_DoNotShowDialogAgain);
            this.Controls.Add(this.BtnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Soil Data Viewer";
            this.ResumeLayout(false);
        }

        private void LnkInstallationPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process wp = new Process();
            wp.EnableRaisingEvents = false;
            // The URL itself is the file to start, so the shell opens it with the default handler.
            wp.StartInfo.FileName = LnkInstallationPage.Text;
            // On Unix, xdg-open is started instead, with the URL wrapped in quotes as its single
            // argument.
            if (Environment.OSVersion.Platform == PlatformID.Unix) { wp.StartInfo.Arguments = "\"" + wp.StartInfo.FileName + "\""; wp.StartInfo.FileName = "xdg-open"; }
            wp.Start();
        }
    }
}
