/*
 * Lays out a form whose thirteen hint text boxes each bind Text to one property of the
 * "G1_21_PersonalEmailSource" member of the inherited bindingSource, with a label beside each box,
 * in rows 26 pixels apart.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
	[ToolboxItem(false)]
	internal class G1_21_PersonalEmailSourceView : SourceView
	{
		/// <summary>
		/// Owns the hint text boxes, which are created with it, so Dispose frees them together.
		/// </summary>
		private IContainer components;
		private HintTextBox collectionHintTextBox;
		private HintTextBox researcherSurnameHintTextBox;
		private HintTextBox researcherForenamesHintTextBox;
		private HintTextBox researcherEmailHintTextBox;
		private HintTextBox researcherAddressHintTextBox;
		private HintTextBox researcherLocationHintTextBox;
		private HintTextBox writerSurnameHintTextBox;
		private HintTextBox writerForenamesHintTextBox;
		private HintTextBox writerAddressHintTextBox;
		private HintTextBox writerLocationHintTextBox;
		private HintTextBox writerContactHintTextBox;
		private HintTextBox recipientSurnameHintTextBox;
		private HintTextBox recipientForenamesHintTextBox;

		public G1_21_PersonalEmailSourceView()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Rows step by 26 pixels from y 3; labels start at x 3 and boxes at x 141, matching
		/// LabelWidth.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.researcherSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.researcherForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.researcherEmailHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.researcherAddressHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.researcherLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.writerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.writerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.writerAddressHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.writerLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.writerContactHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recipientSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recipientForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label researcherSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label researcherForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label researcherEmailLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label researcherAddressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label researcherLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label writerSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label writerForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label writerAddressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label writerLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label writerContactLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recipientSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recipientForenamesLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectionHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherSurnameHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherForenamesHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherEmailHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherAddressHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherLocationHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerSurnameHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerForenamesHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerAddressHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerLocationHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerContactHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recipientSurnameHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recipientForenamesHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_21_PersonalEmailSource";
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 6);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 0;
            collectionLabel.Text = "Collec&tion:";
            // 
            // researcherSurnameLabel
            // 
            researcherSurnameLabel.AutoSize = true;
            researcherSurnameLabel.Location = new System.Drawing.Point(3, 32);
            researcherSurnameLabel.Name = "researcherSurnameLabel";
            researcherSurnameLabel.Size = new System.Drawing.Size(108, 13);
            researcherSurnameLabel.TabIndex = 2;
            researcherSurnameLabel.Text = "Researcher s&urname:";
            // 
            // researcherForenamesLabel
            // 
            researcherForenamesLabel.AutoSize = true;
            researcherForenamesLabel.Location = new System.Drawing.Point(3, 58);
            researcherForenamesLabel.Name = "researcherForenamesLabel";
            researcherForenamesLabel.Size = new System.Drawing.Size(123, 13);
            researcherForenamesLabel.TabIndex = 4;
            researcherForenamesLabel.Text = "Researcher &forename(s):";
            // 
            // researcherEmailLabel
            // 
            researcherEmailLabel.AutoSize = true;
            researcherEmailLabel.Location = new System.Drawing.Point(3, 84);
            researcherEmailLabel.Name = "researcherEmailLabel";
            researcherEmailLabel.Size = new System.Drawing.Size(135, 13);
            researcherEmailLabel.TabIndex = 6;
            researcherEmailLabel.Text = "Researcher e-mail &address:";
            // 
            // researcherAddressLabel
            // 
            researcherAddressLabel.AutoSize = true;
            researcherAddressLabel.Location = new System.Drawing.Point(3, 110);
            researcherAddressLabel.Name = "researcherAddressLabel";
            researcherAddressLabel.Size = new System.Drawing.Size(105, 13);
            researcherAddressLabel.TabIndex = 8;
            researcherAddressLabel.Text = "Researcher a&ddress:";
            // 
            // researcherLocationLabel
            // 
            researcherLocationLabel.AutoSize = true;
            researcherLocationLabel.Location = new System.Drawing.Point(3, 136);
            researcherLocationLabel.Name = "researcherLocationLabel";
            researcherLocationLabel.Size = new System.Drawing.Size(105, 13);
            researcherLocationLabel.TabIndex = 10;
            researcherLocationLabel.Text = "Researcher &location:";
            // 
            // writerSurnameLabel
            // 
            writerSurnameLabel.AutoSize = true;
            writerSurnameLabel.Location = new System.Drawing.Point(3, 162);
            writerSurnameLabel.Name = "writerSurnameLabel";
            writerSurnameLabel.Size = new System.Drawing.Size(81, 13);
            writerSurnameLabel.TabIndex = 12;
            writerSurnameLabel.Text = "&Writer surname:";
            // 
            // writerForenamesLabel
            // 
            writerForenamesLabel.AutoSize = true;
            writerForenamesLabel.Location = new System.Drawing.Point(3, 188);
            writerForenamesLabel.Name = "writerForenamesLabel";
            writerForenamesLabel.Size = new System.Drawing.Size(96, 13);
            writerForenamesLabel.TabIndex = 14;
            writerForenamesLabel.Text = "Wr&iter forename(s):";
            // 
            // writerAddressLabel
            // 
            writerAddressLabel.AutoSize = true;
            writerAddressLabel.Location = new System.Drawing.Point(3, 214);
            writerAddressLabel.Name = "writerAddressLabel";
            writerAddressLabel.Size = new System.Drawing.Size(78, 13);
            writerAddressLabel.TabIndex = 16;
            writerAddressLabel.Text = "Writer address:";
            // 
            // writerLocationLabel
            // 
            writerLocationLabel.AutoSize = true;
            writerLocationLabel.Location = new System.Drawing.Point(3, 240);
            writerLocationLabel.Name = "writerLocationLabel";
            writerLocationLabel.Size = new System.Drawing.Size(78, 13);
            writerLocationLabel.TabIndex = 18;
            writerLocationLabel.Text = "Writer location:";
            // 
            // writerContactLabel
            // 
            writerContactLabel.AutoSize = true;
            writerContactLabel.Location = new System.Drawing.Point(3, 266);
            writerContactLabel.Name = "writerContactLabel";
            writerContactLabel.Size = new System.Drawing.Size(77, 13);
            writerContactLabel.TabIndex = 20;
            writerContactLabel.Text = "Writer contact:";
            // 
            // recipientSurnameLabel
            // 
            recipientSurnameLabel.AutoSize = true;
            recipientSurnameLabel.Location = new System.Drawing.Point(3, 292);
            recipientSurnameLabel.Name = "recipientSurnameLabel";
            recipientSurnameLabel.Size = new System.Drawing.Size(98, 13);
            recipientSurnameLabel.TabIndex = 22;
            recipientSurnameLabel.Text = "Reci&pient surname:";
            // 
            // recipientForenamesLabel
            // 
            recipientForenamesLabel.AutoSize = true;
            recipientForenamesLabel.Location = new System.Drawing.Point(3, 318);
            recipientForenamesLabel.Name = "recipientForenamesLabel";
            recipientForenamesLabel.Size = new System.Drawing.Size(113, 13);
            recipientForenamesLabel.TabIndex = 24;
            recipientForenamesLabel.Text = "Recipient forename(s):";
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintText = null;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(141, 3);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.PopupEnabled = true;
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 1;
            // 
            // researcherSurnameHintTextBox
            // 
            this.researcherSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ResearcherSurname", true));
            this.researcherSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.researcherSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.researcherSurnameHintTextBox.HintText = null;
            this.researcherSurnameHintTextBox.LeaveOnEnter = true;
            this.researcherSurnameHintTextBox.Location = new System.Drawing.Point(141, 29);
            this.researcherSurnameHintTextBox.Name = "researcherSurnameHintTextBox";
            this.researcherSurnameHintTextBox.PopupEnabled = true;
            this.researcherSurnameHintTextBox.ResetTextOnEscape = true;
            this.researcherSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.researcherSurnameHintTextBox.TabIndex = 3;
            // 
            // researcherForenamesHintTextBox
            // 
            this.researcherForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ResearcherForenames", true));
            this.researcherForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.researcherForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.researcherForenamesHintTextBox.HintText = null;
            this.researcherForenamesHintTextBox.LeaveOnEnter = true;
            this.researcherForenamesHintTextBox.Location = new System.Drawing.Point(141, 55);
            this.researcherForenamesHintTextBox.Name = "researcherForenamesHintTextBox";
            this.researcherForenamesHintTextBox.PopupEnabled = true;
            this.researcherForenamesHintTextBox.ResetTextOnEscape = true;
            this.researcherForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.researcherForenamesHintTextBox.TabIndex = 5;
            // 
            // researcherEmailHintTextBox
            // 
            this.researcherEmailHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ResearcherEmail", true));
            this.researcherEmailHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.researcherEmailHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.researcherEmailHintTextBox.HintText = null;
            this.researcherEmailHintTextBox.LeaveOnEnter = true;
            this.researcherEmailHintTextBox.Location = new System.Drawing.Point(141, 81);
            this.researcherEmailHintTextBox.Name = "researcherEmailHintTextBox";
            this.researcherEmailHintTextBox.PopupEnabled = true;
            this.researcherEmailHintTextBox.ResetTextOnEscape = true;
            this.researcherEmailHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.researcherEmailHintTextBox.TabIndex = 7;
            // 
            // researcherAddressHintTextBox
            // 
            this.researcherAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ResearcherAddress", true));
            this.researcherAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.researcherAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.researcherAddressHintTextBox.HintText = null;
            this.researcherAddressHintTextBox.LeaveOnEnter = true;
            this.researcherAddressHintTextBox.Location = new System.Drawing.Point(141, 107);
            this.researcherAddressHintTextBox.Name = "researcherAddressHintTextBox";
            this.researcherAddressHintTextBox.PopupEnabled = true;
            this.researcherAddressHintTextBox.ResetTextOnEscape = true;
            this.researcherAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.researcherAddressHintTextBox.TabIndex = 9;
            // 
            // researcherLocationHintTextBox
            // 
            this.researcherLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ResearcherLocation", true));
            this.researcherLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.researcherLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.researcherLocationHintTextBox.HintText = null;
            this.researcherLocationHintTextBox.LeaveOnEnter = true;
            this.researcherLocationHintTextBox.Location = new System.Drawing.Point(141, 133);
            this.researcherLocationHintTextBox.Name = "researcherLocationHintTextBox";
            this.researcherLocationHintTextBox.PopupEnabled = true;
            this.researcherLocationHintTextBox.ResetTextOnEscape = true;
            this.researcherLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.researcherLocationHintTextBox.TabIndex = 11;
            // 
            // writerSurnameHintTextBox
            // 
            this.writerSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WriterSurname", true));
            this.writerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.writerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.writerSurnameHintTextBox.HintText = null;
            this.writerSurnameHintTextBox.LeaveOnEnter = true;
            this.writerSurnameHintTextBox.Location = new System.Drawing.Point(141, 159);
            this.writerSurnameHintTextBox.Name = "writerSurnameHintTextBox";
            this.writerSurnameHintTextBox.PopupEnabled = true;
            this.writerSurnameHintTextBox.ResetTextOnEscape = true;
            this.writerSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.writerSurnameHintTextBox.TabIndex = 13;
            // 
            // writerForenamesHintTextBox
            // 
            this.writerForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WriterForenames", true));
            this.writerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.writerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.writerForenamesHintTextBox.HintText = null;
            this.writerForenamesHintTextBox.LeaveOnEnter = true;
            this.writerForenamesHintTextBox.Location = new System.Drawing.Point(141, 185);
            this.writerForenamesHintTextBox.Name = "writerForenamesHintTextBox";
            this.writerForenamesHintTextBox.PopupEnabled = true;
            this.writerForenamesHintTextBox.ResetTextOnEscape = true;
            this.writerForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.writerForenamesHintTextBox.TabIndex = 15;
            // 
            // writerAddressHintTextBox
            // 
            this.writerAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WriterAddress", true));
            this.writerAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.writerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.writerAddressHintTextBox.HintText = null;
            this.writerAddressHintTextBox.LeaveOnEnter = true;
            this.writerAddressHintTextBox.Location = new System.Drawing.Point(141, 211);
            this.writerAddressHintTextBox.Name = "writerAddressHintTextBox";
            this.writerAddressHintTextBox.PopupEnabled = true;
            this.writerAddressHintTextBox.ResetTextOnEscape = true;
            this.writerAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.writerAddressHintTextBox.TabIndex = 17;
            // 
            // writerLocationHintTextBox
            // 
            this.writerLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WriterLocation", true));
            this.writerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.writerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.writerLocationHintTextBox.HintText = null;
            this.writerLocationHintTextBox.LeaveOnEnter = true;
            this.writerLocationHintTextBox.Location = new System.Drawing.Point(141, 237);
            this.writerLocationHintTextBox.Name = "writerLocationHintTextBox";
            this.writerLocationHintTextBox.PopupEnabled = true;
            this.writerLocationHintTextBox.ResetTextOnEscape = true;
            this.writerLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.writerLocationHintTextBox.TabIndex = 19;
            // 
            // writerContactHintTextBox
            // 
            this.writerContactHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WriterContact", true));
            this.writerContactHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.writerContactHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.writerContactHintTextBox.HintText = null;
            this.writerContactHintTextBox.LeaveOnEnter = true;
            this.writerContactHintTextBox.Location = new System.Drawing.Point(141, 263);
            this.writerContactHintTextBox.Name = "writerContactHintTextBox";
            this.writerContactHintTextBox.PopupEnabled = true;
            this.writerContactHintTextBox.ResetTextOnEscape = true;
            this.writerContactHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.writerContactHintTextBox.TabIndex = 21;
            // 
            // recipientSurnameHintTextBox
            // 
            this.recipientSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecipientSurname", true));
            this.recipientSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recipientSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recipientSurnameHintTextBox.HintText = null;
            this.recipientSurnameHintTextBox.LeaveOnEnter = true;
            this.recipientSurnameHintTextBox.Location = new System.Drawing.Point(141, 289);
            this.recipientSurnameHintTextBox.Name = "recipientSurnameHintTextBox";
            this.recipientSurnameHintTextBox.PopupEnabled = true;
            this.recipientSurnameHintTextBox.ResetTextOnEscape = true;
            this.recipientSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recipientSurnameHintTextBox.TabIndex = 23;
            // 
            // recipientForenamesHintTextBox
            // 
            this.recipientForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecipientForenames", true));
            this.recipientForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recipientForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recipientForenamesHintTextBox.HintText = null;
            this.recipientForenamesHintTextBox.LeaveOnEnter = true;
            this.recipientForenamesHintTextBox.Location = new System.Drawing.Point(141, 315);
            this.recipientForenamesHintTextBox.Name = "recipientForenamesHintTextBox";
            this.recipientForenamesHintTextBox.PopupEnabled = true;
            this.recipientForenamesHintTextBox.ResetTextOnEscape = true;
            this.recipientForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recipientForenamesHintTextBox.TabIndex = 25;
            // 
            // G1_21_PersonalEmailSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.Controls.Add(researcherSurnameLabel);
            this.Controls.Add(this.researcherSurnameHintTextBox);
            this.Controls.Add(researcherForenamesLabel);
            this.Controls.Add(this.researcherForenamesHintTextBox);
            this.Controls.Add(researcherEmailLabel);
            this.Controls.Add(this.researcherEmailHintTextBox);
            this.Controls.Add(researcherAddressLabel);
            this.Controls.Add(this.researcherAddressHintTextBox);
            this.Controls.Add(researcherLocationLabel);
            this.Controls.Add(this.researcherLocationHintTextBox);
            this.Controls.Add(writerSurnameLabel);
            this.Controls.Add(this.writerSurnameHintTextBox);
            this.Controls.Add(writerForenamesLabel);
            this.Controls.Add(this.writerForenamesHintTextBox);
            this.Controls.Add(writerAddressLabel);
            this.Controls.Add(this.writerAddressHintTextBox);
            this.Controls.Add(writerLocationLabel);
            this.Controls.Add(this.writerLocationHintTextBox);
            this.Controls.Add(writerContactLabel);
            this.Controls.Add(this.writerContactHintTextBox);
            this.Controls.Add(recipientSurnameLabel);
            this.Controls.Add(this.recipientSurnameHintTextBox);
            this.Controls.Add(recipientForenamesLabel);
            this.Controls.Add(this.recipientForenamesHintTextBox);
            this.LabelWidth = 141;
            this.Name = "G1_21_PersonalEmailSourceView";
            this.Size = new System.Drawing.Size(243, 337);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectionHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherSurnameHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherForenamesHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherEmailHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherAddressHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.researcherLocationHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerSurnameHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerForenamesHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerAddressHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerLocationHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.writerContactHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recipientSurnameHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recipientForenamesHintTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
