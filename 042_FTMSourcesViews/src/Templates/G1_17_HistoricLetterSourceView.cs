/*
 * Builds an editing panel of eleven labelled hint text boxes, each bound through the inherited
 * bindingSource to a same-named property of the G1_17_HistoricLetterSource data member and laid
 * out in one column, rows 26 pixels apart.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal class G1_17_HistoricLetterSourceView : SourceView
    {
        /// <summary>
        /// Passed to each hint text box's constructor and disposed with this view in Dispose.
        /// </summary>
        private IContainer components;
        private HintTextBox writerSurnameHintTextBox;
        private HintTextBox writerForenamesHintTextBox;
        private HintTextBox writerOtherHintTextBox;
        private HintTextBox writerLocationHintTextBox;
        private HintTextBox recipientHintTextBox;
        private HintTextBox recipientIdentityHintTextBox;
        private HintTextBox recordDateHintTextBox;
        private HintTextBox ownerHintTextBox;
        private HintTextBox ownerAddressHintTextBox;
        private HintTextBox ownerLocationHintTextBox;
        private HintTextBox yearOwnedHintTextBox;

        public G1_17_HistoricLetterSourceView()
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

        /// <summary>
        /// The BeginInit and EndInit calls on bindingSource and sources bracket all of the setup,
        /// including the data member and every binding.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            writerSurnameHintTextBox = new HintTextBox(components);
            writerForenamesHintTextBox = new HintTextBox(components);
            writerOtherHintTextBox = new HintTextBox(components);
            writerLocationHintTextBox = new HintTextBox(components);
            recipientHintTextBox = new HintTextBox(components);
            recipientIdentityHintTextBox = new HintTextBox(components);
            recordDateHintTextBox = new HintTextBox(components);
            ownerHintTextBox = new HintTextBox(components);
            ownerAddressHintTextBox = new HintTextBox(components);
            ownerLocationHintTextBox = new HintTextBox(components);
            yearOwnedHintTextBox = new HintTextBox(components);
            Label writerSurnameLabel = new Label();
            Label writerForenamesLabel = new Label();
            Label writerOtherLabel = new Label();
            Label writerLocationLabel = new Label();
            Label recipientLabel = new Label();
            Label recipientIdentityLabel = new Label();
            Label recordDateLabel = new Label();
            Label ownerLabel = new Label();
            Label ownerAddressLabel = new Label();
            Label ownerLocationLabel = new Label();
            Label yearOwnedLabel = new Label();
            ((ISupportInitialize)bindingSource).BeginInit();
            ((ISupportInitialize)sources).BeginInit();
            SuspendLayout();

            bindingSource.DataMember = "G1_17_HistoricLetterSource";

            writerSurnameLabel.AutoSize = true;
            writerSurnameLabel.Location = new Point(3, 6);
            writerSurnameLabel.Name = "writerSurnameLabel";
            writerSurnameLabel.Size = new Size(81, 13);
            writerSurnameLabel.TabIndex = 0;
            writerSurnameLabel.Text = "Writer s&urname:";

            writerSurnameHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "WriterSurname", true));
            writerSurnameHintTextBox.ForeColor = SystemColors.WindowText;
            writerSurnameHintTextBox.HintColor = SystemColors.GrayText;
            writerSurnameHintTextBox.HintText = null;
            writerSurnameHintTextBox.LeaveOnEnter = true;
            writerSurnameHintTextBox.Location = new Point(105, 3);
            writerSurnameHintTextBox.Name = "writerSurnameHintTextBox";
            writerSurnameHintTextBox.PopupEnabled = true;
            writerSurnameHintTextBox.ResetTextOnEscape = true;
            writerSurnameHintTextBox.Size = new Size(100, 20);
            writerSurnameHintTextBox.TabIndex = 1;

            writerForenamesLabel.AutoSize = true;
            writerForenamesLabel.Location = new Point(3, 32);
            writerForenamesLabel.Name = "writerForenamesLabel";
            writerForenamesLabel.Size = new Size(96, 13);
            writerForenamesLabel.TabIndex = 2;
            writerForenamesLabel.Text = "Writer &forename(s):";

            writerForenamesHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "WriterForenames", true));
            writerForenamesHintTextBox.ForeColor = SystemColors.WindowText;
            writerForenamesHintTextBox.HintColor = SystemColors.GrayText;
            writerForenamesHintTextBox.HintText = null;
            writerForenamesHintTextBox.LeaveOnEnter = true;
            writerForenamesHintTextBox.Location = new Point(105, 29);
            writerForenamesHintTextBox.Name = "writerForenamesHintTextBox";
            writerForenamesHintTextBox.PopupEnabled = true;
            writerForenamesHintTextBox.ResetTextOnEscape = true;
            writerForenamesHintTextBox.Size = new Size(100, 20);
            writerForenamesHintTextBox.TabIndex = 3;

            writerOtherLabel.AutoSize = true;
            writerOtherLabel.Location = new Point(3, 58);
            writerOtherLabel.Name = "writerOtherLabel";
            writerOtherLabel.Size = new Size(75, 13);
            writerOtherLabel.TabIndex = 4;
            writerOtherLabel.Text = "O&ther writer(s):";

            writerOtherHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "WriterOther", true));
            writerOtherHintTextBox.ForeColor = SystemColors.WindowText;
            writerOtherHintTextBox.HintColor = SystemColors.GrayText;
            writerOtherHintTextBox.HintText = null;
            writerOtherHintTextBox.LeaveOnEnter = true;
            writerOtherHintTextBox.Location = new Point(105, 55);
            writerOtherHintTextBox.Name = "writerOtherHintTextBox";
            writerOtherHintTextBox.PopupEnabled = true;
            writerOtherHintTextBox.ResetTextOnEscape = true;
            writerOtherHintTextBox.Size = new Size(100, 20);
            writerOtherHintTextBox.TabIndex = 5;

            writerLocationLabel.AutoSize = true;
            writerLocationLabel.Location = new Point(3, 84);
            writerLocationLabel.Name = "writerLocationLabel";
            writerLocationLabel.Size = new Size(78, 13);
            writerLocationLabel.TabIndex = 6;
            writerLocationLabel.Text = "Writer &location:";

            writerLocationHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "WriterLocation", true));
            writerLocationHintTextBox.ForeColor = SystemColors.WindowText;
            writerLocationHintTextBox.HintColor = SystemColors.GrayText;
            writerLocationHintTextBox.HintText = null;
            writerLocationHintTextBox.LeaveOnEnter = true;
            writerLocationHintTextBox.Location = new Point(105, 81);
            writerLocationHintTextBox.Name = "writerLocationHintTextBox";
            writerLocationHintTextBox.PopupEnabled = true;
            writerLocationHintTextBox.ResetTextOnEscape = true;
            writerLocationHintTextBox.Size = new Size(100, 20);
            writerLocationHintTextBox.TabIndex = 7;

            recipientLabel.AutoSize = true;
            recipientLabel.Location = new Point(3, 110);
            recipientLabel.Name = "recipientLabel";
            recipientLabel.Size = new Size(55, 13);
            recipientLabel.TabIndex = 8;
            recipientLabel.Text = "Reci&pient:";

            recipientHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "Recipient", true));
            recipientHintTextBox.ForeColor = SystemColors.WindowText;
            recipientHintTextBox.HintColor = SystemColors.GrayText;
            recipientHintTextBox.HintText = null;
            recipientHintTextBox.LeaveOnEnter = true;
            recipientHintTextBox.Location = new Point(105, 107);
            recipientHintTextBox.Name = "recipientHintTextBox";
            recipientHintTextBox.PopupEnabled = true;
            recipientHintTextBox.ResetTextOnEscape = true;
            recipientHintTextBox.Size = new Size(100, 20);
            recipientHintTextBox.TabIndex = 9;

            recipientIdentityLabel.AutoSize = true;
            recipientIdentityLabel.Location = new Point(3, 136);
            recipientIdentityLabel.Name = "recipientIdentityLabel";
            recipientIdentityLabel.Size = new Size(91, 13);
            recipientIdentityLabel.TabIndex = 10;
            recipientIdentityLabel.Text = "Recipient &identity:";

            recipientIdentityHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "RecipientIdentity", true));
            recipientIdentityHintTextBox.ForeColor = SystemColors.WindowText;
            recipientIdentityHintTextBox.HintColor = SystemColors.GrayText;
            recipientIdentityHintTextBox.HintText = null;
            recipientIdentityHintTextBox.LeaveOnEnter = true;
            recipientIdentityHintTextBox.Location = new Point(105, 133);
            recipientIdentityHintTextBox.Name = "recipientIdentityHintTextBox";
            recipientIdentityHintTextBox.PopupEnabled = true;
            recipientIdentityHintTextBox.ResetTextOnEscape = true;
            recipientIdentityHintTextBox.Size = new Size(100, 20);
            recipientIdentityHintTextBox.TabIndex = 11;

            recordDateLabel.AutoSize = true;
            recordDateLabel.Location = new Point(3, 162);
            recordDateLabel.Name = "recordDateLabel";
            recordDateLabel.Size = new Size(69, 13);
            recordDateLabel.TabIndex = 12;
            recordDateLabel.Text = "Record &date:";

            recordDateHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "RecordDate", true));
            recordDateHintTextBox.ForeColor = SystemColors.WindowText;
            recordDateHintTextBox.HintColor = SystemColors.GrayText;
            recordDateHintTextBox.HintText = null;
            recordDateHintTextBox.LeaveOnEnter = true;
            recordDateHintTextBox.Location = new Point(105, 159);
            recordDateHintTextBox.Name = "recordDateHintTextBox";
            recordDateHintTextBox.PopupEnabled = true;
            recordDateHintTextBox.ResetTextOnEscape = true;
            recordDateHintTextBox.Size = new Size(100, 20);
            recordDateHintTextBox.TabIndex = 13;

            ownerLabel.AutoSize = true;
            ownerLabel.Location = new Point(3, 188);
            ownerLabel.Name = "ownerLabel";
            ownerLabel.Size = new Size(41, 13);
            ownerLabel.TabIndex = 14;
            ownerLabel.Text = "O&wner:";

            ownerHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "Owner", true));
            ownerHintTextBox.ForeColor = SystemColors.WindowText;
            ownerHintTextBox.HintColor = SystemColors.GrayText;
            ownerHintTextBox.HintText = null;
            ownerHintTextBox.LeaveOnEnter = true;
            ownerHintTextBox.Location = new Point(105, 185);
            ownerHintTextBox.Name = "ownerHintTextBox";
            ownerHintTextBox.PopupEnabled = true;
            ownerHintTextBox.ResetTextOnEscape = true;
            ownerHintTextBox.Size = new Size(100, 20);
            ownerHintTextBox.TabIndex = 15;

            ownerAddressLabel.AutoSize = true;
            ownerAddressLabel.Location = new Point(3, 214);
            ownerAddressLabel.Name = "ownerAddressLabel";
            ownerAddressLabel.Size = new Size(81, 13);
            ownerAddressLabel.TabIndex = 16;
            ownerAddressLabel.Text = "Owner &address:";

            ownerAddressHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "OwnerAddress", true));
            ownerAddressHintTextBox.ForeColor = SystemColors.WindowText;
            ownerAddressHintTextBox.HintColor = SystemColors.GrayText;
            ownerAddressHintTextBox.HintText = null;
            ownerAddressHintTextBox.LeaveOnEnter = true;
            ownerAddressHintTextBox.Location = new Point(105, 211);
            ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
            ownerAddressHintTextBox.PopupEnabled = true;
            ownerAddressHintTextBox.ResetTextOnEscape = true;
            ownerAddressHintTextBox.Size = new Size(100, 20);
            ownerAddressHintTextBox.TabIndex = 17;

            ownerLocationLabel.AutoSize = true;
            ownerLocationLabel.Location = new Point(3, 240);
            ownerLocationLabel.Name = "ownerLocationLabel";
            ownerLocationLabel.Size = new Size(81, 13);
            ownerLocationLabel.TabIndex = 18;
            ownerLocationLabel.Text = "Owner location:";

            ownerLocationHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "OwnerLocation", true));
            ownerLocationHintTextBox.ForeColor = SystemColors.WindowText;
            ownerLocationHintTextBox.HintColor = SystemColors.GrayText;
            ownerLocationHintTextBox.HintText = null;
            ownerLocationHintTextBox.LeaveOnEnter = true;
            ownerLocationHintTextBox.Location = new Point(105, 237);
            ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
            ownerLocationHintTextBox.PopupEnabled = true;
            ownerLocationHintTextBox.ResetTextOnEscape = true;
            ownerLocationHintTextBox.Size = new Size(100, 20);
            ownerLocationHintTextBox.TabIndex = 19;

            yearOwnedLabel.AutoSize = true;
            yearOwnedLabel.Location = new Point(3, 266);
            yearOwnedLabel.Name = "yearOwnedLabel";
            yearOwnedLabel.Size = new Size(67, 13);
            yearOwnedLabel.TabIndex = 20;
            yearOwnedLabel.Text = "&Year owned:";

            yearOwnedHintTextBox.DataBindings.Add(new Binding("Text", bindingSource, "YearOwned", true));
            yearOwnedHintTextBox.ForeColor = SystemColors.WindowText;
            yearOwnedHintTextBox.HintColor = SystemColors.GrayText;
            yearOwnedHintTextBox.HintText = null;
            yearOwnedHintTextBox.LeaveOnEnter = true;
            yearOwnedHintTextBox.Location = new Point(105, 263);
            yearOwnedHintTextBox.Name = "yearOwnedHintTextBox";
            yearOwnedHintTextBox.PopupEnabled = true;
            yearOwnedHintTextBox.ResetTextOnEscape = true;
            yearOwnedHintTextBox.Size = new Size(100, 20);
            yearOwnedHintTextBox.TabIndex = 21;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(writerSurnameLabel);
            Controls.Add(writerSurnameHintTextBox);
            Controls.Add(writerForenamesLabel);
            Controls.Add(writerForenamesHintTextBox);
            Controls.Add(writerOtherLabel);
            Controls.Add(writerOtherHintTextBox);
            Controls.Add(writerLocationLabel);
            Controls.Add(writerLocationHintTextBox);
            Controls.Add(recipientLabel);
            Controls.Add(recipientHintTextBox);
            Controls.Add(recipientIdentityLabel);
            Controls.Add(recipientIdentityHintTextBox);
            Controls.Add(recordDateLabel);
            Controls.Add(recordDateHintTextBox);
            Controls.Add(ownerLabel);
            Controls.Add(ownerHintTextBox);
            Controls.Add(ownerAddressLabel);
            Controls.Add(ownerAddressHintTextBox);
            Controls.Add(ownerLocationLabel);
            Controls.Add(ownerLocationHintTextBox);
            Controls.Add(yearOwnedLabel);
            Controls.Add(yearOwnedHintTextBox);
            LabelWidth = 105;
            Name = "G1_17_HistoricLetterSourceView";
            Size = new Size(208, 286);
            ((ISupportInitialize)bindingSource).EndInit();
            ((ISupportInitialize)sources).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
