using System;

namespace FTM.UI.PublishModule
{
  [System.ComponentModel.ToolboxItem( false )]
  [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
  public class PublishDetailsEditOutlineDescendantReportView : FTM.UI.PublishModule.Views.BasePublishDetailsEditReportView
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
    private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
    private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
    private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
    private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.Label labelGenerations;
    private System.Windows.Forms.NumericUpDown spinGenerations;
    private System.Windows.Forms.CheckBox chkIncludeNumbers;
    private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
    private System.Windows.Forms.CheckBox checkBoxIncludeSpouses;
    private System.Windows.Forms.Label labelStartGenNumber;
    private System.Windows.Forms.NumericUpDown numericUpDownStartingGenNumber;
    private System.Windows.Forms.CheckBox checkBoxIncludeBD;
    private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
    private System.Windows.Forms.Button buttonResetChartTitle;
    private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
    private System.Windows.Forms.Label labelIndChar;
    private System.Windows.Forms.TextBox textBoxIndentationChar;
    private System.Windows.Forms.Label labelCharactersPerIndent;
    private System.Windows.Forms.NumericUpDown numericUpDownNumCharsPerIndent;
    private System.Windows.Forms.NumericUpDown numericUpDownNumBlankLines;
    private System.Windows.Forms.Label labelBlankLines;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox comboDescendants;
    private System.Windows.Forms.Label labelDescendants;
   
   
    public PublishDetailsEditOutlineDescendantReportView():base()
    {
      // Prevent extra report regenerations while initializing the UI
      bInitializing = true;
      try
      {
        InitializeComponent();

        InitToolStripEx( toolStripExChartOptionsStrip, toolStripButtonItemsToInclude,
                          toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null,
                          toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings );

        toolTipResetReportTitle.SetToolTip( buttonResetChartTitle, FTM.UI.PublishModule.Properties.Resources.ResetReportTitle );

      }
      finally
      {
        bInitializing = false;
      }
    }
    
    /// <summary>
    /// Activate the form
    /// </summary>
    public override void Activate()
    {
      if ( (bool) _presenter.WorkItem.RootWorkItem.State["BookMode"] )
      {
        toolStripButtonSaveChart.Enabled = false;
      }
      else
      {
        toolStripButtonSaveChart.Enabled = true;
      }
      base.Activate();
    }

    [Microsoft.Practices.ObjectBuilder.CreateNew]
    public FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter Presenter
    {
      set
      {
        _presenter = value;
        _presenter.View = this;

        watermarkControl.WorkItem = _presenter.WorkItem;
      }
    }

    protected override void LoadReport()
    {
      bInitializing = true;
      UpdateUI( _presenter.ReportOptions );
      base.LoadReport();    
      bInitializing = false;
    }

    /// <summary>
    /// Load the report options into the UI and update UI
    /// </summary>
    /// <param name="reportOptions">The report options</param>
    public override void UpdateUI( FTM.UI.PublishModule.Models.ReportOptions.BaseReportOptions reportOptions )
    {
      bInitializing = true;
  
      FTM.UI.PublishModule.Models.ReportOptions.OutlineDescendantReportOptions descReportOptions = reportOptions as FTM.UI.PublishModule.Models.ReportOptions.OutlineDescendantReportOptions;

      chkIncludeNumbers.Checked = descReportOptions.IncludeGenNumber;
      spinGenerations.Value = descReportOptions.NumGenerations;
      textBoxIndentationChar.Text = descReportOptions.IndentCharacter;
      checkBoxIncludeSpouses.Checked = descReportOptions.IncludeSpouses;
      numericUpDownStartingGenNumber.Value = descReportOptions.StartingGenerationNumber;
      checkBoxIncludeBD.Checked = descReportOptions.IncludeBirthDeathInfo;

      numericUpDownNumBlankLines.Value = descReportOptions.NumberOfBlanksLinesBetweenIndividuals;
      numericUpDownNumCharsPerIndent.Value = descReportOptions.NumberOfCharactersPerIndent;

      if ( (bool) _presenter.WorkItem.RootWorkItem.State["BookMode"] )
      {
        toolStripButtonSaveChart.Enabled = false;
      }
      else
      {
        toolStripButtonSaveChart.Enabled = true;
      }
      // Load the descendants if they have not been loaded yet.
      if ( descReportOptions.DescendantList == null )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).LoadDescendants(false, false);
      }

