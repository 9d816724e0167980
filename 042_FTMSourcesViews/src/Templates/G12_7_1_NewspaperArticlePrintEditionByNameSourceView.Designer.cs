using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
  /// <summary>
  /// Displays source details for Newspaper article print edition, cited by name.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class G12_7_1_NewspaperArticlePrintEditionByNameSourceView : SourceView
  {
    public G12_7_1_NewspaperArticlePrintEditionByNameSourceView()
    {
      InitializeComponent();
    }

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.newspaperNameHintTextBox = new HintTextBox(this.components);
      this.stateHintTextBox = new HintTextBox(this.components);
      this.cityHintTextBox = new HintTextBox(this.components);
      System.Windows.Forms.Label newspaperNameLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label stateLabel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label cityLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.newspaperNameHintTextBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.stateHintTextBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cityHintTextBox)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      //
      this.bindingSource.DataMember = "G12_7_1_NewspaperArticlePrintEditionByNameSource";
      // 
      // newspaperNameLabel
      // 
      newspaperNameLabel.AutoSize = true;
      newspaperNameLabel.Location = new System.Drawing.Point(3, 6);
      newspaperNameLabel.Name = "newspaperNameLabel";
      newspaperNameLabel.Size = new System.Drawing.Size(93, 13);
      newspaperNameLabel.TabIndex = 0;
      newspaperNameLabel.Text = "Ne&wspaper name:";
      // 
      // newspaperNameHintTextBox
      // 
      this.newspaperNameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewspaperName", true));
      this.newspaperNameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.newspaperNameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.newspaperNameHintTextBox.HintText = null;
      this.newspaperNameHintTextBox.LeaveOnEnter = true;
      this.newspaperNameHintTextBox.Location = new System.Drawing.Point(102, 3);
      this.newspaperNameHintTextBox.Name = "newspaperNameHintTextBox";
      this.newspaperNameHintTextBox.PopupEnabled = true;
      this.newspaperNameHintTextBox.ResetTextOnEscape = true;
      this.newspaperNameHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.newspaperNameHintTextBox.TabIndex = 1;
      // 
      // stateLabel
      // 
      stateLabel.AutoSize = true;
      stateLabel.Location = new System.Drawing.Point(3, 32);
      stateLabel.Name = "stateLabel";
      stateLabel.Size = new System.Drawing.Size(35, 13);
      stateLabel.TabIndex = 2;
      stateLabel.Text = "St&ate:";
      // 
      // stateHintTextBox
      // 
      this.stateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "State", true));
      this.stateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.stateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.stateHintTextBox.HintText = null;
      this.stateHintTextBox.LeaveOnEnter = true;
      this.stateHintTextBox.Location = new System.Drawing.Point(102, 29);
      this.stateHintTextBox.Name = "stateHintTextBox";
      this.stateHintTextBox.PopupEnabled = true;
      this.stateHintTextBox.ResetTextOnEscape = true;
      this.stateHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.stateHintTextBox.TabIndex = 3;
      // 
      // cityLabel
      // 
      cityLabel.AutoSize = true;
      cityLabel.Location = new System.Drawing.Point(3, 58);
      cityLabel.Name = "cityLabel";
      cityLabel.Size = new System.Drawing.Size(27, 13);
      cityLabel.TabIndex = 4;
      cityLabel.Text = "C&ity:";
      // 
      // cityHintTextBox
      // 
      this.cityHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "City", true));
      this.cityHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.cityHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.cityHintTextBox.HintText = null;
      this.cityHintTextBox.LeaveOnEnter = true;
      this.cityHintTextBox.Location = new System.Drawing.Point(102, 55);
      this.cityHintTextBox.Name = "cityHintTextBox";
      this.cityHintTextBox.PopupEnabled = true;
      this.cityHintTextBox.ResetTextOnEscape = true;
      this.cityHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.cityHintTextBox.TabIndex = 5;
      // 
      // G12_7_1_NewspaperArticlePrintEditionByNameSourceView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(newspaperNameLabel);
      this.Controls.Add(this.newspaperNameHintTextBox);
      this.Controls.Add(stateLabel);
      this.Controls.Add(this.stateHintTextBox);
      this.Controls.Add(cityLabel);
      this.Controls.Add(this.cityHintTextBox);
      this.LabelWidth = 102;
      this.Name = "G12_7_1_NewspaperArticlePrintEditionByNameSourceView";
      this.Size = new System.Drawing.Size(205, 77);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.newspaperNameHintTextBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.stateHintTextBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cityHintTextBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
    private HintTextBox newspaperNameHintTextBox;
    private HintTextBox stateHintTextBox;
    private HintTextBox cityHintTextBox;
  }
}
