/*
 * Shows a personal Bible source as eight label and hint text box rows. Each box's Text is bound
 * two-way, with formatting, to a matching property of the G1_6_PersonalBibleSource member of the
 * inherited bindingSource. The constructor builds everything, and Dispose releases the components
 * container.
 */
namespace FTM.Sources.Views.Templates
{
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// G1.6 PersonalBibleSource view.
  /// </summary>
  [ToolboxItem(false)]
  internal class G1_6_PersonalBibleSourceView : SourceView
  {
    #region Component Designer generated code
    /// <summary>
    /// The BeginInit calls come before DataMember and the bindings are set, and EndInit comes
    /// after. Rows step down 26 pixels (3, 29, 55, …), and boxes start at x=110 to match
    /// LabelWidth.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.Label ownerSurnameLabel;
      System.Windows.Forms.Label ownerForenamesLabel;
      System.Windows.Forms.Label bibleInclusiveDatesLabel;
      System.Windows.Forms.Label bibleTitleLabel;
      System.Windows.Forms.Label publisherLabel;
      System.Windows.Forms.Label publicationPlaceLabel;
      System.Windows.Forms.Label datePublishedLabel;
      System.Windows.Forms.Label collectionLabel;
      this.ownerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.ownerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.bibleInclusiveDatesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.bibleTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.datePublishedHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      ownerSurnameLabel = new System.Windows.Forms.Label();
      ownerForenamesLabel = new System.Windows.Forms.Label();
      bibleInclusiveDatesLabel = new System.Windows.Forms.Label();
      bibleTitleLabel = new System.Windows.Forms.Label();
      publisherLabel = new System.Windows.Forms.Label();
      publicationPlaceLabel = new System.Windows.Forms.Label();
      datePublishedLabel = new System.Windows.Forms.Label();
      collectionLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      // 
      this.bindingSource.DataMember = "G1_6_PersonalBibleSource";      
      // 
      // ownerSurnameLabel
      // 
      ownerSurnameLabel.AutoSize = true;
      ownerSurnameLabel.Location = new System.Drawing.Point(3, 6);
      ownerSurnameLabel.Name = "ownerSurnameLabel";
      ownerSurnameLabel.Size = new System.Drawing.Size(84, 13);
      ownerSurnameLabel.TabIndex = 0;
      ownerSurnameLabel.Text = "Owner s&urname:";
      // 
      // ownerSurnameHintTextBox
      // 
      this.ownerSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerSurname", true));
      this.ownerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.ownerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.ownerSurnameHintTextBox.HintText = null;
      this.ownerSurnameHintTextBox.LeaveOnEnter = true;
      this.ownerSurnameHintTextBox.Location = new System.Drawing.Point(110, 3);
      this.ownerSurnameHintTextBox.Name = "ownerSurnameHintTextBox";
      this.ownerSurnameHintTextBox.PopupEnabled = true;
      this.ownerSurnameHintTextBox.ResetTextOnEscape = true;
      this.ownerSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.ownerSurnameHintTextBox.TabIndex = 1;
      // 
      // ownerForenamesLabel
      // 
      ownerForenamesLabel.AutoSize = true;
      ownerForenamesLabel.Location = new System.Drawing.Point(3, 32);
      ownerForenamesLabel.Name = "ownerForenamesLabel";
      ownerForenamesLabel.Size = new System.Drawing.Size(99, 13);
      ownerForenamesLabel.TabIndex = 2;
      ownerForenamesLabel.Text = "Owner &forename(s):";
      // 
      // ownerForenamesHintTextBox
      // 
      this.ownerForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerForenames", true));
      this.ownerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.ownerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.ownerForenamesHintTextBox.HintText = null;
      this.ownerForenamesHintTextBox.LeaveOnEnter = true;
      this.ownerForenamesHintTextBox.Location = new System.Drawing.Point(110, 29);
      this.ownerForenamesHintTextBox.Name = "ownerForenamesHintTextBox";
      this.ownerForenamesHintTextBox.PopupEnabled = true;
      this.ownerForenamesHintTextBox.ResetTextOnEscape = true;
      this.ownerForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.ownerForenamesHintTextBox.TabIndex = 3;
      // 
      // bibleInclusiveDatesLabel
      // 
      bibleInclusiveDatesLabel.AutoSize = true;
      bibleInclusiveDatesLabel.Location = new System.Drawing.Point(3, 58);
      bibleInclusiveDatesLabel.Name = "bibleInclusiveDatesLabel";
      bibleInclusiveDatesLabel.Size = new System.Drawing.Size(101, 13);
      bibleInclusiveDatesLabel.TabIndex = 4;
      bibleInclusiveDatesLabel.Text = "Dates of o&wnership:";
      // 
      // bibleInclusiveDatesHintTextBox
      // 
      this.bibleInclusiveDatesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "BibleInclusiveDates", true));
      this.bibleInclusiveDatesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.bibleInclusiveDatesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.bibleInclusiveDatesHintTextBox.HintText = null;
      this.bibleInclusiveDatesHintTextBox.LeaveOnEnter = true;
      this.bibleInclusiveDatesHintTextBox.Location = new System.Drawing.Point(110, 55);
      this.bibleInclusiveDatesHintTextBox.Name = "bibleInclusiveDatesHintTextBox";
      this.bibleInclusiveDatesHintTextBox.PopupEnabled = true;
      this.bibleInclusiveDatesHintTextBox.ResetTextOnEscape = true;
      this.bibleInclusiveDatesHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.bibleInclusiveDatesHintTextBox.TabIndex = 5;
      // 
      // bibleTitleLabel
      // 
      bibleTitleLabel.AutoSize = true;
      bibleTitleLabel.Location = new System.Drawing.Point(3, 84);
      bibleTitleLabel.Name = "bibleTitleLabel";
      bibleTitleLabel.Size = new System.Drawing.Size(52, 13);
      bibleTitleLabel.TabIndex = 6;
      bibleTitleLabel.Text = "Bible &title:";
      // 
      // bibleTitleHintTextBox
      // 
      this.bibleTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "BibleTitle", true));
      this.bibleTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.bibleTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.bibleTitleHintTextBox.HintText = null;
      this.bibleTitleHintTextBox.LeaveOnEnter = true;
      this.bibleTitleHintTextBox.Location = new System.Drawing.Point(110, 81);
      this.bibleTitleHintTextBox.Name = "bibleTitleHintTextBox";
      this.bibleTitleHintTextBox.PopupEnabled = true;
      this.bibleTitleHintTextBox.ResetTextOnEscape = true;
      this.bibleTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.bibleTitleHintTextBox.TabIndex = 7;
      // 
      // publisherLabel
      // 
      publisherLabel.AutoSize = true;
      publisherLabel.Location = new System.Drawing.Point(3, 110);
      publisherLabel.Name = "publisherLabel";
      publisherLabel.Size = new System.Drawing.Size(53, 13);
      publisherLabel.TabIndex = 8;
      publisherLabel.Text = "&Publisher:";
      // 
      // publisherHintTextBox
      // 
      this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
      this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.publisherHintTextBox.HintText = null;
      this.publisherHintTextBox.LeaveOnEnter = true;
      this.publisherHintTextBox.Location = new System.Drawing.Point(110, 107);
      this.publisherHintTextBox.Name = "publisherHintTextBox";
      this.publisherHintTextBox.PopupEnabled = true;
      this.publisherHintTextBox.ResetTextOnEscape = true;
      this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.publisherHintTextBox.TabIndex = 9;
      // 
      // publicationPlaceLabel
      // 
      publicationPlaceLabel.AutoSize = true;
      publicationPlaceLabel.Location = new System.Drawing.Point(3, 136);
      publicationPlaceLabel.Name = "publicationPlaceLabel";
      publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
      publicationPlaceLabel.TabIndex = 10;
      publicationPlaceLabel.Text = "Pu&blication place:";
      // 
      // publicationPlaceHintTextBox
      // 
      this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
      this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.publicationPlaceHintTextBox.HintText = null;
      this.publicationPlaceHintTextBox.LeaveOnEnter = true;
      this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(110, 133);
      this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
      this.publicationPlaceHintTextBox.PopupEnabled = true;
      this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
      this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.publicationPlaceHintTextBox.TabIndex = 11;
      // 
      // datePublishedLabel
      // 
      datePublishedLabel.AutoSize = true;
      datePublishedLabel.Location = new System.Drawing.Point(3, 162);
      datePublishedLabel.Name = "datePublishedLabel";
      datePublishedLabel.Size = new System.Drawing.Size(81, 13);
      datePublishedLabel.TabIndex = 12;
      datePublishedLabel.Text = "&Date published:";
      // 
      // datePublishedHintTextBox
      // 
      this.datePublishedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatePublished", true));
      this.datePublishedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.datePublishedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.datePublishedHintTextBox.HintText = null;
      this.datePublishedHintTextBox.LeaveOnEnter = true;
      this.datePublishedHintTextBox.Location = new System.Drawing.Point(110, 159);
      this.datePublishedHintTextBox.Name = "datePublishedHintTextBox";
      this.datePublishedHintTextBox.PopupEnabled = true;
      this.datePublishedHintTextBox.ResetTextOnEscape = true;
      this.datePublishedHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.datePublishedHintTextBox.TabIndex = 13;
      // 
      // collectionLabel
      // 
      collectionLabel.AutoSize = true;
      collectionLabel.Location = new System.Drawing.Point(3, 188);
      collectionLabel.Name = "collectionLabel";
      collectionLabel.Size = new System.Drawing.Size(56, 13);
      collectionLabel.TabIndex = 14;
      collectionLabel.Text = "Co&llection:";
      // 
      // collectionHintTextBox
      // 
      this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
      this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.collectionHintTextBox.HintText = null;
      this.collectionHintTextBox.LeaveOnEnter = true;
      this.collectionHintTextBox.Location = new System.Drawing.Point(110, 185);
      this.collectionHintTextBox.Name = "collectionHintTextBox";
      this.collectionHintTextBox.PopupEnabled = true;
      this.collectionHintTextBox.ResetTextOnEscape = true;
      this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.collectionHintTextBox.TabIndex = 15;
      // 
      // G1_6_PersonalBibleSourceView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(ownerSurnameLabel);
      this.Controls.Add(this.ownerSurnameHintTextBox);
      this.Controls.Add(ownerForenamesLabel);
      this.Controls.Add(this.ownerForenamesHintTextBox);
      this.Controls.Add(bibleInclusiveDatesLabel);
      this.Controls.Add(this.bibleInclusiveDatesHintTextBox);
      this.Controls.Add(bibleTitleLabel);
      this.Controls.Add(this.bibleTitleHintTextBox);
      this.Controls.Add(publisherLabel);
      this.Controls.Add(this.publisherHintTextBox);
      this.Controls.Add(publicationPlaceLabel);
      this.Controls.Add(this.publicationPlaceHintTextBox);
      this.Controls.Add(datePublishedLabel);
      this.Controls.Add(this.datePublishedHintTextBox);
      this.Controls.Add(collectionLabel);
      this.Controls.Add(this.collectionHintTextBox);
      this.LabelWidth = 110;
      this.Name = "G1_6_PersonalBibleSourceView";
      this.Size = new System.Drawing.Size(214, 209);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // disposing is false on the finalizer path, where managed objects must not be touched.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// Components.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Only the boxes are fields; the labels stay locals because nothing refers to them after
    /// setup.
    /// </summary>
    private FTM.Shared.Controls.HintTextBox ownerSurnameHintTextBox;
    private FTM.Shared.Controls.HintTextBox ownerForenamesHintTextBox;
    private FTM.Shared.Controls.HintTextBox bibleInclusiveDatesHintTextBox;
    private FTM.Shared.Controls.HintTextBox bibleTitleHintTextBox;
    private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
    private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
    private FTM.Shared.Controls.HintTextBox datePublishedHintTextBox;
    private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
    #region G1_6_PersonalBibleSourceView()
    /// <summary>
    /// Initializes a new instance of the G1_6_PersonalBibleSourceView class.
    /// </summary>
    public G1_6_PersonalBibleSourceView()
    {
      this.InitializeComponent();
    }
    #endregion
  }
}
