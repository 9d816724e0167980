using System.Windows.Forms;
using FTM.Shared;
using FTM.Sources;
using FTM.Sources.Data;

namespace FTM.Sources.Views.Templates
{
  using System.ComponentModel;
  using FTM.Shared.Controls;

  /// <summary>
  /// Displays source details for Newspaper article print edition.
  /// </summary>
  /// <seealso cref="FTM.Sources.SourceView" />
  [ToolboxItem(false)]
  internal class G12_7_NewspaperArticlePrintEditionSourceView : SourceView
  {
    #region Constructors

    public G12_7_NewspaperArticlePrintEditionSourceView()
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
      this.stateHintTextBox = new HintTextBox(this.components);
      this.cityHintTextBox = new HintTextBox(this.components);
      this.newspaperNameHintTextBox = new HintTextBox(this.components);
      this.issuesExaminedHintTextBox = new HintTextBox(this.components);
      System.Windows.Forms.Label stateLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label cityLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label newspaperNameLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label issuesExaminedLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      // 
      this.bindingSource.DataMember = "G12_7_NewspaperArticlePrintEditionSource" ;
      // 
      // stateLabel
      // 
      stateLabel.AutoSize = true;
      stateLabel.Location = new System.Drawing.Point(3, 6);
      stateLabel.Name = "stateLabel";
      stateLabel.Size = new System.Drawing.Size(35, 13);
      stateLabel.TabIndex = 0;
      stateLabel.Text = "S&tate:";
      // 
      // stateHintTextBox
      // 
      this.stateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "State", true));
      this.stateHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
      this.stateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.stateHintTextBox.LeaveOnEnter = true;
      this.stateHintTextBox.Location = new System.Drawing.Point(104, 3);
      this.stateHintTextBox.Name = "stateHintTextBox";
      this.stateHintTextBox.ResetTextOnEscape = true;
      this.stateHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.stateHintTextBox.TabIndex = 1;
      // 
      // cityLabel
      // 
      cityLabel.AutoSize = true;
      cityLabel.Location = new System.Drawing.Point(3, 32);
      cityLabel.Name = "cityLabel";
      cityLabel.Size = new System.Drawing.Size(27, 13);
      cityLabel.TabIndex = 2;
      cityLabel.Text = "C&ity:";
      // 
      // cityHintTextBox
      // 
      this.cityHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "City", true));
      this.cityHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
      this.cityHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.cityHintTextBox.LeaveOnEnter = true;
      this.cityHintTextBox.Location = new System.Drawing.Point(104, 29);
      this.cityHintTextBox.Name = "cityHintTextBox";
      this.cityHintTextBox.ResetTextOnEscape = true;
      this.cityHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.cityHintTextBox.TabIndex = 3;
      // 
      // newspaperNameLabel
      // 
      newspaperNameLabel.AutoSize = true;
      newspaperNameLabel.Location = new System.Drawing.Point(3, 58);
      newspaperNameLabel.Name = "newspaperNameLabel";
      newspaperNameLabel.Size = new System.Drawing.Size(93, 13);
      newspaperNameLabel.TabIndex = 4;
      newspaperNameLabel.Text = "Ne&wspaper name:";
      // 
      // newspaperNameHintTextBox
      // 
      this.newspaperNameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewspaperName", true));
      this.newspaperNameHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
      this.newspaperNameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.newspaperNameHintTextBox.LeaveOnEnter = true;
      this.newspaperNameHintTextBox.Location = new System.Drawing.Point(104, 55);
      this.newspaperNameHintTextBox.Name = "newspaperNameHintTextBox";
      this.newspaperNameHintTextBox.ResetTextOnEscape = true;
      this.newspaperNameHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.newspaperNameHintTextBox.TabIndex = 5;
      // 
      // issuesExaminedLabel
      // 
      issuesExaminedLabel.AutoSize = true;
      issuesExaminedLabel.Location = new System.Drawing.Point(3, 84);
      issuesExaminedLabel.Name = "issuesExaminedLabel";
      issuesExaminedLabel.Size = new System.Drawing.Size(88, 13);
      issuesExaminedLabel.TabIndex = 6;
      issuesExaminedLabel.Text = "Issues e&xamined:";
      // 
      // issuesExaminedHintTextBox
      // 
      this.issuesExaminedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "IssuesExamined", true));
      this.issuesExaminedHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
      this.issuesExaminedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.issuesExaminedHintTextBox.LeaveOnEnter = true;
      this.issuesExaminedHintTextBox.Location = new System.Drawing.Point(104, 81);
      this.issuesExaminedHintTextBox.Name = "issuesExaminedHintTextBox";
      this.issuesExaminedHintTextBox.ResetTextOnEscape = true;
      this.issuesExaminedHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.issuesExaminedHintTextBox.TabIndex = 7;
      // 
      // G12_7_NewspaperArticlePrintEditionSourceView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(stateLabel);
      this.Controls.Add(this.stateHintTextBox);
      this.Controls.Add(cityLabel);
      this.Controls.Add(this.cityHintTextBox);
      this.Controls.Add(newspaperNameLabel);
      this.Controls.Add(this.newspaperNameHintTextBox);
      this.Controls.Add(issuesExaminedLabel);
      this.Controls.Add(this.issuesExaminedHintTextBox);
      this.LabelWidth = 104;
      this.Name = "G12_7_NewspaperArticlePrintEditionSourceView";
      this.Size = new System.Drawing.Size(209, 106);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.ComponentModel.IContainer components = null;
    private FTM.Shared.Controls.HintTextBox stateHintTextBox;
    private FTM.Shared.Controls.HintTextBox cityHintTextBox;
    private FTM.Shared.Controls.HintTextBox newspaperNameHintTextBox;
    private FTM.Shared.Controls.HintTextBox issuesExaminedHintTextBox;
  }
}