      UpdateDescendantList();

      base.UpdateUI( reportOptions );
      bInitializing = false;
    }

    public void UpdateDescendantList()
    {
      FTM.UI.PublishModule.Models.ReportOptions.OutlineDescendantReportOptions descReportOptions = _presenter.ReportOptions as FTM.UI.PublishModule.Models.ReportOptions.OutlineDescendantReportOptions;

      int which = 0;
      System.Collections.Generic.List<string> descList = new System.Collections.Generic.List<string>() { FTM.Shared.GlobalStrings.AllDescendants };

      foreach ( TaldaTor.Shared.Interfaces.IPerson indi in descReportOptions.DescendantList )
      {
        string name = indi.Name.ToString( "LFM" );

        string birthYear = ( indi.Birth != null && indi.Birth.Date != null ) ? indi.Birth.Date.Year.ToString() : string.Empty;
        string deathYear = ( indi.Death != null && indi.Death.Date != null ) ? indi.Death.Date.Year.ToString() : string.Empty;
        string yearString = string.Empty;
        if ( !string.IsNullOrEmpty( birthYear ) || !string.IsNullOrEmpty( deathYear ) )
        {
          yearString = string.Format( " ({0} - {1})", birthYear, deathYear );
        }
        descList.Add( string.Format( "{0}{1}", name, yearString ) );

        if ( descReportOptions.DescendantID == indi.ID )
        {
          which = descList.Count - 1;
        }
      }

      comboDescendants.DataSource = descList;
      comboDescendants.SelectedIndex = which;
    }

    private void spinGenerations_ValueChanged( object sender, EventArgs e )
    {
      if ( _presenter != null && !bInitializing )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).GenerationsChanged( spinGenerations.Value );
        GenerateReport();
      }
    }

    private void chkIncludeNumbers_CheckedChanged( object sender, EventArgs e )
    {
      if ( _presenter != null && !bInitializing )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).IncludeNumbersChanged( chkIncludeNumbers.Checked );
        GenerateReport();
      }
    }

    private void toolStripButtonFonts_Click( object sender, EventArgs e )
    {
      OnSelectFonts();
    }

    private void toolStripButtonPageSetup_Click( object sender, EventArgs e )
    {
      OnPageSetup();
    }

    private void toolStripButtonSaveChart_Click( object sender, EventArgs e )
    {
      OnSave( txtReportTitle.Text );
    }
    protected void toolStripButtonItemsToInclude_Click( object sender, EventArgs e )
    {
      OnSelectItemsToInclude();
    }

    private void textBoxIndentationChar_Leave(object sender, EventArgs e)
    {
      if ( _presenter != null && !bInitializing && ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).IndentCharChanged(textBoxIndentationChar.Text) )
      {
        GenerateReport();
      }
    }

    private void numericUpDownStartingGenNumber_ValueChanged(object sender, EventArgs e)
    {
      if ( (!bInitializing) && (_presenter != null) )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).StartingGenerationChanged( numericUpDownStartingGenNumber.Value );
        GenerateReport();
      }
    }

    private void checkBoxIncludeSpouses_CheckedChanged(object sender, EventArgs e)
    {
      if ( (!bInitializing) && (_presenter != null ) )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).IncludeSpousesChanged( checkBoxIncludeSpouses.Checked );
        GenerateReport();
      }
    }

    private void checkBoxIncludeBMD_CheckedChanged( object sender, EventArgs e )
    {
      if ( (!bInitializing) && (_presenter != null ) )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).IncludeBMDChanged( checkBoxIncludeBD.Checked );
        GenerateReport();
      }
    }

    private void toolStripButtonHeaderFooter_Click( object sender, EventArgs e )
    {
      OnChangeHeaderFooterOptions();
    }

    private void buttonResetChartTitle_Click(object sender, EventArgs e)
    {
      ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).ResetReportTitle();
      txtReportTitle.Text = _presenter.ReportTitle;
      GenerateReport();
    }

    private void toolStripButtonUseSettings_Click( object sender, EventArgs e )
    {
      OnUseSavedSettings();
    }

    private void toolStripButtonSaveSettings_Click( object sender, EventArgs e )
    {
      OnSaveSettings();
    }

    private void numericUpDownNumCharsPerIndent_ValueChanged(object sender, EventArgs e)
    {
      if ( !bInitializing && _presenter != null )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).HandleNumIndentCharsChanged(numericUpDownNumCharsPerIndent.Value);
        GenerateReport();
      }
    }

    private void numericUpDownNumBlankLines_ValueChanged(object sender, EventArgs e)
    {
      if ( !bInitializing && _presenter != null )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).HandleNumBlankLinesChanged(numericUpDownNumBlankLines.Value);
        GenerateReport();
      }
    }

    private void comboDescendants_ValueChanged( object sender, EventArgs e )
    {
      if ( !bInitializing && _presenter != null )
      {
        ((FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportViewPresenter)_presenter).HandleDescendantChanged( comboDescendants.SelectedIndex, !bInitializing );
        txtReportTitle.Text = _presenter.ReportTitle;
        GenerateReport();
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PublishDetailsEditOutlineDescendantReportView ) );
      this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
      this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.labelGenerations = new System.Windows.Forms.Label();
      this.spinGenerations = new System.Windows.Forms.NumericUpDown();
      this.chkIncludeNumbers = new System.Windows.Forms.CheckBox();
      this.checkBoxIncludeSpouses = new System.Windows.Forms.CheckBox();
      this.labelStartGenNumber = new System.Windows.Forms.Label();
      this.numericUpDownStartingGenNumber = new System.Windows.Forms.NumericUpDown();
      this.checkBoxIncludeBD = new System.Windows.Forms.CheckBox();
      this.buttonResetChartTitle = new System.Windows.Forms.Button();
      this.numericUpDownNumCharsPerIndent = new System.Windows.Forms.NumericUpDown();
      this.labelCharactersPerIndent = new System.Windows.Forms.Label();
      this.labelIndChar = new System.Windows.Forms.Label();
      this.textBoxIndentationChar = new System.Windows.Forms.TextBox();
      this.numericUpDownNumBlankLines = new System.Windows.Forms.NumericUpDown();
      this.labelBlankLines = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.comboDescendants = new System.Windows.Forms.ComboBox();
      this.labelDescendants = new System.Windows.Forms.Label();
      this.toolStripExChartOptionsStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartingGenNumber)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumCharsPerIndent)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumBlankLines)).BeginInit();
      this.SuspendLayout();
      // 
      // labelBackground
      // 
      resources.ApplyResources( this.labelBackground, "labelBackground" );
      // 
      // labelChartTitle
      // 
      resources.ApplyResources( this.labelChartTitle, "labelChartTitle" );
      // 
      // labelDivider
      // 
      resources.ApplyResources( this.labelDivider, "labelDivider" );
      this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      // 
      // chkPreparerInfo
      // 
      resources.ApplyResources( this.chkPreparerInfo, "chkPreparerInfo" );
      this.chkPreparerInfo.UseVisualStyleBackColor = true;
      // 
      // btnRestart
      // 
      resources.ApplyResources( this.btnRestart, "btnRestart" );
      this.btnRestart.UseVisualStyleBackColor = true;
      // 
      // formCreator
      // 
      resources.ApplyResources( this.formCreator, "formCreator" );
      // 
      // watermarkControl
      // 
      resources.ApplyResources( this.watermarkControl, "watermarkControl" );
      // 
      // txtReportTitle
      // 
      resources.ApplyResources( this.txtReportTitle, "txtReportTitle" );
      this.txtReportTitle.MinimumSize = new System.Drawing.Size( 100, 48 );
      // 
      // toolStripExChartOptionsStrip
      // 
      this.toolStripExChartOptionsStrip.ClickThrough = false;
      this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripExChartOptionsStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonItemsToInclude,
            this.toolStripButtonFonts,
            this.toolStripButtonHeaderFooter,
            this.toolStripSeparator1,
            this.toolStripButtonPageSetup,
            this.toolStripButtonSaveSettings,
            this.toolStripButtonUseSettings,
            this.toolStripButtonSaveChart,
            this.toolStripSeparator2} );
      resources.ApplyResources( this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip" );
      this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
      this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
      // 
      // toolStripButtonItemsToInclude
      // 
      this.toolStripButtonItemsToInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonItemsToInclude, "toolStripButtonItemsToInclude" );
      this.toolStripButtonItemsToInclude.Name = "toolStripButtonItemsToInclude";
      this.toolStripButtonItemsToInclude.Click += new System.EventHandler( this.toolStripButtonItemsToInclude_Click );
      // 
      // toolStripButtonFonts
      // 
      this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonFonts, "toolStripButtonFonts" );
      this.toolStripButtonFonts.Name = "toolStripButtonFonts";
      this.toolStripButtonFonts.Click += new System.EventHandler( this.toolStripButtonFonts_Click );
      // 
      // toolStripButtonHeaderFooter
      // 
      this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter" );
      this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
      this.toolStripButtonHeaderFooter.Click += new System.EventHandler( this.toolStripButtonHeaderFooter_Click );
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources( this.toolStripSeparator1, "toolStripSeparator1" );
      // 
      // toolStripButtonPageSetup
      // 
      this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonPageSetup, "toolStripButtonPageSetup" );
      this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
      this.toolStripButtonPageSetup.Click += new System.EventHandler( this.toolStripButtonPageSetup_Click );
      // 
      // toolStripButtonSaveSettings
      // 
      this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings" );
      this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
      this.toolStripButtonSaveSettings.Click += new System.EventHandler( this.toolStripButtonSaveSettings_Click );
      // 
      // toolStripButtonUseSettings
      // 
      this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonUseSettings, "toolStripButtonUseSettings" );
      this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
      this.toolStripButtonUseSettings.Click += new System.EventHandler( this.toolStripButtonUseSettings_Click );
      // 
      // toolStripButtonSaveChart
      // 
      this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources( this.toolStripButtonSaveChart, "toolStripButtonSaveChart" );
      this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
      this.toolStripButtonSaveChart.Click += new System.EventHandler( this.toolStripButtonSaveChart_Click );
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources( this.toolStripSeparator2, "toolStripSeparator2" );
      // 
      // labelGenerations
      // 
      resources.ApplyResources( this.labelGenerations, "labelGenerations" );
      this.labelGenerations.Name = "labelGenerations";
      // 
      // spinGenerations
      // 
      resources.ApplyResources( this.spinGenerations, "spinGenerations" );
      this.spinGenerations.Maximum = new decimal( new int[] {
            999,
            0,
            0,
            0} );
      this.spinGenerations.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
      this.spinGenerations.Name = "spinGenerations";
      this.spinGenerations.Value = new decimal( new int[] {
            99,
            0,
            0,
            0} );
      this.spinGenerations.ValueChanged += new System.EventHandler( this.spinGenerations_ValueChanged );
      // 
      // chkIncludeNumbers
      // 
      resources.ApplyResources( this.chkIncludeNumbers, "chkIncludeNumbers" );
      this.chkIncludeNumbers.Name = "chkIncludeNumbers";
      this.chkIncludeNumbers.UseVisualStyleBackColor = true;
      this.chkIncludeNumbers.CheckedChanged += new System.EventHandler( this.chkIncludeNumbers_CheckedChanged );
      // 
      // checkBoxIncludeSpouses
      // 
      resources.ApplyResources( this.checkBoxIncludeSpouses, "checkBoxIncludeSpouses" );
      this.checkBoxIncludeSpouses.Name = "checkBoxIncludeSpouses";
      this.checkBoxIncludeSpouses.UseVisualStyleBackColor = true;
      this.checkBoxIncludeSpouses.CheckedChanged += new System.EventHandler( this.checkBoxIncludeSpouses_CheckedChanged );
      // 
      // labelStartGenNumber
      // 
      resources.ApplyResources( this.labelStartGenNumber, "labelStartGenNumber" );
      this.labelStartGenNumber.Name = "labelStartGenNumber";
      // 
      // numericUpDownStartingGenNumber
      // 
      resources.ApplyResources( this.numericUpDownStartingGenNumber, "numericUpDownStartingGenNumber" );
      this.numericUpDownStartingGenNumber.Maximum = new decimal( new int[] {
            9999,
            0,
            0,
            0} );
      this.numericUpDownStartingGenNumber.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
      this.numericUpDownStartingGenNumber.Name = "numericUpDownStartingGenNumber";
      this.numericUpDownStartingGenNumber.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
      this.numericUpDownStartingGenNumber.ValueChanged += new System.EventHandler( this.numericUpDownStartingGenNumber_ValueChanged );
      // 
      // checkBoxIncludeBD
      // 
      resources.ApplyResources( this.checkBoxIncludeBD, "checkBoxIncludeBD" );
      this.checkBoxIncludeBD.Checked = true;
      this.checkBoxIncludeBD.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxIncludeBD.Name = "checkBoxIncludeBD";
      this.checkBoxIncludeBD.UseVisualStyleBackColor = true;
      this.checkBoxIncludeBD.CheckedChanged += new System.EventHandler( this.checkBoxIncludeBMD_CheckedChanged );
      // 
      // buttonResetChartTitle
      // 
      resources.ApplyResources( this.buttonResetChartTitle, "buttonResetChartTitle" );
      this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
      this.buttonResetChartTitle.Name = "buttonResetChartTitle";
      this.buttonResetChartTitle.UseVisualStyleBackColor = true;
      this.buttonResetChartTitle.Click += new System.EventHandler( this.buttonResetChartTitle_Click );
      // 
      // numericUpDownNumCharsPerIndent
      // 
      resources.ApplyResources( this.numericUpDownNumCharsPerIndent, "numericUpDownNumCharsPerIndent" );
      this.numericUpDownNumCharsPerIndent.Name = "numericUpDownNumCharsPerIndent";
      this.numericUpDownNumCharsPerIndent.ValueChanged += new System.EventHandler( this.numericUpDownNumCharsPerIndent_ValueChanged );
      // 
      // labelCharactersPerIndent
      // 
      resources.ApplyResources( this.labelCharactersPerIndent, "labelCharactersPerIndent" );
      this.labelCharactersPerIndent.Name = "labelCharactersPerIndent";
      // 
      // labelIndChar
      // 
      resources.ApplyResources( this.labelIndChar, "labelIndChar" );
      this.labelIndChar.Name = "labelIndChar";
      // 
      // textBoxIndentationChar
      // 
      resources.ApplyResources( this.textBoxIndentationChar, "textBoxIndentationChar" );
      this.textBoxIndentationChar.Name = "textBoxIndentationChar";
      this.textBoxIndentationChar.Leave += new System.EventHandler( this.textBoxIndentationChar_Leave );
      // 
      // numericUpDownNumBlankLines
      // 
      resources.ApplyResources( this.numericUpDownNumBlankLines, "numericUpDownNumBlankLines" );
      this.numericUpDownNumBlankLines.Maximum = new decimal( new int[] {
            20,
            0,
            0,
            0} );
      this.numericUpDownNumBlankLines.Name = "numericUpDownNumBlankLines";
      this.numericUpDownNumBlankLines.ValueChanged += new System.EventHandler( this.numericUpDownNumBlankLines_ValueChanged );
      // 
      // labelBlankLines
      // 
      resources.ApplyResources( this.labelBlankLines, "labelBlankLines" );
      this.labelBlankLines.Name = "labelBlankLines";
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources( this.label2, "label2" );
      this.label2.Name = "label2";
      // 
      // label3
      // 
      resources.ApplyResources( this.label3, "label3" );
      this.label3.Name = "label3";
      // 
      // label4
      // 
      resources.ApplyResources( this.label4, "label4" );
      this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label4.Name = "label4";
      // 
      // label5
      // 
      resources.ApplyResources( this.label5, "label5" );
      this.label5.Name = "label5";
      // 
      // comboDescendants
      // 
      resources.ApplyResources( this.comboDescendants, "comboDescendants" );
      this.comboDescendants.DropDownHeight = 400;
      this.comboDescendants.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboDescendants.DropDownWidth = 178;
      this.comboDescendants.FormattingEnabled = true;
      this.comboDescendants.Items.AddRange( new object[] {
            resources.GetString("comboDescendants.Items"),
            resources.GetString("comboDescendants.Items1")} );
      this.comboDescendants.Name = "comboDescendants";
      this.comboDescendants.SelectedIndexChanged += new System.EventHandler( this.comboDescendants_ValueChanged );
      // 
      // labelDescendants
      // 
      resources.ApplyResources( this.labelDescendants, "labelDescendants" );
      this.labelDescendants.Name = "labelDescendants";
      // 
      // PublishDetailsEditOutlineDescendantReportView
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add( this.labelDescendants );
      this.Controls.Add( this.comboDescendants );
      this.Controls.Add( this.label5 );
      this.Controls.Add( this.numericUpDownNumBlankLines );
      this.Controls.Add( this.label3 );
      this.Controls.Add( this.labelBlankLines );
      this.Controls.Add( this.label4 );
      this.Controls.Add( this.numericUpDownNumCharsPerIndent );
      this.Controls.Add( this.label2 );
      this.Controls.Add( this.labelCharactersPerIndent );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.labelIndChar );
      this.Controls.Add( this.textBoxIndentationChar );
      this.Controls.Add( this.buttonResetChartTitle );
      this.Controls.Add( this.checkBoxIncludeBD );
      this.Controls.Add( this.numericUpDownStartingGenNumber );
      this.Controls.Add( this.labelStartGenNumber );
      this.Controls.Add( this.labelChartTitle );
      this.Controls.Add( this.labelDivider );
      this.Controls.Add( this.checkBoxIncludeSpouses );
      this.Controls.Add( this.chkIncludeNumbers );
      this.Controls.Add( this.spinGenerations );
      this.Controls.Add( this.labelGenerations );
      this.Controls.Add( this.btnRestart );
      this.Controls.Add( this.formCreator );
      this.Controls.Add( this.watermarkControl );
      this.Controls.Add( this.txtReportTitle );
      this.Controls.Add( this.chkPreparerInfo );
      this.Controls.Add( this.toolStripExChartOptionsStrip );
      this.Controls.Add( this.labelBackground );
      this.Name = "PublishDetailsEditOutlineDescendantReportView";
      resources.ApplyResources( this, "$this" );
      this.Controls.SetChildIndex( this.labelBackground, 0 );
      this.Controls.SetChildIndex( this.toolStripExChartOptionsStrip, 0 );
      this.Controls.SetChildIndex( this.chkPreparerInfo, 0 );
      this.Controls.SetChildIndex( this.txtReportTitle, 0 );
      this.Controls.SetChildIndex( this.watermarkControl, 0 );
      this.Controls.SetChildIndex( this.formCreator, 0 );
      this.Controls.SetChildIndex( this.btnRestart, 0 );
      this.Controls.SetChildIndex( this.labelGenerations, 0 );
      this.Controls.SetChildIndex( this.spinGenerations, 0 );
      this.Controls.SetChildIndex( this.chkIncludeNumbers, 0 );
      this.Controls.SetChildIndex( this.checkBoxIncludeSpouses, 0 );
      this.Controls.SetChildIndex( this.labelDivider, 0 );
      this.Controls.SetChildIndex( this.labelChartTitle, 0 );
      this.Controls.SetChildIndex( this.labelStartGenNumber, 0 );
      this.Controls.SetChildIndex( this.numericUpDownStartingGenNumber, 0 );
      this.Controls.SetChildIndex( this.checkBoxIncludeBD, 0 );
      this.Controls.SetChildIndex( this.buttonResetChartTitle, 0 );
      this.Controls.SetChildIndex( this.textBoxIndentationChar, 0 );
      this.Controls.SetChildIndex( this.labelIndChar, 0 );
      this.Controls.SetChildIndex( this.label1, 0 );
      this.Controls.SetChildIndex( this.labelCharactersPerIndent, 0 );
      this.Controls.SetChildIndex( this.label2, 0 );
      this.Controls.SetChildIndex( this.numericUpDownNumCharsPerIndent, 0 );
      this.Controls.SetChildIndex( this.label4, 0 );
      this.Controls.SetChildIndex( this.labelBlankLines, 0 );
      this.Controls.SetChildIndex( this.label3, 0 );
      this.Controls.SetChildIndex( this.numericUpDownNumBlankLines, 0 );
      this.Controls.SetChildIndex( this.label5, 0 );
      this.Controls.SetChildIndex( this.comboDescendants, 0 );
      this.Controls.SetChildIndex( this.labelDescendants, 0 );
      this.toolStripExChartOptionsStrip.ResumeLayout( false );
      this.toolStripExChartOptionsStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartingGenNumber)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumCharsPerIndent)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumBlankLines)).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    #endregion
  }
}
