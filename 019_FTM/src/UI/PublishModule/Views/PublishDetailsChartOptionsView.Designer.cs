namespace FTM.UI.PublishModule.Views
{
    partial class PublishDetailsChartOptionsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (_workItem != null)
                {
                    _workItem.Items.Remove(chartNodeInfo1);
                    _workItem.Items.Remove(descendantSelector);
                }

                if (imageSelectionAndLayout1 != null)
                {
                    imageSelectionAndLayout1.ImageChanged -= this.ImageControl_ImageSelectionChange;
                }

                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsChartOptionsView));
            this.textBoxChartTitle = new System.Windows.Forms.TextBox();
            this.imageListSpacing = new System.Windows.Forms.ImageList(this.components);
            this.imageListVerticalAlignment = new System.Windows.Forms.ImageList(this.components);
            this.labelChartTitle = new System.Windows.Forms.Label();
            this.labelLayout = new System.Windows.Forms.Label();
            this.labelOverlap = new System.Windows.Forms.Label();
            this.labelSpacing = new System.Windows.Forms.Label();
            this.labelVerticalAlign = new System.Windows.Forms.Label();
            this.labelGenerations = new System.Windows.Forms.Label();
            this.labelTotalGenerations = new System.Windows.Forms.Label();
            this.labelPerPage = new System.Windows.Forms.Label();
            this.checkBoxCenterTreeOnPage = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeEmptyBranches = new System.Windows.Forms.CheckBox();
            this.checkBoxShowGenerationLabels = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeDuplicateAncestorLines = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeSiblingsOfPrimaryIndividual = new System.Windows.Forms.CheckBox();
            this.checkBoxBoxesOverlapPageBreaks = new System.Windows.Forms.CheckBox();
            this.buttonChartLayout = new System.Windows.Forms.Button();
            this.imageListOverlap = new System.Windows.Forms.ImageList(this.components);
            this.imageListLayout = new System.Windows.Forms.ImageList(this.components);
            this.labelBackground = new System.Windows.Forms.Label();
            this.labelPictures = new System.Windows.Forms.Label();
            this.comboBoxPictureSelector = new System.Windows.Forms.ComboBox();
            this.labelPictureDimension = new System.Windows.Forms.Label();
            this.comboBoxPicturePosition = new System.Windows.Forms.ComboBox();
            this.checkBoxUseSilhouettes = new System.Windows.Forms.CheckBox();
            this.panelChartTitle = new System.Windows.Forms.Panel();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.panelLayout = new System.Windows.Forms.Panel();
            this.panelForLayoutStuff = new System.Windows.Forms.Panel();
            this.comboBoxLayout = new FTM.UI.Common.ComboBoxWithIcon();
            this.panelOverlap = new System.Windows.Forms.Panel();
            this.comboBoxOverlap = new FTM.UI.Common.ComboBoxWithIcon();
            this.panelSpacing = new System.Windows.Forms.Panel();
            this.buttonReApplySpacing = new System.Windows.Forms.Button();
            this.comboBoxSpacing = new FTM.UI.Common.ComboBoxWithIcon();
            this.panelAlignNodes = new System.Windows.Forms.Panel();
            this.comboBoxVerticalAlign = new FTM.UI.Common.ComboBoxWithIcon();
            this.panelGenerations = new System.Windows.Forms.Panel();
            this.numericUpDownGenerations = new FTM.UI.Common.NumericUpDownEx();
            this.numericUpDownGenerationsPerPage = new FTM.UI.Common.NumericUpDownEx();
            this.panelGenerationsHourglass = new System.Windows.Forms.Panel();
            this.flowLayoutPanelHourglassSubFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.panelGenerationsAncestors = new System.Windows.Forms.Panel();
            this.labelHourglassAncestors = new System.Windows.Forms.Label();
            this.numericUpDownHourglassAncestors = new FTM.UI.Common.NumericUpDownEx();
            this.panelGenerationsDescendants = new System.Windows.Forms.Panel();
            this.labelHourglassDescendants = new System.Windows.Forms.Label();
            this.numericUpDownHourglassDescendants = new FTM.UI.Common.NumericUpDownEx();
            this.labelGenerationsHourglass = new System.Windows.Forms.Label();
            this.panelDescendants = new System.Windows.Forms.Panel();
            this.labelDescendants = new System.Windows.Forms.Label();
            this.descendantSelector = new FTM.UI.PublishModule.Views.Controls.DescendantSelector();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.imageSelectionAndLayout1 = new FTM.UI.PublishModule.Views.Controls.ImageGadgetSelector();
            this.panelPictures = new System.Windows.Forms.Panel();
            this.comboBoxPictureLocation = new System.Windows.Forms.ComboBox();
            this.textBoxPictureDimension = new FTM.UI.Common.NumericTextBox();
            this.checkBoxIncludeSpousesOfPrimaryIndividual = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeUnrelatedIndividuals = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanelAllControls = new System.Windows.Forms.FlowLayoutPanel();
            this.panelDivider = new System.Windows.Forms.Panel();
            this.checkBoxLastGenerationVertical = new System.Windows.Forms.CheckBox();
            this.checkBoxRootNodeAtOrigin = new System.Windows.Forms.CheckBox();
            this.panelSpanAngle = new System.Windows.Forms.Panel();
            this.radioButton360Span = new System.Windows.Forms.RadioButton();
            this.radioButton45Span = new System.Windows.Forms.RadioButton();
            this.radioButton90Span = new System.Windows.Forms.RadioButton();
            this.radioButton135Span = new System.Windows.Forms.RadioButton();
            this.radioButton180Span = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonResetChart = new System.Windows.Forms.Button();
            this.buttonGenerateChart = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelForChartNodeInfo = new System.Windows.Forms.Panel();
            this.chartNodeInfo1 = new FTM.UI.PublishModule.Views.Controls.ChartNodeInfo();
            this.toolTipChartTitleReset = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripInsertImage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertFromMediaCollectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.insertTextBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonBoxAndLineStyles = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonInsertImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.panelChartTitle.SuspendLayout();
            this.panelLayout.SuspendLayout();
            this.panelForLayoutStuff.SuspendLayout();
            this.panelOverlap.SuspendLayout();
            this.panelSpacing.SuspendLayout();
            this.panelAlignNodes.SuspendLayout();
            this.panelGenerations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerationsPerPage)).BeginInit();
            this.panelGenerationsHourglass.SuspendLayout();
            this.flowLayoutPanelHourglassSubFlow.SuspendLayout();
            this.panelGenerationsAncestors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHourglassAncestors)).BeginInit();
            this.panelGenerationsDescendants.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHourglassDescendants)).BeginInit();
            this.panelDescendants.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.panelPictures.SuspendLayout();
            this.flowLayoutPanelAllControls.SuspendLayout();
            this.panelSpanAngle.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelForChartNodeInfo.SuspendLayout();
            this.contextMenuStripInsertImage.SuspendLayout();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxChartTitle
            // 
            resources.ApplyResources(this.textBoxChartTitle, "textBoxChartTitle");
            this.textBoxChartTitle.Name = "textBoxChartTitle";
            this.textBoxChartTitle.Leave += new System.EventHandler(this.textBoxChartTitle_Leave);
            // 
            // imageListSpacing
            // 
            this.imageListSpacing.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSpacing.ImageStream")));
            this.imageListSpacing.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSpacing.Images.SetKeyName(0, "publish_spacingPerfect.png");
            this.imageListSpacing.Images.SetKeyName(1, "publish_spacingCollapsed.png");
            this.imageListSpacing.Images.SetKeyName(2, "publish_spacingSquished.png");
            this.imageListSpacing.Images.SetKeyName(3, "publish_spacingCustom.png");
            // 
            // imageListVerticalAlignment
            // 
            this.imageListVerticalAlignment.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListVerticalAlignment.ImageStream")));
            this.imageListVerticalAlignment.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListVerticalAlignment.Images.SetKeyName(0, "publish_valignTop.png");
            this.imageListVerticalAlignment.Images.SetKeyName(1, "publish_valignCenter.png");
            this.imageListVerticalAlignment.Images.SetKeyName(2, "publish_valignBezier.png");
            this.imageListVerticalAlignment.Images.SetKeyName(3, "publish_valignStraight.png");
            // 
            // labelChartTitle
            // 
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            this.labelChartTitle.Name = "labelChartTitle";
            // 
            // labelLayout
            // 
            resources.ApplyResources(this.labelLayout, "labelLayout");
            this.labelLayout.Name = "labelLayout";
            // 
            // labelOverlap
            // 
            resources.ApplyResources(this.labelOverlap, "labelOverlap");
            this.labelOverlap.Name = "labelOverlap";
            // 
            // labelSpacing
            // 
            resources.ApplyResources(this.labelSpacing, "labelSpacing");
            this.labelSpacing.Name = "labelSpacing";
            // 
            // labelVerticalAlign
            // 
            resources.ApplyResources(this.labelVerticalAlign, "labelVerticalAlign");
            this.labelVerticalAlign.Name = "labelVerticalAlign";
            // 
            // labelGenerations
            // 
            resources.ApplyResources(this.labelGenerations, "labelGenerations");
            this.labelGenerations.Name = "labelGenerations";
            // 
            // labelTotalGenerations
            // 
            resources.ApplyResources(this.labelTotalGenerations, "labelTotalGenerations");
            this.labelTotalGenerations.Name = "labelTotalGenerations";
            // 
            // labelPerPage
            // 
            resources.ApplyResources(this.labelPerPage, "labelPerPage");
            this.labelPerPage.Name = "labelPerPage";
            // 
            // checkBoxCenterTreeOnPage
            // 
            resources.ApplyResources(this.checkBoxCenterTreeOnPage, "checkBoxCenterTreeOnPage");
            this.checkBoxCenterTreeOnPage.Name = "checkBoxCenterTreeOnPage";
            this.checkBoxCenterTreeOnPage.UseVisualStyleBackColor = true;
            this.checkBoxCenterTreeOnPage.CheckedChanged += new System.EventHandler(this.checkBoxCenterTreeOnPage_CheckedChanged);
            // 
            // checkBoxIncludeEmptyBranches
            // 
            resources.ApplyResources(this.checkBoxIncludeEmptyBranches, "checkBoxIncludeEmptyBranches");
            this.checkBoxIncludeEmptyBranches.Name = "checkBoxIncludeEmptyBranches";
            this.checkBoxIncludeEmptyBranches.UseVisualStyleBackColor = true;
            this.checkBoxIncludeEmptyBranches.CheckedChanged += new System.EventHandler(this.checkBoxIncludeEmptyBranches_CheckedChanged);
            // 
            // checkBoxShowGenerationLabels
            // 
            resources.ApplyResources(this.checkBoxShowGenerationLabels, "checkBoxShowGenerationLabels");
            this.checkBoxShowGenerationLabels.Name = "checkBoxShowGenerationLabels";
            this.checkBoxShowGenerationLabels.UseVisualStyleBackColor = true;
            this.checkBoxShowGenerationLabels.CheckedChanged += new System.EventHandler(this.checkBoxShowGenerationLabels_CheckedChanged);
            // 
            // checkBoxIncludeDuplicateAncestorLines
            // 
            resources.ApplyResources(this.checkBoxIncludeDuplicateAncestorLines, "checkBoxIncludeDuplicateAncestorLines");
            this.checkBoxIncludeDuplicateAncestorLines.Name = "checkBoxIncludeDuplicateAncestorLines";
            this.checkBoxIncludeDuplicateAncestorLines.UseVisualStyleBackColor = true;
            this.checkBoxIncludeDuplicateAncestorLines.CheckedChanged += new System.EventHandler(this.checkBoxIncludeDuplicateAncestorLines_CheckedChanged);
            // 
            // checkBoxIncludeSiblingsOfPrimaryIndividual
            // 
            resources.ApplyResources(this.checkBoxIncludeSiblingsOfPrimaryIndividual, "checkBoxIncludeSiblingsOfPrimaryIndividual");
            this.checkBoxIncludeSiblingsOfPrimaryIndividual.Name = "checkBoxIncludeSiblingsOfPrimaryIndividual";
            this.checkBoxIncludeSiblingsOfPrimaryIndividual.UseVisualStyleBackColor = true;
            this.checkBoxIncludeSiblingsOfPrimaryIndividual.CheckedChanged += new System.EventHandler(this.checkBoxIncludeSiblingsOfPrimaryIndividual_CheckedChanged);
            // 
            // checkBoxBoxesOverlapPageBreaks
            // 
            resources.ApplyResources(this.checkBoxBoxesOverlapPageBreaks, "checkBoxBoxesOverlapPageBreaks");
            this.checkBoxBoxesOverlapPageBreaks.Name = "checkBoxBoxesOverlapPageBreaks";
            this.checkBoxBoxesOverlapPageBreaks.UseVisualStyleBackColor = true;
            this.checkBoxBoxesOverlapPageBreaks.CheckedChanged += new System.EventHandler(this.checkBoxBoxesOverlapPageBreaks_CheckedChanged);
            // 
            // buttonChartLayout
            // 
            resources.ApplyResources(this.buttonChartLayout, "buttonChartLayout");
            this.buttonChartLayout.Name = "buttonChartLayout";
            this.buttonChartLayout.UseVisualStyleBackColor = true;
            this.buttonChartLayout.Click += new System.EventHandler(this.buttonChartLayout_Click);
            // 
            // imageListOverlap
            // 
            this.imageListOverlap.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOverlap.ImageStream")));
            this.imageListOverlap.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOverlap.Images.SetKeyName(0, "publish_overlapColumns.png");
            this.imageListOverlap.Images.SetKeyName(1, "publish_overlapRootOnly.png");
            this.imageListOverlap.Images.SetKeyName(2, "publish_overlapNone.png");
            this.imageListOverlap.Images.SetKeyName(3, "publish_overlapFishtail.png");
            // 
            // imageListLayout
            // 
            this.imageListLayout.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLayout.ImageStream")));
            this.imageListLayout.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLayout.Images.SetKeyName(0, "publish_layoutBook.png");
            this.imageListLayout.Images.SetKeyName(1, "publish_layoutPoster.png");
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
            this.labelBackground.Name = "labelBackground";
            // 
            // labelPictures
            // 
            resources.ApplyResources(this.labelPictures, "labelPictures");
            this.labelPictures.Name = "labelPictures";
            // 
            // comboBoxPictureSelector
            // 
            resources.ApplyResources(this.comboBoxPictureSelector, "comboBoxPictureSelector");
            this.comboBoxPictureSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPictureSelector.FormattingEnabled = true;
            this.comboBoxPictureSelector.Items.AddRange(new object[] {
            resources.GetString("comboBoxPictureSelector.Items"),
            resources.GetString("comboBoxPictureSelector.Items1"),
            resources.GetString("comboBoxPictureSelector.Items2")});
            this.comboBoxPictureSelector.Name = "comboBoxPictureSelector";
            this.comboBoxPictureSelector.SelectedIndexChanged += new System.EventHandler(this.comboBoxPictureSelector_SelectedIndexChanged);
            // 
            // labelPictureDimension
            // 
            resources.ApplyResources(this.labelPictureDimension, "labelPictureDimension");
            this.labelPictureDimension.Name = "labelPictureDimension";
            // 
            // comboBoxPicturePosition
            // 
            resources.ApplyResources(this.comboBoxPicturePosition, "comboBoxPicturePosition");
            this.comboBoxPicturePosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPicturePosition.FormattingEnabled = true;
            this.comboBoxPicturePosition.Items.AddRange(new object[] {
            resources.GetString("comboBoxPicturePosition.Items"),
            resources.GetString("comboBoxPicturePosition.Items1"),
            resources.GetString("comboBoxPicturePosition.Items2"),
            resources.GetString("comboBoxPicturePosition.Items3")});
            this.comboBoxPicturePosition.Name = "comboBoxPicturePosition";
            this.comboBoxPicturePosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxPicturePosition_SelectedIndexChanged);
            // 
            // checkBoxUseSilhouettes
            // 
            resources.ApplyResources(this.checkBoxUseSilhouettes, "checkBoxUseSilhouettes");
            this.checkBoxUseSilhouettes.Name = "checkBoxUseSilhouettes";
            this.toolTipChartTitleReset.SetToolTip(this.checkBoxUseSilhouettes, resources.GetString("checkBoxUseSilhouettes.ToolTip"));
            this.checkBoxUseSilhouettes.UseVisualStyleBackColor = true;
            this.checkBoxUseSilhouettes.CheckedChanged += new System.EventHandler(this.checkBoxUseSilhouettes_CheckedChanged);
            // 
            // panelChartTitle
            // 
            resources.ApplyResources(this.panelChartTitle, "panelChartTitle");
            this.panelChartTitle.Controls.Add(this.buttonResetChartTitle);
            this.panelChartTitle.Controls.Add(this.textBoxChartTitle);
            this.panelChartTitle.Controls.Add(this.labelChartTitle);
            this.panelChartTitle.Name = "panelChartTitle";
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // panelLayout
            // 
            resources.ApplyResources(this.panelLayout, "panelLayout");
            this.panelLayout.Controls.Add(this.panelForLayoutStuff);
            this.panelLayout.Controls.Add(this.labelLayout);
            this.panelLayout.Name = "panelLayout";
            // 
            // panelForLayoutStuff
            // 
            resources.ApplyResources(this.panelForLayoutStuff, "panelForLayoutStuff");
            this.panelForLayoutStuff.Controls.Add(this.comboBoxLayout);
            this.panelForLayoutStuff.Controls.Add(this.buttonChartLayout);
            this.panelForLayoutStuff.Name = "panelForLayoutStuff";
            // 
            // comboBoxLayout
            // 
            resources.ApplyResources(this.comboBoxLayout, "comboBoxLayout");
            this.comboBoxLayout.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLayout.FormattingEnabled = true;
            this.comboBoxLayout.ImageList = this.imageListLayout;
            this.comboBoxLayout.Items.AddRange(new object[] {
            resources.GetString("comboBoxLayout.Items"),
            resources.GetString("comboBoxLayout.Items1")});
            this.comboBoxLayout.Name = "comboBoxLayout";
            this.comboBoxLayout.SelectedIndexChanged += new System.EventHandler(this.comboBoxLayout_SelectedIndexChanged);
            // 
            // panelOverlap
            // 
            resources.ApplyResources(this.panelOverlap, "panelOverlap");
            this.panelOverlap.Controls.Add(this.comboBoxOverlap);
            this.panelOverlap.Controls.Add(this.labelOverlap);
            this.panelOverlap.Name = "panelOverlap";
            // 
            // comboBoxOverlap
            // 
            resources.ApplyResources(this.comboBoxOverlap, "comboBoxOverlap");
            this.comboBoxOverlap.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxOverlap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOverlap.FormattingEnabled = true;
            this.comboBoxOverlap.ImageList = this.imageListOverlap;
            this.comboBoxOverlap.Items.AddRange(new object[] {
            resources.GetString("comboBoxOverlap.Items"),
            resources.GetString("comboBoxOverlap.Items1"),
            resources.GetString("comboBoxOverlap.Items2"),
            resources.GetString("comboBoxOverlap.Items3")});
            this.comboBoxOverlap.Name = "comboBoxOverlap";
            this.comboBoxOverlap.SelectedIndexChanged += new System.EventHandler(this.comboBoxOverlap_SelectedIndexChanged);
            // 
            // panelSpacing
            // 
            resources.ApplyResources(this.panelSpacing, "panelSpacing");
            this.panelSpacing.Controls.Add(this.buttonReApplySpacing);
            this.panelSpacing.Controls.Add(this.comboBoxSpacing);
            this.panelSpacing.Controls.Add(this.labelSpacing);
            this.panelSpacing.Name = "panelSpacing";
            // 
            // buttonReApplySpacing
            // 
            resources.ApplyResources(this.buttonReApplySpacing, "buttonReApplySpacing");
            this.buttonReApplySpacing.Image = FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonReApplySpacing.Name = "buttonReApplySpacing";
            this.toolTipChartTitleReset.SetToolTip(this.buttonReApplySpacing, resources.GetString("buttonReApplySpacing.ToolTip"));
            this.buttonReApplySpacing.UseVisualStyleBackColor = true;
            this.buttonReApplySpacing.Click += new System.EventHandler(this.buttonReApplySpacing_Click);
            // 
            // comboBoxSpacing
            // 
            resources.ApplyResources(this.comboBoxSpacing, "comboBoxSpacing");
            this.comboBoxSpacing.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxSpacing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpacing.FormattingEnabled = true;
            this.comboBoxSpacing.ImageList = this.imageListSpacing;
            this.comboBoxSpacing.Items.AddRange(new object[] {
            resources.GetString("comboBoxSpacing.Items"),
            resources.GetString("comboBoxSpacing.Items1"),
            resources.GetString("comboBoxSpacing.Items2"),
            resources.GetString("comboBoxSpacing.Items3")});
            this.comboBoxSpacing.Name = "comboBoxSpacing";
            this.comboBoxSpacing.SelectedIndexChanged += new System.EventHandler(this.comboBoxSpacing_SelectedIndexChanged);
            // 
            // panelAlignNodes
            // 
            resources.ApplyResources(this.panelAlignNodes, "panelAlignNodes");
            this.panelAlignNodes.Controls.Add(this.comboBoxVerticalAlign);
            this.panelAlignNodes.Controls.Add(this.labelVerticalAlign);
            this.panelAlignNodes.Name = "panelAlignNodes";
            // 
            // comboBoxVerticalAlign
            // 
            resources.ApplyResources(this.comboBoxVerticalAlign, "comboBoxVerticalAlign");
            this.comboBoxVerticalAlign.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxVerticalAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVerticalAlign.FormattingEnabled = true;
            this.comboBoxVerticalAlign.ImageList = this.imageListVerticalAlignment;
            this.comboBoxVerticalAlign.Items.AddRange(new object[] {
            resources.GetString("comboBoxVerticalAlign.Items"),
            resources.GetString("comboBoxVerticalAlign.Items1"),
            resources.GetString("comboBoxVerticalAlign.Items2"),
            resources.GetString("comboBoxVerticalAlign.Items3")});
            this.comboBoxVerticalAlign.Name = "comboBoxVerticalAlign";
            this.comboBoxVerticalAlign.SelectedIndexChanged += new System.EventHandler(this.comboBoxVerticalAlign_SelectedIndexChanged);
            // 
            // panelGenerations
            // 
            resources.ApplyResources(this.panelGenerations, "panelGenerations");
            this.panelGenerations.Controls.Add(this.labelTotalGenerations);
            this.panelGenerations.Controls.Add(this.labelPerPage);
            this.panelGenerations.Controls.Add(this.numericUpDownGenerations);
            this.panelGenerations.Controls.Add(this.numericUpDownGenerationsPerPage);
            this.panelGenerations.Controls.Add(this.labelGenerations);
            this.panelGenerations.Name = "panelGenerations";
            // 
            // numericUpDownGenerations
            // 
            this.numericUpDownGenerations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownGenerations, "numericUpDownGenerations");
            this.numericUpDownGenerations.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownGenerations.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownGenerations.MouseWheelEnabled = true;
            this.numericUpDownGenerations.Name = "numericUpDownGenerations";
            this.numericUpDownGenerations.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownGenerations.ValueChanged += new System.EventHandler(this.numericUpDownGenerations_ValueChanged);
            this.numericUpDownGenerations.EnabledChanged += new System.EventHandler(this.numericUpDownGenerations_EnabledChanged);
            // 
            // numericUpDownGenerationsPerPage
            // 
            this.numericUpDownGenerationsPerPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownGenerationsPerPage, "numericUpDownGenerationsPerPage");
            this.numericUpDownGenerationsPerPage.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownGenerationsPerPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownGenerationsPerPage.MouseWheelEnabled = true;
            this.numericUpDownGenerationsPerPage.Name = "numericUpDownGenerationsPerPage";
            this.numericUpDownGenerationsPerPage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownGenerationsPerPage.ValueChanged += new System.EventHandler(this.numericUpDownGenerationsPerPage_ValueChanged);
            this.numericUpDownGenerationsPerPage.EnabledChanged += new System.EventHandler(this.numericUpDownGenerationsPerPage_EnabledChanged);
            // 
            // panelGenerationsHourglass
            // 
            resources.ApplyResources(this.panelGenerationsHourglass, "panelGenerationsHourglass");
            this.panelGenerationsHourglass.Controls.Add(this.flowLayoutPanelHourglassSubFlow);
            this.panelGenerationsHourglass.Controls.Add(this.labelGenerationsHourglass);
            this.panelGenerationsHourglass.Name = "panelGenerationsHourglass";
            // 
            // flowLayoutPanelHourglassSubFlow
            // 
            resources.ApplyResources(this.flowLayoutPanelHourglassSubFlow, "flowLayoutPanelHourglassSubFlow");
            this.flowLayoutPanelHourglassSubFlow.Controls.Add(this.panelGenerationsAncestors);
            this.flowLayoutPanelHourglassSubFlow.Controls.Add(this.panelGenerationsDescendants);
            this.flowLayoutPanelHourglassSubFlow.Name = "flowLayoutPanelHourglassSubFlow";
            // 
            // panelGenerationsAncestors
            // 
            this.panelGenerationsAncestors.Controls.Add(this.labelHourglassAncestors);
            this.panelGenerationsAncestors.Controls.Add(this.numericUpDownHourglassAncestors);
            resources.ApplyResources(this.panelGenerationsAncestors, "panelGenerationsAncestors");
            this.panelGenerationsAncestors.Name = "panelGenerationsAncestors";
            // 
            // labelHourglassAncestors
            // 
            resources.ApplyResources(this.labelHourglassAncestors, "labelHourglassAncestors");
            this.labelHourglassAncestors.Name = "labelHourglassAncestors";
            // 
            // numericUpDownHourglassAncestors
            // 
            this.numericUpDownHourglassAncestors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownHourglassAncestors, "numericUpDownHourglassAncestors");
            this.numericUpDownHourglassAncestors.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownHourglassAncestors.MouseWheelEnabled = true;
            this.numericUpDownHourglassAncestors.Name = "numericUpDownHourglassAncestors";
            this.numericUpDownHourglassAncestors.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHourglassAncestors.ValueChanged += new System.EventHandler(this.numericUpDownHourglassAncestors_ValueChanged);
            // 
            // panelGenerationsDescendants
            // 
            this.panelGenerationsDescendants.Controls.Add(this.labelHourglassDescendants);
            this.panelGenerationsDescendants.Controls.Add(this.numericUpDownHourglassDescendants);
            resources.ApplyResources(this.panelGenerationsDescendants, "panelGenerationsDescendants");
            this.panelGenerationsDescendants.Name = "panelGenerationsDescendants";
            // 
            // labelHourglassDescendants
            // 
            resources.ApplyResources(this.labelHourglassDescendants, "labelHourglassDescendants");
            this.labelHourglassDescendants.Name = "labelHourglassDescendants";
            // 
            // numericUpDownHourglassDescendants
            // 
            this.numericUpDownHourglassDescendants.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownHourglassDescendants, "numericUpDownHourglassDescendants");
            this.numericUpDownHourglassDescendants.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownHourglassDescendants.MouseWheelEnabled = true;
            this.numericUpDownHourglassDescendants.Name = "numericUpDownHourglassDescendants";
            this.numericUpDownHourglassDescendants.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHourglassDescendants.ValueChanged += new System.EventHandler(this.numericUpDownHourglassDescendants_ValueChanged);
            // 
            // labelGenerationsHourglass
            // 
            resources.ApplyResources(this.labelGenerationsHourglass, "labelGenerationsHourglass");
            this.labelGenerationsHourglass.Name = "labelGenerationsHourglass";
            // 
            // panelDescendants
            // 
            resources.ApplyResources(this.panelDescendants, "panelDescendants");
            this.panelDescendants.Controls.Add(this.labelDescendants);
            this.panelDescendants.Controls.Add(this.descendantSelector);
            this.panelDescendants.Name = "panelDescendants";
            // 
            // labelDescendants
            // 
            this.labelDescendants.AutoEllipsis = true;
            resources.ApplyResources(this.labelDescendants, "labelDescendants");
            this.labelDescendants.Name = "labelDescendants";
            this.toolTipChartTitleReset.SetToolTip(this.labelDescendants, resources.GetString("labelDescendants.ToolTip"));
            // 
            // descendantSelector
            // 
            resources.ApplyResources(this.descendantSelector, "descendantSelector");
            this.descendantSelector.Name = "descendantSelector";
            this.descendantSelector.WorkItem = null;
            // 
            // panelBackground
            // 
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.Controls.Add(this.imageSelectionAndLayout1);
            this.panelBackground.Controls.Add(this.labelBackground);
            this.panelBackground.Name = "panelBackground";
            // 
            // imageSelectionAndLayout1
            // 
            resources.ApplyResources(this.imageSelectionAndLayout1, "imageSelectionAndLayout1");
            this.imageSelectionAndLayout1.Name = "imageSelectionAndLayout1";
            this.imageSelectionAndLayout1.SuppressUpdatingTheImage = false;
            this.imageSelectionAndLayout1.Load += new System.EventHandler(this.imageSelectionAndLayout1_Load);
            // 
            // panelPictures
            // 
            resources.ApplyResources(this.panelPictures, "panelPictures");
            this.panelPictures.Controls.Add(this.comboBoxPictureLocation);
            this.panelPictures.Controls.Add(this.comboBoxPicturePosition);
            this.panelPictures.Controls.Add(this.comboBoxPictureSelector);
            this.panelPictures.Controls.Add(this.textBoxPictureDimension);
            this.panelPictures.Controls.Add(this.labelPictureDimension);
            this.panelPictures.Controls.Add(this.checkBoxUseSilhouettes);
            this.panelPictures.Controls.Add(this.labelPictures);
            this.panelPictures.Name = "panelPictures";
            // 
            // comboBoxPictureLocation
            // 
            resources.ApplyResources(this.comboBoxPictureLocation, "comboBoxPictureLocation");
            this.comboBoxPictureLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPictureLocation.FormattingEnabled = true;
            this.comboBoxPictureLocation.Items.AddRange(new object[] {
            resources.GetString("comboBoxPictureLocation.Items"),
            resources.GetString("comboBoxPictureLocation.Items1"),
            resources.GetString("comboBoxPictureLocation.Items2")});
            this.comboBoxPictureLocation.Name = "comboBoxPictureLocation";
            this.comboBoxPictureLocation.SelectedIndexChanged += new System.EventHandler(this.comboBoxPictureLocation_SelectedIndexChanged);
            // 
            // textBoxPictureDimension
            // 
            this.textBoxPictureDimension.AllowNegativeSign = false;
            this.textBoxPictureDimension.AllowSpace = false;
            resources.ApplyResources(this.textBoxPictureDimension, "textBoxPictureDimension");
            this.textBoxPictureDimension.Name = "textBoxPictureDimension";
            this.textBoxPictureDimension.EnabledChanged += new System.EventHandler(this.textBoxPictureDimension_EnabledChanged);
            this.textBoxPictureDimension.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPictureDimension_KeyUp);
            this.textBoxPictureDimension.Leave += new System.EventHandler(this.textBoxPictureDimension_Leave);
            // 
            // checkBoxIncludeSpousesOfPrimaryIndividual
            // 
            resources.ApplyResources(this.checkBoxIncludeSpousesOfPrimaryIndividual, "checkBoxIncludeSpousesOfPrimaryIndividual");
            this.checkBoxIncludeSpousesOfPrimaryIndividual.Name = "checkBoxIncludeSpousesOfPrimaryIndividual";
            this.checkBoxIncludeSpousesOfPrimaryIndividual.UseVisualStyleBackColor = true;
            this.checkBoxIncludeSpousesOfPrimaryIndividual.CheckedChanged += new System.EventHandler(this.checkBoxIncludeSpousesOfPrimaryIndividual_CheckedChanged);
            // 
            // checkBoxIncludeUnrelatedIndividuals
            // 
            resources.ApplyResources(this.checkBoxIncludeUnrelatedIndividuals, "checkBoxIncludeUnrelatedIndividuals");
            this.checkBoxIncludeUnrelatedIndividuals.Name = "checkBoxIncludeUnrelatedIndividuals";
            this.checkBoxIncludeUnrelatedIndividuals.UseVisualStyleBackColor = true;
            this.checkBoxIncludeUnrelatedIndividuals.CheckedChanged += new System.EventHandler(this.checkBoxIncludeUnrelatedIndividuals_CheckedChanged);
            // 
            // flowLayoutPanelAllControls
            // 
            resources.ApplyResources(this.flowLayoutPanelAllControls, "flowLayoutPanelAllControls");
            this.flowLayoutPanelAllControls.Controls.Add(this.panelChartTitle);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelLayout);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelOverlap);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelSpacing);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelAlignNodes);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelGenerations);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelGenerationsHourglass);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelDescendants);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelBackground);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelPictures);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelDivider);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxCenterTreeOnPage);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxIncludeEmptyBranches);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxLastGenerationVertical);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxShowGenerationLabels);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxIncludeDuplicateAncestorLines);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxIncludeSiblingsOfPrimaryIndividual);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxIncludeSpousesOfPrimaryIndividual);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxIncludeUnrelatedIndividuals);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxBoxesOverlapPageBreaks);
            this.flowLayoutPanelAllControls.Controls.Add(this.checkBoxRootNodeAtOrigin);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelSpanAngle);
            this.flowLayoutPanelAllControls.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanelAllControls.Controls.Add(this.panel1);
            this.flowLayoutPanelAllControls.Controls.Add(this.panelForChartNodeInfo);
            this.flowLayoutPanelAllControls.Name = "flowLayoutPanelAllControls";
            this.flowLayoutPanelAllControls.SizeChanged += new System.EventHandler(this.flowLayoutPanelAllControls_SizeChanged);
            // 
            // panelDivider
            // 
            this.panelDivider.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.panelDivider, "panelDivider");
            this.panelDivider.Name = "panelDivider";
            // 
            // checkBoxLastGenerationVertical
            // 
            resources.ApplyResources(this.checkBoxLastGenerationVertical, "checkBoxLastGenerationVertical");
            this.checkBoxLastGenerationVertical.Name = "checkBoxLastGenerationVertical";
            this.checkBoxLastGenerationVertical.UseVisualStyleBackColor = true;
            this.checkBoxLastGenerationVertical.CheckedChanged += new System.EventHandler(this.checkBoxLastGenerationVertical_CheckedChanged);
            // 
            // checkBoxRootNodeAtOrigin
            // 
            resources.ApplyResources(this.checkBoxRootNodeAtOrigin, "checkBoxRootNodeAtOrigin");
            this.checkBoxRootNodeAtOrigin.Name = "checkBoxRootNodeAtOrigin";
            this.checkBoxRootNodeAtOrigin.UseVisualStyleBackColor = true;
            this.checkBoxRootNodeAtOrigin.CheckedChanged += new System.EventHandler(this.checkBoxRootNodeAtOrigin_CheckedChanged);
            // 
            // panelSpanAngle
            // 
            resources.ApplyResources(this.panelSpanAngle, "panelSpanAngle");
            this.panelSpanAngle.Controls.Add(this.radioButton360Span);
            this.panelSpanAngle.Controls.Add(this.radioButton45Span);
            this.panelSpanAngle.Controls.Add(this.radioButton90Span);
            this.panelSpanAngle.Controls.Add(this.radioButton135Span);
            this.panelSpanAngle.Controls.Add(this.radioButton180Span);
            this.panelSpanAngle.Name = "panelSpanAngle";
            // 
            // radioButton360Span
            // 
            resources.ApplyResources(this.radioButton360Span, "radioButton360Span");
            this.radioButton360Span.Image = FTM.UI.PublishModule.Properties.Resources._360Span;
            this.radioButton360Span.Name = "radioButton360Span";
            this.toolTipChartTitleReset.SetToolTip(this.radioButton360Span, resources.GetString("radioButton360Span.ToolTip"));
            this.radioButton360Span.UseVisualStyleBackColor = true;
            this.radioButton360Span.CheckedChanged += new System.EventHandler(this.radioButton360Span_CheckedChanged);
            // 
            // radioButton45Span
            // 
            resources.ApplyResources(this.radioButton45Span, "radioButton45Span");
            this.radioButton45Span.Image = FTM.UI.PublishModule.Properties.Resources._45Span;
            this.radioButton45Span.Name = "radioButton45Span";
            this.toolTipChartTitleReset.SetToolTip(this.radioButton45Span, resources.GetString("radioButton45Span.ToolTip"));
            this.radioButton45Span.UseVisualStyleBackColor = true;
            this.radioButton45Span.CheckedChanged += new System.EventHandler(this.radioButton45Span_CheckedChanged);
            // 
            // radioButton90Span
            // 
            resources.ApplyResources(this.radioButton90Span, "radioButton90Span");
            this.radioButton90Span.Image = FTM.UI.PublishModule.Properties.Resources._90Span;
            this.radioButton90Span.Name = "radioButton90Span";
            this.toolTipChartTitleReset.SetToolTip(this.radioButton90Span, resources.GetString("radioButton90Span.ToolTip"));
            this.radioButton90Span.UseVisualStyleBackColor = true;
            this.radioButton90Span.CheckedChanged += new System.EventHandler(this.radioButton90Span_CheckedChanged);
            // 
            // radioButton135Span
            // 
            resources.ApplyResources(this.radioButton135Span, "radioButton135Span");
            this.radioButton135Span.Image = FTM.UI.PublishModule.Properties.Resources._135Span;
            this.radioButton135Span.Name = "radioButton135Span";
            this.toolTipChartTitleReset.SetToolTip(this.radioButton135Span, resources.GetString("radioButton135Span.ToolTip"));
            this.radioButton135Span.UseVisualStyleBackColor = true;
            this.radioButton135Span.CheckedChanged += new System.EventHandler(this.radioButton135Span_CheckedChanged);
            // 
            // radioButton180Span
            // 
            resources.ApplyResources(this.radioButton180Span, "radioButton180Span");
            this.radioButton180Span.Checked = true;
            this.radioButton180Span.Image = FTM.UI.PublishModule.Properties.Resources._180Span;
            this.radioButton180Span.Name = "radioButton180Span";
            this.radioButton180Span.TabStop = true;
            this.toolTipChartTitleReset.SetToolTip(this.radioButton180Span, resources.GetString("radioButton180Span.ToolTip"));
            this.radioButton180Span.UseVisualStyleBackColor = true;
            this.radioButton180Span.CheckedChanged += new System.EventHandler(this.radioButton180Span_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonResetChart);
            this.panel2.Controls.Add(this.buttonGenerateChart);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // buttonResetChart
            // 
            resources.ApplyResources(this.buttonResetChart, "buttonResetChart");
            this.buttonResetChart.Image = FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChart.Name = "buttonResetChart";
            this.toolTipChartTitleReset.SetToolTip(this.buttonResetChart, resources.GetString("buttonResetChart.ToolTip"));
            this.buttonResetChart.UseVisualStyleBackColor = true;
            this.buttonResetChart.Click += new System.EventHandler(this.buttonResetChart_Click);
            // 
            // buttonGenerateChart
            // 
            resources.ApplyResources(this.buttonGenerateChart, "buttonGenerateChart");
            this.buttonGenerateChart.Name = "buttonGenerateChart";
            this.toolTipChartTitleReset.SetToolTip(this.buttonGenerateChart, resources.GetString("buttonGenerateChart.ToolTip"));
            this.buttonGenerateChart.UseVisualStyleBackColor = true;
            this.buttonGenerateChart.Click += new System.EventHandler(this.buttonGenerateChart_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelForChartNodeInfo
            // 
            resources.ApplyResources(this.panelForChartNodeInfo, "panelForChartNodeInfo");
            this.panelForChartNodeInfo.Controls.Add(this.chartNodeInfo1);
            this.panelForChartNodeInfo.Name = "panelForChartNodeInfo";
            // 
            // chartNodeInfo1
            // 
            this.chartNodeInfo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(220)))), ((int)(((byte)(238)))));
            resources.ApplyResources(this.chartNodeInfo1, "chartNodeInfo1");
            this.chartNodeInfo1.Name = "chartNodeInfo1";
            // 
            // contextMenuStripInsertImage
            // 
            this.contextMenuStripInsertImage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertFromMediaCollectionToolStripMenuItem,
            this.insertFromFileToolStripMenuItem,
            this.toolStripSeparator2,
            this.insertTextBoxToolStripMenuItem});
            this.contextMenuStripInsertImage.Name = "contextMenuStripInsertImage";
            resources.ApplyResources(this.contextMenuStripInsertImage, "contextMenuStripInsertImage");
            this.contextMenuStripInsertImage.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripInsertImage_Opening);
            // 
            // insertFromMediaCollectionToolStripMenuItem
            // 
            this.insertFromMediaCollectionToolStripMenuItem.Name = "insertFromMediaCollectionToolStripMenuItem";
            resources.ApplyResources(this.insertFromMediaCollectionToolStripMenuItem, "insertFromMediaCollectionToolStripMenuItem");
            this.insertFromMediaCollectionToolStripMenuItem.Click += new System.EventHandler(this.insertFromMediaCollectionToolStripMenuItem_Click);
            // 
            // insertFromFileToolStripMenuItem
            // 
            this.insertFromFileToolStripMenuItem.Name = "insertFromFileToolStripMenuItem";
            resources.ApplyResources(this.insertFromFileToolStripMenuItem, "insertFromFileToolStripMenuItem");
            this.insertFromFileToolStripMenuItem.Click += new System.EventHandler(this.insertFromFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // insertTextBoxToolStripMenuItem
            // 
            this.insertTextBoxToolStripMenuItem.Name = "insertTextBoxToolStripMenuItem";
            resources.ApplyResources(this.insertTextBoxToolStripMenuItem, "insertTextBoxToolStripMenuItem");
            this.insertTextBoxToolStripMenuItem.Click += new System.EventHandler(this.insertTextBoxToolStripMenuItem_Click);
            // 
            // toolStripExChartOptionsStrip
            // 
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonItemsToInclude,
            this.toolStripButtonFonts,
            this.toolStripButtonBoxAndLineStyles,
            this.toolStripButtonFooter,
            this.toolStripButtonInsertImage,
            this.toolStripSeparator1,
            this.toolStripButtonPageSetup,
            this.toolStripButtonSaveSettings,
            this.toolStripButtonReset,
            this.toolStripButtonSaveChart});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            this.toolStripExChartOptionsStrip.TabStop = true;
            // 
            // toolStripButtonItemsToInclude
            // 
            this.toolStripButtonItemsToInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonItemsToInclude, "toolStripButtonItemsToInclude");
            this.toolStripButtonItemsToInclude.Name = "toolStripButtonItemsToInclude";
            this.toolStripButtonItemsToInclude.Click += new System.EventHandler(this.toolStripButtonItemsToInclude_Click);
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonBoxAndLineStyles
            // 
            this.toolStripButtonBoxAndLineStyles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonBoxAndLineStyles, "toolStripButtonBoxAndLineStyles");
            this.toolStripButtonBoxAndLineStyles.Name = "toolStripButtonBoxAndLineStyles";
            this.toolStripButtonBoxAndLineStyles.Click += new System.EventHandler(this.toolStripButtonBoxAndLineStyles_Click);
            // 
            // toolStripButtonFooter
            // 
            this.toolStripButtonFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFooter, "toolStripButtonFooter");
            this.toolStripButtonFooter.Name = "toolStripButtonFooter";
            this.toolStripButtonFooter.Click += new System.EventHandler(this.toolStripButtonFooter_Click);
            // 
            // toolStripButtonInsertImage
            // 
            this.toolStripButtonInsertImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonInsertImage, "toolStripButtonInsertImage");
            this.toolStripButtonInsertImage.Name = "toolStripButtonInsertImage";
            this.toolStripButtonInsertImage.Click += new System.EventHandler(this.toolStripButtonInsertImage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonPageSetup
            // 
            this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonReset
            // 
            this.toolStripButtonReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReset, "toolStripButtonReset");
            this.toolStripButtonReset.Name = "toolStripButtonReset";
            this.toolStripButtonReset.Click += new System.EventHandler(this.toolStripButtonReset_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // PublishDetailsChartOptionsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanelAllControls);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Name = "PublishDetailsChartOptionsView";
            this.Load += new System.EventHandler(this.PublishDetailsChartOptions_Load);
            this.panelChartTitle.ResumeLayout(false);
            this.panelChartTitle.PerformLayout();
            this.panelLayout.ResumeLayout(false);
            this.panelLayout.PerformLayout();
            this.panelForLayoutStuff.ResumeLayout(false);
            this.panelOverlap.ResumeLayout(false);
            this.panelOverlap.PerformLayout();
            this.panelSpacing.ResumeLayout(false);
            this.panelSpacing.PerformLayout();
            this.panelAlignNodes.ResumeLayout(false);
            this.panelAlignNodes.PerformLayout();
            this.panelGenerations.ResumeLayout(false);
            this.panelGenerations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerationsPerPage)).EndInit();
            this.panelGenerationsHourglass.ResumeLayout(false);
            this.panelGenerationsHourglass.PerformLayout();
            this.flowLayoutPanelHourglassSubFlow.ResumeLayout(false);
            this.panelGenerationsAncestors.ResumeLayout(false);
            this.panelGenerationsAncestors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHourglassAncestors)).EndInit();
            this.panelGenerationsDescendants.ResumeLayout(false);
            this.panelGenerationsDescendants.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHourglassDescendants)).EndInit();
            this.panelDescendants.ResumeLayout(false);
            this.panelDescendants.PerformLayout();
            this.panelBackground.ResumeLayout(false);
            this.panelBackground.PerformLayout();
            this.panelPictures.ResumeLayout(false);
            this.panelPictures.PerformLayout();
            this.flowLayoutPanelAllControls.ResumeLayout(false);
            this.flowLayoutPanelAllControls.PerformLayout();
            this.panelSpanAngle.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelForChartNodeInfo.ResumeLayout(false);
            this.contextMenuStripInsertImage.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.TextBox textBoxChartTitle;
        private FTM.UI.Common.ComboBoxWithIcon comboBoxOverlap;
        private FTM.UI.Common.ComboBoxWithIcon comboBoxSpacing;
        private FTM.UI.Common.ComboBoxWithIcon comboBoxVerticalAlign;
        private System.Windows.Forms.Label labelChartTitle;
        private System.Windows.Forms.Label labelLayout;
        private System.Windows.Forms.Label labelOverlap;
        private System.Windows.Forms.Label labelSpacing;
        private System.Windows.Forms.Label labelVerticalAlign;
        private System.Windows.Forms.Label labelGenerations;
        private System.Windows.Forms.Label labelTotalGenerations;
        private System.Windows.Forms.Label labelPerPage;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripButton toolStripButtonBoxAndLineStyles;
        private System.Windows.Forms.ToolStripButton toolStripButtonFooter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripButton toolStripButtonReset;
        private System.Windows.Forms.CheckBox checkBoxCenterTreeOnPage;
        private System.Windows.Forms.CheckBox checkBoxIncludeEmptyBranches;
        private System.Windows.Forms.CheckBox checkBoxShowGenerationLabels;
        private System.Windows.Forms.CheckBox checkBoxIncludeDuplicateAncestorLines;
        private System.Windows.Forms.CheckBox checkBoxIncludeSiblingsOfPrimaryIndividual;
        private System.Windows.Forms.CheckBox checkBoxBoxesOverlapPageBreaks;
        private System.Windows.Forms.Button buttonChartLayout;
        private System.Windows.Forms.ImageList imageListOverlap;
        private System.Windows.Forms.ImageList imageListSpacing;
        private System.Windows.Forms.ImageList imageListVerticalAlignment;
        private System.Windows.Forms.ImageList imageListLayout;
        private FTM.UI.Common.ComboBoxWithIcon comboBoxLayout;
        private FTM.UI.Common.NumericUpDownEx numericUpDownGenerations;
        private FTM.UI.Common.NumericUpDownEx numericUpDownGenerationsPerPage;
        private FTM.UI.PublishModule.Views.Controls.ImageGadgetSelector imageSelectionAndLayout1;
        private System.Windows.Forms.Label labelBackground;
        private System.Windows.Forms.Label labelPictures;
        private System.Windows.Forms.ComboBox comboBoxPictureSelector;
        private FTM.UI.Common.NumericTextBox textBoxPictureDimension;
        private System.Windows.Forms.Label labelPictureDimension;
        private System.Windows.Forms.ComboBox comboBoxPicturePosition;
        private System.Windows.Forms.CheckBox checkBoxUseSilhouettes;
        private System.Windows.Forms.Panel panelChartTitle;
        private System.Windows.Forms.Panel panelLayout;
        private System.Windows.Forms.Panel panelOverlap;
        private System.Windows.Forms.Panel panelSpacing;
        private System.Windows.Forms.Panel panelAlignNodes;
        private System.Windows.Forms.Panel panelGenerations;
        private System.Windows.Forms.Panel panelGenerationsHourglass;
        private System.Windows.Forms.Panel panelDescendants;
        private System.Windows.Forms.Panel panelBackground;
        private System.Windows.Forms.Panel panelPictures;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAllControls;
        private System.Windows.Forms.Panel panelDivider;
        private FTM.UI.Common.NumericUpDownEx numericUpDownHourglassAncestors;
        private System.Windows.Forms.Label labelGenerationsHourglass;
        private System.Windows.Forms.Label labelHourglassAncestors;
        private System.Windows.Forms.Label labelHourglassDescendants;
        private FTM.UI.Common.NumericUpDownEx numericUpDownHourglassDescendants;
        private System.Windows.Forms.Panel panelGenerationsAncestors;
        private System.Windows.Forms.Panel panelGenerationsDescendants;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelHourglassSubFlow;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolTip toolTipChartTitleReset;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button buttonGenerateChart;
        private System.Windows.Forms.Panel panelForLayoutStuff;
        private System.Windows.Forms.CheckBox checkBoxIncludeSpousesOfPrimaryIndividual;
        private System.Windows.Forms.Panel panelForChartNodeInfo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxIncludeUnrelatedIndividuals;
        private FTM.UI.PublishModule.Views.Controls.ChartNodeInfo chartNodeInfo1;
        private System.Windows.Forms.Panel panelSpanAngle;
        private System.Windows.Forms.RadioButton radioButton45Span;
        private System.Windows.Forms.RadioButton radioButton90Span;
        private System.Windows.Forms.RadioButton radioButton135Span;
        private System.Windows.Forms.RadioButton radioButton180Span;
        private System.Windows.Forms.CheckBox checkBoxRootNodeAtOrigin;
        private System.Windows.Forms.RadioButton radioButton360Span;
        private System.Windows.Forms.ToolStripButton toolStripButtonInsertImage;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripInsertImage;
        private System.Windows.Forms.ToolStripMenuItem insertFromMediaCollectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertFromFileToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxPictureLocation;
        private System.Windows.Forms.CheckBox checkBoxLastGenerationVertical;
        private System.Windows.Forms.Button buttonResetChart;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonReApplySpacing;
        private FTM.UI.PublishModule.Views.Controls.DescendantSelector descendantSelector;
        private System.Windows.Forms.Label labelDescendants;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem insertTextBoxToolStripMenuItem;
    }
}
