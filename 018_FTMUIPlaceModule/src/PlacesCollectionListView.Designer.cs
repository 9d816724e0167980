namespace FTM.UI.PlaceModule
{
    partial class PlacesCollectionListView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlacesCollectionListView));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.placesListView = new FTM.UI.Places.PlacesListView();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            this.elementHost1.Child = this.placesListView;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // PlacesCollectionListView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.elementHost1);
            this.Name = "PlacesCollectionListView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private FTM.UI.Places.PlacesListView placesListView;
    }
}
