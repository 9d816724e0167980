namespace FTM.UI.MediaModule
{
    partial class MediaDetailsMiniNav
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        private System.Windows.Forms.Panel panelMiniNav;
        private System.Windows.Forms.Panel panelImages;
        private System.Windows.Forms.Timer timerAnimationDelay;
        private System.Windows.Forms.ToolTip toolTip;
        public System.Windows.Forms.Button buttonFind;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetailsMiniNav));
			this.panelMiniNav = new System.Windows.Forms.Panel();
			this.panelImages = new System.Windows.Forms.Panel();
			this.timerAnimationDelay = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonFind = new System.Windows.Forms.Button();
			this.panelMiniNav.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMiniNav
			// 
			resources.ApplyResources(this.panelMiniNav, "panelMiniNav");
			this.panelMiniNav.Controls.Add(this.panelImages);
			this.panelMiniNav.Name = "panelMiniNav";
			this.panelMiniNav.SizeChanged += new System.EventHandler(this.panelImages_SizeChanged);
			this.panelMiniNav.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMiniNav_Paint);
			this.panelMiniNav.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelMiniNav_MouseClick);
			this.panelMiniNav.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelMiniNav_MouseMove);
			// 
			// panelImages
			// 
			resources.ApplyResources(this.panelImages, "panelImages");
			this.panelImages.Name = "panelImages";
			this.panelImages.Paint += new System.Windows.Forms.PaintEventHandler(this.panelImages_Paint);
			this.panelImages.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelImages_MouseClick);
			this.panelImages.MouseLeave += new System.EventHandler(this.panelImages_MouseLeave);
			this.panelImages.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelImages_MouseMove);
			// 
			// buttonFind
			// 
			resources.ApplyResources(this.buttonFind, "buttonFind");
			this.buttonFind.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonFind.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
			this.buttonFind.FlatAppearance.BorderSize = 0;
			this.buttonFind.ForeColor = System.Drawing.Color.White;
			this.buttonFind.Name = "buttonFind";
			this.toolTip.SetToolTip(this.buttonFind, resources.GetString("buttonFind.ToolTip"));
			this.buttonFind.UseVisualStyleBackColor = true;
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			this.buttonFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MediaDetailsMiniNav_KeyDown);
			// 
			// MediaDetailsMiniNav
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.panelMiniNav);
			this.Name = "MediaDetailsMiniNav";
			resources.ApplyResources(this, "$this");
			this.SizeChanged += new System.EventHandler(this.MediaDetailsMiniNav_SizeChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MediaDetailsMiniNav_KeyDown);
			this.panelMiniNav.ResumeLayout(false);
			this.ResumeLayout(false);
        }

        #endregion
    }
}
