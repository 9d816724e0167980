using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI.WinForms;

namespace FTM
{
    partial class FTMForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTMForm));
            this._mainMenuStrip = new MenuStripEx();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.openTreeInANewWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeDashboard = new System.Windows.Forms.ToolStripMenuItem();
            this.fileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.booksImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.fileQuickMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.fileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.fileBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.filePrivatize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.editRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorEdit1 = new System.Windows.Forms.ToolStripSeparator();
            this.editPerson = new System.Windows.Forms.ToolStripMenuItem();
            this.editRelationship = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.quickfindDuplicatePeople = new System.Windows.Forms.ToolStripMenuItem();
            this.findDuplicatePeople = new System.Windows.Forms.ToolStripMenuItem();
            this.findExactDuplicatePeople = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.findIndividual = new System.Windows.Forms.ToolStripMenuItem();
            this.findAndReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.manageFactsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.masterSourcesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.masterRepositoriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageHistoricalFactsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewBacktoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewForwardtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.treeDashboardViewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.resourceCenterViewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsAgeCalculator = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsRelationshipCalculator = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsSoundexCalculator = new System.Windows.Forms.ToolStripMenuItem();
            this.globalSpellCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsPlaceAuthority = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsConvertNames = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsCompactFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsSortChildrenByBirth = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsUserInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GettingStartedTutorialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.companionGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tvCompanionGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tvConnectWorkspaceTourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.registerFamilyTreeMakerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageTreeVaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerWithFenberaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectFTMToFamilySearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ActivateSubscriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpgradeFTMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeVaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.customerExperienceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.provideFamilyTreeMakerFeedbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.techSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.testDriveBugReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendSyncErrorReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutFamilyTreeMakerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mainToolStrip = new ToolStripEx();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._mainPanel = new System.Windows.Forms.Panel();
            this._mainWorkspace = new DeckWorkspace();
            this.picSync = new System.Windows.Forms.Integration.ElementHost();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.syncNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unlinkTreeOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadtoAcomtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadFromFenberaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fenberaOffersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
            this.showHintsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
            this.viewOnlineTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorThree = new System.Windows.Forms.ToolStripSeparator();
            this.logInFenberaStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logOutFenberaStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.linkLabelMediaStatus = new System.Windows.Forms.LinkLabel();
            this.panelMediaProcessing = new System.Windows.Forms.Panel();
            this.picFamSearch = new System.Windows.Forms.PictureBox();
            this.contextMenuStripFamSearch = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fsMatchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.logInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._syncProgressPanel = new System.Windows.Forms.Panel();
            this._elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.FTMNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStripSmkCloud = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.smkCloudLogInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smkCloudLogOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smkCloudShowTreesOnTheCloudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smkCloudUploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smkCloudUnlinkTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smkCloudSyncNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.picDnaMatch = new System.Windows.Forms.PictureBox();
            this.contextMenuStripDnaMatch = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.getDnaMatchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getDnaKitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getCc7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dnaMatchProgressPanel = new System.Windows.Forms.Panel();
            this._dnaMatchElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.reportABugButton = new System.Windows.Forms.Button();
            this._rightToolStrip = new System.Windows.Forms.ToolStrip();
            this.manageRelationshipNatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.coPilot2024ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mainMenuStrip.SuspendLayout();
            this._mainToolStrip.SuspendLayout();
            this._mainPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panelMediaProcessing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFamSearch)).BeginInit();
            this.contextMenuStripFamSearch.SuspendLayout();
            this._syncProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDnaMatch)).BeginInit();
            this.contextMenuStripDnaMatch.SuspendLayout();
            this._dnaMatchProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainMenuStrip
            // 
            this._mainMenuStrip.ClickThrough = true;
            resources.ApplyResources(this._mainMenuStrip, "_mainMenuStrip");
            this._mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this._mainMenuStrip.Name = "_mainMenuStrip";
            this._mainMenuStrip.SuppressHighlighting = false;
            this._mainMenuStrip.Click += new System.EventHandler(this._mainMenuStrip_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileOpen,
            this.openTreeInANewWindowToolStripMenuItem,
            this.treeDashboard,
            this.fileImport,
            this.booksImport,
            this.toolStripSeparator14,
            this.fileQuickMerge,
            this.fileMerge,
            this.toolStripSeparator15,
            this.fileClose,
            this.toolStripSeparator1,
            this.treeDashboardViewMenu,
            this.toolStripSeparator17,
            this.fileExport,
            this.fileBackup,
            this.fileRestore,
            this.filePrivatize,
            this.toolStripSeparator3,
            this.fileExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // fileOpen
            // 
            this.fileOpen.Name = "fileOpen";
            resources.ApplyResources(this.fileOpen, "fileOpen");
            // 
            // openTreeInANewWindowToolStripMenuItem
            // 
            this.openTreeInANewWindowToolStripMenuItem.Name = "openTreeInANewWindowToolStripMenuItem";
            resources.ApplyResources(this.openTreeInANewWindowToolStripMenuItem, "openTreeInANewWindowToolStripMenuItem");
            this.openTreeInANewWindowToolStripMenuItem.Click += new System.EventHandler(this.openTreeInANewWindowToolStripMenuItem_Click);
            // 
            // treeDashboard
            // 
            this.treeDashboard.Name = "treeDashboard";
            resources.ApplyResources(this.treeDashboard, "treeDashboard");
            // 
            // fileImport
            // 
            this.fileImport.Name = "fileImport";
            resources.ApplyResources(this.fileImport, "fileImport");
            // 
            // booksImport
            // 
            this.booksImport.Name = "booksImport";
            resources.ApplyResources(this.booksImport, "booksImport");
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // fileQuickMerge
            // 
            this.fileQuickMerge.Name = "fileQuickMerge";
            resources.ApplyResources(this.fileQuickMerge, "fileQuickMerge");
            // 
            // fileMerge
            // 
            this.fileMerge.Name = "fileMerge";
            resources.ApplyResources(this.fileMerge, "fileMerge");
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            // 
            // fileClose
            // 
            this.fileClose.Name = "fileClose";
            resources.ApplyResources(this.fileClose, "fileClose");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // fileExport
            // 
            this.fileExport.Name = "fileExport";
            resources.ApplyResources(this.fileExport, "fileExport");
            // 
            // fileBackup
            // 
            this.fileBackup.Name = "fileBackup";
            resources.ApplyResources(this.fileBackup, "fileBackup");
            // 
            // fileRestore
            // 
            this.fileRestore.Name = "fileRestore";
            resources.ApplyResources(this.fileRestore, "fileRestore");
            // 
            // filePrivatize
            // 
            this.filePrivatize.CheckOnClick = true;
            this.filePrivatize.Name = "filePrivatize";
            resources.ApplyResources(this.filePrivatize, "filePrivatize");
            this.filePrivatize.Click += new System.EventHandler(this.filePrivatize_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // fileExit
            // 
            this.fileExit.Name = "fileExit";
            resources.ApplyResources(this.fileExit, "fileExit");
            this.fileExit.Click += new System.EventHandler(this.OnFileExit);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editUndo,
            this.editRedo,
            this.toolStripSeparatorEdit1,
            this.editPerson,
            this.editRelationship,
            this.toolStripSeparator11,
            this.quickfindDuplicatePeople,
            this.findDuplicatePeople,
            this.findExactDuplicatePeople,
            this.toolStripSeparator13,
            this.findIndividual,
            this.findAndReplace,
            this.toolStripSeparator12,
            this.manageFactsToolStripMenuItem,
            this.manageRelationshipNatureToolStripMenuItem,
            this.masterSourcesToolStripMenuItem,
            this.masterRepositoriesToolStripMenuItem,
            this.manageHistoricalFactsToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.DropDownOpening += new System.EventHandler(this.OnEditDroppingDown);
            // 
            // editUndo
            // 
            this.editUndo.Name = "editUndo";
            resources.ApplyResources(this.editUndo, "editUndo");
            // 
            // editRedo
            // 
            this.editRedo.Name = "editRedo";
            resources.ApplyResources(this.editRedo, "editRedo");
            // 
            // toolStripSeparatorEdit1
            // 
            this.toolStripSeparatorEdit1.Name = "toolStripSeparatorEdit1";
            resources.ApplyResources(this.toolStripSeparatorEdit1, "toolStripSeparatorEdit1");
            // 
            // editPerson
            // 
            this.editPerson.Name = "editPerson";
            resources.ApplyResources(this.editPerson, "editPerson");
            // 
            // editRelationship
            // 
            this.editRelationship.Name = "editRelationship";
            resources.ApplyResources(this.editRelationship, "editRelationship");
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // quickfindDuplicatePeople
            // 
            this.quickfindDuplicatePeople.Name = "quickfindDuplicatePeople";
            resources.ApplyResources(this.quickfindDuplicatePeople, "quickfindDuplicatePeople");
            // 
            // findDuplicatePeople
            // 
            this.findDuplicatePeople.Name = "findDuplicatePeople";
            resources.ApplyResources(this.findDuplicatePeople, "findDuplicatePeople");
            // 
            // findExactDuplicatePeople
            // 
            this.findExactDuplicatePeople.Name = "findExactDuplicatePeople";
            resources.ApplyResources(this.findExactDuplicatePeople, "findExactDuplicatePeople");
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // findIndividual
            // 
            this.findIndividual.Name = "findIndividual";
            resources.ApplyResources(this.findIndividual, "findIndividual");
            // 
            // findAndReplace
            // 
            this.findAndReplace.Name = "findAndReplace";
            resources.ApplyResources(this.findAndReplace, "findAndReplace");
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // manageFactsToolStripMenuItem
            // 
            this.manageFactsToolStripMenuItem.Name = "manageFactsToolStripMenuItem";
            resources.ApplyResources(this.manageFactsToolStripMenuItem, "manageFactsToolStripMenuItem");
            // 
            // masterSourcesToolStripMenuItem
            // 
            this.masterSourcesToolStripMenuItem.Name = "masterSourcesToolStripMenuItem";
            resources.ApplyResources(this.masterSourcesToolStripMenuItem, "masterSourcesToolStripMenuItem");
            // 
            // masterRepositoriesToolStripMenuItem
            // 
            this.masterRepositoriesToolStripMenuItem.Name = "masterRepositoriesToolStripMenuItem";
            resources.ApplyResources(this.masterRepositoriesToolStripMenuItem, "masterRepositoriesToolStripMenuItem");
            // 
            // manageHistoricalFactsToolStripMenuItem
            // 
            this.manageHistoricalFactsToolStripMenuItem.Name = "manageHistoricalFactsToolStripMenuItem";
            resources.ApplyResources(this.manageHistoricalFactsToolStripMenuItem, "manageHistoricalFactsToolStripMenuItem");
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewBacktoolStripMenuItem,
            this.viewForwardtoolStripMenuItem,
            this.toolStripSeparator5});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // viewBacktoolStripMenuItem
            // 
            this.viewBacktoolStripMenuItem.Name = "viewBacktoolStripMenuItem";
            resources.ApplyResources(this.viewBacktoolStripMenuItem, "viewBacktoolStripMenuItem");
            // 
            // viewForwardtoolStripMenuItem
            // 
            this.viewForwardtoolStripMenuItem.Name = "viewForwardtoolStripMenuItem";
            resources.ApplyResources(this.viewForwardtoolStripMenuItem, "viewForwardtoolStripMenuItem");
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
            // 
            // treeDashboardViewMenu
            // 
            this.treeDashboardViewMenu.Name = "treeDashboardViewMenu";
            resources.ApplyResources(this.treeDashboardViewMenu, "treeDashboardViewMenu");
            // 
            // resourceCenterViewMenu
            // 
            this.resourceCenterViewMenu.Name = "resourceCenterViewMenu";
            resources.ApplyResources(this.resourceCenterViewMenu, "resourceCenterViewMenu");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsAgeCalculator,
            this.toolsRelationshipCalculator,
            this.toolsSoundexCalculator,
            this.globalSpellCheck,
            this.toolStripSeparator8,
            this.toolsPlaceAuthority,
            this.toolsConvertNames,
            this.toolsCompactFile,
            this.toolsSortChildrenByBirth,
            this.toolStripSeparator9,
            this.toolsUserInformation,
            this.toolStripSeparator4,
            this.toolsPreferences});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // toolsAgeCalculator
            // 
            this.toolsAgeCalculator.Name = "toolsAgeCalculator";
            resources.ApplyResources(this.toolsAgeCalculator, "toolsAgeCalculator");
            // 
            // toolsRelationshipCalculator
            // 
            this.toolsRelationshipCalculator.Name = "toolsRelationshipCalculator";
            resources.ApplyResources(this.toolsRelationshipCalculator, "toolsRelationshipCalculator");
            // 
            // toolsSoundexCalculator
            // 
            this.toolsSoundexCalculator.Name = "toolsSoundexCalculator";
            resources.ApplyResources(this.toolsSoundexCalculator, "toolsSoundexCalculator");
            // 
            // globalSpellCheck
            // 
            this.globalSpellCheck.Name = "globalSpellCheck";
            resources.ApplyResources(this.globalSpellCheck, "globalSpellCheck");
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolsPlaceAuthority
            // 
            this.toolsPlaceAuthority.Name = "toolsPlaceAuthority";
            resources.ApplyResources(this.toolsPlaceAuthority, "toolsPlaceAuthority");
            // 
            // toolsConvertNames
            // 
            this.toolsConvertNames.Name = "toolsConvertNames";
            resources.ApplyResources(this.toolsConvertNames, "toolsConvertNames");
            // 
            // toolsCompactFile
            // 
            this.toolsCompactFile.Name = "toolsCompactFile";
            resources.ApplyResources(this.toolsCompactFile, "toolsCompactFile");
            // 
            // toolsSortChildrenByBirth
            // 
            this.toolsSortChildrenByBirth.Name = "toolsSortChildrenByBirth";
            resources.ApplyResources(this.toolsSortChildrenByBirth, "toolsSortChildrenByBirth");
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolsUserInformation
            // 
            this.toolsUserInformation.Name = "toolsUserInformation";
            resources.ApplyResources(this.toolsUserInformation, "toolsUserInformation");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolsPreferences
            // 
            this.toolsPreferences.Name = "toolsPreferences";
            resources.ApplyResources(this.toolsPreferences, "toolsPreferences");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpContentsToolStripMenuItem,
            this.GettingStartedTutorialToolStripMenuItem,
            this.companionGuideToolStripMenuItem,
            this.tvCompanionGuideToolStripMenuItem,
            this.tvConnectWorkspaceTourToolStripMenuItem,
            this.toolStripSeparator18,
            this.coPilot2024ToolStripMenuItem,
            this.toolStripMenuItem5,
            this.registerFamilyTreeMakerToolStripMenuItem,
            this.manageTreeVaultToolStripMenuItem,
            this.registerWithFenberaToolStripMenuItem,
            this.connectFTMToFamilySearchToolStripMenuItem,
            this.ActivateSubscriptionToolStripMenuItem,
            this.UpgradeFTMToolStripMenuItem,
            this.checkForUpdateToolStripMenuItem,
            this.treeVaultToolStripMenuItem,
            this.toolStripSeparator6,
            this.customerExperienceToolStripMenuItem,
            this.provideFamilyTreeMakerFeedbackToolStripMenuItem,
            this.techSupportToolStripMenuItem,
            this.toolStripSeparator7,
            this.testDriveBugReportToolStripMenuItem,
            this.sendSyncErrorReportToolStripMenuItem,
            this.resourceCenterViewMenu,
            this.toolStripSeparator10,
            this.aboutFamilyTreeMakerToolStripMenuItem,
            this.debugToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(this.helpToolStripMenuItem_DropDownOpening);
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            resources.ApplyResources(this.helpContentsToolStripMenuItem, "helpContentsToolStripMenuItem");
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.helpContentsToolStripMenuItem_Click);
            // 
            // GettingStartedTutorialToolStripMenuItem
            // 
            this.GettingStartedTutorialToolStripMenuItem.Name = "GettingStartedTutorialToolStripMenuItem";
            resources.ApplyResources(this.GettingStartedTutorialToolStripMenuItem, "GettingStartedTutorialToolStripMenuItem");
            // 
            // companionGuideToolStripMenuItem
            // 
            this.companionGuideToolStripMenuItem.Name = "companionGuideToolStripMenuItem";
            resources.ApplyResources(this.companionGuideToolStripMenuItem, "companionGuideToolStripMenuItem");
            this.companionGuideToolStripMenuItem.Click += new System.EventHandler(this.companionGuideToolStripMenuItem_Click);
            // 
            // tvCompanionGuideToolStripMenuItem
            // 
            this.tvCompanionGuideToolStripMenuItem.Name = "tvCompanionGuideToolStripMenuItem";
            resources.ApplyResources(this.tvCompanionGuideToolStripMenuItem, "tvCompanionGuideToolStripMenuItem");
            this.tvCompanionGuideToolStripMenuItem.Click += new System.EventHandler(this.tvCompanionGuideToolStripMenuItem_Click);
            // 
            // tvConnectWorkspaceTourToolStripMenuItem
            // 
            this.tvConnectWorkspaceTourToolStripMenuItem.Name = "tvConnectWorkspaceTourToolStripMenuItem";
            resources.ApplyResources(this.tvConnectWorkspaceTourToolStripMenuItem, "tvConnectWorkspaceTourToolStripMenuItem");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // registerFamilyTreeMakerToolStripMenuItem
            // 
            this.registerFamilyTreeMakerToolStripMenuItem.Name = "registerFamilyTreeMakerToolStripMenuItem";
            resources.ApplyResources(this.registerFamilyTreeMakerToolStripMenuItem, "registerFamilyTreeMakerToolStripMenuItem");
            // 
            // manageTreeVaultToolStripMenuItem
            // 
            this.manageTreeVaultToolStripMenuItem.Name = "manageTreeVaultToolStripMenuItem";
            resources.ApplyResources(this.manageTreeVaultToolStripMenuItem, "manageTreeVaultToolStripMenuItem");
            // 
            // registerWithFenberaToolStripMenuItem
            // 
            this.registerWithFenberaToolStripMenuItem.Name = "registerWithFenberaToolStripMenuItem";
            resources.ApplyResources(this.registerWithFenberaToolStripMenuItem, "registerWithFenberaToolStripMenuItem");
            // 
            // connectFTMToFamilySearchToolStripMenuItem
            // 
            this.connectFTMToFamilySearchToolStripMenuItem.Name = "connectFTMToFamilySearchToolStripMenuItem";
            resources.ApplyResources(this.connectFTMToFamilySearchToolStripMenuItem, "connectFTMToFamilySearchToolStripMenuItem");
            // 
            // ActivateSubscriptionToolStripMenuItem
            // 
            this.ActivateSubscriptionToolStripMenuItem.Name = "ActivateSubscriptionToolStripMenuItem";
            resources.ApplyResources(this.ActivateSubscriptionToolStripMenuItem, "ActivateSubscriptionToolStripMenuItem");
            // 
            // UpgradeFTMToolStripMenuItem
            // 
            this.UpgradeFTMToolStripMenuItem.Name = "UpgradeFTMToolStripMenuItem";
            resources.ApplyResources(this.UpgradeFTMToolStripMenuItem, "UpgradeFTMToolStripMenuItem");
            // 
            // checkForUpdateToolStripMenuItem
            // 
            this.checkForUpdateToolStripMenuItem.Name = "checkForUpdateToolStripMenuItem";
            resources.ApplyResources(this.checkForUpdateToolStripMenuItem, "checkForUpdateToolStripMenuItem");
            // 
            // treeVaultToolStripMenuItem
            // 
            this.treeVaultToolStripMenuItem.Name = "treeVaultToolStripMenuItem";
            resources.ApplyResources(this.treeVaultToolStripMenuItem, "treeVaultToolStripMenuItem");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // customerExperienceToolStripMenuItem
            // 
            this.customerExperienceToolStripMenuItem.Name = "customerExperienceToolStripMenuItem";
            resources.ApplyResources(this.customerExperienceToolStripMenuItem, "customerExperienceToolStripMenuItem");
            this.customerExperienceToolStripMenuItem.Click += new System.EventHandler(this.customerExperienceToolStripMenuItem_Click);
            // 
            // provideFamilyTreeMakerFeedbackToolStripMenuItem
            // 
            this.provideFamilyTreeMakerFeedbackToolStripMenuItem.Name = "provideFamilyTreeMakerFeedbackToolStripMenuItem";
            resources.ApplyResources(this.provideFamilyTreeMakerFeedbackToolStripMenuItem, "provideFamilyTreeMakerFeedbackToolStripMenuItem");
            this.provideFamilyTreeMakerFeedbackToolStripMenuItem.Click += new System.EventHandler(this.provideFamilyTreeMakerFeedbackToolStripMenuItem_Click);
            // 
            // techSupportToolStripMenuItem
            // 
            this.techSupportToolStripMenuItem.Name = "techSupportToolStripMenuItem";
            resources.ApplyResources(this.techSupportToolStripMenuItem, "techSupportToolStripMenuItem");
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // testDriveBugReportToolStripMenuItem
            // 
            this.testDriveBugReportToolStripMenuItem.Name = "testDriveBugReportToolStripMenuItem";
            resources.ApplyResources(this.testDriveBugReportToolStripMenuItem, "testDriveBugReportToolStripMenuItem");
            this.testDriveBugReportToolStripMenuItem.Click += new System.EventHandler(this.testDriveBugReportToolStripMenuItem_Click);
            // 
            // sendSyncErrorReportToolStripMenuItem
            // 
            this.sendSyncErrorReportToolStripMenuItem.Name = "sendSyncErrorReportToolStripMenuItem";
            resources.ApplyResources(this.sendSyncErrorReportToolStripMenuItem, "sendSyncErrorReportToolStripMenuItem");
            this.sendSyncErrorReportToolStripMenuItem.Click += new System.EventHandler(this.sendSyncErrorReportToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // aboutFamilyTreeMakerToolStripMenuItem
            // 
            this.aboutFamilyTreeMakerToolStripMenuItem.Name = "aboutFamilyTreeMakerToolStripMenuItem";
            resources.ApplyResources(this.aboutFamilyTreeMakerToolStripMenuItem, "aboutFamilyTreeMakerToolStripMenuItem");
            this.aboutFamilyTreeMakerToolStripMenuItem.Click += new System.EventHandler(this.aboutFamilyTreeMakerToolStripMenuItem_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            // 
            // _mainToolStrip
            // 
            this._mainToolStrip.ClickThrough = true;
            this._mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2});
            resources.ApplyResources(this._mainToolStrip, "_mainToolStrip");
            this._mainToolStrip.Name = "_mainToolStrip";
            this._mainToolStrip.SuppressHighlighting = false;
            this._mainToolStrip.ItemAdded += new System.Windows.Forms.ToolStripItemEventHandler(this._mainToolStrip_ItemAdded);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // _mainPanel
            // 
            this._mainPanel.Controls.Add(this._mainMenuStrip);
            this._mainPanel.Controls.Add(this._mainWorkspace);
            resources.ApplyResources(this._mainPanel, "_mainPanel");
            this._mainPanel.Name = "_mainPanel";
            // 
            // _mainWorkspace
            // 
            resources.ApplyResources(this._mainWorkspace, "_mainWorkspace");
            this._mainWorkspace.Name = "_mainWorkspace";
            this._mainWorkspace.TabStop = false;
            // 
            // picSync
            // 
            resources.ApplyResources(this.picSync, "picSync");
            this.picSync.BackColor = System.Drawing.Color.Transparent;
            this.picSync.ContextMenuStrip = this.contextMenuStrip1;
            this.picSync.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSync.Name = "picSync";
            this.picSync.TabStop = false;
            this.picSync.Click += new System.EventHandler(this.picSync_Click);
            this.picSync.Child = null;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.syncNowToolStripMenuItem,
            this.syncOptionsToolStripMenuItem,
            this.unlinkTreeOptionsToolStripMenuItem,
            this.cancelSyncToolStripMenuItem,
            this.uploadtoAcomtoolStripMenuItem,
            this.downloadFromFenberaToolStripMenuItem,
            this.fenberaOffersToolStripMenuItem,
            this.toolStripSeparatorOne,
            this.showHintsToolStripMenuItem,
            this.toolStripSeparatorTwo,
            this.viewOnlineTreeToolStripMenuItem,
            this.toolStripSeparatorThree,
            this.logInFenberaStripMenuItem,
            this.logOutFenberaStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowCheckMargin = true;
            this.contextMenuStrip1.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // syncNowToolStripMenuItem
            // 
            this.syncNowToolStripMenuItem.Name = "syncNowToolStripMenuItem";
            resources.ApplyResources(this.syncNowToolStripMenuItem, "syncNowToolStripMenuItem");
            this.syncNowToolStripMenuItem.Click += new System.EventHandler(this.syncNowToolStripMenuItem_Click);
            // 
            // syncOptionsToolStripMenuItem
            // 
            this.syncOptionsToolStripMenuItem.Name = "syncOptionsToolStripMenuItem";
            resources.ApplyResources(this.syncOptionsToolStripMenuItem, "syncOptionsToolStripMenuItem");
            this.syncOptionsToolStripMenuItem.Click += new System.EventHandler(this.syncOptionsToolStripMenuItem_Click);
            // 
            // unlinkTreeOptionsToolStripMenuItem
            // 
            this.unlinkTreeOptionsToolStripMenuItem.Name = "unlinkTreeOptionsToolStripMenuItem";
            resources.ApplyResources(this.unlinkTreeOptionsToolStripMenuItem, "unlinkTreeOptionsToolStripMenuItem");
            this.unlinkTreeOptionsToolStripMenuItem.Click += new System.EventHandler(this.unlinkTreeOptionsToolStripMenuItem_Click);
            // 
            // cancelSyncToolStripMenuItem
            // 
            this.cancelSyncToolStripMenuItem.Name = "cancelSyncToolStripMenuItem";
            resources.ApplyResources(this.cancelSyncToolStripMenuItem, "cancelSyncToolStripMenuItem");
            this.cancelSyncToolStripMenuItem.Click += new System.EventHandler(this.SyncCancelBtn_Click);
            // 
            // uploadtoAcomtoolStripMenuItem
            // 
            this.uploadtoAcomtoolStripMenuItem.Name = "uploadtoAcomtoolStripMenuItem";
            resources.ApplyResources(this.uploadtoAcomtoolStripMenuItem, "uploadtoAcomtoolStripMenuItem");
            this.uploadtoAcomtoolStripMenuItem.Click += new System.EventHandler(this.uploadtoAcomtoolStripMenuItem_Click);
            // 
            // downloadFromFenberaToolStripMenuItem
            // 
            this.downloadFromFenberaToolStripMenuItem.Name = "downloadFromFenberaToolStripMenuItem";
            resources.ApplyResources(this.downloadFromFenberaToolStripMenuItem, "downloadFromFenberaToolStripMenuItem");
            this.downloadFromFenberaToolStripMenuItem.Click += new System.EventHandler(this.downloadFromAcomtoolStripMenuItem_Click);
            // 
            // fenberaOffersToolStripMenuItem
            // 
            this.fenberaOffersToolStripMenuItem.Name = "fenberaOffersToolStripMenuItem";
            resources.ApplyResources(this.fenberaOffersToolStripMenuItem, "fenberaOffersToolStripMenuItem");
            this.fenberaOffersToolStripMenuItem.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.fenberaOffersToolStripMenuItem.Click += new System.EventHandler(this.fenberaOffersToolStripMenuItem_Click);
            // 
            // toolStripSeparatorOne
            // 
            this.toolStripSeparatorOne.Name = "toolStripSeparatorOne";
            resources.ApplyResources(this.toolStripSeparatorOne, "toolStripSeparatorOne");
            // 
            // showHintsToolStripMenuItem
            // 
            this.showHintsToolStripMenuItem.CheckOnClick = true;
            this.showHintsToolStripMenuItem.Name = "showHintsToolStripMenuItem";
            resources.ApplyResources(this.showHintsToolStripMenuItem, "showHintsToolStripMenuItem");
            this.showHintsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showHintsToolStripMenuItem_CheckedChanged);
            // 
            // toolStripSeparatorTwo
            // 
            this.toolStripSeparatorTwo.Name = "toolStripSeparatorTwo";
            resources.ApplyResources(this.toolStripSeparatorTwo, "toolStripSeparatorTwo");
            // 
            // viewOnlineTreeToolStripMenuItem
            // 
            this.viewOnlineTreeToolStripMenuItem.Name = "viewOnlineTreeToolStripMenuItem";
            resources.ApplyResources(this.viewOnlineTreeToolStripMenuItem, "viewOnlineTreeToolStripMenuItem");
            this.viewOnlineTreeToolStripMenuItem.Click += new System.EventHandler(this.viewOnlineTreeToolStripMenuItem_Click);
            // 
            // toolStripSeparatorThree
            // 
            this.toolStripSeparatorThree.Name = "toolStripSeparatorThree";
            resources.ApplyResources(this.toolStripSeparatorThree, "toolStripSeparatorThree");
            // 
            // logInFenberaStripMenuItem
            // 
            this.logInFenberaStripMenuItem.Name = "logInFenberaStripMenuItem";
            resources.ApplyResources(this.logInFenberaStripMenuItem, "logInFenberaStripMenuItem");
            // 
            // logOutFenberaStripMenuItem
            // 
            this.logOutFenberaStripMenuItem.Name = "logOutFenberaStripMenuItem";
            resources.ApplyResources(this.logOutFenberaStripMenuItem, "logOutFenberaStripMenuItem");
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 7000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.toolTip1.SetToolTip(this.progressBar1, resources.GetString("progressBar1.ToolTip"));
            // 
            // linkLabelMediaStatus
            // 
            resources.ApplyResources(this.linkLabelMediaStatus, "linkLabelMediaStatus");
            this.linkLabelMediaStatus.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelMediaStatus.LinkColor = System.Drawing.Color.Black;
            this.linkLabelMediaStatus.Name = "linkLabelMediaStatus";
            this.linkLabelMediaStatus.TabStop = true;
            this.linkLabelMediaStatus.Tag = "processing {0} of {1} files";
            this.toolTip1.SetToolTip(this.linkLabelMediaStatus, resources.GetString("linkLabelMediaStatus.ToolTip"));
            this.linkLabelMediaStatus.UseCompatibleTextRendering = true;
            // 
            // panelMediaProcessing
            // 
            resources.ApplyResources(this.panelMediaProcessing, "panelMediaProcessing");
            this.panelMediaProcessing.Controls.Add(this.progressBar1);
            this.panelMediaProcessing.Controls.Add(this.linkLabelMediaStatus);
            this.panelMediaProcessing.Name = "panelMediaProcessing";
            // 
            // picFamSearch
            // 
            resources.ApplyResources(this.picFamSearch, "picFamSearch");
            this.picFamSearch.BackColor = System.Drawing.Color.Transparent;
            this.picFamSearch.ContextMenuStrip = this.contextMenuStripFamSearch;
            this.picFamSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picFamSearch.Name = "picFamSearch";
            this.picFamSearch.TabStop = false;
            this.picFamSearch.Click += new System.EventHandler(this.picFamSearch_Click);
            // 
            // contextMenuStripFamSearch
            // 
            this.contextMenuStripFamSearch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fsMatchToolStripMenuItem,
            this.sToolStripMenuItem,
            this.toolStripSeparator16,
            this.logInToolStripMenuItem,
            this.logOutToolStripMenuItem});
            this.contextMenuStripFamSearch.Name = "contextMenuStripFamSearch";
            resources.ApplyResources(this.contextMenuStripFamSearch, "contextMenuStripFamSearch");
            // 
            // fsMatchToolStripMenuItem
            // 
            this.fsMatchToolStripMenuItem.Name = "fsMatchToolStripMenuItem";
            resources.ApplyResources(this.fsMatchToolStripMenuItem, "fsMatchToolStripMenuItem");
            this.fsMatchToolStripMenuItem.Click += new System.EventHandler(this.FsMatchToolStripMenuItemOnClick);
            // 
            // sToolStripMenuItem
            // 
            this.sToolStripMenuItem.CheckOnClick = true;
            this.sToolStripMenuItem.Name = "sToolStripMenuItem";
            resources.ApplyResources(this.sToolStripMenuItem, "sToolStripMenuItem");
            this.sToolStripMenuItem.CheckedChanged += new System.EventHandler(this.famSearch_sToolStripMenuItem_CheckedChanged);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
            // 
            // logInToolStripMenuItem
            // 
            this.logInToolStripMenuItem.Name = "logInToolStripMenuItem";
            resources.ApplyResources(this.logInToolStripMenuItem, "logInToolStripMenuItem");
            // 
            // logOutToolStripMenuItem
            // 
            this.logOutToolStripMenuItem.Name = "logOutToolStripMenuItem";
            resources.ApplyResources(this.logOutToolStripMenuItem, "logOutToolStripMenuItem");
            // 
            // _syncProgressPanel
            // 
            resources.ApplyResources(this._syncProgressPanel, "_syncProgressPanel");
            this._syncProgressPanel.Controls.Add(this._elementHost);
            this._syncProgressPanel.Name = "_syncProgressPanel";
            // 
            // _elementHost
            // 
            resources.ApplyResources(this._elementHost, "_elementHost");
            this._elementHost.Name = "_elementHost";
            this._elementHost.Child = null;
            // 
            // FTMNotifyIcon
            // 
            this.FTMNotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // contextMenuStripSmkCloud
            // 
            this.contextMenuStripSmkCloud.Name = "contextMenuStripSmkCloud";
            resources.ApplyResources(this.contextMenuStripSmkCloud, "contextMenuStripSmkCloud");
            // 
            // smkCloudLogInToolStripMenuItem
            // 
            this.smkCloudLogInToolStripMenuItem.Name = "smkCloudLogInToolStripMenuItem";
            resources.ApplyResources(this.smkCloudLogInToolStripMenuItem, "smkCloudLogInToolStripMenuItem");
            // 
            // smkCloudLogOutToolStripMenuItem
            // 
            this.smkCloudLogOutToolStripMenuItem.Name = "smkCloudLogOutToolStripMenuItem";
            resources.ApplyResources(this.smkCloudLogOutToolStripMenuItem, "smkCloudLogOutToolStripMenuItem");
            // 
            // smkCloudShowTreesOnTheCloudToolStripMenuItem
            // 
            this.smkCloudShowTreesOnTheCloudToolStripMenuItem.Name = "smkCloudShowTreesOnTheCloudToolStripMenuItem";
            resources.ApplyResources(this.smkCloudShowTreesOnTheCloudToolStripMenuItem, "smkCloudShowTreesOnTheCloudToolStripMenuItem");
            // 
            // smkCloudUploadToolStripMenuItem
            // 
            this.smkCloudUploadToolStripMenuItem.Name = "smkCloudUploadToolStripMenuItem";
            resources.ApplyResources(this.smkCloudUploadToolStripMenuItem, "smkCloudUploadToolStripMenuItem");
            // 
            // smkCloudUnlinkTreeToolStripMenuItem
            // 
            this.smkCloudUnlinkTreeToolStripMenuItem.Name = "smkCloudUnlinkTreeToolStripMenuItem";
            resources.ApplyResources(this.smkCloudUnlinkTreeToolStripMenuItem, "smkCloudUnlinkTreeToolStripMenuItem");
            // 
            // smkCloudSyncNowToolStripMenuItem
            // 
            this.smkCloudSyncNowToolStripMenuItem.Name = "smkCloudSyncNowToolStripMenuItem";
            resources.ApplyResources(this.smkCloudSyncNowToolStripMenuItem, "smkCloudSyncNowToolStripMenuItem");
            // 
            // picDnaMatch
            // 
            resources.ApplyResources(this.picDnaMatch, "picDnaMatch");
            this.picDnaMatch.BackColor = System.Drawing.Color.Transparent;
            this.picDnaMatch.ContextMenuStrip = this.contextMenuStripDnaMatch;
            this.picDnaMatch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDnaMatch.Name = "picDnaMatch";
            this.picDnaMatch.TabStop = false;
            this.picDnaMatch.Click += new System.EventHandler(this.picDnaMatch_Click);
            // 
            // contextMenuStripDnaMatch
            // 
            this.contextMenuStripDnaMatch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.getDnaMatchesToolStripMenuItem,
            this.getDnaKitToolStripMenuItem,
            this.getCc7ToolStripMenuItem});
            this.contextMenuStripDnaMatch.Name = "contextMenuStripFamSearch";
            resources.ApplyResources(this.contextMenuStripDnaMatch, "contextMenuStripDnaMatch");
            // 
            // getDnaMatchesToolStripMenuItem
            // 
            this.getDnaMatchesToolStripMenuItem.Name = "getDnaMatchesToolStripMenuItem";
            resources.ApplyResources(this.getDnaMatchesToolStripMenuItem, "getDnaMatchesToolStripMenuItem");
            // 
            // getDnaKitToolStripMenuItem
            // 
            this.getDnaKitToolStripMenuItem.Name = "getDnaKitToolStripMenuItem";
            resources.ApplyResources(this.getDnaKitToolStripMenuItem, "getDnaKitToolStripMenuItem");
            // 
            // getCc7ToolStripMenuItem
            // 
            this.getCc7ToolStripMenuItem.Name = "getCc7ToolStripMenuItem";
            resources.ApplyResources(this.getCc7ToolStripMenuItem, "getCc7ToolStripMenuItem");
            // 
            // _dnaMatchProgressPanel
            // 
            resources.ApplyResources(this._dnaMatchProgressPanel, "_dnaMatchProgressPanel");
            this._dnaMatchProgressPanel.Controls.Add(this._dnaMatchElementHost);
            this._dnaMatchProgressPanel.Name = "_dnaMatchProgressPanel";
            // 
            // _dnaMatchElementHost
            // 
            resources.ApplyResources(this._dnaMatchElementHost, "_dnaMatchElementHost");
            this._dnaMatchElementHost.Name = "_dnaMatchElementHost";
            this._dnaMatchElementHost.Child = null;
            // 
            // reportABugButton
            // 
            resources.ApplyResources(this.reportABugButton, "reportABugButton");
            this.reportABugButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.reportABugButton.FlatAppearance.BorderSize = 0;
            this.reportABugButton.Image = global::FTM.Properties.Resources.ReportABug;
            this.reportABugButton.Name = "reportABugButton";
            this.reportABugButton.UseVisualStyleBackColor = false;
            this.reportABugButton.Click += new System.EventHandler(this.reportABugButton_Click);
            // 
            // _rightToolStrip
            // 
            resources.ApplyResources(this._rightToolStrip, "_rightToolStrip");
            this._rightToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._rightToolStrip.Name = "_rightToolStrip";
            this._rightToolStrip.ShowItemToolTips = false;
            // 
            // manageRelationshipNatureToolStripMenuItem
            // 
            this.manageRelationshipNatureToolStripMenuItem.Name = "manageRelationshipNatureToolStripMenuItem";
            resources.ApplyResources(this.manageRelationshipNatureToolStripMenuItem, "manageRelationshipNatureToolStripMenuItem");
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            resources.ApplyResources(this.toolStripSeparator18, "toolStripSeparator18");
            // 
            // coPilot2024ToolStripMenuItem
            // 
            this.coPilot2024ToolStripMenuItem.Name = "coPilot2024ToolStripMenuItem";
            resources.ApplyResources(this.coPilot2024ToolStripMenuItem, "coPilot2024ToolStripMenuItem");
            // 
            // FTMForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._rightToolStrip);
            this.Controls.Add(this._dnaMatchProgressPanel);
            this.Controls.Add(this._syncProgressPanel);
            this.Controls.Add(this.picDnaMatch);
            this.Controls.Add(this.picFamSearch);
            this.Controls.Add(this._mainPanel);
            this.Controls.Add(this.picSync);
            this.Controls.Add(this.panelMediaProcessing);
            this.Controls.Add(this.reportABugButton);
            this.Controls.Add(this._mainToolStrip);
            this.MainMenuStrip = this._mainMenuStrip;
            this.Name = "FTMForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FTMForm_FormClosing);
            this.Load += new System.EventHandler(this.FTMForm_Load);
            this.ResizeEnd += new System.EventHandler(this.FTMForm_ResizeEnd);
            this.Move += new System.EventHandler(this.FTMForm_Move);
            this.Resize += new System.EventHandler(this.FTMForm_Move);
            this._mainMenuStrip.ResumeLayout(false);
            this._mainMenuStrip.PerformLayout();
            this._mainToolStrip.ResumeLayout(false);
            this._mainToolStrip.PerformLayout();
            this._mainPanel.ResumeLayout(false);
            this._mainPanel.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelMediaProcessing.ResumeLayout(false);
            this.panelMediaProcessing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFamSearch)).EndInit();
            this.contextMenuStripFamSearch.ResumeLayout(false);
            this._syncProgressPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picDnaMatch)).EndInit();
            this.contextMenuStripDnaMatch.ResumeLayout(false);
            this._dnaMatchProgressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
