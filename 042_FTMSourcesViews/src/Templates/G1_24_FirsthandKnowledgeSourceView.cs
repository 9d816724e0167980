/*
 * Shows a firsthand-knowledge source as five labelled text boxes, each bound to one property of
 * the "G1_24_FirsthandKnowledgeSource" member of the inherited bindingSource. LabelWidth 122
 * matches the text boxes' left edge at x=122.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class G1_24_FirsthandKnowledgeSourceView : SourceView
    {
        public G1_24_FirsthandKnowledgeSourceView()
        {
            // Builds all the controls and bindings; none of them exist until this call returns.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, never from a finalizer.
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
            components = new global::System.ComponentModel.Container();
            individualSurnameHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            individualForenamesHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            individualAddressHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            individualLocationHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            informationTypeHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            global::System.Windows.Forms.Label individualSurnameLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label individualForenamesLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label individualAddressLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label individualLocationLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label informationTypeLabel = new global::System.Windows.Forms.Label();
            ((global::System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualSurnameHintTextBox)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualForenamesHintTextBox)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualAddressHintTextBox)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualLocationHintTextBox)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.informationTypeHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_24_FirsthandKnowledgeSource";
            // 
            // individualSurnameLabel
            // 
            individualSurnameLabel.AutoSize = true;
            individualSurnameLabel.Location = new global::System.Drawing.Point(3, 6);
            individualSurnameLabel.Name = "individualSurnameLabel";
            individualSurnameLabel.Size = new global::System.Drawing.Size(98, 13);
            individualSurnameLabel.TabIndex = 0;
            individualSurnameLabel.Text = "&Individual surname:";
            // 
            // individualSurnameHintTextBox
            // 
            this.individualSurnameHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "IndividualSurname", true));
            this.individualSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.individualSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.individualSurnameHintTextBox.HintText = null;
            this.individualSurnameHintTextBox.LeaveOnEnter = true;
            this.individualSurnameHintTextBox.Location = new global::System.Drawing.Point(122, 3);
            this.individualSurnameHintTextBox.Name = "individualSurnameHintTextBox";
            this.individualSurnameHintTextBox.PopupEnabled = true;
            this.individualSurnameHintTextBox.ResetTextOnEscape = true;
            this.individualSurnameHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.individualSurnameHintTextBox.TabIndex = 1;
            // 
            // individualForenamesLabel
            // 
            individualForenamesLabel.AutoSize = true;
            individualForenamesLabel.Location = new global::System.Drawing.Point(3, 32);
            individualForenamesLabel.Name = "individualForenamesLabel";
            individualForenamesLabel.Size = new global::System.Drawing.Size(113, 13);
            individualForenamesLabel.TabIndex = 2;
            individualForenamesLabel.Text = "Individual &forename(s):";
            // 
            // individualForenamesHintTextBox
            // 
            this.individualForenamesHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "IndividualForenames", true));
            this.individualForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.individualForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.individualForenamesHintTextBox.HintText = null;
            this.individualForenamesHintTextBox.LeaveOnEnter = true;
            this.individualForenamesHintTextBox.Location = new global::System.Drawing.Point(122, 29);
            this.individualForenamesHintTextBox.Name = "individualForenamesHintTextBox";
            this.individualForenamesHintTextBox.PopupEnabled = true;
            this.individualForenamesHintTextBox.ResetTextOnEscape = true;
            this.individualForenamesHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.individualForenamesHintTextBox.TabIndex = 3;
            // 
            // individualAddressLabel
            // 
            individualAddressLabel.AutoSize = true;
            individualAddressLabel.Location = new global::System.Drawing.Point(3, 58);
            individualAddressLabel.Name = "individualAddressLabel";
            individualAddressLabel.Size = new global::System.Drawing.Size(95, 13);
            individualAddressLabel.TabIndex = 4;
            individualAddressLabel.Text = "Individual &address:";
            // 
            // individualAddressHintTextBox
            // 
            this.individualAddressHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "IndividualAddress", true));
            this.individualAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.individualAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.individualAddressHintTextBox.HintText = null;
            this.individualAddressHintTextBox.LeaveOnEnter = true;
            this.individualAddressHintTextBox.Location = new global::System.Drawing.Point(122, 55);
            this.individualAddressHintTextBox.Name = "individualAddressHintTextBox";
            this.individualAddressHintTextBox.PopupEnabled = true;
            this.individualAddressHintTextBox.ResetTextOnEscape = true;
            this.individualAddressHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.individualAddressHintTextBox.TabIndex = 5;
            // 
            // individualLocationLabel
            // 
            individualLocationLabel.AutoSize = true;
            individualLocationLabel.Location = new global::System.Drawing.Point(3, 84);
            individualLocationLabel.Name = "individualLocationLabel";
            individualLocationLabel.Size = new global::System.Drawing.Size(95, 13);
            individualLocationLabel.TabIndex = 6;
            individualLocationLabel.Text = "Individual &location:";
            // 
            // individualLocationHintTextBox
            // 
            this.individualLocationHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "IndividualLocation", true));
            this.individualLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.individualLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.individualLocationHintTextBox.HintText = null;
            this.individualLocationHintTextBox.LeaveOnEnter = true;
            this.individualLocationHintTextBox.Location = new global::System.Drawing.Point(122, 81);
            this.individualLocationHintTextBox.Name = "individualLocationHintTextBox";
            this.individualLocationHintTextBox.PopupEnabled = true;
            this.individualLocationHintTextBox.ResetTextOnEscape = true;
            this.individualLocationHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.individualLocationHintTextBox.TabIndex = 7;
            // 
            // informationTypeLabel
            // 
            informationTypeLabel.AutoSize = true;
            informationTypeLabel.Location = new global::System.Drawing.Point(3, 110);
            informationTypeLabel.Name = "informationTypeLabel";
            informationTypeLabel.Size = new global::System.Drawing.Size(85, 13);
            informationTypeLabel.TabIndex = 8;
            informationTypeLabel.Text = "Information &type:";
            // 
            // informationTypeHintTextBox
            // 
            this.informationTypeHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "InformationType", true));
            this.informationTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.informationTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.informationTypeHintTextBox.HintText = null;
            this.informationTypeHintTextBox.LeaveOnEnter = true;
            this.informationTypeHintTextBox.Location = new global::System.Drawing.Point(122, 107);
            this.informationTypeHintTextBox.Name = "informationTypeHintTextBox";
            this.informationTypeHintTextBox.PopupEnabled = true;
            this.informationTypeHintTextBox.ResetTextOnEscape = true;
            this.informationTypeHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.informationTypeHintTextBox.TabIndex = 9;
            // 
            // G1_24_FirsthandKnowledgeSourceView
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(individualSurnameLabel);
            this.Controls.Add(this.individualSurnameHintTextBox);
            this.Controls.Add(individualForenamesLabel);
            this.Controls.Add(this.individualForenamesHintTextBox);
            this.Controls.Add(individualAddressLabel);
            this.Controls.Add(this.individualAddressHintTextBox);
            this.Controls.Add(individualLocationLabel);
            this.Controls.Add(this.individualLocationHintTextBox);
            this.Controls.Add(informationTypeLabel);
            this.Controls.Add(this.informationTypeHintTextBox);
            this.LabelWidth = 122;
            this.Name = "G1_24_FirsthandKnowledgeSourceView";
            this.Size = new global::System.Drawing.Size(224, 129);
            ((global::System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualSurnameHintTextBox)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualForenamesHintTextBox)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualAddressHintTextBox)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.individualLocationHintTextBox)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.informationTypeHintTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private global::System.ComponentModel.IContainer components;
        private global::FTM.Shared.Controls.HintTextBox individualSurnameHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox individualForenamesHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox individualAddressHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox individualLocationHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox informationTypeHintTextBox;
    }
}
