namespace FTM.UI.Common
{
    partial class SelectFamilyPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFamilyPanel));
            this.checkBoxFamily = new System.Windows.Forms.RadioButton();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelFather = new System.Windows.Forms.Label();
            this.labelMother = new System.Windows.Forms.Label();
            this.labelChildren = new System.Windows.Forms.Label();
            this.labelLineRight = new System.Windows.Forms.Label();
            this.labelLineLeft = new System.Windows.Forms.Label();
            this.labelLineTop = new System.Windows.Forms.Label();
            this.labelLineBottom = new System.Windows.Forms.Label();
            this.labelFamilyStatus = new System.Windows.Forms.Label();
            this.labelLine2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBoxFamily
            // 
            resources.ApplyResources(this.checkBoxFamily, "checkBoxFamily");
            this.checkBoxFamily.Name = "checkBoxFamily";
            this.checkBoxFamily.UseVisualStyleBackColor = true;
            this.checkBoxFamily.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.checkBoxFamily.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelLine
            // 
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelLine.Name = "labelLine";
            this.labelLine.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelLine.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelFather
            // 
            this.labelFather.AutoEllipsis = true;
            resources.ApplyResources(this.labelFather, "labelFather");
            this.labelFather.Name = "labelFather";
            this.labelFather.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelFather.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelMother
            // 
            this.labelMother.AutoEllipsis = true;
            resources.ApplyResources(this.labelMother, "labelMother");
            this.labelMother.Name = "labelMother";
            this.labelMother.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelMother.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelChildren
            // 
            this.labelChildren.AutoEllipsis = true;
            resources.ApplyResources(this.labelChildren, "labelChildren");
            this.labelChildren.Name = "labelChildren";
            this.labelChildren.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelChildren.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelLineRight
            // 
            resources.ApplyResources(this.labelLineRight, "labelLineRight");
            this.labelLineRight.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelLineRight.Name = "labelLineRight";
            this.labelLineRight.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelLineRight.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelLineLeft
            // 
            resources.ApplyResources(this.labelLineLeft, "labelLineLeft");
            this.labelLineLeft.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelLineLeft.Name = "labelLineLeft";
            this.labelLineLeft.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelLineLeft.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelLineTop
            // 
            resources.ApplyResources(this.labelLineTop, "labelLineTop");
            this.labelLineTop.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelLineTop.Name = "labelLineTop";
            this.labelLineTop.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelLineTop.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelLineBottom
            // 
            resources.ApplyResources(this.labelLineBottom, "labelLineBottom");
            this.labelLineBottom.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelLineBottom.Name = "labelLineBottom";
            this.labelLineBottom.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.labelLineBottom.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            // 
            // labelFamilyStatus
            // 
            resources.ApplyResources(this.labelFamilyStatus, "labelFamilyStatus");
            this.labelFamilyStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelFamilyStatus.Name = "labelFamilyStatus";
            // 
            // labelLine2
            // 
            resources.ApplyResources(this.labelLine2, "labelLine2");
            this.labelLine2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelLine2.Name = "labelLine2";
            // 
            // SelectFamilyPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.labelLine2);
            this.Controls.Add(this.labelFamilyStatus);
            this.Controls.Add(this.labelLineBottom);
            this.Controls.Add(this.labelLineTop);
            this.Controls.Add(this.labelLineLeft);
            this.Controls.Add(this.labelLineRight);
            this.Controls.Add(this.labelChildren);
            this.Controls.Add(this.labelMother);
            this.Controls.Add(this.labelFather);
            this.Controls.Add(this.labelLine);
            this.Controls.Add(this.checkBoxFamily);
            this.Name = "SelectFamilyPanel";
            this.MouseEnter += new System.EventHandler(this.labelLineTop_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.labelLineTop_MouseLeave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TaldaTor.Shared.Interfaces.IRelationship _relationship = null;
        private bool _newRelationship = false;

        public System.Windows.Forms.Label labelLine;
        public System.Windows.Forms.Label labelFather;
        public System.Windows.Forms.Label labelMother;
        public System.Windows.Forms.Label labelChildren;
        public System.Windows.Forms.Label labelLineRight;
        public System.Windows.Forms.Label labelLineLeft;
        public System.Windows.Forms.Label labelLineTop;
        public System.Windows.Forms.Label labelLineBottom;
        public System.Windows.Forms.Label labelFamilyStatus;
        public System.Windows.Forms.Label labelLine2;
        public System.Windows.Forms.RadioButton checkBoxFamily;

        public TaldaTor.Shared.Interfaces.IRelationship Relationship
        {
            get { return _relationship; }
            set { _relationship = value; }
        }

        public bool NewRelationship
        {
            get { return _newRelationship; }
            set { _newRelationship = value; }
        }
    }    
}
