/*
 * Lays out nine labelled HintTextBoxes for a student transcript source. Each binds Text, with
 * formatting enabled, to a property of the base bindingSource, whose DataMember names
 * G2_15_StudentTranscriptSource. Only the text boxes are fields; the labels are locals added
 * straight to Controls.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal class G2_15_StudentTranscriptSourceView : SourceView
    {
        /// <summary>
        /// Container passed to every HintTextBox constructor.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox studentSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox studentforenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox classYearHintTextBox;
        private FTM.Shared.Controls.HintTextBox institutionHintTextBox;
        private FTM.Shared.Controls.HintTextBox institutionLocationHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordHolderHintTextBox;
        private FTM.Shared.Controls.HintTextBox holderAddressHintTextBox;
        private FTM.Shared.Controls.HintTextBox holderLocationHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHeldHintTextBox;

        public G2_15_StudentTranscriptSourceView()
        {
            // Rows step 26 pixels, so the ninth box sits at Y 211. At 20 pixels high it ends at
            // 231, inside the 234-pixel control height. Boxes start at X 108, the LabelWidth
            // value.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The local labels are not in components; as child controls they are released through
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.studentSurnameHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.studentforenamesHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.classYearHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.institutionHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.institutionLocationHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.recordHolderHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.holderAddressHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.holderLocationHintTextBox = new Shared.Controls.HintTextBox(this.components);
            this.yearHeldHintTextBox = new Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label studentSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label studentforenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label classYearLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label institutionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label institutionLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordHolderLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label holderAddressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label holderLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearHeldLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G2_15_StudentTranscriptSource";
            // 
            // studentSurnameLabel
            // 
            studentSurnameLabel.AutoSize = true;
            studentSurnameLabel.Location = new System.Drawing.Point(3, 6);
            studentSurnameLabel.Name = "studentSurnameLabel";
            studentSurnameLabel.Size = new System.Drawing.Size(90, 13);
            studentSurnameLabel.TabIndex = 0;
            studentSurnameLabel.Text = "St&udent surname:";
            // 
            // studentSurnameHintTextBox
            // 
            this.studentSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "StudentSurname", true));
            this.studentSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.studentSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.studentSurnameHintTextBox.HintText = null;
            this.studentSurnameHintTextBox.LeaveOnEnter = true;
            this.studentSurnameHintTextBox.Location = new System.Drawing.Point(108, 3);
            this.studentSurnameHintTextBox.Name = "studentSurnameHintTextBox";
            this.studentSurnameHintTextBox.ResetTextOnEscape = true;
            this.studentSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.studentSurnameHintTextBox.TabIndex = 1;
            // 
            // studentforenamesLabel
            // 
            studentforenamesLabel.AutoSize = true;
            studentforenamesLabel.Location = new System.Drawing.Point(3, 32);
            studentforenamesLabel.Name = "studentforenamesLabel";
            studentforenamesLabel.Size = new System.Drawing.Size(105, 13);
            studentforenamesLabel.TabIndex = 2;
            studentforenamesLabel.Text = "Student &forename(s):";
            // 
            // studentforenamesHintTextBox
            // 
            this.studentforenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "StudentForenames", true));
            this.studentforenamesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.studentforenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.studentforenamesHintTextBox.HintText = null;
            this.studentforenamesHintTextBox.LeaveOnEnter = true;
            this.studentforenamesHintTextBox.Location = new System.Drawing.Point(108, 29);
            this.studentforenamesHintTextBox.Name = "studentforenamesHintTextBox";
            this.studentforenamesHintTextBox.ResetTextOnEscape = true;
            this.studentforenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.studentforenamesHintTextBox.TabIndex = 3;
            // 
            // classYearLabel
            // 
            classYearLabel.AutoSize = true;
            classYearLabel.Location = new System.Drawing.Point(3, 58);
            classYearLabel.Name = "classYearLabel";
            classYearLabel.Size = new System.Drawing.Size(58, 13);
            classYearLabel.TabIndex = 4;
            classYearLabel.Text = "Cl&ass year:";
            // 
            // classYearHintTextBox
            // 
            this.classYearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ClassYear", true));
            this.classYearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.classYearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.classYearHintTextBox.HintText = null;
            this.classYearHintTextBox.LeaveOnEnter = true;
            this.classYearHintTextBox.Location = new System.Drawing.Point(108, 55);
            this.classYearHintTextBox.Name = "classYearHintTextBox";
            this.classYearHintTextBox.ResetTextOnEscape = true;
            this.classYearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.classYearHintTextBox.TabIndex = 5;
            // 
            // institutionLabel
            // 
            institutionLabel.AutoSize = true;
            institutionLabel.Location = new System.Drawing.Point(3, 84);
            institutionLabel.Name = "institutionLabel";
            institutionLabel.Size = new System.Drawing.Size(55, 13);
            institutionLabel.TabIndex = 6;
            institutionLabel.Text = "&Institution:";
            // 
            // institutionHintTextBox
            // 
            this.institutionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Institution", true));
            this.institutionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.institutionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.institutionHintTextBox.HintText = null;
            this.institutionHintTextBox.LeaveOnEnter = true;
            this.institutionHintTextBox.Location = new System.Drawing.Point(108, 81);
            this.institutionHintTextBox.Name = "institutionHintTextBox";
            this.institutionHintTextBox.ResetTextOnEscape = true;
            this.institutionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.institutionHintTextBox.TabIndex = 7;
            // 
            // institutionLocationLabel
            // 
            institutionLocationLabel.AutoSize = true;
            institutionLocationLabel.Location = new System.Drawing.Point(3, 110);
            institutionLocationLabel.Name = "institutionLocationLabel";
            institutionLocationLabel.Size = new System.Drawing.Size(95, 13);
            institutionLocationLabel.TabIndex = 8;
            institutionLocationLabel.Text = "Institution &location:";
            // 
            // institutionLocationHintTextBox
            // 
            this.institutionLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "InstitutionLocation", true));
            this.institutionLocationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.institutionLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.institutionLocationHintTextBox.HintText = null;
            this.institutionLocationHintTextBox.LeaveOnEnter = true;
            this.institutionLocationHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.institutionLocationHintTextBox.Name = "institutionLocationHintTextBox";
            this.institutionLocationHintTextBox.ResetTextOnEscape = true;
            this.institutionLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.institutionLocationHintTextBox.TabIndex = 9;
            // 
            // recordHolderLabel
            // 
            recordHolderLabel.AutoSize = true;
            recordHolderLabel.Location = new System.Drawing.Point(3, 136);
            recordHolderLabel.Name = "recordHolderLabel";
            recordHolderLabel.Size = new System.Drawing.Size(77, 13);
            recordHolderLabel.TabIndex = 10;
            recordHolderLabel.Text = "Recor&d holder:";
            // 
            // recordHolderHintTextBox
            // 
            this.recordHolderHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordHolder", true));
            this.recordHolderHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.recordHolderHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordHolderHintTextBox.HintText = null;
            this.recordHolderHintTextBox.LeaveOnEnter = true;
            this.recordHolderHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.recordHolderHintTextBox.Name = "recordHolderHintTextBox";
            this.recordHolderHintTextBox.ResetTextOnEscape = true;
            this.recordHolderHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordHolderHintTextBox.TabIndex = 11;
            // 
            // holderAddressLabel
            // 
            holderAddressLabel.AutoSize = true;
            holderAddressLabel.Location = new System.Drawing.Point(3, 162);
            holderAddressLabel.Name = "holderAddressLabel";
            holderAddressLabel.Size = new System.Drawing.Size(81, 13);
            holderAddressLabel.TabIndex = 12;
            holderAddressLabel.Text = "Holder address:";
            // 
            // holderAddressHintTextBox
            // 
            this.holderAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "HolderAddress", true));
            this.holderAddressHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.holderAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.holderAddressHintTextBox.HintText = null;
            this.holderAddressHintTextBox.LeaveOnEnter = true;
            this.holderAddressHintTextBox.Location = new System.Drawing.Point(108, 159);
            this.holderAddressHintTextBox.Name = "holderAddressHintTextBox";
            this.holderAddressHintTextBox.ResetTextOnEscape = true;
            this.holderAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.holderAddressHintTextBox.TabIndex = 13;
            // 
            // holderLocationLabel
            // 
            holderLocationLabel.AutoSize = true;
            holderLocationLabel.Location = new System.Drawing.Point(3, 188);
            holderLocationLabel.Name = "holderLocationLabel";
            holderLocationLabel.Size = new System.Drawing.Size(81, 13);
            holderLocationLabel.TabIndex = 14;
            holderLocationLabel.Text = "Holder loca&tion:";
            // 
            // holderLocationHintTextBox
            // 
            this.holderLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "HolderLocation", true));
            this.holderLocationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.holderLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.holderLocationHintTextBox.HintText = null;
            this.holderLocationHintTextBox.LeaveOnEnter = true;
            this.holderLocationHintTextBox.Location = new System.Drawing.Point(108, 185);
            this.holderLocationHintTextBox.Name = "holderLocationHintTextBox";
            this.holderLocationHintTextBox.ResetTextOnEscape = true;
            this.holderLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.holderLocationHintTextBox.TabIndex = 15;
            // 
            // yearHeldLabel
            // 
            yearHeldLabel.AutoSize = true;
            yearHeldLabel.Location = new System.Drawing.Point(3, 214);
            yearHeldLabel.Name = "yearHeldLabel";
            yearHeldLabel.Size = new System.Drawing.Size(55, 13);
            yearHeldLabel.TabIndex = 16;
            yearHeldLabel.Text = "&Year held:";
            // 
            // yearHeldHintTextBox
            // 
            this.yearHeldHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "YearHeld", true));
            this.yearHeldHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHeldHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHeldHintTextBox.HintText = null;
            this.yearHeldHintTextBox.LeaveOnEnter = true;
            this.yearHeldHintTextBox.Location = new System.Drawing.Point(108, 211);
            this.yearHeldHintTextBox.Name = "yearHeldHintTextBox";
            this.yearHeldHintTextBox.ResetTextOnEscape = true;
            this.yearHeldHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHeldHintTextBox.TabIndex = 17;
            // 
            // G2_15_StudentTranscriptSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(studentSurnameLabel);
            this.Controls.Add(this.studentSurnameHintTextBox);
            this.Controls.Add(studentforenamesLabel);
            this.Controls.Add(this.studentforenamesHintTextBox);
            this.Controls.Add(classYearLabel);
            this.Controls.Add(this.classYearHintTextBox);
            this.Controls.Add(institutionLabel);
            this.Controls.Add(this.institutionHintTextBox);
            this.Controls.Add(institutionLocationLabel);
            this.Controls.Add(this.institutionLocationHintTextBox);
            this.Controls.Add(recordHolderLabel);
            this.Controls.Add(this.recordHolderHintTextBox);
            this.Controls.Add(holderAddressLabel);
            this.Controls.Add(this.holderAddressHintTextBox);
            this.Controls.Add(holderLocationLabel);
            this.Controls.Add(this.holderLocationHintTextBox);
            this.Controls.Add(yearHeldLabel);
            this.Controls.Add(this.yearHeldHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G2_15_StudentTranscriptSourceView";
            this.Size = new System.Drawing.Size(211, 234);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
