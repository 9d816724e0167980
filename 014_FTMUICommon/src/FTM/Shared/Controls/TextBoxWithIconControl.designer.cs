namespace FTM.Shared.Controls
{
    partial class TextBoxWithIconControl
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
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextBoxWithIconControl));
            this.textBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.btnIcon = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.textBox)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.FastFillLetterMinimum = 4;
            this.textBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.textBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.textBox.HintText = null;
            this.textBox.LeaveOnEnter = true;
            this.textBox.Name = "textBox";
            this.textBox.PopupEnabled = true;
            this.textBox.ResetTextOnEscape = true;
            this.textBox.Enter += new System.EventHandler(this.textBox_Enter);
            this.textBox.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // btnIcon
            // 
            resources.ApplyResources(this.btnIcon, "btnIcon");
            this.btnIcon.BackColor = System.Drawing.SystemColors.Window;
            this.btnIcon.ForeColor = System.Drawing.SystemColors.GrayText;
            this.btnIcon.Name = "btnIcon";
            this.btnIcon.UseVisualStyleBackColor = false;
			// 
            // TextBoxWithIconControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnIcon);
            this.Controls.Add(this.textBox);
            this.Name = "TextBoxWithIconControl";
            this.Leave += new System.EventHandler(this.TextBoxWithIconControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.textBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected FTM.Shared.Controls.HintTextBox textBox;
        protected System.Windows.Forms.Button btnIcon;
    }
}
