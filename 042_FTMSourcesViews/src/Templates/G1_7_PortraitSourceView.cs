/*
 * Shows a portrait source as five label and hint text box rows. Each box's Text is bound to a
 * property of the G1_7_PortraitSource member of the inherited bindingSource. It follows the same
 * setup and dispose pattern as the other source views.
 */
namespace FTM.Sources.Views.Templates
{
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// G1.7 PortraitSource view.
  /// </summary>
  [ToolboxItem(false)]
  internal class G1_7_PortraitSourceView : SourceView
  {
    #region Component Designer generated code
    /// <summary>
    /// Boxes start at x=113, which LabelWidth repeats, and rows step 26 pixels from y=3. Tab
    /// indexes alternate label then box, so each label's &amp; mnemonic moves focus to its box.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.Label subjectSurnameLabel;
      System.Windows.Forms.Label subjectForenamesLabel;
      System.Windows.Forms.Label subjectOtherLabel;
      System.Windows.Forms.Label creationDateLabel;
      System.Windows.Forms.Label collectionLabel;
      this.subjectSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.subjectForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.subjectOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.creationDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
      subjectSurnameLabel = new System.Windows.Forms.Label();
      subjectForenamesLabel = new System.Windows.Forms.Label();
      subjectOtherLabel = new System.Windows.Forms.Label();
      creationDateLabel = new System.Windows.Forms.Label();
      collectionLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      // 
      this.bindingSource.DataMember = "G1_7_PortraitSource";      
      // 
      // subjectSurnameLabel
      // 
      subjectSurnameLabel.AutoSize = true;
      subjectSurnameLabel.Location = new System.Drawing.Point(3, 6);
      subjectSurnameLabel.Name = "subjectSurnameLabel";
      subjectSurnameLabel.Size = new System.Drawing.Size(89, 13);
      subjectSurnameLabel.TabIndex = 0;
      subjectSurnameLabel.Text = "S&ubject surname:";
      // 
      // subjectSurnameHintTextBox
      // 
      this.subjectSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubjectSurname", true));
      this.subjectSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.subjectSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.subjectSurnameHintTextBox.HintText = null;
      this.subjectSurnameHintTextBox.LeaveOnEnter = true;
      this.subjectSurnameHintTextBox.Location = new System.Drawing.Point(113, 3);
      this.subjectSurnameHintTextBox.Name = "subjectSurnameHintTextBox";
      this.subjectSurnameHintTextBox.PopupEnabled = true;
      this.subjectSurnameHintTextBox.ResetTextOnEscape = true;
      this.subjectSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.subjectSurnameHintTextBox.TabIndex = 1;
      // 
      // subjectForenamesLabel
      // 
      subjectForenamesLabel.AutoSize = true;
      subjectForenamesLabel.Location = new System.Drawing.Point(3, 32);
      subjectForenamesLabel.Name = "subjectForenamesLabel";
      subjectForenamesLabel.Size = new System.Drawing.Size(104, 13);
      subjectForenamesLabel.TabIndex = 2;
      subjectForenamesLabel.Text = "Subject &forename(s):";
      // 
      // subjectForenamesHintTextBox
      // 
      this.subjectForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubjectForenames", true));
      this.subjectForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.subjectForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.subjectForenamesHintTextBox.HintText = null;
      this.subjectForenamesHintTextBox.LeaveOnEnter = true;
      this.subjectForenamesHintTextBox.Location = new System.Drawing.Point(113, 29);
      this.subjectForenamesHintTextBox.Name = "subjectForenamesHintTextBox";
      this.subjectForenamesHintTextBox.PopupEnabled = true;
      this.subjectForenamesHintTextBox.ResetTextOnEscape = true;
      this.subjectForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.subjectForenamesHintTextBox.TabIndex = 3;
      // 
      // subjectOtherLabel
      // 
      subjectOtherLabel.AutoSize = true;
      subjectOtherLabel.Location = new System.Drawing.Point(3, 58);
      subjectOtherLabel.Name = "subjectOtherLabel";
      subjectOtherLabel.Size = new System.Drawing.Size(84, 13);
      subjectOtherLabel.TabIndex = 4;
      subjectOtherLabel.Text = "O&ther subject(s):";
      // 
      // subjectOtherHintTextBox
      // 
      this.subjectOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubjectOther", true));
      this.subjectOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.subjectOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.subjectOtherHintTextBox.HintText = null;
      this.subjectOtherHintTextBox.LeaveOnEnter = true;
      this.subjectOtherHintTextBox.Location = new System.Drawing.Point(113, 55);
      this.subjectOtherHintTextBox.Name = "subjectOtherHintTextBox";
      this.subjectOtherHintTextBox.PopupEnabled = true;
      this.subjectOtherHintTextBox.ResetTextOnEscape = true;
      this.subjectOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.subjectOtherHintTextBox.TabIndex = 5;
      // 
      // creationDateLabel
      // 
      creationDateLabel.AutoSize = true;
      creationDateLabel.Location = new System.Drawing.Point(3, 84);
      creationDateLabel.Name = "creationDateLabel";
      creationDateLabel.Size = new System.Drawing.Size(73, 13);
      creationDateLabel.TabIndex = 6;
      creationDateLabel.Text = "Creation &date:";
      // 
      // creationDateHintTextBox
      // 
      this.creationDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreationDate", true));
      this.creationDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.creationDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.creationDateHintTextBox.HintText = null;
      this.creationDateHintTextBox.LeaveOnEnter = true;
      this.creationDateHintTextBox.Location = new System.Drawing.Point(113, 81);
      this.creationDateHintTextBox.Name = "creationDateHintTextBox";
      this.creationDateHintTextBox.PopupEnabled = true;
      this.creationDateHintTextBox.ResetTextOnEscape = true;
      this.creationDateHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.creationDateHintTextBox.TabIndex = 7;
      // 
      // collectionLabel
      // 
      collectionLabel.AutoSize = true;
      collectionLabel.Location = new System.Drawing.Point(3, 110);
      collectionLabel.Name = "collectionLabel";
      collectionLabel.Size = new System.Drawing.Size(56, 13);
      collectionLabel.TabIndex = 8;
      collectionLabel.Text = "Co&llection:";
      // 
      // collectionHintTextBox
      // 
      this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
      this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.collectionHintTextBox.HintText = null;
      this.collectionHintTextBox.LeaveOnEnter = true;
      this.collectionHintTextBox.Location = new System.Drawing.Point(113, 107);
      this.collectionHintTextBox.Name = "collectionHintTextBox";
      this.collectionHintTextBox.PopupEnabled = true;
      this.collectionHintTextBox.ResetTextOnEscape = true;
      this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.collectionHintTextBox.TabIndex = 9;
      // 
      // G1_7_PortraitSourceView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(subjectSurnameLabel);
      this.Controls.Add(this.subjectSurnameHintTextBox);
      this.Controls.Add(subjectForenamesLabel);
      this.Controls.Add(this.subjectForenamesHintTextBox);
      this.Controls.Add(subjectOtherLabel);
      this.Controls.Add(this.subjectOtherHintTextBox);
      this.Controls.Add(creationDateLabel);
      this.Controls.Add(this.creationDateHintTextBox);
      this.Controls.Add(collectionLabel);
      this.Controls.Add(this.collectionHintTextBox);
      this.LabelWidth = 113;
      this.Name = "G1_7_PortraitSourceView";
      this.Size = new System.Drawing.Size(217, 131);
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
      // The container is only touched on the explicit dispose path, not from a finalizer.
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
    private FTM.Shared.Controls.HintTextBox subjectSurnameHintTextBox;
    private FTM.Shared.Controls.HintTextBox subjectForenamesHintTextBox;
    private FTM.Shared.Controls.HintTextBox subjectOtherHintTextBox;
    private FTM.Shared.Controls.HintTextBox creationDateHintTextBox;
    private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
    #region G1_7_PortraitSourceView()
    /// <summary>
    /// Initializes a new instance of the G1_7_PortraitSourceView class.
    /// </summary>
    public G1_7_PortraitSourceView()
    {
      this.InitializeComponent();
    }
    #endregion
  }
}
