namespace SyncErrorReporting
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.layout = new System.Windows.Forms.TableLayoutPanel();
            this.txtFtmId = new System.Windows.Forms.TextBox();
            this.txtSyncId = new System.Windows.Forms.TextBox();
            this.txtTreeId = new System.Windows.Forms.TextBox();
            this.txtTreePath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnPackage = new System.Windows.Forms.Button();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // layout
            // 
            this.layout.ColumnCount = 3;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Padding = new System.Windows.Forms.Padding(8);
            this.AddRow(0, ProjectStrings.FtmId, this.txtFtmId);
            this.AddRow(1, ProjectStrings.SyncId, this.txtSyncId);
            this.AddRow(2, ProjectStrings.TreeId, this.txtTreeId);
            this.AddRow(3, ProjectStrings.FtmTreePath, this.txtTreePath);
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoSize = true;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = ProjectStrings.Browse;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.layout.Controls.Add(this.btnBrowse, 2, 3);
            // 
            // btnPackage
            // 
            this.btnPackage.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnPackage.AutoSize = true;
            this.btnPackage.Name = "btnPackage";
            this.btnPackage.Text = ProjectStrings.PackageFiles;
            this.btnPackage.Click += new System.EventHandler(this.btnPackage_Click);
            this.layout.Controls.Add(this.btnPackage, 2, 4);
            // 
            // Form1
            // 
            this.AcceptButton = this.btnPackage;
            this.ClientSize = new System.Drawing.Size(520, 180);
            this.Controls.Add(this.layout);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ProjectStrings.SyncErrorReporting;
            this.layout.ResumeLayout(false);
            this.layout.PerformLayout();
            this.ResumeLayout(false);
        }

        private void AddRow(int row, string label, System.Windows.Forms.TextBox textBox)
        {
            this.layout.Controls.Add(new System.Windows.Forms.Label { Text = label, AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Left }, 0, row);
            textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Controls.Add(textBox, 1, row);
        }

        private System.Windows.Forms.TableLayoutPanel layout;
        private System.Windows.Forms.TextBox txtFtmId;
        private System.Windows.Forms.TextBox txtSyncId;
        private System.Windows.Forms.TextBox txtTreeId;
        private System.Windows.Forms.TextBox txtTreePath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnPackage;
    }
}
