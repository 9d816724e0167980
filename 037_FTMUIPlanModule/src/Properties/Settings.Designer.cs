using System;
using System.Threading;

namespace FTM.UI.PlanModule.Properties
{
    [global::System.Configuration.SettingsGroupNameAttribute("Plan.Settings")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::FTM.Shared.FtmSettingsProvider))]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public Settings()
        {
            System.Windows.Forms.Application.ApplicationExit += new System.EventHandler(Application_ApplicationExit);
        }

        void Application_ApplicationExit(object sender, EventArgs e)
        {
            Mutex mut = new Mutex(false, "SettingsSave");
            mut.WaitOne();
            try
            {
                Save();
            }
            catch (Exception)
            {
                // do nothing, no need to crash because of bad save
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int TaskSortColumn {
            get {
                return ((int)(this["TaskSortColumn"]));
            }
            set {
                this["TaskSortColumn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TaskShowColLinked {
            get {
                return ((bool)(this["TaskShowColLinked"]));
            }
            set {
                this["TaskShowColLinked"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TaskShowColCategory {
            get {
                return ((bool)(this["TaskShowColCategory"]));
            }
            set {
                this["TaskShowColCategory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TaskShowColDueDate {
            get {
                return ((bool)(this["TaskShowColDueDate"]));
            }
            set {
                this["TaskShowColDueDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TaskShowColSysDate {
            get {
                return ((bool)(this["TaskShowColSysDate"]));
            }
            set {
                this["TaskShowColSysDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PlanProjectTaskViewColumnWidths {
            get {
                return ((string)(this["PlanProjectTaskViewColumnWidths"]));
            }
            set {
                this["PlanProjectTaskViewColumnWidths"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BackupCustomPath {
            get {
                return ((string)(this["BackupCustomPath"]));
            }
            set {
                this["BackupCustomPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int DashboardUpdateInterval {
            get {
                return ((int)(this["DashboardUpdateInterval"]));
            }
            set {
                this["DashboardUpdateInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4095")]
        public int DashboardOptionFlags {
            get {
                return ((int)(this["DashboardOptionFlags"]));
            }
            set {
                this["DashboardOptionFlags"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DashboardTreeCount {
            get {
                return ((int)(this["DashboardTreeCount"]));
            }
            set {
                this["DashboardTreeCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DashboardCommunityCount {
            get {
                return ((int)(this["DashboardCommunityCount"]));
            }
            set {
                this["DashboardCommunityCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int DashboardConnectCount {
            get {
                return ((int)(this["DashboardConnectCount"]));
            }
            set {
                this["DashboardConnectCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int DashboardFeedsCount {
            get {
                return ((int)(this["DashboardFeedsCount"]));
            }
            set {
                this["DashboardFeedsCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DashboardEnableUpdate {
            get {
                return ((bool)(this["DashboardEnableUpdate"]));
            }
            set {
                this["DashboardEnableUpdate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("512")]
        public int SyncChangeDetailsDialogHeight {
            get {
                return ((int)(this["SyncChangeDetailsDialogHeight"]));
            }
            set {
                this["SyncChangeDetailsDialogHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("760")]
        public int SyncChangeDetailsDialogWidth {
            get {
                return ((int)(this["SyncChangeDetailsDialogWidth"]));
            }
            set {
                this["SyncChangeDetailsDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TaskShowCompleted {
            get {
                return ((bool)(this["TaskShowCompleted"]));
            }
            set {
                this["TaskShowCompleted"] = value;
            }
        }
    }
}
