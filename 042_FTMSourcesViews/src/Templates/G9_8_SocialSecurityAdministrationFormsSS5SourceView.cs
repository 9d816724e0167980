/*
 * Builds a one-field form that edits the SSA location of an SS-5 form source, binding a single
 * hint text box through the inherited bindingSource to SSALocation. Unlike the sibling views, this
 * box also takes part in the BeginInit/EndInit bracket and has its popup enabled.
 */
#region Using directives

using System.ComponentModel;
using FTM.Shared.Controls;

#endregion

namespace FTM.Sources.Views.Templates
{

    [ToolboxItem(false)]
    class G9_8_SocialSecurityAdministrationFormsSS5SourceView : SourceView
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="G9_8_SocialSecurityAdministrationFormsSS5SourceView" /> class.
        /// </summary>
        public G9_8_SocialSecurityAdministrationFormsSS5SourceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // This is skipped when disposing is false (the finalizer path), because other managed
            // objects may already have been collected.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - Do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sSALocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label sSALocationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sSALocationHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_8_SocialSecurityAdministrationFormsSS5Source";
            // 
            // sSALocationLabel
            // 
            sSALocationLabel.AutoSize = true;
            sSALocationLabel.Location = new System.Drawing.Point(3, 6);
            sSALocationLabel.Name = "sSALocationLabel";
            sSALocationLabel.Size = new System.Drawing.Size(71, 13);
            sSALocationLabel.TabIndex = 0;
            sSALocationLabel.Text = "SSA &location:";
            // 
            // sSALocationHintTextBox
            // 
            this.sSALocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SSALocation", true));
            this.sSALocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.sSALocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.sSALocationHintTextBox.HintText = null;
            this.sSALocationHintTextBox.LeaveOnEnter = true;
            this.sSALocationHintTextBox.Location = new System.Drawing.Point(80, 3);
            this.sSALocationHintTextBox.Name = "sSALocationHintTextBox";
            this.sSALocationHintTextBox.PopupEnabled = true;
            this.sSALocationHintTextBox.ResetTextOnEscape = true;
            this.sSALocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.sSALocationHintTextBox.TabIndex = 1;
            // 
            // G9_8_SocialSecurityAdministrationFormsSS5SourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(sSALocationLabel);
            this.Controls.Add(this.sSALocationHintTextBox);
            this.LabelWidth = 80;
            this.Name = "G9_8_SocialSecurityAdministrationFormsSS5SourceView";
            this.Size = new System.Drawing.Size(182, 26);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sSALocationHintTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bound to SSALocation; its left edge at x = 80 matches LabelWidth.
        /// </summary>
        private FTM.Shared.Controls.HintTextBox sSALocationHintTextBox;

    }

}
