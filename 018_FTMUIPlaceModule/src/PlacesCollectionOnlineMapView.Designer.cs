namespace FTM.UI.PlaceModule
{
    partial class PlacesCollectionOnlineMapView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                if ( _presenter != null )
                {
                    _presenter.Dispose();
                }
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlacesCollectionOnlineMapView));
            this.panel1 = new FTM.UI.Common.PanelEx();
            this.borderRight = new System.Windows.Forms.Label();
            this.borderBottom = new System.Windows.Forms.Label();
            this.borderLeft = new System.Windows.Forms.Label();
            this.borderTop = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelNoInternetConnection = new System.Windows.Forms.Label();
            this.panelFind = new System.Windows.Forms.Panel();
            this.comboBoxWhat = new System.Windows.Forms.ComboBox();
            this.textBoxWhere = new System.Windows.Forms.TextBox();
            this.buttonGo = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            // The base browser view's browser shows the map.
            this.webBrowser1 = this.Browser;
            this.panel1.SuspendLayout();
            this.panelFind.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.borderRight);
            this.panel1.Controls.Add(this.borderBottom);
            this.panel1.Controls.Add(this.borderLeft);
            this.panel1.Controls.Add(this.borderTop);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.labelNoInternetConnection);
            this.panel1.Name = "panel1";
            // 
            // borderRight
            // 
            this.borderRight.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.borderRight, "borderRight");
            this.borderRight.Name = "borderRight";
            // 
            // borderBottom
            // 
            this.borderBottom.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.borderBottom, "borderBottom");
            this.borderBottom.Name = "borderBottom";
            // 
            // borderLeft
            // 
            this.borderLeft.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.borderLeft, "borderLeft");
            this.borderLeft.Name = "borderLeft";
            // 
            // borderTop
            // 
            this.borderTop.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.borderTop, "borderTop");
            this.borderTop.Name = "borderTop";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelNoInternetConnection
            // 
            resources.ApplyResources(this.labelNoInternetConnection, "labelNoInternetConnection");
            this.labelNoInternetConnection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelNoInternetConnection.Name = "labelNoInternetConnection";
            // 
            // panelFind
            // 
            this.panelFind.Controls.Add(this.comboBoxWhat);
            this.panelFind.Controls.Add(this.textBoxWhere);
            this.panelFind.Controls.Add(this.buttonGo);
            this.panelFind.Controls.Add(this.progressBar1);
            this.panelFind.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFind.Height = 28;
            this.panelFind.Name = "panelFind";
            // 
            // comboBoxWhat
            // 
            resources.ApplyResources(this.comboBoxWhat, "comboBoxWhat");
            this.comboBoxWhat.Location = new System.Drawing.Point(3, 3);
            this.comboBoxWhat.Size = new System.Drawing.Size(150, 21);
            this.comboBoxWhat.Name = "comboBoxWhat";
            // 
            // textBoxWhere
            // 
            resources.ApplyResources(this.textBoxWhere, "textBoxWhere");
            this.textBoxWhere.Location = new System.Drawing.Point(159, 3);
            this.textBoxWhere.Size = new System.Drawing.Size(200, 21);
            this.textBoxWhere.Name = "textBoxWhere";
            // 
            // buttonGo
            // 
            resources.ApplyResources(this.buttonGo, "buttonGo");
            this.buttonGo.Location = new System.Drawing.Point(365, 2);
            this.buttonGo.Size = new System.Drawing.Size(50, 23);
            this.buttonGo.Name = "buttonGo";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(421, 5);
            this.progressBar1.Size = new System.Drawing.Size(120, 17);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Visible = false;
            // 
            // PlacesCollectionOnlineMapView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelFind);
            this.Name = "PlacesCollectionOnlineMapView";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panelFind.ResumeLayout(false);
            this.panelFind.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private FTM.UI.Common.PanelEx panel1;
        private System.Windows.Forms.Label labelNoInternetConnection;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label borderRight;
        private System.Windows.Forms.Label borderBottom;
        private System.Windows.Forms.Label borderLeft;
        private System.Windows.Forms.Label borderTop;
        private System.Windows.Forms.Panel panelFind;
        private System.Windows.Forms.ComboBox comboBoxWhat;
        private System.Windows.Forms.TextBox textBoxWhere;
        private System.Windows.Forms.Button buttonGo;
        private System.Windows.Forms.ProgressBar progressBar1;
        private FTM.UI.Common.MyWebBrowser webBrowser1;
    }
}
