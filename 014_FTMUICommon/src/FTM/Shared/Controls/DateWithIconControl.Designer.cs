namespace FTM.Shared.Controls
{
    partial class DateWithIconControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                btnIcon.Image = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateWithIconControl));
            this.btnIcon = new System.Windows.Forms.Button();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.textBox = new HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.textBox)).BeginInit();
            this.SuspendLayout();
            // 
            // btnIcon
            // 
            resources.ApplyResources(this.btnIcon, "btnIcon");
            this.btnIcon.BackColor = System.Drawing.SystemColors.Window;
            this.btnIcon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnIcon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnIcon.ForeColor = System.Drawing.SystemColors.GrayText;
            this.btnIcon.Name = "btnIcon";
            this.btnIcon.TabStop = false;
            this.btnIcon.Tag = "Date calculator";
            this.tip.SetToolTip(this.btnIcon, resources.GetString("btnIcon.ToolTip"));
            this.btnIcon.UseVisualStyleBackColor = false;
            this.btnIcon.Click += new System.EventHandler(this.btnIcon_Click);
            this.btnIcon.MouseEnter += new System.EventHandler(this.btnIcon_MouseEnter);
            // 
            // tip
            // 
            this.tip.AutoPopDelay = 5000;
            this.tip.InitialDelay = 0;
            this.tip.ReshowDelay = 0;
            this.tip.ShowAlways = true;
            this.tip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.tip.ToolTipTitle = "ZZDate Error";
            this.tip.UseAnimation = false;
            this.tip.UseFading = false;
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.BackColor = System.Drawing.SystemColors.Window;
            this.textBox.FastFillLetterMinimum = 4;
            this.textBox.FastFillMode = FastFillMode.None;
            this.textBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.textBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.textBox.HintText = "Date";
            this.textBox.LeaveOnEnter = true;
            this.textBox.Name = "textBox";
            this.textBox.PopupEnabled = true;
            this.textBox.ResetTextOnEscape = true;
            this.textBox.Enter += new System.EventHandler(this.textBox_Enter);
            this.textBox.Leave += new System.EventHandler(this.textBox_Leave);
            this.textBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // DateWithIconControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.btnIcon);
            this.Name = "DateWithIconControl";
            resources.ApplyResources(this, "$this");
            this.Leave += new System.EventHandler(this.IconControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.textBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private HintTextBox textBox;
        private System.Windows.Forms.Button btnIcon;
        private System.Windows.Forms.ToolTip tip;
    }
}
