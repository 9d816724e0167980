/*
 * Edits one source record through eight label and HintTextBox rows, each box's Text bound through
 * the inherited bindingSource to a property of the G11_2_CaseReportersSeriesNamedForEditorSource
 * member. The constructor runs InitializeComponent, which also sets LabelWidth to 104, the same x
 * offset at which every box starts.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
  [ToolboxItem(false)]
  internal class G11_2_CaseReportersSeriesNamedForEditorSourceView : SourceView
  {
    #region Private fields

    /// <summary>
    /// Container passed to each HintTextBox constructor; Dispose releases whatever it holds.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private FTM.Shared.Controls.HintTextBox editorSurnameHintTextBox;
    private FTM.Shared.Controls.HintTextBox editorForenamesHintTextBox;
    private FTM.Shared.Controls.HintTextBox editorOtherHintTextBox;
    private FTM.Shared.Controls.HintTextBox titleHintTextBox;
    private FTM.Shared.Controls.HintTextBox numberOfVolumesHintTextBox;
    private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
    private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
    private FTM.Shared.Controls.HintTextBox yearHintTextBox;

    #endregion

    #region Constructor

    public G11_2_CaseReportersSeriesNamedForEditorSourceView()
    {
      this.InitializeComponent();
    }

    #endregion
    
    #region Dispose pattern

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // When disposing is false, as on the finalizer path, the container is left alone, but the
      // base call still runs.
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
			System.Windows.Forms.Label editorSurnameLabel = new System.Windows.Forms.Label();
			this.editorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label editorForenamesLabel = new System.Windows.Forms.Label();
			this.editorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label editorOtherLabel = new System.Windows.Forms.Label();
			this.editorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
			this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label numberOfVolumesLabel = new System.Windows.Forms.Label();
			this.numberOfVolumesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label publisherLabel = new System.Windows.Forms.Label();
			this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label publicationPlaceLabel = new System.Windows.Forms.Label();
			this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
			this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			this.bindingSource.DataMember = "G11_2_CaseReportersSeriesNamedForEditorSource";
			// 
			// editorSurnameLabel
			// 
			editorSurnameLabel.AutoSize = true;
			editorSurnameLabel.Location = new System.Drawing.Point(3, 6);
			editorSurnameLabel.Name = "editorSurnameLabel";
			editorSurnameLabel.Size = new System.Drawing.Size(80, 13);
			editorSurnameLabel.TabIndex = 0;
			editorSurnameLabel.Text = "Editor surn&ame:";
			// 
			// editorSurnameHintTextBox
			// 
			this.editorSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "EditorSurname", true));
			this.editorSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.editorSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.editorSurnameHintTextBox.HintText = null;
			this.editorSurnameHintTextBox.LeaveOnEnter = true;
			this.editorSurnameHintTextBox.Location = new System.Drawing.Point(104, 3);
			this.editorSurnameHintTextBox.Name = "editorSurnameHintTextBox";
			this.editorSurnameHintTextBox.PopupEnabled = true;
			this.editorSurnameHintTextBox.ResetTextOnEscape = true;
			this.editorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.editorSurnameHintTextBox.TabIndex = 1;
			// 
			// editorForenamesLabel
			// 
			editorForenamesLabel.AutoSize = true;
			editorForenamesLabel.Location = new System.Drawing.Point(3, 32);
			editorForenamesLabel.Name = "editorForenamesLabel";
			editorForenamesLabel.Size = new System.Drawing.Size(95, 13);
			editorForenamesLabel.TabIndex = 2;
			editorForenamesLabel.Text = "Editor &forename(s):";
			// 
			// editorForenamesHintTextBox
			// 
			this.editorForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "EditorForenames", true));
			this.editorForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.editorForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.editorForenamesHintTextBox.HintText = null;
			this.editorForenamesHintTextBox.LeaveOnEnter = true;
			this.editorForenamesHintTextBox.Location = new System.Drawing.Point(104, 29);
			this.editorForenamesHintTextBox.Name = "editorForenamesHintTextBox";
			this.editorForenamesHintTextBox.PopupEnabled = true;
			this.editorForenamesHintTextBox.ResetTextOnEscape = true;
			this.editorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.editorForenamesHintTextBox.TabIndex = 3;
			// 
			// editorOtherLabel
			// 
			editorOtherLabel.AutoSize = true;
			editorOtherLabel.Location = new System.Drawing.Point(3, 58);
			editorOtherLabel.Name = "editorOtherLabel";
			editorOtherLabel.Size = new System.Drawing.Size(76, 13);
			editorOtherLabel.TabIndex = 4;
			editorOtherLabel.Text = "O&ther editor(s):";
			// 
			// editorOtherHintTextBox
			// 
			this.editorOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "EditorOther", true));
			this.editorOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.editorOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.editorOtherHintTextBox.HintText = null;
			this.editorOtherHintTextBox.LeaveOnEnter = true;
			this.editorOtherHintTextBox.Location = new System.Drawing.Point(104, 55);
			this.editorOtherHintTextBox.Name = "editorOtherHintTextBox";
			this.editorOtherHintTextBox.PopupEnabled = true;
			this.editorOtherHintTextBox.ResetTextOnEscape = true;
			this.editorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.editorOtherHintTextBox.TabIndex = 5;
			// 
			// titleLabel
			// 
			titleLabel.AutoSize = true;
			titleLabel.Location = new System.Drawing.Point(3, 84);
			titleLabel.Name = "titleLabel";
			titleLabel.Size = new System.Drawing.Size(30, 13);
			titleLabel.TabIndex = 6;
			titleLabel.Text = "Tit&le:";
			// 
			// titleHintTextBox
			// 
			this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
			this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.titleHintTextBox.HintText = null;
			this.titleHintTextBox.LeaveOnEnter = true;
			this.titleHintTextBox.Location = new System.Drawing.Point(104, 81);
			this.titleHintTextBox.Name = "titleHintTextBox";
			this.titleHintTextBox.PopupEnabled = true;
			this.titleHintTextBox.ResetTextOnEscape = true;
			this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.titleHintTextBox.TabIndex = 7;
			// 
			// numberOfVolumesLabel
			// 
			numberOfVolumesLabel.AutoSize = true;
			numberOfVolumesLabel.Location = new System.Drawing.Point(3, 110);
			numberOfVolumesLabel.Name = "numberOfVolumesLabel";
			numberOfVolumesLabel.Size = new System.Drawing.Size(50, 13);
			numberOfVolumesLabel.TabIndex = 8;
			numberOfVolumesLabel.Text = "&Volumes:";
			// 
			// numberOfVolumesHintTextBox
			// 
			this.numberOfVolumesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfVolumes", true));
			this.numberOfVolumesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.numberOfVolumesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.numberOfVolumesHintTextBox.HintText = null;
			this.numberOfVolumesHintTextBox.LeaveOnEnter = true;
			this.numberOfVolumesHintTextBox.Location = new System.Drawing.Point(104, 107);
			this.numberOfVolumesHintTextBox.Name = "numberOfVolumesHintTextBox";
			this.numberOfVolumesHintTextBox.PopupEnabled = true;
			this.numberOfVolumesHintTextBox.ResetTextOnEscape = true;
			this.numberOfVolumesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.numberOfVolumesHintTextBox.TabIndex = 9;
			// 
			// publisherLabel
			// 
			publisherLabel.AutoSize = true;
			publisherLabel.Location = new System.Drawing.Point(3, 136);
			publisherLabel.Name = "publisherLabel";
			publisherLabel.Size = new System.Drawing.Size(53, 13);
			publisherLabel.TabIndex = 10;
			publisherLabel.Text = "&Publisher:";
			// 
			// publisherHintTextBox
			// 
			this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
			this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.publisherHintTextBox.HintText = null;
			this.publisherHintTextBox.LeaveOnEnter = true;
			this.publisherHintTextBox.Location = new System.Drawing.Point(104, 133);
			this.publisherHintTextBox.Name = "publisherHintTextBox";
			this.publisherHintTextBox.PopupEnabled = true;
			this.publisherHintTextBox.ResetTextOnEscape = true;
			this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.publisherHintTextBox.TabIndex = 11;
			// 
			// publicationPlaceLabel
			// 
			publicationPlaceLabel.AutoSize = true;
			publicationPlaceLabel.Location = new System.Drawing.Point(3, 162);
			publicationPlaceLabel.Name = "publicationPlaceLabel";
			publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
			publicationPlaceLabel.TabIndex = 12;
			publicationPlaceLabel.Text = "Pu&blication place:";
			// 
			// publicationPlaceHintTextBox
			// 
			this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
			this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.publicationPlaceHintTextBox.HintText = null;
			this.publicationPlaceHintTextBox.LeaveOnEnter = true;
			this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(104, 159);
			this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
			this.publicationPlaceHintTextBox.PopupEnabled = true;
			this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
			this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.publicationPlaceHintTextBox.TabIndex = 13;
			// 
			// yearLabel
			// 
			yearLabel.AutoSize = true;
			yearLabel.Location = new System.Drawing.Point(3, 188);
			yearLabel.Name = "yearLabel";
			yearLabel.Size = new System.Drawing.Size(32, 13);
			yearLabel.TabIndex = 14;
			yearLabel.Text = "&Year:";
			// 
			// yearHintTextBox
			// 
			this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
			this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintText = null;
			this.yearHintTextBox.LeaveOnEnter = true;
			this.yearHintTextBox.Location = new System.Drawing.Point(104, 185);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.PopupEnabled = true;
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.yearHintTextBox.TabIndex = 15;
			// 
			// G11_2_CaseReportersSeriesNamedForEditorSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(editorSurnameLabel);
			this.Controls.Add(this.editorSurnameHintTextBox);
			this.Controls.Add(editorForenamesLabel);
			this.Controls.Add(this.editorForenamesHintTextBox);
			this.Controls.Add(editorOtherLabel);
			this.Controls.Add(this.editorOtherHintTextBox);
			this.Controls.Add(titleLabel);
			this.Controls.Add(this.titleHintTextBox);
			this.Controls.Add(numberOfVolumesLabel);
			this.Controls.Add(this.numberOfVolumesHintTextBox);
			this.Controls.Add(publisherLabel);
			this.Controls.Add(this.publisherHintTextBox);
			this.Controls.Add(publicationPlaceLabel);
			this.Controls.Add(this.publicationPlaceHintTextBox);
			this.Controls.Add(yearLabel);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 104;
			this.Name = "G11_2_CaseReportersSeriesNamedForEditorSourceView";
			this.Size = new System.Drawing.Size(208, 209);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
    }

    #endregion
  }

}
