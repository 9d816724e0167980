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
            this.panel1.SuspendLayout();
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
            // PlacesCollectionOnlineMapView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Name = "PlacesCollectionOnlineMapView";
            this.Controls.SetChildIndex(this.panel1, 0);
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
    }
}
