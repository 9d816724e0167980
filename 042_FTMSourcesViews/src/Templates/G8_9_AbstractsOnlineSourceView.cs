/*
 * Builds a panel of nine labelled text boxes, each bound through the inherited bindingSource to
 * one property of the "G8_9_AbstractsOnlineSource" data member. The rows are stacked 26 pixels
 * apart. The constructor runs InitializeComponent, which creates each box inside the components
 * container so that Dispose can release them together.
 */
using FTM.Shared.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates {
    /// <summary>Represents a view of a Online Abstracts source.</summary>
    [ToolboxItem(false)]
    internal class G8_9_AbstractsOnlineSourceView : SourceView {
        #region Private Fields

        /// <summary>
        /// Owns every hint text box created in InitializeComponent, and stays null until that
        /// method runs.
        /// </summary>
        private IContainer components;

        private HintTextBox compilerSurnameHintTextBox;

        private HintTextBox compilerForenamesHintTextBox;

        private HintTextBox compilerOtherHintTextBox;

        private HintTextBox articleTitleHintTextBox;

        private HintTextBox itemTypeHintTextBox;

        private HintTextBox websiteCreatorOwnerHintTextBox;

        private HintTextBox websiteTitleHintTextBox;

        private HintTextBox uRLHintTextBox;

        private HintTextBox yearHintTextBox;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>Initializes a new instance of the <see cref="G8_9_AbstractsOnlineSourceView"/> class.</summary>
        public G8_9_AbstractsOnlineSourceView() {
            // Must run before the view is used, because it creates the controls and their
            // bindings.
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>Disposes the view and all its child components.</summary>
        /// <param name="disposing">
        /// <para><b>true</b> to release both managed and unmanaged resources;</para>
        /// <para><b>false</b> to release only unmanaged resources.</para>
        /// </param>
        protected override void Dispose(bool disposing) {
            // The owned text boxes are released only when disposing is true, and the null check
            // covers an uninitialised view.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Initialises and lays out the components
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.compilerSurnameHintTextBox = new HintTextBox(this.components);
            this.compilerForenamesHintTextBox = new HintTextBox(this.components);
            this.compilerOtherHintTextBox = new HintTextBox(this.components);
            this.articleTitleHintTextBox = new HintTextBox(this.components);
            this.itemTypeHintTextBox = new HintTextBox(this.components);
            this.websiteCreatorOwnerHintTextBox = new HintTextBox(this.components);
            this.websiteTitleHintTextBox = new HintTextBox(this.components);
            this.uRLHintTextBox = new HintTextBox(this.components);
            this.yearHintTextBox = new HintTextBox(this.components);
            Label compilerSurnameLabel = new Label();
            Label compilerForenamesLabel = new Label();
            Label compilerOtherLabel = new Label();
            Label articleTitleLabel = new Label();
            Label itemTypeLabel = new Label();
            Label websiteCreatorOwnerLabel = new Label();
            Label websiteTitleLabel = new Label();
            Label uRLLabel = new Label();
            Label yearLabel = new Label();

            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();

            this.bindingSource.DataMember = "G8_9_AbstractsOnlineSource";

            compilerSurnameLabel.AutoSize = true;
            compilerSurnameLabel.Location = new Point(3, 6);
            compilerSurnameLabel.Name = "compilerSurnameLabel";
            compilerSurnameLabel.Size = new Size(93, 13);
            compilerSurnameLabel.TabIndex = 0;
            compilerSurnameLabel.Text = "Compiler surn&ame:";

            this.compilerSurnameHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "CompilerSurname", true));
            this.compilerSurnameHintTextBox.ForeColor = SystemColors.WindowText;
            this.compilerSurnameHintTextBox.HintColor = SystemColors.GrayText;
            this.compilerSurnameHintTextBox.HintText = null;
            this.compilerSurnameHintTextBox.LeaveOnEnter = true;
            this.compilerSurnameHintTextBox.Location = new Point(128, 3);
            this.compilerSurnameHintTextBox.Name = "compilerSurnameHintTextBox";
            this.compilerSurnameHintTextBox.PopupEnabled = true;
            this.compilerSurnameHintTextBox.ResetTextOnEscape = true;
            this.compilerSurnameHintTextBox.Size = new Size(100, 20);
            this.compilerSurnameHintTextBox.TabIndex = 1;

            compilerForenamesLabel.AutoSize = true;
            compilerForenamesLabel.Location = new Point(3, 32);
            compilerForenamesLabel.Name = "compilerForenamesLabel";
            compilerForenamesLabel.Size = new Size(108, 13);
            compilerForenamesLabel.TabIndex = 2;
            compilerForenamesLabel.Text = "Compiler &forename(s):";

            this.compilerForenamesHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "CompilerForenames", true));
            this.compilerForenamesHintTextBox.ForeColor = SystemColors.WindowText;
            this.compilerForenamesHintTextBox.HintColor = SystemColors.GrayText;
            this.compilerForenamesHintTextBox.HintText = null;
            this.compilerForenamesHintTextBox.LeaveOnEnter = true;
            this.compilerForenamesHintTextBox.Location = new Point(128, 29);
            this.compilerForenamesHintTextBox.Name = "compilerForenamesHintTextBox";
            this.compilerForenamesHintTextBox.PopupEnabled = true;
            this.compilerForenamesHintTextBox.ResetTextOnEscape = true;
            this.compilerForenamesHintTextBox.Size = new Size(100, 20);
            this.compilerForenamesHintTextBox.TabIndex = 3;

            compilerOtherLabel.AutoSize = true;
            compilerOtherLabel.Location = new Point(3, 58);
            compilerOtherLabel.Name = "compilerOtherLabel";
            compilerOtherLabel.Size = new Size(89, 13);
            compilerOtherLabel.TabIndex = 4;
            compilerOtherLabel.Text = "Other compi&ler(s):";

            this.compilerOtherHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "CompilerOther", true));
            this.compilerOtherHintTextBox.ForeColor = SystemColors.WindowText;
            this.compilerOtherHintTextBox.HintColor = SystemColors.GrayText;
            this.compilerOtherHintTextBox.HintText = null;
            this.compilerOtherHintTextBox.LeaveOnEnter = true;
            this.compilerOtherHintTextBox.Location = new Point(128, 55);
            this.compilerOtherHintTextBox.Name = "compilerOtherHintTextBox";
            this.compilerOtherHintTextBox.PopupEnabled = true;
            this.compilerOtherHintTextBox.ResetTextOnEscape = true;
            this.compilerOtherHintTextBox.Size = new Size(100, 20);
            this.compilerOtherHintTextBox.TabIndex = 5;

            articleTitleLabel.AutoSize = true;
            articleTitleLabel.Location = new Point(3, 84);
            articleTitleLabel.Name = "articleTitleLabel";
            articleTitleLabel.Size = new Size(58, 13);
            articleTitleLabel.TabIndex = 6;
            articleTitleLabel.Text = "Article &title:";

            this.articleTitleHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "ArticleTitle", true));
            this.articleTitleHintTextBox.ForeColor = SystemColors.WindowText;
            this.articleTitleHintTextBox.HintColor = SystemColors.GrayText;
            this.articleTitleHintTextBox.HintText = null;
            this.articleTitleHintTextBox.LeaveOnEnter = true;
            this.articleTitleHintTextBox.Location = new Point(128, 81);
            this.articleTitleHintTextBox.Name = "articleTitleHintTextBox";
            this.articleTitleHintTextBox.PopupEnabled = true;
            this.articleTitleHintTextBox.ResetTextOnEscape = true;
            this.articleTitleHintTextBox.Size = new Size(100, 20);
            this.articleTitleHintTextBox.TabIndex = 7;

            itemTypeLabel.AutoSize = true;
            itemTypeLabel.Location = new Point(3, 110);
            itemTypeLabel.Name = "itemTypeLabel";
            itemTypeLabel.Size = new Size(53, 13);
            itemTypeLabel.TabIndex = 8;
            itemTypeLabel.Text = "&Item type:";

            this.itemTypeHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "ItemType", true));
            this.itemTypeHintTextBox.ForeColor = SystemColors.WindowText;
            this.itemTypeHintTextBox.HintColor = SystemColors.GrayText;
            this.itemTypeHintTextBox.HintText = null;
            this.itemTypeHintTextBox.LeaveOnEnter = true;
            this.itemTypeHintTextBox.Location = new Point(128, 107);
            this.itemTypeHintTextBox.Name = "itemTypeHintTextBox";
            this.itemTypeHintTextBox.PopupEnabled = true;
            this.itemTypeHintTextBox.ResetTextOnEscape = true;
            this.itemTypeHintTextBox.Size = new Size(100, 20);
            this.itemTypeHintTextBox.TabIndex = 9;

            websiteCreatorOwnerLabel.AutoSize = true;
            websiteCreatorOwnerLabel.Location = new Point(3, 136);
            websiteCreatorOwnerLabel.Name = "websiteCreatorOwnerLabel";
            websiteCreatorOwnerLabel.Size = new Size(119, 13);
            websiteCreatorOwnerLabel.TabIndex = 10;
            websiteCreatorOwnerLabel.Text = "&Website creator/owner:";

            this.websiteCreatorOwnerHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "WebsiteCreatorOwner", true));
            this.websiteCreatorOwnerHintTextBox.ForeColor = SystemColors.WindowText;
            this.websiteCreatorOwnerHintTextBox.HintColor = SystemColors.GrayText;
            this.websiteCreatorOwnerHintTextBox.HintText = null;
            this.websiteCreatorOwnerHintTextBox.LeaveOnEnter = true;
            this.websiteCreatorOwnerHintTextBox.Location = new Point(128, 133);
            this.websiteCreatorOwnerHintTextBox.Name = "websiteCreatorOwnerHintTextBox";
            this.websiteCreatorOwnerHintTextBox.PopupEnabled = true;
            this.websiteCreatorOwnerHintTextBox.ResetTextOnEscape = true;
            this.websiteCreatorOwnerHintTextBox.Size = new Size(100, 20);
            this.websiteCreatorOwnerHintTextBox.TabIndex = 11;

            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new Point(3, 162);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new Size(68, 13);
            websiteTitleLabel.TabIndex = 12;
            websiteTitleLabel.Text = "We&bsite title:";

            this.websiteTitleHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = SystemColors.WindowText;
            this.websiteTitleHintTextBox.HintColor = SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintText = null;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new Point(128, 159);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.PopupEnabled = true;
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 13;

            uRLLabel.AutoSize = true;
            uRLLabel.Location = new Point(3, 188);
            uRLLabel.Name = "uRLLabel";
            uRLLabel.Size = new Size(32, 13);
            uRLLabel.TabIndex = 14;
            uRLLabel.Text = "&URL:";

            this.uRLHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "URL", true));
            this.uRLHintTextBox.ForeColor = SystemColors.WindowText;
            this.uRLHintTextBox.HintColor = SystemColors.GrayText;
            this.uRLHintTextBox.HintText = null;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new Point(128, 185);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.PopupEnabled = true;
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new Size(100, 20);
            this.uRLHintTextBox.TabIndex = 15;

            yearLabel.AutoSize = true;
            yearLabel.Location = new Point(3, 214);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new Size(32, 13);
            yearLabel.TabIndex = 16;
            yearLabel.Text = "&Year:";

            this.yearHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = SystemColors.WindowText;
            this.yearHintTextBox.HintColor = SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new Point(128, 211);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new Size(100, 20);
            this.yearHintTextBox.TabIndex = 17;

            this.AutoScaleDimensions = new SizeF(6, 13);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(compilerSurnameLabel);
            this.Controls.Add(this.compilerSurnameHintTextBox);
            this.Controls.Add(compilerForenamesLabel);
            this.Controls.Add(this.compilerForenamesHintTextBox);
            this.Controls.Add(compilerOtherLabel);
            this.Controls.Add(this.compilerOtherHintTextBox);
            this.Controls.Add(articleTitleLabel);
            this.Controls.Add(this.articleTitleHintTextBox);
            this.Controls.Add(itemTypeLabel);
            this.Controls.Add(this.itemTypeHintTextBox);
            this.Controls.Add(websiteCreatorOwnerLabel);
            this.Controls.Add(this.websiteCreatorOwnerHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 128;
            this.Name = "G8_9_AbstractsOnlineSourceView";
            this.Size = new Size(231, 234);

            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Private Methods
    }
}
