/*
 * Shows a tradition-recorded source as ten labelled text boxes, one per row 26 pixels apart. Each
 * box's Text is bound to one property of the "G1_23_TraditionRecordedSource" member of the
 * inherited bindingSource. The constructor builds this layout, and Dispose releases the components
 * container.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Keeps this view out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class G1_23_TraditionRecordedSourceView : SourceView
    {
        public G1_23_TraditionRecordedSourceView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not from a finalizer, and
            // only if InitializeComponent got as far as creating the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Always chain to the base so SourceView can release what it owns.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            collectionHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            compilerSurnameHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            compilerForenamesHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            recordTypeHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            recordDateHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            ownerSurnameHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            ownerForenamesHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            ownerAddressHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            ownerLocationHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            subjectHintTextBox = new global::FTM.Shared.Controls.HintTextBox(components);
            global::System.Windows.Forms.Label collectionLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label compilerSurnameLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label compilerForenamesLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label recordTypeLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label recordDateLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label ownerSurnameLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label ownerForenamesLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label ownerAddressLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label ownerLocationLabel = new global::System.Windows.Forms.Label();
            global::System.Windows.Forms.Label subjectLabel = new global::System.Windows.Forms.Label();
            ((global::System.ComponentModel.ISupportInitialize)this.bindingSource).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)this.sources).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_23_TraditionRecordedSource";
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new global::System.Drawing.Point(3, 6);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new global::System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 0;
            collectionLabel.Text = "Collect&ion:";
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintText = null;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new global::System.Drawing.Point(117, 3);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.PopupEnabled = true;
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 1;
            // 
            // compilerSurnameLabel
            // 
            compilerSurnameLabel.AutoSize = true;
            compilerSurnameLabel.Location = new global::System.Drawing.Point(3, 32);
            compilerSurnameLabel.Name = "compilerSurnameLabel";
            compilerSurnameLabel.Size = new global::System.Drawing.Size(93, 13);
            compilerSurnameLabel.TabIndex = 2;
            compilerSurnameLabel.Text = "Compiler s&urname:";
            // 
            // compilerSurnameHintTextBox
            // 
            this.compilerSurnameHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerSurname", true));
            this.compilerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerSurnameHintTextBox.HintText = null;
            this.compilerSurnameHintTextBox.LeaveOnEnter = true;
            this.compilerSurnameHintTextBox.Location = new global::System.Drawing.Point(117, 29);
            this.compilerSurnameHintTextBox.Name = "compilerSurnameHintTextBox";
            this.compilerSurnameHintTextBox.PopupEnabled = true;
            this.compilerSurnameHintTextBox.ResetTextOnEscape = true;
            this.compilerSurnameHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.compilerSurnameHintTextBox.TabIndex = 3;
            // 
            // compilerForenamesLabel
            // 
            compilerForenamesLabel.AutoSize = true;
            compilerForenamesLabel.Location = new global::System.Drawing.Point(3, 58);
            compilerForenamesLabel.Name = "compilerForenamesLabel";
            compilerForenamesLabel.Size = new global::System.Drawing.Size(108, 13);
            compilerForenamesLabel.TabIndex = 4;
            compilerForenamesLabel.Text = "Compiler &forename(s):";
            // 
            // compilerForenamesHintTextBox
            // 
            this.compilerForenamesHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerForenames", true));
            this.compilerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerForenamesHintTextBox.HintText = null;
            this.compilerForenamesHintTextBox.LeaveOnEnter = true;
            this.compilerForenamesHintTextBox.Location = new global::System.Drawing.Point(117, 55);
            this.compilerForenamesHintTextBox.Name = "compilerForenamesHintTextBox";
            this.compilerForenamesHintTextBox.PopupEnabled = true;
            this.compilerForenamesHintTextBox.ResetTextOnEscape = true;
            this.compilerForenamesHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.compilerForenamesHintTextBox.TabIndex = 5;
            // 
            // recordTypeLabel
            // 
            recordTypeLabel.AutoSize = true;
            recordTypeLabel.Location = new global::System.Drawing.Point(3, 84);
            recordTypeLabel.Name = "recordTypeLabel";
            recordTypeLabel.Size = new global::System.Drawing.Size(68, 13);
            recordTypeLabel.TabIndex = 6;
            recordTypeLabel.Text = "Record &type:";
            // 
            // recordTypeHintTextBox
            // 
            this.recordTypeHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "RecordType", true));
            this.recordTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordTypeHintTextBox.HintText = null;
            this.recordTypeHintTextBox.LeaveOnEnter = true;
            this.recordTypeHintTextBox.Location = new global::System.Drawing.Point(117, 81);
            this.recordTypeHintTextBox.Name = "recordTypeHintTextBox";
            this.recordTypeHintTextBox.PopupEnabled = true;
            this.recordTypeHintTextBox.ResetTextOnEscape = true;
            this.recordTypeHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.recordTypeHintTextBox.TabIndex = 7;
            // 
            // recordDateLabel
            // 
            recordDateLabel.AutoSize = true;
            recordDateLabel.Location = new global::System.Drawing.Point(3, 110);
            recordDateLabel.Name = "recordDateLabel";
            recordDateLabel.Size = new global::System.Drawing.Size(69, 13);
            recordDateLabel.TabIndex = 8;
            recordDateLabel.Text = "Record &date:";
            // 
            // recordDateHintTextBox
            // 
            this.recordDateHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "RecordDate", true));
            this.recordDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordDateHintTextBox.HintText = null;
            this.recordDateHintTextBox.LeaveOnEnter = true;
            this.recordDateHintTextBox.Location = new global::System.Drawing.Point(117, 107);
            this.recordDateHintTextBox.Name = "recordDateHintTextBox";
            this.recordDateHintTextBox.PopupEnabled = true;
            this.recordDateHintTextBox.ResetTextOnEscape = true;
            this.recordDateHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.recordDateHintTextBox.TabIndex = 9;
            // 
            // ownerSurnameLabel
            // 
            ownerSurnameLabel.AutoSize = true;
            ownerSurnameLabel.Location = new global::System.Drawing.Point(3, 136);
            ownerSurnameLabel.Name = "ownerSurnameLabel";
            ownerSurnameLabel.Size = new global::System.Drawing.Size(84, 13);
            ownerSurnameLabel.TabIndex = 10;
            ownerSurnameLabel.Text = "O&wner surname:";
            // 
            // ownerSurnameHintTextBox
            // 
            this.ownerSurnameHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerSurname", true));
            this.ownerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerSurnameHintTextBox.HintText = null;
            this.ownerSurnameHintTextBox.LeaveOnEnter = true;
            this.ownerSurnameHintTextBox.Location = new global::System.Drawing.Point(117, 133);
            this.ownerSurnameHintTextBox.Name = "ownerSurnameHintTextBox";
            this.ownerSurnameHintTextBox.PopupEnabled = true;
            this.ownerSurnameHintTextBox.ResetTextOnEscape = true;
            this.ownerSurnameHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.ownerSurnameHintTextBox.TabIndex = 11;
            // 
            // ownerForenamesLabel
            // 
            ownerForenamesLabel.AutoSize = true;
            ownerForenamesLabel.Location = new global::System.Drawing.Point(3, 162);
            ownerForenamesLabel.Name = "ownerForenamesLabel";
            ownerForenamesLabel.Size = new global::System.Drawing.Size(99, 13);
            ownerForenamesLabel.TabIndex = 12;
            ownerForenamesLabel.Text = "Owner forename(s):";
            // 
            // ownerForenamesHintTextBox
            // 
            this.ownerForenamesHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerForenames", true));
            this.ownerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerForenamesHintTextBox.HintText = null;
            this.ownerForenamesHintTextBox.LeaveOnEnter = true;
            this.ownerForenamesHintTextBox.Location = new global::System.Drawing.Point(117, 159);
            this.ownerForenamesHintTextBox.Name = "ownerForenamesHintTextBox";
            this.ownerForenamesHintTextBox.PopupEnabled = true;
            this.ownerForenamesHintTextBox.ResetTextOnEscape = true;
            this.ownerForenamesHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.ownerForenamesHintTextBox.TabIndex = 13;
            // 
            // ownerAddressLabel
            // 
            ownerAddressLabel.AutoSize = true;
            ownerAddressLabel.Location = new global::System.Drawing.Point(3, 188);
            ownerAddressLabel.Name = "ownerAddressLabel";
            ownerAddressLabel.Size = new global::System.Drawing.Size(81, 13);
            ownerAddressLabel.TabIndex = 14;
            ownerAddressLabel.Text = "Owner &address:";
            // 
            // ownerAddressHintTextBox
            // 
            this.ownerAddressHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerAddress", true));
            this.ownerAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerAddressHintTextBox.HintText = null;
            this.ownerAddressHintTextBox.LeaveOnEnter = true;
            this.ownerAddressHintTextBox.Location = new global::System.Drawing.Point(117, 185);
            this.ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
            this.ownerAddressHintTextBox.PopupEnabled = true;
            this.ownerAddressHintTextBox.ResetTextOnEscape = true;
            this.ownerAddressHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.ownerAddressHintTextBox.TabIndex = 15;
            // 
            // ownerLocationLabel
            // 
            ownerLocationLabel.AutoSize = true;
            ownerLocationLabel.Location = new global::System.Drawing.Point(3, 214);
            ownerLocationLabel.Name = "ownerLocationLabel";
            ownerLocationLabel.Size = new global::System.Drawing.Size(81, 13);
            ownerLocationLabel.TabIndex = 16;
            ownerLocationLabel.Text = "Owner &location:";
            // 
            // ownerLocationHintTextBox
            // 
            this.ownerLocationHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerLocation", true));
            this.ownerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerLocationHintTextBox.HintText = null;
            this.ownerLocationHintTextBox.LeaveOnEnter = true;
            this.ownerLocationHintTextBox.Location = new global::System.Drawing.Point(117, 211);
            this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
            this.ownerLocationHintTextBox.PopupEnabled = true;
            this.ownerLocationHintTextBox.ResetTextOnEscape = true;
            this.ownerLocationHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.ownerLocationHintTextBox.TabIndex = 17;
            // 
            // subjectLabel
            // 
            subjectLabel.AutoSize = true;
            subjectLabel.Location = new global::System.Drawing.Point(3, 240);
            subjectLabel.Name = "subjectLabel";
            subjectLabel.Size = new global::System.Drawing.Size(46, 13);
            subjectLabel.TabIndex = 18;
            subjectLabel.Text = "Su&bject:";
            // 
            // subjectHintTextBox
            // 
            this.subjectHintTextBox.DataBindings.Add(new global::System.Windows.Forms.Binding("Text", this.bindingSource, "Subject", true));
            this.subjectHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.subjectHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.subjectHintTextBox.HintText = null;
            this.subjectHintTextBox.LeaveOnEnter = true;
            this.subjectHintTextBox.Location = new global::System.Drawing.Point(117, 237);
            this.subjectHintTextBox.Name = "subjectHintTextBox";
            this.subjectHintTextBox.PopupEnabled = true;
            this.subjectHintTextBox.ResetTextOnEscape = true;
            this.subjectHintTextBox.Size = new global::System.Drawing.Size(100, 20);
            this.subjectHintTextBox.TabIndex = 19;
            // 
            // G1_23_TraditionRecordedSourceView
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.Controls.Add(compilerSurnameLabel);
            this.Controls.Add(this.compilerSurnameHintTextBox);
            this.Controls.Add(compilerForenamesLabel);
            this.Controls.Add(this.compilerForenamesHintTextBox);
            this.Controls.Add(recordTypeLabel);
            this.Controls.Add(this.recordTypeHintTextBox);
            this.Controls.Add(recordDateLabel);
            this.Controls.Add(this.recordDateHintTextBox);
            this.Controls.Add(ownerSurnameLabel);
            this.Controls.Add(this.ownerSurnameHintTextBox);
            this.Controls.Add(ownerForenamesLabel);
            this.Controls.Add(this.ownerForenamesHintTextBox);
            this.Controls.Add(ownerAddressLabel);
            this.Controls.Add(this.ownerAddressHintTextBox);
            this.Controls.Add(ownerLocationLabel);
            this.Controls.Add(this.ownerLocationHintTextBox);
            this.Controls.Add(subjectLabel);
            this.Controls.Add(this.subjectHintTextBox);
            this.LabelWidth = 117;
            this.Name = "G1_23_TraditionRecordedSourceView";
            this.Size = new global::System.Drawing.Size(220, 259);
            ((global::System.ComponentModel.ISupportInitialize)this.bindingSource).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)this.sources).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// This container is passed to every HintTextBox constructor and disposed in Dispose.
        /// </summary>
        private global::System.ComponentModel.IContainer components;
        private global::FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox compilerSurnameHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox compilerForenamesHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox recordTypeHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox recordDateHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox ownerSurnameHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox ownerForenamesHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox ownerAddressHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox ownerLocationHintTextBox;
        private global::FTM.Shared.Controls.HintTextBox subjectHintTextBox;
    }
}
