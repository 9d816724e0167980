using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates;

[System.ComponentModel.ToolboxItem(false)]
partial class G11_10_CongressionalRecordsAcademicStyleSourceView
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	private HintTextBox seriesTitleHintTextBox;
	private HintTextBox congressHintTextBox;
	private HintTextBox sessionHintTextBox;
	private HintTextBox congressionalYearHintTextBox;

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

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
            this.components = new System.ComponentModel.Container();
            this.seriesTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.congressHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.sessionHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.congressionalYearHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            System.Windows.Forms.Label seriesTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label congressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label sessionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label congressionalYearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G11_10_CongressionalRecordsAcademicStyleSource";
            // 
            // seriesTitleLabel
            // 
            seriesTitleLabel.AutoSize = true;
            seriesTitleLabel.Location = new System.Drawing.Point(3, 6);
            seriesTitleLabel.Name = "seriesTitleLabel";
            seriesTitleLabel.Size = new System.Drawing.Size(58, 13);
            seriesTitleLabel.TabIndex = 0;
            seriesTitleLabel.Text = "Series &title:";
            // 
            // seriesTitleHintTextBox
            // 
            this.seriesTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesTitle", true));
            this.seriesTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.seriesTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesTitleHintTextBox.LeaveOnEnter = true;
            this.seriesTitleHintTextBox.Location = new System.Drawing.Point(110, 3);
            this.seriesTitleHintTextBox.Name = "seriesTitleHintTextBox";
            this.seriesTitleHintTextBox.ResetTextOnEscape = true;
            this.seriesTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesTitleHintTextBox.TabIndex = 1;
            // 
            // congressLabel
            // 
            congressLabel.AutoSize = true;
            congressLabel.Location = new System.Drawing.Point(3, 32);
            congressLabel.Name = "congressLabel";
            congressLabel.Size = new System.Drawing.Size(54, 13);
            congressLabel.TabIndex = 2;
            congressLabel.Text = "Congress:";
            // 
            // congressHintTextBox
            // 
            this.congressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Congress", true));
            this.congressHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.congressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.congressHintTextBox.LeaveOnEnter = true;
            this.congressHintTextBox.Location = new System.Drawing.Point(110, 29);
            this.congressHintTextBox.Name = "congressHintTextBox";
            this.congressHintTextBox.ResetTextOnEscape = true;
            this.congressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.congressHintTextBox.TabIndex = 3;
            // 
            // sessionLabel
            // 
            sessionLabel.AutoSize = true;
            sessionLabel.Location = new System.Drawing.Point(3, 58);
            sessionLabel.Name = "sessionLabel";
            sessionLabel.Size = new System.Drawing.Size(47, 13);
            sessionLabel.TabIndex = 4;
            sessionLabel.Text = "Sess&ion:";
            // 
            // sessionHintTextBox
            // 
            this.sessionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Session", true));
            this.sessionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.sessionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.sessionHintTextBox.LeaveOnEnter = true;
            this.sessionHintTextBox.Location = new System.Drawing.Point(110, 55);
            this.sessionHintTextBox.Name = "sessionHintTextBox";
            this.sessionHintTextBox.ResetTextOnEscape = true;
            this.sessionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.sessionHintTextBox.TabIndex = 5;
            // 
            // congressionalYearLabel
            // 
            congressionalYearLabel.AutoSize = true;
            congressionalYearLabel.Location = new System.Drawing.Point(3, 84);
            congressionalYearLabel.Name = "congressionalYearLabel";
            congressionalYearLabel.Size = new System.Drawing.Size(99, 13);
            congressionalYearLabel.TabIndex = 6;
            congressionalYearLabel.Text = "Congression&al year:";
            // 
            // congressionalYearHintTextBox
            // 
            this.congressionalYearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CongressionalYear", true));
            this.congressionalYearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.congressionalYearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.congressionalYearHintTextBox.LeaveOnEnter = true;
            this.congressionalYearHintTextBox.Location = new System.Drawing.Point(110, 81);
            this.congressionalYearHintTextBox.Name = "congressionalYearHintTextBox";
            this.congressionalYearHintTextBox.ResetTextOnEscape = true;
            this.congressionalYearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.congressionalYearHintTextBox.TabIndex = 7;
            // 
            // G11_10_CongressionalRecordsAcademicStyleSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(seriesTitleLabel);
            this.Controls.Add(this.seriesTitleHintTextBox);
            this.Controls.Add(congressLabel);
            this.Controls.Add(this.congressHintTextBox);
            this.Controls.Add(sessionLabel);
            this.Controls.Add(this.sessionHintTextBox);
            this.Controls.Add(congressionalYearLabel);
            this.Controls.Add(this.congressionalYearHintTextBox);
            this.LabelWidth = 110;
            this.Name = "G11_10_CongressionalRecordsAcademicStyleSourceView";
            this.Size = new System.Drawing.Size(212, 104);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

	}

	#endregion
}
