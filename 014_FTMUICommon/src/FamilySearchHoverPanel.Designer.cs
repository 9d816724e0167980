namespace FTM.UI.Common
{
    partial class FamilySearchHoverPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._Panel3DAutoSearchHoverPanel = new FTM.UI.Common.Panel3D();
            this._infoPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelSourceRecords = new System.Windows.Forms.Label();
            this.labelRecordsImage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelGrowTree3 = new System.Windows.Forms.Label();
            this.labelGrowTree2 = new System.Windows.Forms.Label();
            this.labelGrowTree1 = new System.Windows.Forms.LinkLabel();
            this.labelGrowTree = new System.Windows.Forms.Label();
            this._Panel3DAutoSearchHoverPanel.SuspendLayout();
            this._infoPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Panel3DAutoSearchHoverPanel
            // 
            this._Panel3DAutoSearchHoverPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this._Panel3DAutoSearchHoverPanel.Controls.Add(this._infoPanel);
            this._Panel3DAutoSearchHoverPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Panel3DAutoSearchHoverPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Panel3DAutoSearchHoverPanel.Draw3D = false;
            this._Panel3DAutoSearchHoverPanel.GradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this._Panel3DAutoSearchHoverPanel.GradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(220)))), ((int)(((byte)(238)))));
            this._Panel3DAutoSearchHoverPanel.Location = new System.Drawing.Point(0, 0);
            this._Panel3DAutoSearchHoverPanel.Margin = new System.Windows.Forms.Padding(1);
            this._Panel3DAutoSearchHoverPanel.Name = "_Panel3DAutoSearchHoverPanel";
            this._Panel3DAutoSearchHoverPanel.Padding = new System.Windows.Forms.Padding(1);
            this._Panel3DAutoSearchHoverPanel.Size = new System.Drawing.Size(265, 146);
            this._Panel3DAutoSearchHoverPanel.TabIndex = 4;
            this._Panel3DAutoSearchHoverPanel.Width3D = 3;
            // 
            // _infoPanel
            // 
            this._infoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._infoPanel.Controls.Add(this.panel2);
            this._infoPanel.Controls.Add(this.panel1);
            this._infoPanel.Cursor = System.Windows.Forms.Cursors.Default;
            this._infoPanel.Location = new System.Drawing.Point(4, 48);
            this._infoPanel.Margin = new System.Windows.Forms.Padding(1);
            this._infoPanel.Name = "_infoPanel";
            this._infoPanel.Padding = new System.Windows.Forms.Padding(1);
            this._infoPanel.Size = new System.Drawing.Size(259, 59);
            this._infoPanel.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelSourceRecords);
            this.panel2.Controls.Add(this.labelRecordsImage);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(1, 21);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(257, 34);
            this.panel2.TabIndex = 6;
            // 
            // labelSourceRecords
            // 
            this.labelSourceRecords.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSourceRecords.AutoEllipsis = true;
            this.labelSourceRecords.Cursor = System.Windows.Forms.Cursors.Default;
            this.labelSourceRecords.Font = new System.Drawing.Font("Segoe UI Symbol", 9F);
            this.labelSourceRecords.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSourceRecords.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSourceRecords.Location = new System.Drawing.Point(27, 5);
            this.labelSourceRecords.Name = "labelSourceRecords";
            this.labelSourceRecords.Size = new System.Drawing.Size(229, 19);
            this.labelSourceRecords.TabIndex = 0;
            this.labelSourceRecords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelRecordsImage
            // 
            this.labelRecordsImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelRecordsImage.Location = new System.Drawing.Point(2, 5);
            this.labelRecordsImage.Name = "labelRecordsImage";
            this.labelRecordsImage.Size = new System.Drawing.Size(22, 19);
            this.labelRecordsImage.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelGrowTree3);
            this.panel1.Controls.Add(this.labelGrowTree2);
            this.panel1.Controls.Add(this.labelGrowTree1);
            this.panel1.Controls.Add(this.labelGrowTree);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(257, 20);
            this.panel1.TabIndex = 5;
            // 
            // labelGrowTree3
            // 
            this.labelGrowTree3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelGrowTree3.AutoEllipsis = true;
            this.labelGrowTree3.Cursor = System.Windows.Forms.Cursors.Default;
            this.labelGrowTree3.Font = new System.Drawing.Font("Segoe UI Symbol", 10F);
            this.labelGrowTree3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelGrowTree3.Location = new System.Drawing.Point(0, 19);
            this.labelGrowTree3.Margin = new System.Windows.Forms.Padding(0);
            this.labelGrowTree3.Name = "labelGrowTree3";
            this.labelGrowTree3.Size = new System.Drawing.Size(256, 19);
            this.labelGrowTree3.TabIndex = 6;
            this.labelGrowTree3.TabStop = true;
            this.labelGrowTree3.Text = "asfdsafcxz";
            // 
            // labelGrowTree2
            // 
            this.labelGrowTree2.AutoSize = true;
            this.labelGrowTree2.Cursor = System.Windows.Forms.Cursors.Default;
            this.labelGrowTree2.Font = new System.Drawing.Font("Segoe UI Symbol", 10F);
            this.labelGrowTree2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelGrowTree2.Location = new System.Drawing.Point(132, -1);
            this.labelGrowTree2.Margin = new System.Windows.Forms.Padding(0);
            this.labelGrowTree2.Name = "labelGrowTree2";
            this.labelGrowTree2.Size = new System.Drawing.Size(69, 19);
            this.labelGrowTree2.TabIndex = 4;
            this.labelGrowTree2.TabStop = true;
            this.labelGrowTree2.Text = "asfdsafcxz";
            // 
            // labelGrowTree1
            // 
            this.labelGrowTree1.AutoSize = true;
            this.labelGrowTree1.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGrowTree1.Location = new System.Drawing.Point(68, 2);
            this.labelGrowTree1.Name = "labelGrowTree1";
            this.labelGrowTree1.Size = new System.Drawing.Size(75, 17);
            this.labelGrowTree1.TabIndex = 5;
            this.labelGrowTree1.TabStop = true;
            this.labelGrowTree1.Text = "linkLabel1";
            this.labelGrowTree1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelGrowTree1_LinkClicked);
            // 
            // labelGrowTree
            // 
            this.labelGrowTree.AutoSize = true;
            this.labelGrowTree.Cursor = System.Windows.Forms.Cursors.Default;
            this.labelGrowTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelGrowTree.Font = new System.Drawing.Font("Segoe UI Symbol", 10F);
            this.labelGrowTree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelGrowTree.Location = new System.Drawing.Point(0, 0);
            this.labelGrowTree.Margin = new System.Windows.Forms.Padding(0);
            this.labelGrowTree.Name = "labelGrowTree";
            this.labelGrowTree.Size = new System.Drawing.Size(69, 19);
            this.labelGrowTree.TabIndex = 2;
            this.labelGrowTree.TabStop = true;
            this.labelGrowTree.Text = "asfdsafcxz";
            // 
            // FamilySearchHoverPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Panel3DAutoSearchHoverPanel);
            this.Name = "FamilySearchHoverPanel";
            this.Size = new System.Drawing.Size(265, 146);
            this._Panel3DAutoSearchHoverPanel.ResumeLayout(false);
            this._infoPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public Panel3D _Panel3DAutoSearchHoverPanel;
        public System.Windows.Forms.Panel _infoPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelGrowTree2;
        private System.Windows.Forms.Label labelGrowTree;
        private System.Windows.Forms.Label labelRecordsImage;
        public System.Windows.Forms.Label labelSourceRecords;
        private System.Windows.Forms.LinkLabel labelGrowTree1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelGrowTree3;
    }
}
