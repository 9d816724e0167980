using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
    [System.ComponentModel.ToolboxItem(false)]
    internal class G1_16_FamilyChartOrGroupSheetSourceView : SourceView
    {
        private System.ComponentModel.IContainer components = null;
        private FTM.Shared.Controls.HintTextBox compilerSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox compilerForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox compilerCredentialsHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private FTM.Shared.Controls.HintTextBox ownerSupplierHintTextBox;
        private FTM.Shared.Controls.HintTextBox ownerSupplierAddressHintTextBox;
        private FTM.Shared.Controls.HintTextBox ownerSupplierLocationHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearSuppliedHintTextBox;
    
        public G1_16_FamilyChartOrGroupSheetSourceView()
        {
            InitializeComponent();
        }
    
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.compilerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.compilerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.compilerCredentialsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerSupplierHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerSupplierAddressHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerSupplierLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearSuppliedHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label compilerSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label compilerForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label compilerCredentialsLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerSupplierLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerSupplierAddressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerSupplierLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearSuppliedLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_16_FamilyChartOrGroupSheetSource";
            // 
            // compilerSurnameLabel
            // 
            compilerSurnameLabel.AutoSize = true;
            compilerSurnameLabel.Location = new System.Drawing.Point(3, 6);
            compilerSurnameLabel.Name = "compilerSurnameLabel";
            compilerSurnameLabel.Size = new System.Drawing.Size(93, 13);
            compilerSurnameLabel.TabIndex = 0;
            compilerSurnameLabel.Text = "Compiler s&urname:";
            // 
            // compilerSurnameHintTextBox
            // 
            this.compilerSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerSurname", true));
            this.compilerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerSurnameHintTextBox.HintText = null;
            this.compilerSurnameHintTextBox.LeaveOnEnter = true;
            this.compilerSurnameHintTextBox.Location = new System.Drawing.Point(131, 3);
            this.compilerSurnameHintTextBox.Name = "compilerSurnameHintTextBox";
            this.compilerSurnameHintTextBox.PopupEnabled = true;
            this.compilerSurnameHintTextBox.ResetTextOnEscape = true;
            this.compilerSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.compilerSurnameHintTextBox.TabIndex = 1;
            // 
            // compilerForenamesLabel
            // 
            compilerForenamesLabel.AutoSize = true;
            compilerForenamesLabel.Location = new System.Drawing.Point(3, 32);
            compilerForenamesLabel.Name = "compilerForenamesLabel";
            compilerForenamesLabel.Size = new System.Drawing.Size(108, 13);
            compilerForenamesLabel.TabIndex = 2;
            compilerForenamesLabel.Text = "Compiler &forename(s):";
            // 
            // compilerForenamesHintTextBox
            // 
            this.compilerForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerForenames", true));
            this.compilerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerForenamesHintTextBox.HintText = null;
            this.compilerForenamesHintTextBox.LeaveOnEnter = true;
            this.compilerForenamesHintTextBox.Location = new System.Drawing.Point(131, 29);
            this.compilerForenamesHintTextBox.Name = "compilerForenamesHintTextBox";
            this.compilerForenamesHintTextBox.PopupEnabled = true;
            this.compilerForenamesHintTextBox.ResetTextOnEscape = true;
            this.compilerForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.compilerForenamesHintTextBox.TabIndex = 3;
            // 
            // compilerCredentialsLabel
            // 
            compilerCredentialsLabel.AutoSize = true;
            compilerCredentialsLabel.Location = new System.Drawing.Point(3, 58);
            compilerCredentialsLabel.Name = "compilerCredentialsLabel";
            compilerCredentialsLabel.Size = new System.Drawing.Size(104, 13);
            compilerCredentialsLabel.TabIndex = 4;
            compilerCredentialsLabel.Text = "Comp&iler credentials:";
            // 
            // compilerCredentialsHintTextBox
            // 
            this.compilerCredentialsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerCredentials", true));
            this.compilerCredentialsHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerCredentialsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerCredentialsHintTextBox.HintText = null;
            this.compilerCredentialsHintTextBox.LeaveOnEnter = true;
            this.compilerCredentialsHintTextBox.Location = new System.Drawing.Point(131, 55);
            this.compilerCredentialsHintTextBox.Name = "compilerCredentialsHintTextBox";
            this.compilerCredentialsHintTextBox.PopupEnabled = true;
            this.compilerCredentialsHintTextBox.ResetTextOnEscape = true;
            this.compilerCredentialsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.compilerCredentialsHintTextBox.TabIndex = 5;
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 84);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 6;
            collectionLabel.Text = "Collection:";
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintText = null;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(131, 81);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.PopupEnabled = true;
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 7;
            // 
            // ownerSupplierLabel
            // 
            ownerSupplierLabel.AutoSize = true;
            ownerSupplierLabel.Location = new System.Drawing.Point(3, 110);
            ownerSupplierLabel.Name = "ownerSupplierLabel";
            ownerSupplierLabel.Size = new System.Drawing.Size(92, 13);
            ownerSupplierLabel.TabIndex = 8;
            ownerSupplierLabel.Text = "O&wner or supplier:";
            // 
            // ownerSupplierHintTextBox
            // 
            this.ownerSupplierHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerSupplier", true));
            this.ownerSupplierHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerSupplierHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerSupplierHintTextBox.HintText = null;
            this.ownerSupplierHintTextBox.LeaveOnEnter = true;
            this.ownerSupplierHintTextBox.Location = new System.Drawing.Point(131, 107);
            this.ownerSupplierHintTextBox.Name = "ownerSupplierHintTextBox";
            this.ownerSupplierHintTextBox.PopupEnabled = true;
            this.ownerSupplierHintTextBox.ResetTextOnEscape = true;
            this.ownerSupplierHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerSupplierHintTextBox.TabIndex = 9;
            // 
            // ownerSupplierAddressLabel
            // 
            ownerSupplierAddressLabel.AutoSize = true;
            ownerSupplierAddressLabel.Location = new System.Drawing.Point(3, 136);
            ownerSupplierAddressLabel.Name = "ownerSupplierAddressLabel";
            ownerSupplierAddressLabel.Size = new System.Drawing.Size(122, 13);
            ownerSupplierAddressLabel.TabIndex = 10;
            ownerSupplierAddressLabel.Text = "Owner/supplier &address:";
            // 
            // ownerSupplierAddressHintTextBox
            // 
            this.ownerSupplierAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerSupplierAddress", true));
            this.ownerSupplierAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerSupplierAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerSupplierAddressHintTextBox.HintText = null;
            this.ownerSupplierAddressHintTextBox.LeaveOnEnter = true;
            this.ownerSupplierAddressHintTextBox.Location = new System.Drawing.Point(131, 133);
            this.ownerSupplierAddressHintTextBox.Name = "ownerSupplierAddressHintTextBox";
            this.ownerSupplierAddressHintTextBox.PopupEnabled = true;
            this.ownerSupplierAddressHintTextBox.ResetTextOnEscape = true;
            this.ownerSupplierAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerSupplierAddressHintTextBox.TabIndex = 11;
            // 
            // ownerSupplierLocationLabel
            // 
            ownerSupplierLocationLabel.AutoSize = true;
            ownerSupplierLocationLabel.Location = new System.Drawing.Point(3, 162);
            ownerSupplierLocationLabel.Name = "ownerSupplierLocationLabel";
            ownerSupplierLocationLabel.Size = new System.Drawing.Size(122, 13);
            ownerSupplierLocationLabel.TabIndex = 12;
            ownerSupplierLocationLabel.Text = "Owner/supplier &location:";
            // 
            // ownerSupplierLocationHintTextBox
            // 
            this.ownerSupplierLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerSupplierLocation", true));
            this.ownerSupplierLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerSupplierLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerSupplierLocationHintTextBox.HintText = null;
            this.ownerSupplierLocationHintTextBox.LeaveOnEnter = true;
            this.ownerSupplierLocationHintTextBox.Location = new System.Drawing.Point(131, 159);
            this.ownerSupplierLocationHintTextBox.Name = "ownerSupplierLocationHintTextBox";
            this.ownerSupplierLocationHintTextBox.PopupEnabled = true;
            this.ownerSupplierLocationHintTextBox.ResetTextOnEscape = true;
            this.ownerSupplierLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerSupplierLocationHintTextBox.TabIndex = 13;
            // 
            // yearSuppliedLabel
            // 
            yearSuppliedLabel.AutoSize = true;
            yearSuppliedLabel.Location = new System.Drawing.Point(3, 188);
            yearSuppliedLabel.Name = "yearSuppliedLabel";
            yearSuppliedLabel.Size = new System.Drawing.Size(74, 13);
            yearSuppliedLabel.TabIndex = 14;
            yearSuppliedLabel.Text = "&Year supplied:";
            // 
            // yearSuppliedHintTextBox
            // 
            this.yearSuppliedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "YearSupplied", true));
            this.yearSuppliedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearSuppliedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearSuppliedHintTextBox.HintText = null;
            this.yearSuppliedHintTextBox.LeaveOnEnter = true;
            this.yearSuppliedHintTextBox.Location = new System.Drawing.Point(131, 185);
            this.yearSuppliedHintTextBox.Name = "yearSuppliedHintTextBox";
            this.yearSuppliedHintTextBox.PopupEnabled = true;
            this.yearSuppliedHintTextBox.ResetTextOnEscape = true;
            this.yearSuppliedHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearSuppliedHintTextBox.TabIndex = 15;
            // 
            // G1_16_FamilyChartOrGroupSheetSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(compilerSurnameLabel);
            this.Controls.Add(this.compilerSurnameHintTextBox);
            this.Controls.Add(compilerForenamesLabel);
            this.Controls.Add(this.compilerForenamesHintTextBox);
            this.Controls.Add(compilerCredentialsLabel);
            this.Controls.Add(this.compilerCredentialsHintTextBox);
            this.Controls.Add(collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.Controls.Add(ownerSupplierLabel);
            this.Controls.Add(this.ownerSupplierHintTextBox);
            this.Controls.Add(ownerSupplierAddressLabel);
            this.Controls.Add(this.ownerSupplierAddressHintTextBox);
            this.Controls.Add(ownerSupplierLocationLabel);
            this.Controls.Add(this.ownerSupplierLocationHintTextBox);
            this.Controls.Add(yearSuppliedLabel);
            this.Controls.Add(this.yearSuppliedHintTextBox);
            this.LabelWidth = 131;
            this.Name = "G1_16_FamilyChartOrGroupSheetSourceView";
            this.Size = new System.Drawing.Size(235, 209);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
