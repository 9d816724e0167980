/*
 * Provides a Windows Forms editor for a family Bible record source. Twelve HintTextBox fields,
 * each with a label, bind their Text through the inherited bindingSource to properties of the
 * G1_15_FamilyBibleRecordSource data member, with formatting enabled. The constructor only builds
 * this layout, and disposing releases the designer's component container before the base cleanup.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
	[ToolboxItem( false )]
	internal class G1_15_FamilyBibleRecordSourceView : SourceView
	{
		public G1_15_FamilyBibleRecordSourceView()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal, not from a finalizer; the
			// null check covers disposal when InitializeComponent never ran.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code


		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ownerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.ownerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.inclusiveDatesHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.recordTitleHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.bibleTitleHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.placeOfPublicationHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.yearPublishedHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.ownerHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.ownerAddressHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.ownerLocationHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			this.yearOwnedHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
			Label ownerSurnameLabel = new Label();
			Label ownerForenamesLabel = new Label();
			Label inclusiveDatesLabel = new Label();
			Label recordTitleLabel = new Label();
			Label bibleTitleLabel = new Label();
			Label placeOfPublicationLabel = new Label();
			Label publisherLabel = new Label();
			Label yearPublishedLabel = new Label();
			Label ownerLabel = new Label();
			Label ownerAddressLabel = new Label();
			Label ownerLocationLabel = new Label();
			Label yearOwnedLabel = new Label();
			((System.ComponentModel.ISupportInitialize)( this.bindingSource )).BeginInit();
			((System.ComponentModel.ISupportInitialize)( this.sources )).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G1_15_FamilyBibleRecordSource";
			// 
			// ownerSurnameLabel
			// 
			ownerSurnameLabel.AutoSize = true;
			ownerSurnameLabel.Location = new System.Drawing.Point( 3, 6 );
			ownerSurnameLabel.Name = "ownerSurnameLabel";
			ownerSurnameLabel.Size = new System.Drawing.Size( 84, 13 );
			ownerSurnameLabel.TabIndex = 0;
			ownerSurnameLabel.Text = "Owner s&urname:";
			// 
			// ownerSurnameHintTextBox
			// 
			this.ownerSurnameHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "OwnerSurname", true ) );
			this.ownerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerSurnameHintTextBox.HintText = null;
			this.ownerSurnameHintTextBox.LeaveOnEnter = true;
			this.ownerSurnameHintTextBox.Location = new System.Drawing.Point( 112, 3 );
			this.ownerSurnameHintTextBox.Name = "ownerSurnameHintTextBox";
			this.ownerSurnameHintTextBox.PopupEnabled = true;
			this.ownerSurnameHintTextBox.ResetTextOnEscape = true;
			this.ownerSurnameHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.ownerSurnameHintTextBox.TabIndex = 1;
			// 
			// ownerForenamesLabel
			// 
			ownerForenamesLabel.AutoSize = true;
			ownerForenamesLabel.Location = new System.Drawing.Point( 3, 32 );
			ownerForenamesLabel.Name = "ownerForenamesLabel";
			ownerForenamesLabel.Size = new System.Drawing.Size( 99, 13 );
			ownerForenamesLabel.TabIndex = 2;
			ownerForenamesLabel.Text = "Owner &forename(s):";
			// 
			// ownerForenamesHintTextBox
			// 
			this.ownerForenamesHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "OwnerForenames", true ) );
			this.ownerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerForenamesHintTextBox.HintText = null;
			this.ownerForenamesHintTextBox.LeaveOnEnter = true;
			this.ownerForenamesHintTextBox.Location = new System.Drawing.Point( 112, 29 );
			this.ownerForenamesHintTextBox.Name = "ownerForenamesHintTextBox";
			this.ownerForenamesHintTextBox.PopupEnabled = true;
			this.ownerForenamesHintTextBox.ResetTextOnEscape = true;
			this.ownerForenamesHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.ownerForenamesHintTextBox.TabIndex = 3;
			// 
			// inclusiveDatesLabel
			// 
			inclusiveDatesLabel.AutoSize = true;
			inclusiveDatesLabel.Location = new System.Drawing.Point( 3, 58 );
			inclusiveDatesLabel.Name = "inclusiveDatesLabel";
			inclusiveDatesLabel.Size = new System.Drawing.Size( 81, 13 );
			inclusiveDatesLabel.TabIndex = 4;
			inclusiveDatesLabel.Text = "Inclusive &dates:";
			// 
			// inclusiveDatesHintTextBox
			// 
			this.inclusiveDatesHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "InclusiveDates", true ) );
			this.inclusiveDatesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.inclusiveDatesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.inclusiveDatesHintTextBox.HintText = null;
			this.inclusiveDatesHintTextBox.LeaveOnEnter = true;
			this.inclusiveDatesHintTextBox.Location = new System.Drawing.Point( 112, 55 );
			this.inclusiveDatesHintTextBox.Name = "inclusiveDatesHintTextBox";
			this.inclusiveDatesHintTextBox.PopupEnabled = true;
			this.inclusiveDatesHintTextBox.ResetTextOnEscape = true;
			this.inclusiveDatesHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.inclusiveDatesHintTextBox.TabIndex = 5;
			// 
			// recordTitleLabel
			// 
			recordTitleLabel.AutoSize = true;
			recordTitleLabel.Location = new System.Drawing.Point( 3, 84 );
			recordTitleLabel.Name = "recordTitleLabel";
			recordTitleLabel.Size = new System.Drawing.Size( 64, 13 );
			recordTitleLabel.TabIndex = 6;
			recordTitleLabel.Text = "Record &title:";
			// 
			// recordTitleHintTextBox
			// 
			this.recordTitleHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "RecordTitle", true ) );
			this.recordTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordTitleHintTextBox.HintText = null;
			this.recordTitleHintTextBox.LeaveOnEnter = true;
			this.recordTitleHintTextBox.Location = new System.Drawing.Point( 112, 81 );
			this.recordTitleHintTextBox.Name = "recordTitleHintTextBox";
			this.recordTitleHintTextBox.PopupEnabled = true;
			this.recordTitleHintTextBox.ResetTextOnEscape = true;
			this.recordTitleHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.recordTitleHintTextBox.TabIndex = 7;
			// 
			// bibleTitleLabel
			// 
			bibleTitleLabel.AutoSize = true;
			bibleTitleLabel.Location = new System.Drawing.Point( 3, 110 );
			bibleTitleLabel.Name = "bibleTitleLabel";
			bibleTitleLabel.Size = new System.Drawing.Size( 68, 13 );
			bibleTitleLabel.TabIndex = 8;
			bibleTitleLabel.Text = "Title of &Bible:";
			// 
			// bibleTitleHintTextBox
			// 
			this.bibleTitleHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "BibleTitle", true ) );
			this.bibleTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.bibleTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.bibleTitleHintTextBox.HintText = null;
			this.bibleTitleHintTextBox.LeaveOnEnter = true;
			this.bibleTitleHintTextBox.Location = new System.Drawing.Point( 112, 107 );
			this.bibleTitleHintTextBox.Name = "bibleTitleHintTextBox";
			this.bibleTitleHintTextBox.PopupEnabled = true;
			this.bibleTitleHintTextBox.ResetTextOnEscape = true;
			this.bibleTitleHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.bibleTitleHintTextBox.TabIndex = 9;
			// 
			// placeOfPublicationLabel
			// 
			placeOfPublicationLabel.AutoSize = true;
			placeOfPublicationLabel.Location = new System.Drawing.Point( 3, 136 );
			placeOfPublicationLabel.Name = "placeOfPublicationLabel";
			placeOfPublicationLabel.Size = new System.Drawing.Size( 103, 13 );
			placeOfPublicationLabel.TabIndex = 10;
			placeOfPublicationLabel.Text = "&Place of publication:";
			// 
			// placeOfPublicationHintTextBox
			// 
			this.placeOfPublicationHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "PlaceOfPublication", true ) );
			this.placeOfPublicationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.placeOfPublicationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.placeOfPublicationHintTextBox.HintText = null;
			this.placeOfPublicationHintTextBox.LeaveOnEnter = true;
			this.placeOfPublicationHintTextBox.Location = new System.Drawing.Point( 112, 133 );
			this.placeOfPublicationHintTextBox.Name = "placeOfPublicationHintTextBox";
			this.placeOfPublicationHintTextBox.PopupEnabled = true;
			this.placeOfPublicationHintTextBox.ResetTextOnEscape = true;
			this.placeOfPublicationHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.placeOfPublicationHintTextBox.TabIndex = 11;
			// 
			// publisherLabel
			// 
			publisherLabel.AutoSize = true;
			publisherLabel.Location = new System.Drawing.Point( 3, 162 );
			publisherLabel.Name = "publisherLabel";
			publisherLabel.Size = new System.Drawing.Size( 53, 13 );
			publisherLabel.TabIndex = 12;
			publisherLabel.Text = "Publ&isher:";
			// 
			// publisherHintTextBox
			// 
			this.publisherHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "Publisher", true ) );
			this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.publisherHintTextBox.HintText = null;
			this.publisherHintTextBox.LeaveOnEnter = true;
			this.publisherHintTextBox.Location = new System.Drawing.Point( 112, 159 );
			this.publisherHintTextBox.Name = "publisherHintTextBox";
			this.publisherHintTextBox.PopupEnabled = true;
			this.publisherHintTextBox.ResetTextOnEscape = true;
			this.publisherHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.publisherHintTextBox.TabIndex = 13;
			// 
			// yearPublishedLabel
			// 
			yearPublishedLabel.AutoSize = true;
			yearPublishedLabel.Location = new System.Drawing.Point( 3, 188 );
			yearPublishedLabel.Name = "yearPublishedLabel";
			yearPublishedLabel.Size = new System.Drawing.Size( 80, 13 );
			yearPublishedLabel.TabIndex = 14;
			yearPublishedLabel.Text = "&Year published:";
			// 
			// yearPublishedHintTextBox
			// 
			this.yearPublishedHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "YearPublished", true ) );
			this.yearPublishedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.yearPublishedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearPublishedHintTextBox.HintText = null;
			this.yearPublishedHintTextBox.LeaveOnEnter = true;
			this.yearPublishedHintTextBox.Location = new System.Drawing.Point( 112, 185 );
			this.yearPublishedHintTextBox.Name = "yearPublishedHintTextBox";
			this.yearPublishedHintTextBox.PopupEnabled = true;
			this.yearPublishedHintTextBox.ResetTextOnEscape = true;
			this.yearPublishedHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.yearPublishedHintTextBox.TabIndex = 15;
			// 
			// ownerLabel
			// 
			ownerLabel.AutoSize = true;
			ownerLabel.Location = new System.Drawing.Point( 3, 214 );
			ownerLabel.Name = "ownerLabel";
			ownerLabel.Size = new System.Drawing.Size( 41, 13 );
			ownerLabel.TabIndex = 16;
			ownerLabel.Text = "O&wner:";
			// 
			// ownerHintTextBox
			// 
			this.ownerHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "Owner", true ) );
			this.ownerHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerHintTextBox.HintText = null;
			this.ownerHintTextBox.LeaveOnEnter = true;
			this.ownerHintTextBox.Location = new System.Drawing.Point( 112, 211 );
			this.ownerHintTextBox.Name = "ownerHintTextBox";
			this.ownerHintTextBox.PopupEnabled = true;
			this.ownerHintTextBox.ResetTextOnEscape = true;
			this.ownerHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.ownerHintTextBox.TabIndex = 17;
			// 
			// ownerAddressLabel
			// 
			ownerAddressLabel.AutoSize = true;
			ownerAddressLabel.Location = new System.Drawing.Point( 3, 240 );
			ownerAddressLabel.Name = "ownerAddressLabel";
			ownerAddressLabel.Size = new System.Drawing.Size( 81, 13 );
			ownerAddressLabel.TabIndex = 18;
			ownerAddressLabel.Text = "Owner &address:";
			// 
			// ownerAddressHintTextBox
			// 
			this.ownerAddressHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "OwnerAddress", true ) );
			this.ownerAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerAddressHintTextBox.HintText = null;
			this.ownerAddressHintTextBox.LeaveOnEnter = true;
			this.ownerAddressHintTextBox.Location = new System.Drawing.Point( 112, 237 );
			this.ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
			this.ownerAddressHintTextBox.PopupEnabled = true;
			this.ownerAddressHintTextBox.ResetTextOnEscape = true;
			this.ownerAddressHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.ownerAddressHintTextBox.TabIndex = 19;
			// 
			// ownerLocationLabel
			// 
			ownerLocationLabel.AutoSize = true;
			ownerLocationLabel.Location = new System.Drawing.Point( 3, 266 );
			ownerLocationLabel.Name = "ownerLocationLabel";
			ownerLocationLabel.Size = new System.Drawing.Size( 81, 13 );
			ownerLocationLabel.TabIndex = 20;
			ownerLocationLabel.Text = "Owner &location:";
			// 
			// ownerLocationHintTextBox
			// 
			this.ownerLocationHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "OwnerLocation", true ) );
			this.ownerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerLocationHintTextBox.HintText = null;
			this.ownerLocationHintTextBox.LeaveOnEnter = true;
			this.ownerLocationHintTextBox.Location = new System.Drawing.Point( 112, 263 );
			this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
			this.ownerLocationHintTextBox.PopupEnabled = true;
			this.ownerLocationHintTextBox.ResetTextOnEscape = true;
			this.ownerLocationHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.ownerLocationHintTextBox.TabIndex = 21;
			// 
			// yearOwnedLabel
			// 
			yearOwnedLabel.AutoSize = true;
			yearOwnedLabel.Location = new System.Drawing.Point( 3, 292 );
			yearOwnedLabel.Name = "yearOwnedLabel";
			yearOwnedLabel.Size = new System.Drawing.Size( 67, 13 );
			yearOwnedLabel.TabIndex = 22;
			yearOwnedLabel.Text = "Year owned:";
			// 
			// yearOwnedHintTextBox
			// 
			this.yearOwnedHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "YearOwned", true ) );
			this.yearOwnedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.yearOwnedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearOwnedHintTextBox.HintText = null;
			this.yearOwnedHintTextBox.LeaveOnEnter = true;
			this.yearOwnedHintTextBox.Location = new System.Drawing.Point( 112, 289 );
			this.yearOwnedHintTextBox.Name = "yearOwnedHintTextBox";
			this.yearOwnedHintTextBox.PopupEnabled = true;
			this.yearOwnedHintTextBox.ResetTextOnEscape = true;
			this.yearOwnedHintTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.yearOwnedHintTextBox.TabIndex = 23;
			// 
			// G1_15_FamilyBibleRecordSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( ownerSurnameLabel );
			this.Controls.Add( this.ownerSurnameHintTextBox );
			this.Controls.Add( ownerForenamesLabel );
			this.Controls.Add( this.ownerForenamesHintTextBox );
			this.Controls.Add( inclusiveDatesLabel );
			this.Controls.Add( this.inclusiveDatesHintTextBox );
			this.Controls.Add( recordTitleLabel );
			this.Controls.Add( this.recordTitleHintTextBox );
			this.Controls.Add( bibleTitleLabel );
			this.Controls.Add( this.bibleTitleHintTextBox );
			this.Controls.Add( placeOfPublicationLabel );
			this.Controls.Add( this.placeOfPublicationHintTextBox );
			this.Controls.Add( publisherLabel );
			this.Controls.Add( this.publisherHintTextBox );
			this.Controls.Add( yearPublishedLabel );
			this.Controls.Add( this.yearPublishedHintTextBox );
			this.Controls.Add( ownerLabel );
			this.Controls.Add( this.ownerHintTextBox );
			this.Controls.Add( ownerAddressLabel );
			this.Controls.Add( this.ownerAddressHintTextBox );
			this.Controls.Add( ownerLocationLabel );
			this.Controls.Add( this.ownerLocationHintTextBox );
			this.Controls.Add( yearOwnedLabel );
			this.Controls.Add( this.yearOwnedHintTextBox );
			LabelWidth = 112;
			this.Name = "G1_15_FamilyBibleRecordSourceView";
			this.Size = new System.Drawing.Size( 216, 312 );
			((System.ComponentModel.ISupportInitialize)( this.bindingSource )).EndInit();
			((System.ComponentModel.ISupportInitialize)( this.sources )).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.HintTextBox ownerSurnameHintTextBox;
		private FTM.Shared.Controls.HintTextBox ownerForenamesHintTextBox;
		private FTM.Shared.Controls.HintTextBox inclusiveDatesHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox bibleTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox placeOfPublicationHintTextBox;
		private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
		private FTM.Shared.Controls.HintTextBox yearPublishedHintTextBox;
		private FTM.Shared.Controls.HintTextBox ownerHintTextBox;
		private FTM.Shared.Controls.HintTextBox ownerAddressHintTextBox;
		private FTM.Shared.Controls.HintTextBox ownerLocationHintTextBox;
		private FTM.Shared.Controls.HintTextBox yearOwnedHintTextBox;
	}
}
