namespace FTM.Sources.Views.Templates
{
    partial class LegacySourceView
    {
        private System.ComponentModel.IContainer components;

        private FTM.Shared.Controls.HintTextBox titleHintTextBox;

        private FTM.Shared.Controls.HintTextBox authorHintTextBox;

        private FTM.Shared.Controls.HintTextBox publisherNameHintTextBox;

        private FTM.Shared.Controls.HintTextBox publisherLocationHintTextBox;

        private FTM.Shared.Controls.HintTextBox publishDateHintTextBox;

        /// <summary>
        /// Initialises and lays out the components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(LegacySourceView));
            this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.authorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherNameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publishDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publisherNameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publisherLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publishDateLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.titleHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.authorHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.publisherNameHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.publisherLocationHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.publishDateHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "LegacySource";
            // 
            // titleLabel
            // 
            resources.ApplyResources(titleLabel, "titleLabel");
            titleLabel.Name = "titleLabel";
            // 
            // authorLabel
            // 
            resources.ApplyResources(authorLabel, "authorLabel");
            authorLabel.Name = "authorLabel";
            // 
            // publisherNameLabel
            // 
            resources.ApplyResources(publisherNameLabel, "publisherNameLabel");
            publisherNameLabel.Name = "publisherNameLabel";
            // 
            // publisherLocationLabel
            // 
            resources.ApplyResources(publisherLocationLabel, "publisherLocationLabel");
            publisherLocationLabel.Name = "publisherLocationLabel";
            // 
            // publishDateLabel
            // 
            resources.ApplyResources(publishDateLabel, "publishDateLabel");
            publishDateLabel.Name = "publishDateLabel";
            // 
            // titleHintTextBox
            // 
            resources.ApplyResources(this.titleHintTextBox, "titleHintTextBox");
            this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
            this.titleHintTextBox.FastFillLetterMinimum = 4;
            this.titleHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintText = null;
            this.titleHintTextBox.LeaveOnEnter = true;
            this.titleHintTextBox.Name = "titleHintTextBox";
            this.titleHintTextBox.PopupEnabled = true;
            this.titleHintTextBox.ResetTextOnEscape = true;
            // 
            // authorHintTextBox
            // 
            resources.ApplyResources(this.authorHintTextBox, "authorHintTextBox");
            this.authorHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Author", true));
            this.authorHintTextBox.FastFillLetterMinimum = 4;
            this.authorHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.authorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorHintTextBox.HintText = null;
            this.authorHintTextBox.LeaveOnEnter = true;
            this.authorHintTextBox.Name = "authorHintTextBox";
            this.authorHintTextBox.PopupEnabled = true;
            this.authorHintTextBox.ResetTextOnEscape = true;
            // 
            // publisherNameHintTextBox
            // 
            resources.ApplyResources(this.publisherNameHintTextBox, "publisherNameHintTextBox");
            this.publisherNameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublisherName", true));
            this.publisherNameHintTextBox.FastFillLetterMinimum = 4;
            this.publisherNameHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.publisherNameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherNameHintTextBox.HintText = null;
            this.publisherNameHintTextBox.LeaveOnEnter = true;
            this.publisherNameHintTextBox.Name = "publisherNameHintTextBox";
            this.publisherNameHintTextBox.PopupEnabled = true;
            this.publisherNameHintTextBox.ResetTextOnEscape = true;
            // 
            // publisherLocationHintTextBox
            // 
            resources.ApplyResources(this.publisherLocationHintTextBox, "publisherLocationHintTextBox");
            this.publisherLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublisherLocation", true));
            this.publisherLocationHintTextBox.FastFillLetterMinimum = 4;
            this.publisherLocationHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.publisherLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherLocationHintTextBox.HintText = null;
            this.publisherLocationHintTextBox.LeaveOnEnter = true;
            this.publisherLocationHintTextBox.Name = "publisherLocationHintTextBox";
            this.publisherLocationHintTextBox.PopupEnabled = true;
            this.publisherLocationHintTextBox.ResetTextOnEscape = true;
            // 
            // publishDateHintTextBox
            // 
            resources.ApplyResources(this.publishDateHintTextBox, "publishDateHintTextBox");
            this.publishDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublishDate", true));
            this.publishDateHintTextBox.FastFillLetterMinimum = 4;
            this.publishDateHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.publishDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publishDateHintTextBox.HintText = null;
            this.publishDateHintTextBox.LeaveOnEnter = true;
            this.publishDateHintTextBox.Name = "publishDateHintTextBox";
            this.publishDateHintTextBox.PopupEnabled = true;
            this.publishDateHintTextBox.ResetTextOnEscape = true;
            // 
            // LegacySourceView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(titleLabel);
            this.Controls.Add(this.titleHintTextBox);
            this.Controls.Add(authorLabel);
            this.Controls.Add(this.authorHintTextBox);
            this.Controls.Add(publisherNameLabel);
            this.Controls.Add(this.publisherNameHintTextBox);
            this.Controls.Add(publisherLocationLabel);
            this.Controls.Add(this.publisherLocationHintTextBox);
            this.Controls.Add(publishDateLabel);
            this.Controls.Add(this.publishDateHintTextBox);
            this.LabelWidth = 106;
            this.Name = "LegacySourceView";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.titleHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.authorHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.publisherNameHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.publisherLocationHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.publishDateHintTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
