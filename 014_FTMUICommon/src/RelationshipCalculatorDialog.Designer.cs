namespace FTM.UI.Common
{
    partial class RelationshipCalculatorDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnIndex1;
        private System.Windows.Forms.Button btnIndex2;
        private System.Windows.Forms.TextBox personName1;
        private System.Windows.Forms.TextBox personName2;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.Button btnSwitch;
        private System.Windows.Forms.GroupBox grpSelection;
        private System.Windows.Forms.GroupBox grpRelation;
        private System.Windows.Forms.GroupBox grpCommon;
        private System.Windows.Forms.Label lblFact2;
        private System.Windows.Forms.Label lblFact1;
        private System.Windows.Forms.Button btnSelected2;
        private System.Windows.Forms.Button btnSelected1;
        private System.Windows.Forms.Button btnHome2;
        private System.Windows.Forms.Button btnHome1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblFactCommon;
        private System.Windows.Forms.GroupBox grpPath;
        private System.Windows.Forms.Label lblCanon;
        private System.Windows.Forms.Label lblCivil;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView lstPath;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ColumnHeader colRelation;
        private System.Windows.Forms.ToolTip toolTipInfo;
        private System.Windows.Forms.Label commonAncestor;
        private System.Windows.Forms.Button btnHelp;
        public System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ComboBox comboBoxKinship;
        private System.Windows.Forms.Label labelRightPerson;
        private System.Windows.Forms.Label labelLeftPerson;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationshipCalculatorDialog));
            this.btnIndex1 = new System.Windows.Forms.Button();
            this.btnIndex2 = new System.Windows.Forms.Button();
            this.personName1 = new System.Windows.Forms.TextBox();
            this.personName2 = new System.Windows.Forms.TextBox();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.btnSwitch = new System.Windows.Forms.Button();
            this.grpSelection = new System.Windows.Forms.GroupBox();
            this.lblFact1 = new System.Windows.Forms.Label();
            this.btnSelected2 = new System.Windows.Forms.Button();
            this.btnSelected1 = new System.Windows.Forms.Button();
            this.btnHome2 = new System.Windows.Forms.Button();
            this.btnHome1 = new System.Windows.Forms.Button();
            this.lblFact2 = new System.Windows.Forms.Label();
            this.grpRelation = new System.Windows.Forms.GroupBox();
            this.comboBoxKinship = new System.Windows.Forms.ComboBox();
            this.labelRightPerson = new System.Windows.Forms.Label();
            this.labelLeftPerson = new System.Windows.Forms.Label();
            this.grpCommon = new System.Windows.Forms.GroupBox();
            this.commonAncestor = new System.Windows.Forms.Label();
            this.lblFactCommon = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpPath = new System.Windows.Forms.GroupBox();
            this.lstPath = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colRelation = new System.Windows.Forms.ColumnHeader();
            this.lblCanon = new System.Windows.Forms.Label();
            this.lblCivil = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new System.Windows.Forms.Button();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.grpSelection.SuspendLayout();
            this.grpRelation.SuspendLayout();
            this.grpCommon.SuspendLayout();
            this.grpPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnIndex1
            // 
            resources.ApplyResources(this.btnIndex1, "btnIndex1");
            this.helpProvider.SetHelpKeyword(this.btnIndex1, resources.GetString("btnIndex1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnIndex1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnIndex1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnIndex1, resources.GetString("btnIndex1.HelpString"));
            this.btnIndex1.Name = "btnIndex1";
            this.helpProvider.SetShowHelp(this.btnIndex1, ((bool)(resources.GetObject("btnIndex1.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnIndex1, resources.GetString("btnIndex1.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnIndex1, resources.GetString("btnIndex1.ToolTip1"));
            this.btnIndex1.UseVisualStyleBackColor = true;
            this.btnIndex1.Click += new System.EventHandler(this.btnIndex1_Click);
            // 
            // btnIndex2
            // 
            resources.ApplyResources(this.btnIndex2, "btnIndex2");
            this.helpProvider.SetHelpKeyword(this.btnIndex2, resources.GetString("btnIndex2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnIndex2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnIndex2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnIndex2, resources.GetString("btnIndex2.HelpString"));
            this.btnIndex2.Name = "btnIndex2";
            this.helpProvider.SetShowHelp(this.btnIndex2, ((bool)(resources.GetObject("btnIndex2.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnIndex2, resources.GetString("btnIndex2.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnIndex2, resources.GetString("btnIndex2.ToolTip1"));
            this.btnIndex2.UseVisualStyleBackColor = true;
            this.btnIndex2.Click += new System.EventHandler(this.btnIndex2_Click);
            // 
            // personName1
            // 
            resources.ApplyResources(this.personName1, "personName1");
            this.helpProvider.SetHelpKeyword(this.personName1, resources.GetString("personName1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.personName1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("personName1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.personName1, resources.GetString("personName1.HelpString"));
            this.personName1.Name = "personName1";
            this.personName1.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.personName1, ((bool)(resources.GetObject("personName1.ShowHelp"))));
            this.toolTip.SetToolTip(this.personName1, resources.GetString("personName1.ToolTip"));
            this.toolTipInfo.SetToolTip(this.personName1, resources.GetString("personName1.ToolTip1"));
            // 
            // personName2
            // 
            resources.ApplyResources(this.personName2, "personName2");
            this.helpProvider.SetHelpKeyword(this.personName2, resources.GetString("personName2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.personName2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("personName2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.personName2, resources.GetString("personName2.HelpString"));
            this.personName2.Name = "personName2";
            this.personName2.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.personName2, ((bool)(resources.GetObject("personName2.ShowHelp"))));
            this.toolTip.SetToolTip(this.personName2, resources.GetString("personName2.ToolTip"));
            this.toolTipInfo.SetToolTip(this.personName2, resources.GetString("personName2.ToolTip1"));
            // 
            // btnCalculate
            // 
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.helpProvider.SetHelpKeyword(this.btnCalculate, resources.GetString("btnCalculate.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnCalculate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCalculate.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnCalculate, resources.GetString("btnCalculate.HelpString"));
            this.btnCalculate.Name = "btnCalculate";
            this.helpProvider.SetShowHelp(this.btnCalculate, ((bool)(resources.GetObject("btnCalculate.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnCalculate, resources.GetString("btnCalculate.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnCalculate, resources.GetString("btnCalculate.ToolTip1"));
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // btnSwitch
            // 
            resources.ApplyResources(this.btnSwitch, "btnSwitch");
            this.helpProvider.SetHelpKeyword(this.btnSwitch, resources.GetString("btnSwitch.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnSwitch, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnSwitch.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnSwitch, resources.GetString("btnSwitch.HelpString"));
            this.btnSwitch.Name = "btnSwitch";
            this.helpProvider.SetShowHelp(this.btnSwitch, ((bool)(resources.GetObject("btnSwitch.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnSwitch, resources.GetString("btnSwitch.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnSwitch, resources.GetString("btnSwitch.ToolTip1"));
            this.btnSwitch.UseVisualStyleBackColor = true;
            this.btnSwitch.Click += new System.EventHandler(this.btnSwitch_Click);
            // 
            // grpSelection
            // 
            resources.ApplyResources(this.grpSelection, "grpSelection");
            this.grpSelection.Controls.Add(this.lblFact1);
            this.grpSelection.Controls.Add(this.personName1);
            this.grpSelection.Controls.Add(this.personName2);
            this.grpSelection.Controls.Add(this.btnSelected2);
            this.grpSelection.Controls.Add(this.btnSelected1);
            this.grpSelection.Controls.Add(this.btnHome2);
            this.grpSelection.Controls.Add(this.btnHome1);
            this.grpSelection.Controls.Add(this.btnIndex1);
            this.grpSelection.Controls.Add(this.btnIndex2);
            this.grpSelection.Controls.Add(this.btnSwitch);
            this.grpSelection.Controls.Add(this.btnCalculate);
            this.grpSelection.Controls.Add(this.lblFact2);
            this.helpProvider.SetHelpKeyword(this.grpSelection, resources.GetString("grpSelection.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.grpSelection, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("grpSelection.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.grpSelection, resources.GetString("grpSelection.HelpString"));
            this.grpSelection.Name = "grpSelection";
            this.helpProvider.SetShowHelp(this.grpSelection, ((bool)(resources.GetObject("grpSelection.ShowHelp"))));
            this.grpSelection.TabStop = false;
            this.toolTipInfo.SetToolTip(this.grpSelection, resources.GetString("grpSelection.ToolTip"));
            this.toolTip.SetToolTip(this.grpSelection, resources.GetString("grpSelection.ToolTip1"));
            // 
            // lblFact1
            // 
            resources.ApplyResources(this.lblFact1, "lblFact1");
            this.lblFact1.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblFact1, resources.GetString("lblFact1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblFact1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFact1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblFact1, resources.GetString("lblFact1.HelpString"));
            this.lblFact1.Name = "lblFact1";
            this.helpProvider.SetShowHelp(this.lblFact1, ((bool)(resources.GetObject("lblFact1.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.lblFact1, resources.GetString("lblFact1.ToolTip"));
            this.toolTip.SetToolTip(this.lblFact1, resources.GetString("lblFact1.ToolTip1"));
            // 
            // btnSelected2
            // 
            resources.ApplyResources(this.btnSelected2, "btnSelected2");
            this.helpProvider.SetHelpKeyword(this.btnSelected2, resources.GetString("btnSelected2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnSelected2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnSelected2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnSelected2, resources.GetString("btnSelected2.HelpString"));
            this.btnSelected2.Name = "btnSelected2";
            this.helpProvider.SetShowHelp(this.btnSelected2, ((bool)(resources.GetObject("btnSelected2.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnSelected2, resources.GetString("btnSelected2.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnSelected2, resources.GetString("btnSelected2.ToolTip1"));
            this.btnSelected2.UseVisualStyleBackColor = true;
            this.btnSelected2.Click += new System.EventHandler(this.btnSelected2_Click);
            // 
            // btnSelected1
            // 
            resources.ApplyResources(this.btnSelected1, "btnSelected1");
            this.helpProvider.SetHelpKeyword(this.btnSelected1, resources.GetString("btnSelected1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnSelected1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnSelected1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnSelected1, resources.GetString("btnSelected1.HelpString"));
            this.btnSelected1.Name = "btnSelected1";
            this.helpProvider.SetShowHelp(this.btnSelected1, ((bool)(resources.GetObject("btnSelected1.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnSelected1, resources.GetString("btnSelected1.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnSelected1, resources.GetString("btnSelected1.ToolTip1"));
            this.btnSelected1.UseVisualStyleBackColor = true;
            this.btnSelected1.Click += new System.EventHandler(this.btnSelected1_Click);
            // 
            // btnHome2
            // 
            resources.ApplyResources(this.btnHome2, "btnHome2");
            this.helpProvider.SetHelpKeyword(this.btnHome2, resources.GetString("btnHome2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHome2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHome2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHome2, resources.GetString("btnHome2.HelpString"));
            this.btnHome2.Name = "btnHome2";
            this.helpProvider.SetShowHelp(this.btnHome2, ((bool)(resources.GetObject("btnHome2.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnHome2, resources.GetString("btnHome2.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnHome2, resources.GetString("btnHome2.ToolTip1"));
            this.btnHome2.UseVisualStyleBackColor = true;
            this.btnHome2.Click += new System.EventHandler(this.btnHome2_Click);
            // 
            // btnHome1
            // 
            resources.ApplyResources(this.btnHome1, "btnHome1");
            this.helpProvider.SetHelpKeyword(this.btnHome1, resources.GetString("btnHome1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHome1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHome1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHome1, resources.GetString("btnHome1.HelpString"));
            this.btnHome1.Name = "btnHome1";
            this.helpProvider.SetShowHelp(this.btnHome1, ((bool)(resources.GetObject("btnHome1.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnHome1, resources.GetString("btnHome1.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnHome1, resources.GetString("btnHome1.ToolTip1"));
            this.btnHome1.UseVisualStyleBackColor = true;
            this.btnHome1.Click += new System.EventHandler(this.btnHome1_Click);
            // 
            // lblFact2
            // 
            resources.ApplyResources(this.lblFact2, "lblFact2");
            this.lblFact2.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblFact2, resources.GetString("lblFact2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblFact2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFact2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblFact2, resources.GetString("lblFact2.HelpString"));
            this.lblFact2.Name = "lblFact2";
            this.helpProvider.SetShowHelp(this.lblFact2, ((bool)(resources.GetObject("lblFact2.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.lblFact2, resources.GetString("lblFact2.ToolTip"));
            this.toolTip.SetToolTip(this.lblFact2, resources.GetString("lblFact2.ToolTip1"));
            // 
            // grpRelation
            // 
            resources.ApplyResources(this.grpRelation, "grpRelation");
            this.grpRelation.Controls.Add(this.comboBoxKinship);
            this.grpRelation.Controls.Add(this.labelRightPerson);
            this.grpRelation.Controls.Add(this.labelLeftPerson);
            this.helpProvider.SetHelpKeyword(this.grpRelation, resources.GetString("grpRelation.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.grpRelation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("grpRelation.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.grpRelation, resources.GetString("grpRelation.HelpString"));
            this.grpRelation.Name = "grpRelation";
            this.helpProvider.SetShowHelp(this.grpRelation, ((bool)(resources.GetObject("grpRelation.ShowHelp"))));
            this.grpRelation.TabStop = false;
            this.toolTipInfo.SetToolTip(this.grpRelation, resources.GetString("grpRelation.ToolTip"));
            this.toolTip.SetToolTip(this.grpRelation, resources.GetString("grpRelation.ToolTip1"));
            // 
            // comboBoxKinship
            // 
            resources.ApplyResources(this.comboBoxKinship, "comboBoxKinship");
            this.comboBoxKinship.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKinship.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.comboBoxKinship, resources.GetString("comboBoxKinship.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.comboBoxKinship, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxKinship.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.comboBoxKinship, resources.GetString("comboBoxKinship.HelpString"));
            this.comboBoxKinship.Name = "comboBoxKinship";
            this.helpProvider.SetShowHelp(this.comboBoxKinship, ((bool)(resources.GetObject("comboBoxKinship.ShowHelp"))));
            this.toolTip.SetToolTip(this.comboBoxKinship, resources.GetString("comboBoxKinship.ToolTip"));
            this.toolTipInfo.SetToolTip(this.comboBoxKinship, resources.GetString("comboBoxKinship.ToolTip1"));
            this.comboBoxKinship.SelectedIndexChanged += new System.EventHandler(this.comboBoxKinship_SelectedIndexChanged);
            this.comboBoxKinship.MouseHover += new System.EventHandler(this.comboBoxKinship_MouseHover);
            // 
            // labelRightPerson
            // 
            resources.ApplyResources(this.labelRightPerson, "labelRightPerson");
            this.helpProvider.SetHelpKeyword(this.labelRightPerson, resources.GetString("labelRightPerson.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelRightPerson, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRightPerson.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelRightPerson, resources.GetString("labelRightPerson.HelpString"));
            this.labelRightPerson.Name = "labelRightPerson";
            this.helpProvider.SetShowHelp(this.labelRightPerson, ((bool)(resources.GetObject("labelRightPerson.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.labelRightPerson, resources.GetString("labelRightPerson.ToolTip"));
            this.toolTip.SetToolTip(this.labelRightPerson, resources.GetString("labelRightPerson.ToolTip1"));
            // 
            // labelLeftPerson
            // 
            resources.ApplyResources(this.labelLeftPerson, "labelLeftPerson");
            this.helpProvider.SetHelpKeyword(this.labelLeftPerson, resources.GetString("labelLeftPerson.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelLeftPerson, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLeftPerson.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelLeftPerson, resources.GetString("labelLeftPerson.HelpString"));
            this.labelLeftPerson.Name = "labelLeftPerson";
            this.helpProvider.SetShowHelp(this.labelLeftPerson, ((bool)(resources.GetObject("labelLeftPerson.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.labelLeftPerson, resources.GetString("labelLeftPerson.ToolTip"));
            this.toolTip.SetToolTip(this.labelLeftPerson, resources.GetString("labelLeftPerson.ToolTip1"));
            // 
            // grpCommon
            // 
            resources.ApplyResources(this.grpCommon, "grpCommon");
            this.grpCommon.Controls.Add(this.commonAncestor);
            this.grpCommon.Controls.Add(this.lblFactCommon);
            this.helpProvider.SetHelpKeyword(this.grpCommon, resources.GetString("grpCommon.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.grpCommon, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("grpCommon.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.grpCommon, resources.GetString("grpCommon.HelpString"));
            this.grpCommon.Name = "grpCommon";
            this.helpProvider.SetShowHelp(this.grpCommon, ((bool)(resources.GetObject("grpCommon.ShowHelp"))));
            this.grpCommon.TabStop = false;
            this.toolTipInfo.SetToolTip(this.grpCommon, resources.GetString("grpCommon.ToolTip"));
            this.toolTip.SetToolTip(this.grpCommon, resources.GetString("grpCommon.ToolTip1"));
            // 
            // commonAncestor
            // 
            resources.ApplyResources(this.commonAncestor, "commonAncestor");
            this.commonAncestor.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.commonAncestor, resources.GetString("commonAncestor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.commonAncestor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("commonAncestor.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.commonAncestor, resources.GetString("commonAncestor.HelpString"));
            this.commonAncestor.Name = "commonAncestor";
            this.helpProvider.SetShowHelp(this.commonAncestor, ((bool)(resources.GetObject("commonAncestor.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.commonAncestor, resources.GetString("commonAncestor.ToolTip"));
            this.toolTip.SetToolTip(this.commonAncestor, resources.GetString("commonAncestor.ToolTip1"));
            // 
            // lblFactCommon
            // 
            resources.ApplyResources(this.lblFactCommon, "lblFactCommon");
            this.lblFactCommon.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblFactCommon, resources.GetString("lblFactCommon.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblFactCommon, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFactCommon.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblFactCommon, resources.GetString("lblFactCommon.HelpString"));
            this.lblFactCommon.Name = "lblFactCommon";
            this.helpProvider.SetShowHelp(this.lblFactCommon, ((bool)(resources.GetObject("lblFactCommon.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.lblFactCommon, resources.GetString("lblFactCommon.ToolTip"));
            this.toolTip.SetToolTip(this.lblFactCommon, resources.GetString("lblFactCommon.ToolTip1"));
            // 
            // btnPrint
            // 
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.helpProvider.SetHelpKeyword(this.btnPrint, resources.GetString("btnPrint.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnPrint, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnPrint.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnPrint, resources.GetString("btnPrint.HelpString"));
            this.btnPrint.Name = "btnPrint";
            this.helpProvider.SetShowHelp(this.btnPrint, ((bool)(resources.GetObject("btnPrint.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnPrint, resources.GetString("btnPrint.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnPrint, resources.GetString("btnPrint.ToolTip1"));
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.btnClose, resources.GetString("btnClose.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnClose.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnClose, resources.GetString("btnClose.HelpString"));
            this.btnClose.Name = "btnClose";
            this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip1"));
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // grpPath
            // 
            resources.ApplyResources(this.grpPath, "grpPath");
            this.grpPath.Controls.Add(this.lstPath);
            this.grpPath.Controls.Add(this.lblCanon);
            this.grpPath.Controls.Add(this.lblCivil);
            this.grpPath.Controls.Add(this.label3);
            this.grpPath.Controls.Add(this.label2);
            this.helpProvider.SetHelpKeyword(this.grpPath, resources.GetString("grpPath.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.grpPath, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("grpPath.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.grpPath, resources.GetString("grpPath.HelpString"));
            this.grpPath.Name = "grpPath";
            this.helpProvider.SetShowHelp(this.grpPath, ((bool)(resources.GetObject("grpPath.ShowHelp"))));
            this.grpPath.TabStop = false;
            this.toolTipInfo.SetToolTip(this.grpPath, resources.GetString("grpPath.ToolTip"));
            this.toolTip.SetToolTip(this.grpPath, resources.GetString("grpPath.ToolTip1"));
            // 
            // lstPath
            // 
            resources.ApplyResources(this.lstPath, "lstPath");
            this.lstPath.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colRelation});
            this.lstPath.FullRowSelect = true;
            this.lstPath.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProvider.SetHelpKeyword(this.lstPath, resources.GetString("lstPath.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lstPath, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstPath.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lstPath, resources.GetString("lstPath.HelpString"));
            this.lstPath.HideSelection = false;
            this.lstPath.MultiSelect = false;
            this.lstPath.Name = "lstPath";
            this.helpProvider.SetShowHelp(this.lstPath, ((bool)(resources.GetObject("lstPath.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.lstPath, resources.GetString("lstPath.ToolTip"));
            this.toolTip.SetToolTip(this.lstPath, resources.GetString("lstPath.ToolTip1"));
            this.lstPath.UseCompatibleStateImageBehavior = false;
            this.lstPath.View = System.Windows.Forms.View.Details;
            this.lstPath.DoubleClick += new System.EventHandler(this.lstPath_DoubleClick);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colRelation
            // 
            resources.ApplyResources(this.colRelation, "colRelation");
            // 
            // lblCanon
            // 
            resources.ApplyResources(this.lblCanon, "lblCanon");
            this.helpProvider.SetHelpKeyword(this.lblCanon, resources.GetString("lblCanon.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblCanon, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblCanon.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblCanon, resources.GetString("lblCanon.HelpString"));
            this.lblCanon.Name = "lblCanon";
            this.helpProvider.SetShowHelp(this.lblCanon, ((bool)(resources.GetObject("lblCanon.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.lblCanon, resources.GetString("lblCanon.ToolTip"));
            this.toolTip.SetToolTip(this.lblCanon, resources.GetString("lblCanon.ToolTip1"));
            // 
            // lblCivil
            // 
            resources.ApplyResources(this.lblCivil, "lblCivil");
            this.helpProvider.SetHelpKeyword(this.lblCivil, resources.GetString("lblCivil.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblCivil, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblCivil.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblCivil, resources.GetString("lblCivil.HelpString"));
            this.lblCivil.Name = "lblCivil";
            this.helpProvider.SetShowHelp(this.lblCivil, ((bool)(resources.GetObject("lblCivil.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.lblCivil, resources.GetString("lblCivil.ToolTip"));
            this.toolTip.SetToolTip(this.lblCivil, resources.GetString("lblCivil.ToolTip1"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Cursor = System.Windows.Forms.Cursors.Help;
            this.helpProvider.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label3, resources.GetString("label3.HelpString"));
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            this.toolTip.SetToolTip(this.label3, resources.GetString("label3.ToolTip1"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Cursor = System.Windows.Forms.Cursors.Help;
            this.helpProvider.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label2, resources.GetString("label2.HelpString"));
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            this.toolTip.SetToolTip(this.label2, resources.GetString("label2.ToolTip1"));
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnHelp, resources.GetString("btnHelp.ToolTip"));
            this.toolTipInfo.SetToolTip(this.btnHelp, resources.GetString("btnHelp.ToolTip1"));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // toolTipInfo
            // 
            this.toolTipInfo.AutoPopDelay = 15000;
            this.toolTipInfo.InitialDelay = 500;
            this.toolTipInfo.IsBalloon = true;
            this.toolTipInfo.ReshowDelay = 0;
            this.toolTipInfo.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipInfo.ToolTipTitle = "Genealogical Info";
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // RelationshipCalculatorDialog
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.grpPath);
            this.Controls.Add(this.grpCommon);
            this.Controls.Add(this.grpRelation);
            this.Controls.Add(this.grpSelection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RelationshipCalculatorDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.toolTipInfo.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip1"));
            this.Load += new System.EventHandler(this.RelationshipCalculatorDialog_Load);
            this.grpSelection.ResumeLayout(false);
            this.grpSelection.PerformLayout();
            this.grpRelation.ResumeLayout(false);
            this.grpRelation.PerformLayout();
            this.grpCommon.ResumeLayout(false);
            this.grpPath.ResumeLayout(false);
            this.grpPath.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
