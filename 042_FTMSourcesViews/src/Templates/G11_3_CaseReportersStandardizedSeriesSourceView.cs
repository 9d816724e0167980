/*
 * Edits one source record through six label and HintTextBox rows, bound through the inherited
 * bindingSource to the G11_3_CaseReportersStandardizedSeriesSource member. Rows sit 26 pixels
 * apart, so the last box spans y 133 to 153 inside the 156-pixel-high control, and LabelWidth 109
 * equals the boxes' x offset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
  [ToolboxItem(false)]
  internal class G11_3_CaseReportersStandardizedSeriesSourceView : SourceView
  {
    #region Private fields

    private System.ComponentModel.IContainer components;
    private FTM.Shared.Controls.HintTextBox titleHintTextBox;
    private FTM.Shared.Controls.HintTextBox specificVolumesHintTextBox;
    private FTM.Shared.Controls.HintTextBox courtTermSubtitleHintTextBox;
    private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
    private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
    private FTM.Shared.Controls.HintTextBox yearHintTextBox;

    #endregion

    #region Constructor

    public G11_3_CaseReportersStandardizedSeriesSourceView()
    {
      // Sets DataMember and every binding between BeginInit and EndInit on bindingSource and
      // sources, so the fields are only usable after this call.
      this.InitializeComponent();
    }

    #endregion
    
    #region Dispose pattern

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if( disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
			this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label specificVolumesLabel = new System.Windows.Forms.Label();
			this.specificVolumesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label courtTermSubtitleLabel = new System.Windows.Forms.Label();
			this.courtTermSubtitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label publisherLabel = new System.Windows.Forms.Label();
			this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label publicationPlaceLabel = new System.Windows.Forms.Label();
			this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
			this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			this.bindingSource.DataMember = "G11_3_CaseReportersStandardizedSeriesSource";
			// 
			// titleLabel
			// 
			titleLabel.AutoSize = true;
			titleLabel.Location = new System.Drawing.Point(3, 6);
			titleLabel.Name = "titleLabel";
			titleLabel.Size = new System.Drawing.Size(30, 13);
			titleLabel.TabIndex = 0;
			titleLabel.Text = "&Title:";
			// 
			// titleHintTextBox
			// 
			this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
			this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.titleHintTextBox.LeaveOnEnter = true;
			this.titleHintTextBox.Location = new System.Drawing.Point(109, 3);
			this.titleHintTextBox.Name = "titleHintTextBox";
			this.titleHintTextBox.ResetTextOnEscape = true;
			this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.titleHintTextBox.TabIndex = 1;
			// 
			// specificVolumesLabel
			// 
			specificVolumesLabel.AutoSize = true;
			specificVolumesLabel.Location = new System.Drawing.Point(3, 32);
			specificVolumesLabel.Name = "specificVolumesLabel";
			specificVolumesLabel.Size = new System.Drawing.Size(96, 13);
			specificVolumesLabel.TabIndex = 2;
			specificVolumesLabel.Text = "Specific &volume(s):";
			// 
			// specificVolumesHintTextBox
			// 
			this.specificVolumesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SpecificVolumes", true));
			this.specificVolumesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.specificVolumesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.specificVolumesHintTextBox.LeaveOnEnter = true;
			this.specificVolumesHintTextBox.Location = new System.Drawing.Point(109, 29);
			this.specificVolumesHintTextBox.Name = "specificVolumesHintTextBox";
			this.specificVolumesHintTextBox.ResetTextOnEscape = true;
			this.specificVolumesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.specificVolumesHintTextBox.TabIndex = 3;
			// 
			// courtTermSubtitleLabel
			// 
			courtTermSubtitleLabel.AutoSize = true;
			courtTermSubtitleLabel.Location = new System.Drawing.Point(3, 58);
			courtTermSubtitleLabel.Name = "courtTermSubtitleLabel";
			courtTermSubtitleLabel.Size = new System.Drawing.Size(96, 13);
			courtTermSubtitleLabel.TabIndex = 4;
			courtTermSubtitleLabel.Text = "Co&urt term/subtitle:";
			// 
			// courtTermSubtitleHintTextBox
			// 
			this.courtTermSubtitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CourtTermSubtitle", true));
			this.courtTermSubtitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.courtTermSubtitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.courtTermSubtitleHintTextBox.LeaveOnEnter = true;
			this.courtTermSubtitleHintTextBox.Location = new System.Drawing.Point(109, 55);
			this.courtTermSubtitleHintTextBox.Name = "courtTermSubtitleHintTextBox";
			this.courtTermSubtitleHintTextBox.ResetTextOnEscape = true;
			this.courtTermSubtitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.courtTermSubtitleHintTextBox.TabIndex = 5;
			// 
			// publisherLabel
			// 
			publisherLabel.AutoSize = true;
			publisherLabel.Location = new System.Drawing.Point(3, 84);
			publisherLabel.Name = "publisherLabel";
			publisherLabel.Size = new System.Drawing.Size(53, 13);
			publisherLabel.TabIndex = 6;
			publisherLabel.Text = "&Publisher:";
			// 
			// publisherHintTextBox
			// 
			this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
			this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.publisherHintTextBox.LeaveOnEnter = true;
			this.publisherHintTextBox.Location = new System.Drawing.Point(109, 81);
			this.publisherHintTextBox.Name = "publisherHintTextBox";
			this.publisherHintTextBox.ResetTextOnEscape = true;
			this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.publisherHintTextBox.TabIndex = 7;
			// 
			// publicationPlaceLabel
			// 
			publicationPlaceLabel.AutoSize = true;
			publicationPlaceLabel.Location = new System.Drawing.Point(3, 110);
			publicationPlaceLabel.Name = "publicationPlaceLabel";
			publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
			publicationPlaceLabel.TabIndex = 8;
			publicationPlaceLabel.Text = "Pu&blication place:";
			// 
			// publicationPlaceHintTextBox
			// 
			this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
			this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.publicationPlaceHintTextBox.LeaveOnEnter = true;
			this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(109, 107);
			this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
			this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
			this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.publicationPlaceHintTextBox.TabIndex = 9;
			// 
			// yearLabel
			// 
			yearLabel.AutoSize = true;
			yearLabel.Location = new System.Drawing.Point(3, 136);
			yearLabel.Name = "yearLabel";
			yearLabel.Size = new System.Drawing.Size(32, 13);
			yearLabel.TabIndex = 10;
			yearLabel.Text = "&Year:";
			// 
			// yearHintTextBox
			// 
			this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
			this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.LeaveOnEnter = true;
			this.yearHintTextBox.Location = new System.Drawing.Point(109, 133);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.yearHintTextBox.TabIndex = 11;
			// 
			// G11_3_CaseReportersStandardizedSeriesSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(titleLabel);
			this.Controls.Add(this.titleHintTextBox);
			this.Controls.Add(specificVolumesLabel);
			this.Controls.Add(this.specificVolumesHintTextBox);
			this.Controls.Add(courtTermSubtitleLabel);
			this.Controls.Add(this.courtTermSubtitleHintTextBox);
			this.Controls.Add(publisherLabel);
			this.Controls.Add(this.publisherHintTextBox);
			this.Controls.Add(publicationPlaceLabel);
			this.Controls.Add(this.publicationPlaceHintTextBox);
			this.Controls.Add(yearLabel);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 109;
			this.Name = "G11_3_CaseReportersStandardizedSeriesSourceView";
			this.Size = new System.Drawing.Size(212, 156);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
    }

    #endregion
  }
}
