/*
 * Lets the user pick the soil map layer of the GIS that controls which map units take part. Each
 * list item holds the layer's index, file and name as sub-items 0, 1 and 2, which the main form
 * reads back from the selected item after OK.
 */
using System;
using System.Windows.Forms;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVGISInterface;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
    public class frmGISMapLayer : Form
    {
        public System.Windows.Forms.ListView LvwML;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;

        /// <summary>
        /// The layer whose index equals selectedIndex starts selected; OK needs a selected layer.
        /// </summary>
        public frmGISMapLayer(LAYER[] layers, int selectedIndex)
        {
            this.LvwML = new System.Windows.Forms.ListView();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            // Layout stays suspended until ResumeLayout(false) at the end, so the controls and the
            // form size are all set before any layout pass runs.
            this.SuspendLayout();

            this.LvwML.Columns.Add("Index", 50, HorizontalAlignment.Left);
            this.LvwML.Columns.Add("File", 250, HorizontalAlignment.Left);
            this.LvwML.Columns.Add("Name", 150, HorizontalAlignment.Left);
            this.LvwML.FullRowSelect = true;
            // Keeps the chosen row highlighted while focus is on the OK or Cancel button.
            this.LvwML.HideSelection = false;
            // The user can select only one row at a time.
            this.LvwML.MultiSelect = false;
            this.LvwML.View = View.Details;
            this.LvwML.Location = new System.Drawing.Point(12, 12);
            this.LvwML.Size = new System.Drawing.Size(460, 180);
            this.LvwML.SelectedIndexChanged += new EventHandler(this.LvwML_SelectedIndexChanged);
            this.LvwML.DoubleClick += new EventHandler(this.LvwML_DoubleClick);
            foreach (LAYER layer in layers)
            {
                ListViewItem item = new ListViewItem(new string[] { layer.Index.ToString(), layer.File, layer.Name });
                this.LvwML.Items.Add(item);
                // When no layer's Index equals selectedIndex, no row starts selected and OK stays
                // disabled until the user picks one.
                item.Selected = (layer.Index == selectedIndex);
            }

            // Clicking OK closes the modal dialog with DialogResult.OK through this property
            // alone, so no Click handler is needed.
            this.BtnOK.DialogResult = DialogResult.OK;
            // Sets the starting state for the preselection made in the loop above; the selection
            // handler keeps it current afterwards.
            this.BtnOK.Enabled = (this.LvwML.SelectedItems.Count > 0);
            this.BtnOK.Location = new System.Drawing.Point(316, 204);
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.Text = "OK";

            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(397, 204);
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.Text = "Cancel";

            // Enter presses OK and Escape presses Cancel.
            this.AcceptButton = this.BtnOK;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(484, 239);
            this.Controls.Add(this.LvwML);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Soil Map Layer";
            this.ResumeLayout(false);
        }

        private void LvwML_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clicking empty space in the list clears the selection and so disables OK again.
            BtnOK.Enabled = (LvwML.SelectedItems.Count > 0);
        }

        private void LvwML_DoubleClick(object sender, EventArgs e)
        {
            // A double-click that leaves no row selected does nothing; otherwise setting
            // DialogResult closes the modal dialog just as OK would.
            if (LvwML.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
