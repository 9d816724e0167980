using System;
using System.Windows.Forms;

namespace SyncErrorReporting
{
    /// <summary>
    /// Lets the user enter the FTM, sync and tree ids, pick the tree file and package the report.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "*.ftm|*.ftm|*.*|*.*";
                dialog.FileName = txtTreePath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtTreePath.Text = dialog.FileName;
                }
            }
        }

        private void btnPackage_Click(object sender, EventArgs e)
        {
            Program.AutoPackage(txtFtmId.Text.Trim(), txtSyncId.Text.Trim(), txtTreeId.Text.Trim(), txtTreePath.Text.Trim());
        }
    }
}
