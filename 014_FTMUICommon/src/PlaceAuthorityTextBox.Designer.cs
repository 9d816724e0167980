namespace FTM.UI.Common
{
	partial class PlaceAuthorityTextBox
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
			this.SuspendLayout();
			// 
			// PlaceAuthorityTextBox
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "PlaceAuthorityTextBox";
			this.Leave += new System.EventHandler(this.PlaceAuthorityTextBox_Leave);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
