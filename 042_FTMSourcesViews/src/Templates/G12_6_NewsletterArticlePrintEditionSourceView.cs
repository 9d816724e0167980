using System.Windows.Forms;
using FTM.Shared;
using FTM.Sources;
using FTM.Sources.Data;

namespace FTM.Sources.Views.Templates
{
  using System.ComponentModel;
  using FTM.Shared.Controls;

  /// <summary>
  /// Displays source details for Newsletter article print edition.
  /// </summary>
  /// <seealso cref="FTM.Sources.SourceView" />
  [ToolboxItem(false)]
  internal class G12_6_NewsletterArticlePrintEditionSourceView : SourceView
  {
    #region Constructors

    public G12_6_NewsletterArticlePrintEditionSourceView()
    {
      InitializeComponent();
    }

    #endregion Constructors

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.authorSurnameHintTextBox = new HintTextBox(this.components);
      this.authorForenamesHintTextBox = new HintTextBox(this.components);
      this.authorOtherHintTextBox = new HintTextBox(this.components);
      this.articleTitleHintTextBox = new HintTextBox(this.components);
      this.newsletterTitleHintTextBox = new HintTextBox(this.components);
      this.newsletterVolumeHintTextBox = new HintTextBox(this.components);
      this.newsletterIssueDateHintTextBox = new HintTextBox(this.components);
      this.pagesHintTextBox = new HintTextBox(this.components);
      System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label authorForenamesLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label authorOtherLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label articleTitleLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label newsletterTitleLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label newsletterVolumeLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label newsletterIssueDateLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label pagesLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      // 
      this.bindingSource.DataMember = "G12_6_NewsletterArticlePrintEditionSource" ;
      // 
      // authorSurnameLabel
      // 
      authorSurnameLabel.AutoSize = true;
      authorSurnameLabel.Location = new System.Drawing.Point(3, 6);
      authorSurnameLabel.Name = "authorSurnameLabel";
      authorSurnameLabel.Size = new System.Drawing.Size(84, 13);
      authorSurnameLabel.TabIndex = 0;
      authorSurnameLabel.Text = "&Author surname:";
      // 
      // authorSurnameHintTextBox
      // 
      this.authorSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorSurname", true));
      this.authorSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.authorSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.authorSurnameHintTextBox.HintText = null;
      this.authorSurnameHintTextBox.LeaveOnEnter = true;
      this.authorSurnameHintTextBox.Location = new System.Drawing.Point(120, 3);
      this.authorSurnameHintTextBox.Name = "authorSurnameHintTextBox";
      this.authorSurnameHintTextBox.PopupEnabled = true;
      this.authorSurnameHintTextBox.ResetTextOnEscape = true;
      this.authorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.authorSurnameHintTextBox.TabIndex = 1;
      // 
      // authorForenamesLabel
      // 
      authorForenamesLabel.AutoSize = true;
      authorForenamesLabel.Location = new System.Drawing.Point(3, 32);
      authorForenamesLabel.Name = "authorForenamesLabel";
      authorForenamesLabel.Size = new System.Drawing.Size(99, 13);
      authorForenamesLabel.TabIndex = 2;
      authorForenamesLabel.Text = "Author &forename(s):";
      // 
      // authorForenamesHintTextBox
      // 
      this.authorForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorForenames", true));
      this.authorForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.authorForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.authorForenamesHintTextBox.HintText = null;
      this.authorForenamesHintTextBox.LeaveOnEnter = true;
      this.authorForenamesHintTextBox.Location = new System.Drawing.Point(120, 29);
      this.authorForenamesHintTextBox.Name = "authorForenamesHintTextBox";
      this.authorForenamesHintTextBox.PopupEnabled = true;
      this.authorForenamesHintTextBox.ResetTextOnEscape = true;
      this.authorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.authorForenamesHintTextBox.TabIndex = 3;
      // 
      // authorOtherLabel
      // 
      authorOtherLabel.AutoSize = true;
      authorOtherLabel.Location = new System.Drawing.Point(3, 58);
      authorOtherLabel.Name = "authorOtherLabel";
      authorOtherLabel.Size = new System.Drawing.Size(80, 13);
      authorOtherLabel.TabIndex = 4;
      authorOtherLabel.Text = "Other a&uthor(s):";
      // 
      // authorOtherHintTextBox
      // 
      this.authorOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorOther", true));
      this.authorOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.authorOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.authorOtherHintTextBox.HintText = null;
      this.authorOtherHintTextBox.LeaveOnEnter = true;
      this.authorOtherHintTextBox.Location = new System.Drawing.Point(120, 55);
      this.authorOtherHintTextBox.Name = "authorOtherHintTextBox";
      this.authorOtherHintTextBox.PopupEnabled = true;
      this.authorOtherHintTextBox.ResetTextOnEscape = true;
      this.authorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.authorOtherHintTextBox.TabIndex = 5;
      // 
      // articleTitleLabel
      // 
      articleTitleLabel.AutoSize = true;
      articleTitleLabel.Location = new System.Drawing.Point(3, 84);
      articleTitleLabel.Name = "articleTitleLabel";
      articleTitleLabel.Size = new System.Drawing.Size(58, 13);
      articleTitleLabel.TabIndex = 6;
      articleTitleLabel.Text = "Article &title:";
      // 
      // articleTitleHintTextBox
      // 
      this.articleTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ArticleTitle", true));
      this.articleTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.articleTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.articleTitleHintTextBox.HintText = null;
      this.articleTitleHintTextBox.LeaveOnEnter = true;
      this.articleTitleHintTextBox.Location = new System.Drawing.Point(120, 81);
      this.articleTitleHintTextBox.Name = "articleTitleHintTextBox";
      this.articleTitleHintTextBox.PopupEnabled = true;
      this.articleTitleHintTextBox.ResetTextOnEscape = true;
      this.articleTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.articleTitleHintTextBox.TabIndex = 7;
      // 
      // newsletterTitleLabel
      // 
      newsletterTitleLabel.AutoSize = true;
      newsletterTitleLabel.Location = new System.Drawing.Point(3, 110);
      newsletterTitleLabel.Name = "newsletterTitleLabel";
      newsletterTitleLabel.Size = new System.Drawing.Size(79, 13);
      newsletterTitleLabel.TabIndex = 8;
      newsletterTitleLabel.Text = "Ne&wsletter title:";
      // 
      // newsletterTitleHintTextBox
      // 
      this.newsletterTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewsletterTitle", true));
      this.newsletterTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.newsletterTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.newsletterTitleHintTextBox.HintText = null;
      this.newsletterTitleHintTextBox.LeaveOnEnter = true;
      this.newsletterTitleHintTextBox.Location = new System.Drawing.Point(120, 107);
      this.newsletterTitleHintTextBox.Name = "newsletterTitleHintTextBox";
      this.newsletterTitleHintTextBox.PopupEnabled = true;
      this.newsletterTitleHintTextBox.ResetTextOnEscape = true;
      this.newsletterTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.newsletterTitleHintTextBox.TabIndex = 9;
      // 
      // newsletterVolumeLabel
      // 
      newsletterVolumeLabel.AutoSize = true;
      newsletterVolumeLabel.Location = new System.Drawing.Point(3, 136);
      newsletterVolumeLabel.Name = "newsletterVolumeLabel";
      newsletterVolumeLabel.Size = new System.Drawing.Size(97, 13);
      newsletterVolumeLabel.TabIndex = 10;
      newsletterVolumeLabel.Text = "Newsletter &volume:";
      // 
      // newsletterVolumeHintTextBox
      // 
      this.newsletterVolumeHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewsletterVolume", true));
      this.newsletterVolumeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.newsletterVolumeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.newsletterVolumeHintTextBox.HintText = null;
      this.newsletterVolumeHintTextBox.LeaveOnEnter = true;
      this.newsletterVolumeHintTextBox.Location = new System.Drawing.Point(120, 133);
      this.newsletterVolumeHintTextBox.Name = "newsletterVolumeHintTextBox";
      this.newsletterVolumeHintTextBox.PopupEnabled = true;
      this.newsletterVolumeHintTextBox.ResetTextOnEscape = true;
      this.newsletterVolumeHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.newsletterVolumeHintTextBox.TabIndex = 11;
      // 
      // newsletterIssueDateLabel
      // 
      newsletterIssueDateLabel.AutoSize = true;
      newsletterIssueDateLabel.Location = new System.Drawing.Point(3, 162);
      newsletterIssueDateLabel.Name = "newsletterIssueDateLabel";
      newsletterIssueDateLabel.Size = new System.Drawing.Size(111, 13);
      newsletterIssueDateLabel.TabIndex = 12;
      newsletterIssueDateLabel.Text = "Newsletter &issue date:";
      // 
      // newsletterIssueDateHintTextBox
      // 
      this.newsletterIssueDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewsletterIssueDate", true));
      this.newsletterIssueDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.newsletterIssueDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.newsletterIssueDateHintTextBox.HintText = null;
      this.newsletterIssueDateHintTextBox.LeaveOnEnter = true;
      this.newsletterIssueDateHintTextBox.Location = new System.Drawing.Point(120, 159);
      this.newsletterIssueDateHintTextBox.Name = "newsletterIssueDateHintTextBox";
      this.newsletterIssueDateHintTextBox.PopupEnabled = true;
      this.newsletterIssueDateHintTextBox.ResetTextOnEscape = true;
      this.newsletterIssueDateHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.newsletterIssueDateHintTextBox.TabIndex = 13;
      // 
      // pagesLabel
      // 
      pagesLabel.AutoSize = true;
      pagesLabel.Location = new System.Drawing.Point(3, 188);
      pagesLabel.Name = "pagesLabel";
      pagesLabel.Size = new System.Drawing.Size(46, 13);
      pagesLabel.TabIndex = 14;
      pagesLabel.Text = "&Page(s):";
      // 
      // pagesHintTextBox
      // 
      this.pagesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Pages", true));
      this.pagesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.pagesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.pagesHintTextBox.HintText = null;
      this.pagesHintTextBox.LeaveOnEnter = true;
      this.pagesHintTextBox.Location = new System.Drawing.Point(120, 185);
      this.pagesHintTextBox.Name = "pagesHintTextBox";
      this.pagesHintTextBox.PopupEnabled = true;
      this.pagesHintTextBox.ResetTextOnEscape = true;
      this.pagesHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.pagesHintTextBox.TabIndex = 15;
      // 
      // G12_6_NewsletterArticlePrintEditionSourceView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(authorSurnameLabel);
      this.Controls.Add(this.authorSurnameHintTextBox);
      this.Controls.Add(authorForenamesLabel);
      this.Controls.Add(this.authorForenamesHintTextBox);
      this.Controls.Add(authorOtherLabel);
      this.Controls.Add(this.authorOtherHintTextBox);
      this.Controls.Add(articleTitleLabel);
      this.Controls.Add(this.articleTitleHintTextBox);
      this.Controls.Add(newsletterTitleLabel);
      this.Controls.Add(this.newsletterTitleHintTextBox);
      this.Controls.Add(newsletterVolumeLabel);
      this.Controls.Add(this.newsletterVolumeHintTextBox);
      this.Controls.Add(newsletterIssueDateLabel);
      this.Controls.Add(this.newsletterIssueDateHintTextBox);
      this.Controls.Add(pagesLabel);
      this.Controls.Add(this.pagesHintTextBox);
      this.LabelWidth = 120;
      this.Name = "G12_6_NewsletterArticlePrintEditionSourceView";
      this.Size = new System.Drawing.Size(223, 208);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.ComponentModel.IContainer components = null;
    private FTM.Shared.Controls.HintTextBox authorSurnameHintTextBox;
    private FTM.Shared.Controls.HintTextBox authorForenamesHintTextBox;
    private FTM.Shared.Controls.HintTextBox authorOtherHintTextBox;
    private FTM.Shared.Controls.HintTextBox articleTitleHintTextBox;
    private FTM.Shared.Controls.HintTextBox newsletterTitleHintTextBox;
    private FTM.Shared.Controls.HintTextBox newsletterVolumeHintTextBox;
    private FTM.Shared.Controls.HintTextBox newsletterIssueDateHintTextBox;
    private FTM.Shared.Controls.HintTextBox pagesHintTextBox;
  }
}
