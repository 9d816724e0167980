namespace FTM.Sources.Views.Templates
{

    partial class G6_10_OnlineImageSourceView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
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
            System.Windows.Forms.Label stateCountryLabel;
            System.Windows.Forms.Label countyLabel;
            System.Windows.Forms.Label localJurisdictionLabel;
            System.Windows.Forms.Label recordSeriesLabel;
            System.Windows.Forms.Label recordRepositoryLabel;
            System.Windows.Forms.Label recordRepositoryLocationLabel;
            System.Windows.Forms.Label websiteCreatorOwnerLabel;
            System.Windows.Forms.Label websiteTitleLabel;
            System.Windows.Forms.Label uRLLabel;
            System.Windows.Forms.Label yearLabel;
            this.stateCountryHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.countyHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.localJurisdictionHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.recordRepositoryHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.recordRepositoryLocationHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.websiteCreatorOwnerHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox( this.components );
            stateCountryLabel = new System.Windows.Forms.Label();
            countyLabel = new System.Windows.Forms.Label();
            localJurisdictionLabel = new System.Windows.Forms.Label();
            recordSeriesLabel = new System.Windows.Forms.Label();
            recordRepositoryLabel = new System.Windows.Forms.Label();
            recordRepositoryLocationLabel = new System.Windows.Forms.Label();
            websiteCreatorOwnerLabel = new System.Windows.Forms.Label();
            websiteTitleLabel = new System.Windows.Forms.Label();
            uRLLabel = new System.Windows.Forms.Label();
            yearLabel = new System.Windows.Forms.Label();
            ( (System.ComponentModel.ISupportInitialize)this.bindingSource ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.sources ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.stateCountryHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.countyHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.localJurisdictionHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.recordSeriesHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.recordRepositoryHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.recordRepositoryLocationHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.websiteCreatorOwnerHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.websiteTitleHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.uRLHintTextBox ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)this.yearHintTextBox ).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G6_10_OnlineImageSource";
            // 
            // stateCountryLabel
            // 
            stateCountryLabel.AutoSize = true;
            stateCountryLabel.Location = new System.Drawing.Point( 3, 6 );
            stateCountryLabel.Name = "stateCountryLabel";
            stateCountryLabel.Size = new System.Drawing.Size( 85, 13 );
            stateCountryLabel.TabIndex = 0;
            stateCountryLabel.Text = "St&ate or country:";
            // 
            // stateCountryHintTextBox
            // 
            this.stateCountryHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "StateCountry", true ) );
            this.stateCountryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.stateCountryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.stateCountryHintTextBox.HintText = null;
            this.stateCountryHintTextBox.LeaveOnEnter = true;
            this.stateCountryHintTextBox.Location = new System.Drawing.Point( 142, 3 );
            this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
            this.stateCountryHintTextBox.PopupEnabled = true;
            this.stateCountryHintTextBox.ResetTextOnEscape = true;
            this.stateCountryHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.stateCountryHintTextBox.TabIndex = 1;
            // 
            // countyLabel
            // 
            countyLabel.AutoSize = true;
            countyLabel.Location = new System.Drawing.Point( 3, 32 );
            countyLabel.Name = "countyLabel";
            countyLabel.Size = new System.Drawing.Size( 43, 13 );
            countyLabel.TabIndex = 2;
            countyLabel.Text = "Coun&ty:";
            // 
            // countyHintTextBox
            // 
            this.countyHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "County", true ) );
            this.countyHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.countyHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.countyHintTextBox.HintText = null;
            this.countyHintTextBox.LeaveOnEnter = true;
            this.countyHintTextBox.Location = new System.Drawing.Point( 142, 29 );
            this.countyHintTextBox.Name = "countyHintTextBox";
            this.countyHintTextBox.PopupEnabled = true;
            this.countyHintTextBox.ResetTextOnEscape = true;
            this.countyHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.countyHintTextBox.TabIndex = 3;
            // 
            // localJurisdictionLabel
            // 
            localJurisdictionLabel.AutoSize = true;
            localJurisdictionLabel.Location = new System.Drawing.Point( 3, 58 );
            localJurisdictionLabel.Name = "localJurisdictionLabel";
            localJurisdictionLabel.Size = new System.Drawing.Size( 88, 13 );
            localJurisdictionLabel.TabIndex = 4;
            localJurisdictionLabel.Text = "&Local jurisdiction:";
            // 
            // localJurisdictionHintTextBox
            // 
            this.localJurisdictionHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "LocalJurisdiction", true ) );
            this.localJurisdictionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.localJurisdictionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.localJurisdictionHintTextBox.HintText = null;
            this.localJurisdictionHintTextBox.LeaveOnEnter = true;
            this.localJurisdictionHintTextBox.Location = new System.Drawing.Point( 142, 55 );
            this.localJurisdictionHintTextBox.Name = "localJurisdictionHintTextBox";
            this.localJurisdictionHintTextBox.PopupEnabled = true;
            this.localJurisdictionHintTextBox.ResetTextOnEscape = true;
            this.localJurisdictionHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.localJurisdictionHintTextBox.TabIndex = 5;
            // 
            // recordSeriesLabel
            // 
            recordSeriesLabel.AutoSize = true;
            recordSeriesLabel.Location = new System.Drawing.Point( 3, 84 );
            recordSeriesLabel.Name = "recordSeriesLabel";
            recordSeriesLabel.Size = new System.Drawing.Size( 75, 13 );
            recordSeriesLabel.TabIndex = 6;
            recordSeriesLabel.Text = "Record ser&ies:";
            // 
            // recordSeriesHintTextBox
            // 
            this.recordSeriesHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "RecordSeries", true ) );
            this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new System.Drawing.Point( 142, 81 );
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.PopupEnabled = true;
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.recordSeriesHintTextBox.TabIndex = 7;
            // 
            // recordRepositoryLabel
            // 
            recordRepositoryLabel.AutoSize = true;
            recordRepositoryLabel.Location = new System.Drawing.Point( 3, 110 );
            recordRepositoryLabel.Name = "recordRepositoryLabel";
            recordRepositoryLabel.Size = new System.Drawing.Size( 93, 13 );
            recordRepositoryLabel.TabIndex = 8;
            recordRepositoryLabel.Text = "Recor&d repository:";
            // 
            // recordRepositoryHintTextBox
            // 
            this.recordRepositoryHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "RecordRepository", true ) );
            this.recordRepositoryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordRepositoryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordRepositoryHintTextBox.HintText = null;
            this.recordRepositoryHintTextBox.LeaveOnEnter = true;
            this.recordRepositoryHintTextBox.Location = new System.Drawing.Point( 142, 107 );
            this.recordRepositoryHintTextBox.Name = "recordRepositoryHintTextBox";
            this.recordRepositoryHintTextBox.PopupEnabled = true;
            this.recordRepositoryHintTextBox.ResetTextOnEscape = true;
            this.recordRepositoryHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.recordRepositoryHintTextBox.TabIndex = 9;
            // 
            // recordRepositoryLocationLabel
            // 
            recordRepositoryLocationLabel.AutoSize = true;
            recordRepositoryLocationLabel.Location = new System.Drawing.Point( 3, 136 );
            recordRepositoryLocationLabel.Name = "recordRepositoryLocationLabel";
            recordRepositoryLocationLabel.Size = new System.Drawing.Size( 133, 13 );
            recordRepositoryLocationLabel.TabIndex = 10;
            recordRepositoryLocationLabel.Text = "Record re&pository location:";
            // 
            // recordRepositoryLocationHintTextBox
            // 
            this.recordRepositoryLocationHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "RecordRepositoryLocation", true ) );
            this.recordRepositoryLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordRepositoryLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordRepositoryLocationHintTextBox.HintText = null;
            this.recordRepositoryLocationHintTextBox.LeaveOnEnter = true;
            this.recordRepositoryLocationHintTextBox.Location = new System.Drawing.Point( 142, 133 );
            this.recordRepositoryLocationHintTextBox.Name = "recordRepositoryLocationHintTextBox";
            this.recordRepositoryLocationHintTextBox.PopupEnabled = true;
            this.recordRepositoryLocationHintTextBox.ResetTextOnEscape = true;
            this.recordRepositoryLocationHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.recordRepositoryLocationHintTextBox.TabIndex = 11;
            // 
            // websiteCreatorOwnerLabel
            // 
            websiteCreatorOwnerLabel.AutoSize = true;
            websiteCreatorOwnerLabel.Location = new System.Drawing.Point( 3, 162 );
            websiteCreatorOwnerLabel.Name = "websiteCreatorOwnerLabel";
            websiteCreatorOwnerLabel.Size = new System.Drawing.Size( 119, 13 );
            websiteCreatorOwnerLabel.TabIndex = 12;
            websiteCreatorOwnerLabel.Text = "&Website creator/owner:";
            // 
            // websiteCreatorOwnerHintTextBox
            // 
            this.websiteCreatorOwnerHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "WebsiteCreatorOwner", true ) );
            this.websiteCreatorOwnerHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.websiteCreatorOwnerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteCreatorOwnerHintTextBox.HintText = null;
            this.websiteCreatorOwnerHintTextBox.LeaveOnEnter = true;
            this.websiteCreatorOwnerHintTextBox.Location = new System.Drawing.Point( 142, 159 );
            this.websiteCreatorOwnerHintTextBox.Name = "websiteCreatorOwnerHintTextBox";
            this.websiteCreatorOwnerHintTextBox.PopupEnabled = true;
            this.websiteCreatorOwnerHintTextBox.ResetTextOnEscape = true;
            this.websiteCreatorOwnerHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.websiteCreatorOwnerHintTextBox.TabIndex = 13;
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point( 3, 188 );
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size( 68, 13 );
            websiteTitleLabel.TabIndex = 14;
            websiteTitleLabel.Text = "We&bsite title:";
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "WebsiteTitle", true ) );
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintText = null;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point( 142, 185 );
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.PopupEnabled = true;
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.websiteTitleHintTextBox.TabIndex = 15;
            // 
            // uRLLabel
            // 
            uRLLabel.AutoSize = true;
            uRLLabel.Location = new System.Drawing.Point( 3, 214 );
            uRLLabel.Name = "uRLLabel";
            uRLLabel.Size = new System.Drawing.Size( 32, 13 );
            uRLLabel.TabIndex = 16;
            uRLLabel.Text = "&URL:";
            // 
            // uRLHintTextBox
            // 
            this.uRLHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "URL", true ) );
            this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintText = null;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point( 142, 211 );
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.PopupEnabled = true;
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.uRLHintTextBox.TabIndex = 17;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point( 3, 240 );
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size( 32, 13 );
            yearLabel.TabIndex = 18;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "Year", true ) );
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point( 142, 237 );
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size( 100, 20 );
            this.yearHintTextBox.TabIndex = 19;
            // 
            // G6_10_OnlineImageSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( stateCountryLabel );
            this.Controls.Add( this.stateCountryHintTextBox );
            this.Controls.Add( countyLabel );
            this.Controls.Add( this.countyHintTextBox );
            this.Controls.Add( localJurisdictionLabel );
            this.Controls.Add( this.localJurisdictionHintTextBox );
            this.Controls.Add( recordSeriesLabel );
            this.Controls.Add( this.recordSeriesHintTextBox );
            this.Controls.Add( recordRepositoryLabel );
            this.Controls.Add( this.recordRepositoryHintTextBox );
            this.Controls.Add( recordRepositoryLocationLabel );
            this.Controls.Add( this.recordRepositoryLocationHintTextBox );
            this.Controls.Add( websiteCreatorOwnerLabel );
            this.Controls.Add( this.websiteCreatorOwnerHintTextBox );
            this.Controls.Add( websiteTitleLabel );
            this.Controls.Add( this.websiteTitleHintTextBox );
            this.Controls.Add( uRLLabel );
            this.Controls.Add( this.uRLHintTextBox );
            this.Controls.Add( yearLabel );
            this.Controls.Add( this.yearHintTextBox );
            this.LabelWidth = 142;
            this.Name = "G6_10_OnlineImageSourceView";
            this.Size = new System.Drawing.Size( 245, 260 );
            ( (System.ComponentModel.ISupportInitialize)this.bindingSource ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.sources ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.stateCountryHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.countyHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.localJurisdictionHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.recordSeriesHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.recordRepositoryHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.recordRepositoryLocationHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.websiteCreatorOwnerHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.websiteTitleHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.uRLHintTextBox ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)this.yearHintTextBox ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox stateCountryHintTextBox;
        private FTM.Shared.Controls.HintTextBox countyHintTextBox;
        private FTM.Shared.Controls.HintTextBox localJurisdictionHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordSeriesHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordRepositoryHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordRepositoryLocationHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteCreatorOwnerHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
    }
}
