namespace FTM.Shared.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    [global::System.Configuration.SettingsGroupNameAttribute("TaldaTor.FTM.Shared.Settings")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(FtmSettingsProvider))]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase, ISettings {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        private MRUOldList _mru;

        public Settings() {
            global::System.Windows.Forms.Application.ApplicationExit += new System.EventHandler(this.Application_ApplicationExit);
            
        }

        public bool TrySave()
        {
            try
            {
                this.Save();
                return true;
            }
            catch (global::System.Exception)
            {
                return false;
            }
        }
        
        private void Application_ApplicationExit(object sender, System.EventArgs e)
        {
            System.Threading.Mutex mElevatedCopy = new System.Threading.Mutex(false, "SettingsSave");
            mElevatedCopy.WaitOne();

      try {
                this.Save();
      } catch {
      } finally  {
                mElevatedCopy.ReleaseMutex();
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ProjectFolder
        {
            get
            {
                var folder = (string) ((string)this["ProjectFolder"]);
                if (folder == null)
                {
                    folder = Utils.GetDefaultProjectFolder();
                }
                return folder;
            }
            set
            {
                this["ProjectFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string UserTemplateFolder {
            get {
                var folder = (string) ((string)this["UserTemplateFolder"]);
                if (folder == null) {
                    folder = System.IO.Path.Combine(ProjectFolder, "Templates");
                }
                return folder;
            }
            set {
                this["UserTemplateFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string UserBackgroundsFolder {
            get {
                var folder = (string) ((string)this["UserBackgroundsFolder"]);
                if (folder == null) {
                    folder = System.IO.Path.Combine(ProjectFolder, "Backgrounds");
                }
                return folder;
            }
            set {
                this["UserBackgroundsFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string UserEmbellishmentsFolder {
            get {
                var folder = (string) ((string)this["UserEmbellishmentsFolder"]);
                if (folder == null) {
                    folder = System.IO.Path.Combine(ProjectFolder, "Embellishments");
                }
                return folder;
            }
            set {
                this["UserEmbellishmentsFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public IMRUList MRU
        {
            get
            {
                if (_mru == null)
                {
                    MRUOldList mru = (MRUOldList)this["MRU"];
                    if (mru == null)
                    {
                        _mru = new MRUOldList();
                        this["MRU"] = _mru;
                    }
                    else
                    {
                        _mru = mru;
                    }
                }
                return _mru;
            }
        }

        public MRUList MRUNew
        {
            get
            {
                return MRUList.Instance;
            }
        }

         [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsPedigreeDefault {
            get {
                var result = ((global::System.Nullable<bool>)(this["IsPedigreeDefault"]));
                if (result == null)
                    return true;
                return result.Value;
            }
            set {
                this["IsPedigreeDefault"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public long GuidanceSettingShown {
            get {
                var result = ((global::System.Nullable<long>)(this["GuidanceSettingShown"]));
                if (result == null)
                    return 0L;
                return result.Value;
            }
            set {
                this["GuidanceSettingShown"] = value;
            }
        }

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ftm")]
        public string ProjectExtension {
            get {
                return ((string)(this["ProjectExtension"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseSystemColors {
            get {
                return ((bool)(this["UseSystemColors"]));
            }
            set {
                this["UseSystemColors"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LDSSupport {
            get {
                return ((bool)(this["LDSSupport"]));
            }
            set {
                this["LDSSupport"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WindowMaximized {
            get {
                return ((bool)(this["WindowMaximized"]));
            }
            set {
                this["WindowMaximized"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WindowBounds {
            get {
                return ((string)(this["WindowBounds"]));
            }
            set {
                this["WindowBounds"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("189, 205, 223")]
        public global::System.Drawing.Color ActiveBorderColor {
            get {
                return ((global::System.Drawing.Color)(this["ActiveBorderColor"]));
            }
            set {
                this["ActiveBorderColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("242, 245, 249")]
        public global::System.Drawing.Color ControlLightColor {
            get {
                return ((global::System.Drawing.Color)(this["ControlLightColor"]));
            }
            set {
                this["ControlLightColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color HighlightTextColor {
            get {
                return ((global::System.Drawing.Color)(this["HighlightTextColor"]));
            }
            set {
                this["HighlightTextColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color ControlLightLightColor {
            get {
                return ((global::System.Drawing.Color)(this["ControlLightLightColor"]));
            }
            set {
                this["ControlLightLightColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32, 64, 96")]
        public global::System.Drawing.Color ControlTextColor {
            get {
                return ((global::System.Drawing.Color)(this["ControlTextColor"]));
            }
            set {
                this["ControlTextColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("189, 205, 223")]
        public global::System.Drawing.Color MenuBarColor {
            get {
                return ((global::System.Drawing.Color)(this["MenuBarColor"]));
            }
            set {
                this["MenuBarColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("49, 106, 197")]
        public global::System.Drawing.Color MenuHighlightColor {
            get {
                return ((global::System.Drawing.Color)(this["MenuHighlightColor"]));
            }
            set {
                this["MenuHighlightColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color WindowColor {
            get {
                return ((global::System.Drawing.Color)(this["WindowColor"]));
            }
            set {
                this["WindowColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("204, 220, 238")]
        public global::System.Drawing.Color ControlColor {
            get {
                return ((global::System.Drawing.Color)(this["ControlColor"]));
            }
            set {
                this["ControlColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("158, 178, 201")]
        public global::System.Drawing.Color ControlDarkColor {
            get {
                return ((global::System.Drawing.Color)(this["ControlDarkColor"]));
            }
            set {
                this["ControlDarkColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("96, 116, 160")]
        public global::System.Drawing.Color ControlDarkDarkColor {
            get {
                return ((global::System.Drawing.Color)(this["ControlDarkDarkColor"]));
            }
            set {
                this["ControlDarkDarkColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color WindowTextColor {
            get {
                return ((global::System.Drawing.Color)(this["WindowTextColor"]));
            }
            set {
                this["WindowTextColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color ButtonHighlightColor {
            get {
                return ((global::System.Drawing.Color)(this["ButtonHighlightColor"]));
            }
            set {
                this["ButtonHighlightColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Gray")]
        public global::System.Drawing.Color AppWorkspaceColor {
            get {
                return ((global::System.Drawing.Color)(this["AppWorkspaceColor"]));
            }
            set {
                this["AppWorkspaceColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("204, 220, 238")]
        public global::System.Drawing.Color ButtonFaceColor {
            get {
                return ((global::System.Drawing.Color)(this["ButtonFaceColor"]));
            }
            set {
                this["ButtonFaceColor"] = value;
            }
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("158, 178, 201")]
        public global::System.Drawing.Color ButtonShadowColor {
            get {
                return ((global::System.Drawing.Color)(this["ButtonShadowColor"]));
            }
            set {
                this["ButtonShadowColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("49, 106, 197")]
        public global::System.Drawing.Color HighlightColor {
            get {
                return ((global::System.Drawing.Color)(this["HighlightColor"]));
            }
            set {
                this["HighlightColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Menu")]
        public global::System.Drawing.Color MenuColor {
            get {
                return ((global::System.Drawing.Color)(this["MenuColor"]));
            }
            set {
                this["MenuColor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color MenuTextColor {
            get {
                return ((global::System.Drawing.Color)(this["MenuTextColor"]));
            }
            set {
                this["MenuTextColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200, 208, 212")]
        public global::System.Drawing.Color ScrollBarColor {
            get {
                return ((global::System.Drawing.Color)(this["ScrollBarColor"]));
            }
            set {
                this["ScrollBarColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float NotesZoomFactor {
            get {
                return ((float)(this["NotesZoomFactor"]));
            }
            set {
                this["NotesZoomFactor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AssertionsListVisible {
            get {
                return ((bool)(this["AssertionsListVisible"]));
            }
            set {
                this["AssertionsListVisible"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127, 157, 185")]
        public global::System.Drawing.Color TextControlBorder {
            get {
                return ((global::System.Drawing.Color)(this["TextControlBorder"]));
            }
            set {
                this["TextControlBorder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MediaSizeInTabPanel {
            get {
                return ((int)(this["MediaSizeInTabPanel"]));
            }
            set {
                this["MediaSizeInTabPanel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("238, 149, 21")]
        public global::System.Drawing.Color ButtonOrangeDarkDark {
            get {
                return ((global::System.Drawing.Color)(this["ButtonOrangeDarkDark"]));
            }
            set {
                this["ButtonOrangeDarkDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250, 224, 139")]
        public global::System.Drawing.Color ButtonOrangeDarkLight {
            get {
                return ((global::System.Drawing.Color)(this["ButtonOrangeDarkLight"]));
            }
            set {
                this["ButtonOrangeDarkLight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 200, 60")]
        public global::System.Drawing.Color ButtonOrangeLightDark {
            get {
                return ((global::System.Drawing.Color)(this["ButtonOrangeLightDark"]));
            }
            set {
                this["ButtonOrangeLightDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 222")]
        public global::System.Drawing.Color ButtonOrangeLightLight {
            get {
                return ((global::System.Drawing.Color)(this["ButtonOrangeLightLight"]));
            }
            set {
                this["ButtonOrangeLightLight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("230, 228, 208")]
        public global::System.Drawing.Color BackgroundPanel {
            get {
                return ((global::System.Drawing.Color)(this["BackgroundPanel"]));
            }
            set {
                this["BackgroundPanel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("174, 172, 156")]
        public global::System.Drawing.Color MenuGradientDark {
            get {
                return ((global::System.Drawing.Color)(this["MenuGradientDark"]));
            }
            set {
                this["MenuGradientDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::TaldaTor.Shared.DateAuthority.DoubleDate DateDoubleDateDecision {
            get {
                return ((global::TaldaTor.Shared.DateAuthority.DoubleDate)(this["DateDoubleDateDecision"]));
            }
            set {
                this["DateDoubleDateDecision"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ChangeToMostRecent")]
        public global::TaldaTor.Shared.DateAuthority.Century OneTwoDigitYear {
            get {
                return ((global::TaldaTor.Shared.DateAuthority.Century)(this["OneTwoDigitYear"]));
            }
            set {
                this["OneTwoDigitYear"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::FTM.Shared.TitleInNameFactWarning TitleInNameFact {
            get {
                return ((global::FTM.Shared.TitleInNameFactWarning)(this["TitleInNameFact"]));
            }
            set {
                this["TitleInNameFact"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::FTM.Shared.CopyMediaFilesWarning CopyMediaFiles {
            get {
                return ((global::FTM.Shared.CopyMediaFilesWarning)(this["CopyMediaFiles"]));
            }
            set {
                this["CopyMediaFiles"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::FTM.Shared.TextInQuotesWarning TextInQuotes {
            get {
                return ((global::FTM.Shared.TextInQuotesWarning)(this["TextInQuotes"]));
            }
            set {
                this["TextInQuotes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("230, 139, 44")]
        public global::System.Drawing.Color TabDarkOrangeBorder {
            get {
                return ((global::System.Drawing.Color)(this["TabDarkOrangeBorder"]));
            }
            set {
                this["TabDarkOrangeBorder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mod dd Mmm yyyy")]
        public string DateOutputFormatString {
            get {
                return ((string)(this["DateOutputFormatString"]));
            }
            set {
                this["DateOutputFormatString"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::FTM.Shared.TitleInNameFactWarning WarningTitleInName {
            get {
                return ((global::FTM.Shared.TitleInNameFactWarning)(this["WarningTitleInName"]));
            }
            set {
                this["WarningTitleInName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::TaldaTor.Shared.DateAuthority.Century WarningOneTwoDigitYear {
            get {
                return ((global::TaldaTor.Shared.DateAuthority.Century)(this["WarningOneTwoDigitYear"]));
            }
            set {
                this["WarningOneTwoDigitYear"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::FTM.Shared.TextInQuotesWarning WarningTextInQoute {
            get {
                return ((global::FTM.Shared.TextInQuotesWarning)(this["WarningTextInQoute"]));
            }
            set {
                this["WarningTextInQoute"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayNonCritacalWarnings {
            get {
                return ((bool)(this["DisplayNonCritacalWarnings"]));
            }
            set {
                this["DisplayNonCritacalWarnings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayFastFieldsForNames {
            get {
                return ((bool)(this["DisplayFastFieldsForNames"]));
            }
            set {
                this["DisplayFastFieldsForNames"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayFastFieldsForMasterSources {
            get {
                return ((bool)(this["DisplayFastFieldsForMasterSources"]));
            }
            set {
                this["DisplayFastFieldsForMasterSources"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayFastFieldsForPlaces {
            get {
                return ((bool)(this["DisplayFastFieldsForPlaces"]));
            }
            set {
                this["DisplayFastFieldsForPlaces"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayImprobableDataWarnings {
            get {
                return ((bool)(this["DisplayImprobableDataWarnings"]));
            }
            set {
                this["DisplayImprobableDataWarnings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayInformationalStatus {
            get {
                return ((bool)(this["DisplayInformationalStatus"]));
            }
            set {
                this["DisplayInformationalStatus"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoSearch {
            get {
                return ((bool)(this["AutoSearch"]));
            }
            set {
                this["AutoSearch"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisplayFactMedia {
            get {
                return ((bool)(this["DisplayFactMedia"]));
            }
            set {
                this["DisplayFactMedia"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisplayFactNotes {
            get {
                return ((bool)(this["DisplayFactNotes"]));
            }
            set {
                this["DisplayFactNotes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64, 64, 148")]
        public global::System.Drawing.Color GrayTextColor {
            get {
                return ((global::System.Drawing.Color)(this["GrayTextColor"]));
            }
            set {
                this["GrayTextColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayUnrecognizedPlaceNameWarning {
            get {
                return ((bool)(this["DisplayUnrecognizedPlaceNameWarning"]));
            }
            set {
                this["DisplayUnrecognizedPlaceNameWarning"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LargeFonts {
            get {
                return ((bool)(this["LargeFonts"]));
            }
            set {
                this["LargeFonts"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("350, 320")]
        public global::System.Drawing.Size AddFactDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["AddFactDialogSize"]));
            }
            set {
                this["AddFactDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("350, 380")]
        public global::System.Drawing.Size MasterFactsViewSize {
            get {
                return ((global::System.Drawing.Size)(this["MasterFactsViewSize"]));
            }
            set {
                this["MasterFactsViewSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("450, 500")]
        public global::System.Drawing.Size MasterSourceViewSize {
            get {
                return ((global::System.Drawing.Size)(this["MasterSourceViewSize"]));
            }
            set {
                this["MasterSourceViewSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400, 400")]
        public global::System.Drawing.Size MasterRepositoryViewSize {
            get {
                return ((global::System.Drawing.Size)(this["MasterRepositoryViewSize"]));
            }
            set {
                this["MasterRepositoryViewSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700, 550")]
        public global::System.Drawing.Size MediaViewerDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["MediaViewerDialogSize"]));
            }
            set {
                this["MediaViewerDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700, 550")]
        public global::System.Drawing.Size PlaceAuthorityDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["PlaceAuthorityDialogSize"]));
            }
            set {
                this["PlaceAuthorityDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size MediaLinkToPersonPlaceDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["MediaLinkToPersonPlaceDialogSize"]));
            }
            set {
                this["MediaLinkToPersonPlaceDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size SourceLinkToPersonPlaceDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["SourceLinkToPersonPlaceDialogSize"]));
            }
            set {
                this["SourceLinkToPersonPlaceDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size MediaUsageViewSize {
            get {
                return ((global::System.Drawing.Size)(this["MediaUsageViewSize"]));
            }
            set {
                this["MediaUsageViewSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size SourceUsageViewSize {
            get {
                return ((global::System.Drawing.Size)(this["SourceUsageViewSize"]));
            }
            set {
                this["SourceUsageViewSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size RepositoryUsageViewSize {
            get {
                return ((global::System.Drawing.Size)(this["RepositoryUsageViewSize"]));
            }
            set {
                this["RepositoryUsageViewSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500, 300")]
        public global::System.Drawing.Size NotesDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["NotesDialogSize"]));
            }
            set {
                this["NotesDialogSize"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentProject {
            get {
                return ((string)(this["CurrentProject"]));
            }
            set {
                this["CurrentProject"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CopyMediaFilesDefault {
            get {
                return ((bool)(this["CopyMediaFilesDefault"]));
            }
            set {
                this["CopyMediaFilesDefault"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateAvailable {
            get {
                return ((bool)(this["UpdateAvailable"]));
            }
            set {
                this["UpdateAvailable"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdateVersion {
            get {
                return ((string)(this["UpdateVersion"]));
            }
            set {
                this["UpdateVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SkipVersion {
            get {
                return ((string)(this["SkipVersion"]));
            }
            set {
                this["SkipVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AncUN {
            get {
                return ((string)(this["AncUN"]));
            }
            set {
                this["AncUN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AncPD {
            get {
                return ((string)(this["AncPD"]));
            }
            set {
                this["AncPD"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSearchHelp {
            get {
                return ((bool)(this["ShowSearchHelp"]));
            }
            set {
                this["ShowSearchHelp"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstRun {
            get {
                return ((bool)(this["IsFirstRun"]));
            }
            set {
                this["IsFirstRun"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsSearchFirstRun {
            get {
                return ((bool)(this["IsSearchFirstRun"]));
            }
            set {
                this["IsSearchFirstRun"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MigrateSettingsNeeded {
            get {
                return ((bool)(this["MigrateSettingsNeeded"]));
            }
            set {
                this["MigrateSettingsNeeded"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400, 200")]
        public global::System.Drawing.Size MasterRepository_Add_Size {
            get {
                return ((global::System.Drawing.Size)(this["MasterRepository_Add_Size"]));
            }
            set {
                this["MasterRepository_Add_Size"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 450")]
        public global::System.Drawing.Size MasterSource_Add_Size {
            get {
                return ((global::System.Drawing.Size)(this["MasterSource_Add_Size"]));
            }
            set {
                this["MasterSource_Add_Size"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("540, 340")]
        public global::System.Drawing.Size SourceDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["SourceDialogSize"]));
            }
            set {
                this["SourceDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UsePlaceAuthority {
            get {
                return ((bool)(this["UsePlaceAuthority"]));
            }
            set {
                this["UsePlaceAuthority"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoBackup {
            get {
                return ((bool)(this["AutoBackup"]));
            }
            set {
                this["AutoBackup"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NameOptionsUseAKAAdditionalEntry {
            get {
                return ((bool)(this["NameOptionsUseAKAAdditionalEntry"]));
            }
            set {
                this["NameOptionsUseAKAAdditionalEntry"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size FindIndividualDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["FindIndividualDialogSize"]));
            }
            set {
                this["FindIndividualDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32, 32, 80")]
        public global::System.Drawing.Color GrayTextColorDark {
            get {
                return ((global::System.Drawing.Color)(this["GrayTextColorDark"]));
            }
            set {
                this["GrayTextColorDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NewMasterSourceEditNow {
            get {
                return ((bool)(this["NewMasterSourceEditNow"]));
            }
            set {
                this["NewMasterSourceEditNow"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No Description Available")]
        public string UpdateDescription {
            get {
                return ((string)(this["UpdateDescription"]));
            }
            set {
                this["UpdateDescription"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdateToVersion {
            get {
                return ((string)(this["UpdateToVersion"]));
            }
            set {
                this["UpdateToVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2009-04-30")]
        public global::System.DateTime UpdateNextDateCheck {
            get {
                return ((global::System.DateTime)(this["UpdateNextDateCheck"]));
            }
            set {
                this["UpdateNextDateCheck"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseMediaCaptionInsteadOfFilename {
            get {
                return ((bool)(this["UseMediaCaptionInsteadOfFilename"]));
            }
            set {
                this["UseMediaCaptionInsteadOfFilename"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CropImages {
            get {
                return ((bool)(this["CropImages"]));
            }
            set {
                this["CropImages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoSearchExcludeMemberTrees {
            get {
                return ((bool)(this["AutoSearchExcludeMemberTrees"]));
            }
            set {
                this["AutoSearchExcludeMemberTrees"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ExcludeSelectedCountryFromPA {
            get {
                return ((int)(this["ExcludeSelectedCountryFromPA"]));
            }
            set {
                this["ExcludeSelectedCountryFromPA"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExcludedCountry {
            get {
                return ((string)(this["ExcludedCountry"]));
            }
            set {
                this["ExcludedCountry"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ColorScheme {
            get {
                return ((int)(this["ColorScheme"]));
            }
            set {
                this["ColorScheme"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Cable")]
        public global::FTM.Shared.FileDownloader.DownloadConnectionSpeed DownloadConnectionSpeed {
            get {
                return ((global::FTM.Shared.FileDownloader.DownloadConnectionSpeed)(this["DownloadConnectionSpeed"]));
            }
            set {
                this["DownloadConnectionSpeed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DownloadFirstRun {
            get {
                return ((bool)(this["DownloadFirstRun"]));
            }
            set {
                this["DownloadFirstRun"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoRINPersonEnabled {
            get {
                return ((bool)(this["AutoRINPersonEnabled"]));
            }
            set {
                this["AutoRINPersonEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoRINUnionEnabled {
            get {
                return ((bool)(this["AutoRINUnionEnabled"]));
            }
            set {
                this["AutoRINUnionEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoRINPersonOption {
            get {
                return ((int)(this["AutoRINPersonOption"]));
            }
            set {
                this["AutoRINPersonOption"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoRINUnionOption {
            get {
                return ((int)(this["AutoRINUnionOption"]));
            }
            set {
                this["AutoRINUnionOption"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RIN_")]
        public string AutoRINPersonValue {
            get {
                return ((string)(this["AutoRINPersonValue"]));
            }
            set {
                this["AutoRINPersonValue"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MRIN_")]
        public string AutoRINUnionValue {
            get {
                return ((string)(this["AutoRINUnionValue"]));
            }
            set {
                this["AutoRINUnionValue"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size FindPersonDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["FindPersonDialogSize"]));
            }
            set {
                this["FindPersonDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800, 600")]
        public global::System.Drawing.Size StoryDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["StoryDialogSize"]));
            }
            set {
                this["StoryDialogSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("550")]
        public int StoryDialogSplitterDistance {
            get {
                return ((int)(this["StoryDialogSplitterDistance"]));
            }
            set {
                this["StoryDialogSplitterDistance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayFastFieldsForDescription {
            get {
                return ((bool)(this["DisplayFastFieldsForDescription"]));
            }
            set {
                this["DisplayFastFieldsForDescription"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NameOptionsUseAKA {
            get {
                return ((bool)(this["NameOptionsUseAKA"]));
            }
            set {
                this["NameOptionsUseAKA"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NameOptionsUseMarriedName {
            get {
                return ((bool)(this["NameOptionsUseMarriedName"]));
            }
            set {
                this["NameOptionsUseMarriedName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NameOptionsUseTitle {
            get {
                return ((bool)(this["NameOptionsUseTitle"]));
            }
            set {
                this["NameOptionsUseTitle"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PublishPrinterDriver {
            get {
                return ((string)(this["PublishPrinterDriver"]));
            }
            set {
                this["PublishPrinterDriver"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IsFirstRunMajorVersion {
            get {
                return ((int)(this["IsFirstRunMajorVersion"]));
            }
            set {
                this["IsFirstRunMajorVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstRunEver {
            get {
                return ((bool)(this["IsFirstRunEver"]));
            }
            set {
                this["IsFirstRunEver"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PromptMe")]
        public global::FTM.Shared.AutoPopulateSmartStories Auto_PopulateSmartStories {
            get {
                return ((global::FTM.Shared.AutoPopulateSmartStories)(this["Auto_PopulateSmartStories"]));
            }
            set {
                this["Auto_PopulateSmartStories"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsPeopleIndexOpen {
            get {
                return ((bool)(this["IsPeopleIndexOpen"]));
            }
            set {
                this["IsPeopleIndexOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFamilyPanelOpen {
            get {
                return ((bool)(this["IsFamilyPanelOpen"]));
            }
            set {
                this["IsFamilyPanelOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowBlendedFamilies {
            get {
                return ((bool)(this["ShowBlendedFamilies"]));
            }
            set {
                this["ShowBlendedFamilies"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("88, 98, 112")]
        public global::System.Drawing.Color ControlTextSoft {
            get {
                return ((global::System.Drawing.Color)(this["ControlTextSoft"]));
            }
            set {
                this["ControlTextSoft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("118, 66, 0")]
        public global::System.Drawing.Color ControlTextAlert {
            get {
                return ((global::System.Drawing.Color)(this["ControlTextAlert"]));
            }
            set {
                this["ControlTextAlert"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FamilyPanelPanelSize {
            get {
                return ((int)(this["FamilyPanelPanelSize"]));
            }
            set {
                this["FamilyPanelPanelSize"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FamilyPanelEnlargedPanelSize {
            get {
                return ((int)(this["FamilyPanelEnlargedPanelSize"]));
            }
            set {
                this["FamilyPanelEnlargedPanelSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SyncAuto {
            get {
                return ((bool)(this["SyncAuto"]));
            }
            set {
                this["SyncAuto"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SyncInfo {
            get {
                return ((bool)(this["SyncInfo"]));
            }
            set {
                this["SyncInfo"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AcceptedTerms {
            get {
                return ((bool)(this["AcceptedTerms"]));
            }
            set {
                this["AcceptedTerms"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateRequired {
            get {
                return ((bool)(this["UpdateRequired"]));
            }
            set {
                this["UpdateRequired"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SyncShowFinalWarningDialogCount {
            get {
                return ((int)(this["SyncShowFinalWarningDialogCount"]));
            }
            set {
                this["SyncShowFinalWarningDialogCount"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SyncDownloadVeldaniaCitationMedia {
            get {
                return ((bool)(this["SyncDownloadVeldaniaCitationMedia"]));
            }
            set {
                this["SyncDownloadVeldaniaCitationMedia"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SyncCanDownloadVeldaniaCitationMedia {
            get {
                return ((bool)(this["SyncCanDownloadVeldaniaCitationMedia"]));
            }
            set {
                this["SyncCanDownloadVeldaniaCitationMedia"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SyncAvailable {
            get {
                return ((bool)(this["SyncAvailable"]));
            }
            set {
                this["SyncAvailable"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Sync is currently unavailable")]
        public string SyncNotAvailableMessage {
            get {
                return ((string)(this["SyncNotAvailableMessage"]));
            }
            set {
                this["SyncNotAvailableMessage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoCheckForUpdates {
            get {
                return ((bool)(this["AutoCheckForUpdates"]));
            }
            set {
                this["AutoCheckForUpdates"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public int PersonMruLength {
            get {
                return ((int)(this["PersonMruLength"]));
            }
            set {
                this["PersonMruLength"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UsePlaceHierarchy {
            get {
                return ((bool)(this["UsePlaceHierarchy"]));
            }
            set {
                this["UsePlaceHierarchy"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NeedsValidating")]
        public global::FTM.Shared.SyncValidateState SyncValidate {
            get {
                return ((global::FTM.Shared.SyncValidateState)(this["SyncValidate"]));
            }
            set {
                this["SyncValidate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SyncNeedsToBeRestored {
            get {
                return ((bool)(this["SyncNeedsToBeRestored"]));
            }
            set {
                this["SyncNeedsToBeRestored"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unknown")]
        public global::FTM.Shared.SyncValidateErrorType SyncValidateError {
            get {
                return ((global::FTM.Shared.SyncValidateErrorType)(this["SyncValidateError"]));
            }
            set {
                this["SyncValidateError"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowPlacesIndirect {
            get {
                return ((bool)(this["ShowPlacesIndirect"]));
            }
            set {
                this["ShowPlacesIndirect"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SyncDoFullIncrementalSync {
            get {
                return ((bool)(this["SyncDoFullIncrementalSync"]));
            }
            set {
                this["SyncDoFullIncrementalSync"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SortChildrenWithoutPrompt {
            get {
                return ((bool)(this["SortChildrenWithoutPrompt"]));
            }
            set {
                this["SortChildrenWithoutPrompt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int LanguageLCID {
            get {
                return ((int)(this["LanguageLCID"]));
            }
            set {
                this["LanguageLCID"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowBackupWarningDialog {
            get {
                return ((bool)(this["ShowBackupWarningDialog"]));
            }
            set {
                this["ShowBackupWarningDialog"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int RemoteFileExistsTimeout {
            get {
                return ((int)(this["RemoteFileExistsTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20000")]
        public int RemoteFileDownloadTimeout {
            get {
                return ((int)(this["RemoteFileDownloadTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MergeDefault {
            get {
                return ((int)(this["MergeDefault"]));
            }
            set {
                this["MergeDefault"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Anc_UN {
            get {
                return ((string)(this["Anc_UN"]));
            }
            set {
                this["Anc_UN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Anc_PD {
            get {
                return ((string)(this["Anc_PD"]));
            }
            set {
                this["Anc_PD"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OpenDocumentAtLaunch {
            get {
                return ((bool)(this["OpenDocumentAtLaunch"]));
            }
            set {
                this["OpenDocumentAtLaunch"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserFoldersCreated {
            get {
                return ((bool)(this["UserFoldersCreated"]));
            }
            set {
                this["UserFoldersCreated"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFileProtectionCard {
            get {
                return ((bool)(this["ShowFileProtectionCard"]));
            }
            set {
                this["ShowFileProtectionCard"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Fs_UN {
            get {
                return ((string)(this["Fs_UN"]));
            }
            set {
                this["Fs_UN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Fs_PD {
            get {
                return ((string)(this["Fs_PD"]));
            }
            set {
                this["Fs_PD"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowFamilySearchPossibleMatches {
            get {
                return ((bool)(this["ShowFamilySearchPossibleMatches"]));
            }
            set {
                this["ShowFamilySearchPossibleMatches"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstLoginFamilySearch {
            get {
                return ((bool)(this["IsFirstLoginFamilySearch"]));
            }
            set {
                this["IsFirstLoginFamilySearch"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFSAutoSearchFirstTime {
            get {
                return ((bool)(this["IsFSAutoSearchFirstTime"]));
            }
            set {
                this["IsFSAutoSearchFirstTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int SelectedWebSearchProviderID {
            get {
                return ((int)(this["SelectedWebSearchProviderID"]));
            }
            set {
                this["SelectedWebSearchProviderID"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("melS6raWa/gzCR36DUmcDcK+bjTb5j0IX4xPizisl7/JBkmuFryOxjwUfvpwCV+LEuj7x0JgV" +
            "7onJqsUdwgO3lNVGGPus4ZA3kUL05703TwYYzp6nVu5MJURxoleAprUZ+7xvN7D7W9ps0JJ6dj4Ra7hi" +
            "BHl3ONIiDaoyIVgATKHqCCgi38ZFRkvYGRCFNMtk4iPwWFZazwgiKx1ZO6K8Z5z54UKUwl2oEQ2wCp8+" +
            "Fqil2dCN7+t83V62nYGNtGxvNvgZRRmXf58Xwr8XHpGIM7DOfHSVdWxGewQjDfMayHJLB1rz5YTDU94A" +
            "i4Vi2SPgcCNsO4zkCxNDoMCyXMGgUQRZc1ZYC3EErPgC1fnVBo=")]
        public string TrafficList {
            get {
                return ((string)(this["TrafficList"]));
            }
            set {
                this["TrafficList"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SyncTimerSwitch {
            get {
                return ((bool)(this["SyncTimerSwitch"]));
            }
            set {
                this["SyncTimerSwitch"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime AssessTime {
            get {
                return ((global::System.DateTime)(this["AssessTime"]));
            }
            set {
                this["AssessTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultExportLocation {
            get {
                return ((string)(this["DefaultExportLocation"]));
            }
            set {
                this["DefaultExportLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LanguageUILCID {
            get {
                return ((int)(this["LanguageUILCID"]));
            }
            set {
                this["LanguageUILCID"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastOpenedProject {
            get {
                return ((string)(this["LastOpenedProject"]));
            }
            set {
                this["LastOpenedProject"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DontShowFileAssociationDialog {
            get {
                return ((bool)(this["DontShowFileAssociationDialog"]));
            }
            set {
                this["DontShowFileAssociationDialog"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"LhFqbOVYjInW2ZK32IgAmrtAn2ZhXBhU/meAOz8HRwy0iPvVbrHxPCpIj8T3E2JlPyqYm2a08o/0HGXXw/Yeq64cKwN50cAt0mHsCcykjZLvhL+Ldxd9UTIgIEGo7btB/xqv3Xf71Bsv7tNSnXu6wAfa3ZTDoOK/IRCAug1kYF9zcp2JbyEBQ5uKHYlUV9eW13BNSqERIV/NqMG6lU+/gZjUYEdiFgwTGLMSgrjeDzKZreFusrpBdQC5kwqQ5BLxwcwqQx9FlyuSTH9eNEPk6m0iie2lWXv6qflaafynnyabZ8e6Y4gfFjhJW53FJV+E6y9GBEO+fQdr0TgKBJVEMWW9z09kiMlu6A7wSBkB1o8TnhL2r+E7sd9+KiordZVzCf2TPsWgY45IZppGjHpmrqrb+gxQpm5dDfZeNwey4riQz9OdFG/6IfyKoMCDxuJP86bZhM98M6u/lm0yoylY4Yux9ZgsHDbCSJY7EThXR0xld8QwM3oIOWAZ734p54GgObdjAq5qIRCzPNptTDre9p679sBiI1k+JqyXYCsy7iQHmjZKy0OLsxvcSMd2Ir8Z57gEYN2RcIkleLD2SGw5ycJSYwyMZD9phkNltAs2AzU+uP/zbrxWoHQWhhzhQN5nll8NLNVD2tcsIF+0P2873ydG5CN0BR5Cos+6+Ky+auSd1FXutbnXvSoZ9Wa6tvDyAFMOEH/+pTdlnUHz7RJeurKkuox9Knew4XQwPfM4ooCBuqP27VvShbnsA5VMofzkV6pHQjoTqxg0tDvkEfJP/RgmDCYePxQ65FsmznJicrkhBOUN9cd38XfX0xirAGGxiRimS65uWljQK4/lY42QofYVUuVssDFXcX8FXTATRSms9ygfId4o5P21TCjAynmRUf2sdbHyTi95UQU/8DBVSHnijERyeyez9637k8J+hecQp0AwIhOayKOFnMMhlb97bVZ9PuU6c7k3ObWGknS6yG6Pt/p1p7hprHJtGHvJo2JxhRvMmXhHADhPBasRKivIAUYXGkY0hgFdkfVq0ZgGT7VUQdhIdWkxNvYCpL+1lEf93GIBbZYFw/YoCxQgOof5skF+/o+Lvsg31LpqVJiO4hfZXXK6ErCUTgnJD61QBhkMzSZ1aWDYIgj4g0wCOZQCcI18FUM/czYh4Xtuzvx0cFdCA7OmXTh97cyxsnTiTup1SCJIhsQ4liGDG8BaGw7tFkBoQaMmcIBq5g8G4pI2U7jAJhTPXfLOO0WMpXF7IDm0/OGnMRZ/QMm3o95Ra5fostWGa466vqdJb9boBjbNeMIz0jDylCfbrHMa23MNiPEcOZqxr3jkXmYxEIRe1uBGDPdrN7Ac6kbgCNXxRLOJjXlVuqtP2p6DBGUUUIQuYQ0+M5DO3oiAqJ7LvFuU3ffXj5PbscqVBrj9xyzhrrHza6OJxbCYItYRlRh00sB4JC0/sMseytsNfiVcCqElA8bZ9jCMhSvXUqOVgO/G6YtmyfV7xurzOKrpww0QpTTxD8COi3zkuAPXo5ZyO0YdC5Ex/7hti/OWFyVGvKSzUiYzTbUlHG8VEa9Fa6A0qE982IU9UVxMzUqewEEMwrWc6cLmGJN5Zc9U8ecZ0GQ5SD5ZoGHnC6MkHyRw2yznK9KmbiT/yqUSvWrebDZeS+eFaRJJbaOUr8SBPaXf/0Vn17GJ3XciltgeYyomVHdkToiIetYkpywgFr9kTTtY8IdqieGxBdfxrNEdiXcoP1fgFZdsPWjM2ezt3aRrWp0nDcJqq41I3UOtodpucgGi2Nnu80ihVTJh/jH1n21UeSRCyOv3HF+4WhTXNz4UQLrlspQTdEvqfC1e7cqixS9gviv5D+7jxb/Si71pGF5XpPE6rAv/Ihw9SdUO4zBBKhxluLtdE/IptkiyrehJXdS+R/12J/Z2SHhKKe32nPWdfLkV2EYZGaOn7DNbrPa1wQvxPKABFcPKxJSdEVC9GMoHdHibNzK4xWuJtPVaMhngZB7a1qzbSlS6yNAzJk84kTLAkd51xCwNojLKUeD/UDM8wBJ6iZ9LI64Touwu08RZGCNkAdXoIT3rMQrEU+Bsn9cCdNUYFhNfumjEKmsS5YZ1DaUl50vf7BKcE3votSXl0lG1227coN/7plxvRBS5fXuQsJdxertHTfpmA6u2HMUZ3FSSmOBfXbKdH099LkbQb21+mmqITbvjUbQFKYA/KjdSltVoXYOvTyQvAmOE9VXYu9zSpxX0CNKYm9mZn5Hn+pC+0n68y1L6axkLSpnZYMRtyhtFizymq89dotRlJ5cGyGI35JG2mgZgx552T4z6fAkUIIxHEW8Jt5CUjDzGarrLmcRKzZNUGXI45e87gHLb3fbH+2T11PsAmy15zQmuFGZZFkq9e7RQXDkrojMVManZgfziOMJiFMUqKWz/HZzfDHGDqbJeeU5Apcy1YrzTGbQI3w27K/vnOaf/aIdze6vgheEamEUHcjvb0Qpecm2xwUpBqGQH2Go4TEKJxrRrr+GOIzWOs9vV2M6mLw4+C3o/OZHvRLNhgjXQwK8SjHIDSJCMAyuNUz5DzlgFfz0TKtOn9KJih/zRNGxOCXmIeC4DXEnmUjCoiOKpxIHjk+fcCpcMs4URfvpNdMQ+cQfecDEChj5059NyT2U4I8ttGxtDg9eDWlQPg/zKt2EQkpSRl87OvZ2MsT9KUx51JeUkhJzoSQzY6uFUA4Gij8uwYB1jv4sich67+Yd2NmRDT2B/TMJ6LmTv+gj3FxGpL3/DtJwlWAePh4gKcDAN3Lq7BrIlG06KCdZc0agypVai6vsrxLYd2noOZo+8X+VmXPQHeQXZA6+DwdyEXb3HGBYaRoM47F/NGfqrFWk3M8idfJqkp23i3A5bdeUaf439exYGi/5k7TRaa7a+KEMLvNVQ2UgKsG34FZEJh9IhD6ZqB0hFc7LqRjuWOcbAooywOAQEhiJFBK1B8vS5cV+LVuAZv1rmHCC4ju+CXz90IBKpJ0ys9n9DsPWYbmqqps1pHrKSbYqI5NK3Bj8Dn7s3Xv3PEQs6cJUsc2l049wh9vB43i/jdGoJNOdy7MkpYQySijshxaoa+3QpVsRfrdu/2DtkoUhJLprpovtxmHZyass7eMBPkTV79U3eBYdCSNcU37WLAuyYrsUSf8KH19R8bVWc82PSz21P/0mTnAQszHB4xU4CrIaqpdjpTSGyv1MEaL/y8hjI0vcSracdMCF9/TXJrRR88RGdLQNeYKrqrNGNqQdLTSUb1yRQEu0vZbJ2hOJ2xCAvqLytq1KnX73J7zQ5yPi1ACBxcWNcQfu5SCdZytiblJ+7vuqEVJHQn3wwh8Lrsi10IN8esNOZ8GkjeE3GWyW0+EUCiLtIfuyMUjRwzAvDgWELuyaBeJMYZfhMugmmVUG8wnUpzk326nMByAC4nAHIppVZ9sF3fJ8Q499TUJxqkBM9XUz+OmCMlkPSo+eVeK8DhzrDIxlt1Prxqa3iYXo1p3cvBS4XV621IL5XIa6nbUUmWgqbCOkZMsuwYol0PPvj/UOUJoHa2VjgC/QADaZFPmUjVUTcJFdBEBWCGxbQ8qXrRGyR")]
        public string TrafficListExtended {
            get {
                return ((string)(this["TrafficListExtended"]));
            }
            set {
                this["TrafficListExtended"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSyncWeatherBadge {
            get {
                return ((bool)(this["ShowSyncWeatherBadge"]));
            }
            set {
                this["ShowSyncWeatherBadge"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCld_UN {
            get {
                return ((string)(this["SCld_UN"]));
            }
            set {
                this["SCld_UN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCld_PD {
            get {
                return ((string)(this["SCld_PD"]));
            }
            set {
                this["SCld_PD"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCld_ClientId {
            get {
                return ((string)(this["SCld_ClientId"]));
            }
            set {
                this["SCld_ClientId"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCld_ClientSecr {
            get {
                return ((string)(this["SCld_ClientSecr"]));
            }
            set {
                this["SCld_ClientSecr"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TreeVaultEnabled {
            get {
                return ((bool)(this["TreeVaultEnabled"]));
            }
            set {
                this["TreeVaultEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ConvertToMixedCase {
            get {
                return ((bool)(this["ConvertToMixedCase"]));
            }
            set {
                this["ConvertToMixedCase"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowPersonTab {
            get {
                return ((bool)(this["ShowPersonTab"]));
            }
            set {
                this["ShowPersonTab"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public global::System.Drawing.Rectangle HelpWindowRect {
            get {
                return ((global::System.Drawing.Rectangle)(this["HelpWindowRect"]));
            }
            set {
                this["HelpWindowRect"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public object LastShownTopic {
            get {
                return ((object)(this["LastShownTopic"]));
            }
            set {
                this["LastShownTopic"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_STAGING_CLIENT_SECRET")]
        public string SCld_StgClS {
            get {
                return ((string)(this["SCld_StgClS"]));
            }
            set {
                this["SCld_StgClS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_PRODUCTION_CLIENT_SECRET")]
        public string SCld_PrdClS {
            get {
                return ((string)(this["SCld_PrdClS"]));
            }
            set {
                this["SCld_PrdClS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseChromium {
            get {
                return ((bool)(this["UseChromium"]));
            }
            set {
                this["UseChromium"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int NewBackupsPeriod {
            get {
                return ((int)(this["NewBackupsPeriod"]));
            }
            set {
                this["NewBackupsPeriod"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int AllBackupsPeriod {
            get {
                return ((int)(this["AllBackupsPeriod"]));
            }
            set {
                this["AllBackupsPeriod"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int DailyBackupsPeriod {
            get {
                return ((int)(this["DailyBackupsPeriod"]));
            }
            set {
                this["DailyBackupsPeriod"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int WeeklyBackupsPeriod {
            get {
                return ((int)(this["WeeklyBackupsPeriod"]));
            }
            set {
                this["WeeklyBackupsPeriod"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoLockManualBackups {
            get {
                return ((bool)(this["AutoLockManualBackups"]));
            }
            set {
                this["AutoLockManualBackups"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool KeepOldBackups {
            get {
                return ((bool)(this["KeepOldBackups"]));
            }
            set {
                this["KeepOldBackups"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseAllBackups {
            get {
                return ((bool)(this["UseAllBackups"]));
            }
            set {
                this["UseAllBackups"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseDailyBackups {
            get {
                return ((bool)(this["UseDailyBackups"]));
            }
            set {
                this["UseDailyBackups"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseWeeklyBackups {
            get {
                return ((bool)(this["UseWeeklyBackups"]));
            }
            set {
                this["UseWeeklyBackups"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSolrerioPossibleMatches {
            get {
                return ((bool)(this["ShowSolrerioPossibleMatches"]));
            }
            set {
                this["ShowSolrerioPossibleMatches"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFilterNotSaveDialog {
            get {
                return ((bool)(this["ShowFilterNotSaveDialog"]));
            }
            set {
                this["ShowFilterNotSaveDialog"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowPersonFamilySearchMatchDialog {
            get {
                return ((bool)(this["ShowPersonFamilySearchMatchDialog"]));
            }
            set {
                this["ShowPersonFamilySearchMatchDialog"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Anc_StoreCredentials {
            get {
                return ((bool)(this["Anc_StoreCredentials"]));
            }
            set {
                this["Anc_StoreCredentials"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FS_StoreCredentials {
            get {
                return ((bool)(this["FS_StoreCredentials"]));
            }
            set {
                this["FS_StoreCredentials"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TreeVaultStoreCredentional {
            get {
                return ((bool)(this["TreeVaultStoreCredentional"]));
            }
            set {
                this["TreeVaultStoreCredentional"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAboutTVWebView {
            get {
                return ((bool)(this["ShowAboutTVWebView"]));
            }
            set {
                this["ShowAboutTVWebView"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double AlphaPlayerVolume {
            get {
                return ((double)(this["AlphaPlayerVolume"]));
            }
            set {
                this["AlphaPlayerVolume"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DoNotAlertAboutMissingTVLinkedTree {
            get {
                return ((bool)(this["DoNotAlertAboutMissingTVLinkedTree"]));
            }
            set {
                this["DoNotAlertAboutMissingTVLinkedTree"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCldB_UN {
            get {
                return ((string)(this["SCldB_UN"]));
            }
            set {
                this["SCldB_UN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCldB_PD {
            get {
                return ((string)(this["SCldB_PD"]));
            }
            set {
                this["SCldB_PD"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFaceDetectionActive {
            get {
                return ((bool)(this["IsFaceDetectionActive"]));
            }
            set {
                this["IsFaceDetectionActive"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PasswordManagerStorage {
            get {
                return ((string)(this["PasswordManagerStorage"]));
            }
            set {
                this["PasswordManagerStorage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LocationsData {
            get {
                return ((string)(this["LocationsData"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowStickyNotes {
            get {
                return ((bool)(this["ShowStickyNotes"]));
            }
            set {
                this["ShowStickyNotes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int DefaultWS {
            get {
                return ((int)(this["DefaultWS"]));
            }
            set {
                this["DefaultWS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SGglDt {
            get {
                return ((string)(this["SGglDt"]));
            }
            set {
                this["SGglDt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_ENCRYPTED_CLIENT_ID")]
        public string SGglClId {
            get {
                return ((string)(this["SGglClId"]));
            }
            set {
                this["SGglClId"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_ENCRYPTED_CLIENT_SECRET")]
        public string SGglClS {
            get {
                return ((string)(this["SGglClS"]));
            }
            set {
                this["SGglClS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSendInvitationEmailLivingPeopleInformationWarning {
            get {
                return ((bool)(this["ShowSendInvitationEmailLivingPeopleInformationWarning"]));
            }
            set {
                this["ShowSendInvitationEmailLivingPeopleInformationWarning"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int LastUsedWS {
            get {
                return ((int)(this["LastUsedWS"]));
            }
            set {
                this["LastUsedWS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCldB_UI {
            get {
                return ((string)(this["SCldB_UI"]));
            }
            set {
                this["SCldB_UI"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCld_UI {
            get {
                return ((string)(this["SCld_UI"]));
            }
            set {
                this["SCld_UI"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DoNotShowCompanionGuideOffer {
            get {
                return ((bool)(this["DoNotShowCompanionGuideOffer"]));
            }
            set {
                this["DoNotShowCompanionGuideOffer"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ConnectWorkspaceIntroFirstTimeDisplayed {
            get {
                return ((bool)(this["ConnectWorkspaceIntroFirstTimeDisplayed"]));
            }
            set {
                this["ConnectWorkspaceIntroFirstTimeDisplayed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::FTM.Shared.ColumnSortDescription ConnectWorkspaceInviteGuestTabSort {
            get {
                return ((global::FTM.Shared.ColumnSortDescription)(this["ConnectWorkspaceInviteGuestTabSort"]));
            }
            set {
                this["ConnectWorkspaceInviteGuestTabSort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::FTM.Shared.ColumnSortDescription ConnectWorkspaceGuestListTabSort {
            get {
                return ((global::FTM.Shared.ColumnSortDescription)(this["ConnectWorkspaceGuestListTabSort"]));
            }
            set {
                this["ConnectWorkspaceGuestListTabSort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"LhFqbOVYjInW2ZK32IgAmiThG4QAupb4rzG/4kYRPfYIH8kRj+OD4IDizg85cagdZmGkMFdBO0UYSYM1P9kabbmSjW0G2k2iAs0CVQ65q75Cc1gj1lsL4oQeMQTOu3f1Vhj3d8j3IcUfWGBiXJcj4gewZuO/ty4Q8LE3x7zxQQB74+c3NynPZK8nGL7YjYznKet95cFUuy52hBuFh4UO4tebRebM8Lg4pYejNbULRnzz3TGRFUpL1K+padJ4WSQhvVP3/TLE1xtXBtZPmt7CHH2NPrtRexTLf9dikMDi5dVL/1qDLmnIMtWomZIwOQw6upONPAf2cE88vnX6MyABfP+CExwuz3159o9wZ8FZ99r96MWB7r2MFh76e18XgaEQv9DlrQZUgtqBZBTpfrAjGHKJAkF1V3IydFtwDnfvh1pT4oa4Yju9zi4gpaj2PH9xZXL7PHLaPnCaSZATC1INB6NBYlj5gg2aoaFiTZ0FpPpw9taOPCNthsqElyKj7AMa8Pvi7a+YnMtbBBVXgjiLppMfpKoTjwjM5YeYxi7wia1MbMvdyvwYR7lMRNJ9/ErMwmFJJNYhbnUf5mn6NiR4+fy/Gl8p7lORC5RLhAaH7p2G4k6vRlohQBflOwQQqHRGvA1rcrmcNrvhr5UnZ0hP7RvF+OBA2HupQ7d1YY3QPJtMc8sEmc+62r/e6CVjepH1BZns0QtzI6kMGKD4dxftVVfqeoiYFDFcd5Sao4yRLl4ufS/9xDABkyt+Ku+bkEE2iGIbjmi23lCYEmfyqyuK/HFW1EgvI5fZo6+ygG/GaWdnVlwAMazHffrS7WTYP1qIs9wBX06jKecX1dE0eNvXEaLaGCXm4xL65Sg32FIOerEVvwEevsPanoT7egHF7z4qNgWFHKAWXVXc6tjClocj8DCnZTJaJLz5pnOGsCOZPAIs2aycXIW7KhGcjdAaqSwcBI88IgXepDycmJ9di5EiSZAu0UPSz/z238jst/kEyYYrnATH4RfsJbio4vCJGJum8XtERJky9hTrY6abNALi/dCSy/0JCyO9uZAyo2UjVFlGrpYf1ly+kLpviEeLdILd3reNuwUxRgbAqatzpSKgGkGp3gqc9nV1H52HgKG0jG1q88gmaLQULlSLq6gLujwgHGxDCE2/yPN+/+OVibXoLwEFMHXJgL3/nlm8UuQvXDwwiZ6xMblWC3SoyX0eXVnJb9k8p6AfSuc8wjvnIBAzIjQdr0dR6p9wYfxHuNqQpKmEmf2j2Y5b3Ye1mPwfttuxYgo3kTCgZi6kFthE43Pn3+x50dvNVNwTaPICpArfr8L6EX7xSK46Sg0CoP6dZSwBEQxnbmUs/fhqh3RMT0O5iFXXoltLf7KSZmxwLR10+xI6dzfcVtl1KhbdmUEV+NPCMhGz5b4GhjVErZQNA7Kefp7Z4nIQ1XEWXpSRC2pcYLqpQCq7/g+CvxQ+zrteo+2wzroMThTcZHfTgNpvAQcvf8vfqTjB960w/IRgj0A4//6h5piSx87mdkA+RikUXaykemfvLVz2uzFAw55eEUbM8riqG3t+QvZIlvmSznp01u45v46sZRSS+c5zkAlFrb8CVxI5os796fMgWlGnWGfHC7CzgmRCfYu/P65R/Y06e64LvOdum/mAobp5QWTtJdHeEmuDXbp3inam/hKjd6B7rR7LidXgEeQMMDy2v8MoZwKHiXXOR+x/YsA0ThRcyoeb5aTYK64LTxiOoAF6MRyu7sKbuHfPzk21TLqZO7mitkayYZEbaVxBe9rSfyT8oOlUv9tduo3IzfhlT3F5e4UapgjIj7HVUi0gDlgRSIavtllOLRSMzTYczLhTFyqJcCfhWDAZTaj2Bey6hMi7tRFGE7xtOhnd3tp0mKWwXBWgSkMv4h9aPWF4B14tiB+kxSDu/5fGnUKAm6rDAL7L+AWW65kAM0WYgd5vNAZ1bDxKMVhZqkyKdR+pM2ai7rjXF0u7vkcxTkjrb4ZwJjMdkzB/H7yzGRlaBMuAXfGzz8Y6qaSCd5j5cLu5I2bfrUXWb+3JkAaMTPM2WzSTLo25qQRW1DTV6FsukZPMs6hMagPyGF0NQz0aKoqdP3K0rc8NFXOe1XMaMo8SyzlrHxhsXObhJ/NL2hlR5rcJ6oLpq2S8A7rCF2+knClq6yPPF3jh1CBt3rDIiHJYswh2xroCl1fA1RY3lWOLFu3UgrWm1B1u/Wdgf50Os/GSfdTA9IW4fYj7jZdfjSvNeN+hLr+3swOMEEhKSLwiFt+vpx0DTNzzFOshkJuVm4C1TfdempfhRqjtjDTM65OizHMQ2NB3qSfKHwY7AbWfaEWJ+RB87RDD4O2au9da2XItQAAxpoZQJ6EJxXdv3AEle5FGMmI/SVY4nhjClk1zn2SxQPZn3/DUkPjfbVHSJcB/jxAQJ025fs612uo2R0IpvfhH1dxBj8o06zx5Fq4pjuTGFLzHzb5S/t6iLijAKRjNFCjwGPHxbkec7o+BtbGtAG6PXd0Uu3xtQCU1SkDwE8hZC6K0HNwkql8UBdgf0y29iInDShr1Vsl0hLVhSg7lrbIGmJfUjWV311iSeH8KMHz9lASoQoU3N3Dz3LASgBcoRPrng7AV0wpUTv/437WbqfSCA0dmqrWkc22l7qXPzaNGIEOg2qvhjyWVikcUkQhOwGRWJDacgxYolUXN+Soe57KQgi32ePFcWFOvv7zch6q1EHSirryMu/wmlp0EIqCThYKuhGyTT9vw+kAHsf5KCjTzmEajbeWkOK6Skl3m32j0fhJlklL+runhMxP/YOJMgl0RqO/1SXGxZE3t8ydI//wKOKDiaq1aAoGNBokl9CKKSUfH7c7yumpnUr2myGOw2QxV9sSBv4mxt5f9G8s+xlPvkwyNiAwPrdeBhvAgaTylk+IIa43ocF2TfVR1lcE5TdfBpnX3YmoYiEND/7tYUzA9T1p1s5MYvh2xMpXFX9NLZ91u0LUiWBhidPZ3zzGaE6bsgEpWBxwisz0BuRm2mxt0UfDXEIw0yBYk7KfASEpMis/1gRFx6oDn6jc9qlyllBgpaVKzezs+hASZLwDeNANbx6yTmnLDuUADWNQSfpYbwZf+ZWQWv2F0i1nxihiWyFWHFSKE8Xx5OVwQ6+wgWOPGhPvMVDAd4lZGjM512JdP7K36/2499/EU1qrl3e4pBg8ysqlZImQBsvNwdJZykE7j+YJ+jD9vmw9SSHQ/1ud+pM230nkwuDnlTqQnP7MIFSOcIeZCM5G2ZEgLjprM7GTuOoLNtI0cvSedP6SLpRyPlMF9VHthaTfKtgo641mb3Ciye7GydT9ONCYdjuQg+iBaC1zNSp3sr2o3ycceJ1Bq58iIfhHUsp31f1ANwOVs8+KRVs43pTb6tvw9c2h64DOKnka/3QbJ1wZiRDSidOoqeX8vVyu5w0I2wTXbMorxpElspJO0jYsYCILm/Pkrua8bGmKidzzY/PwFVNlBnLv96XHBkTYZ5YUC1o9EMeb011mfWAlC5Aq1PjrYEVvRh4IPdh8MAE9jHXWhFJFySW5XtT95wr1rqD3A01aKeTfqpSkOl4k2Ly+ix3zInJODxEU9gsCOh4s74yJbR3Uoqjq6C32tw/ieunY/bABH2sF4LNRS+FLY602OxpJtH4enjF/fKcU/u3FjrPmVEcIVKuqVbJvC/ky0/8jDifLMYoCxGXEo9k4PphRWA902NFhYqR0plssFicUI5adVes8KBoIuBMkieRZy15ny3XdObxLv6dpd2o5cxDss1NsTjYuM3HXMTTqx7j7ZryE9vMtzYXllAjzDeO7smkclj0LrGShA3FuUB28xccGb+nNY2f7Ii58xI5UyrIgqF+AA4sO+Y4mpGolbZbJyqjrb0G7+IQadSl07SoPzFEBwMPP9Oxx/7ZCBpSPsMok21zL3cMy8eVMvqacGmVm0lLI0WKc1o04rubNesesVifSwrpTh5kJ72ntUQhVW6YaCXL0vOex6aK8ZsApqNGKfTWjFoQDOFZCciECydMbYQsrN1SO5qUA6zpXx6kG/y9DGNYG/ofO+XEr/VZCDkIHJuEdnkaDtZjLNXtfuDfgwvAl+k6KMZiugfxPfV+tDcyh16YplRIOrYGnIrpKzYETxDdt7aTwjM6A7UfOLCsWbpULqo3w97u1MmHXrpddhIOhpb5HQVQE/akSfm7Ri2cme2hw5ell16DFQbMF8RkokIvKt7HfDWEYiH4C6G0Q9XR5gKhX8CNik/gSHy6Lno3fxj+6OyBC+CeCuItIsXna3kYRr59D8Ug/14+pa8hVb/53aqvcNDpPshVR9CGsAla/DbGVqAOqPyJtSVNsCNxPcpxRmjTCslHneBa9ibPwiEpJ4GzgsE/hM/PfzUXoKoPOjnl3YZdCNw6iUDZizgrhwbdFFnGHnB6oOlkbaxCuwLOdfmwL6T9YEkY8+5GrzAj+RT+Htq0U9hFado9VbijUOajM7U/ltb4u4tlm5/vpYKb7ZYLRk6erO9/uOub21Es7EHZR0nn1zaP+8m/Z6cyWmIqNfn586RzkozCkpmeXZGC5GIPmGdzd/W2iLqHQ98QoMV64rnosffgixvDyzyr8XlhwWY+7uEtVaSE34Eh7BFsqxguhK8abbkyXy2mw2VCyCcwo=")]
        public string TrafficListExtended2 {
            get {
                return ((string)(this["TrafficListExtended2"]));
            }
            set {
                this["TrafficListExtended2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ChangeSpousalRelationshipStatus {
            get {
                return ((bool)(this["ChangeSpousalRelationshipStatus"]));
            }
            set {
                this["ChangeSpousalRelationshipStatus"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayConnectivityInformationalStatus {
            get {
                return ((bool)(this["DisplayConnectivityInformationalStatus"]));
            }
            set {
                this["DisplayConnectivityInformationalStatus"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime CopilotLastCheckTimeUTC {
            get {
                return ((global::System.DateTime)(this["CopilotLastCheckTimeUTC"]));
            }
            set {
                this["CopilotLastCheckTimeUTC"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CopilotLastCheckAppVersion {
            get {
                return ((string)(this["CopilotLastCheckAppVersion"]));
            }
            set {
                this["CopilotLastCheckAppVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TwoDays")]
        public global::TaldaTor.Shared.Interfaces.CopilotFirstCheckPeriod CopilotFirstCheckPeriod {
            get {
                return ((global::TaldaTor.Shared.Interfaces.CopilotFirstCheckPeriod)(this["CopilotFirstCheckPeriod"]));
            }
            set {
                this["CopilotFirstCheckPeriod"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public global::TaldaTor.Shared.Interfaces.CopilotCheckInterval CopilotCheckInterval {
            get {
                return ((global::TaldaTor.Shared.Interfaces.CopilotCheckInterval)(this["CopilotCheckInterval"]));
            }
            set {
                this["CopilotCheckInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ConnectWalkthroughHintsStep1 {
            get {
                return ((bool)(this["ConnectWalkthroughHintsStep1"]));
            }
            set {
                this["ConnectWalkthroughHintsStep1"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ConnectWalkthroughHintsStep2 {
            get {
                return ((bool)(this["ConnectWalkthroughHintsStep2"]));
            }
            set {
                this["ConnectWalkthroughHintsStep2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("151, 169, 31")]
        public global::System.Drawing.Color WalkthroughHintColor {
            get {
                return ((global::System.Drawing.Color)(this["WalkthroughHintColor"]));
            }
            set {
                this["WalkthroughHintColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InitialValue")]
        public global::FTM.Shared.ContactCollections SelectedContactCollections {
            get {
                return ((global::FTM.Shared.ContactCollections)(this["SelectedContactCollections"]));
            }
            set {
                this["SelectedContactCollections"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Nullable<bool> CopilotFirstCheckPassed {
            get {
                return ((global::System.Nullable<bool>)(this["CopilotFirstCheckPassed"]));
            }
            set {
                this["CopilotFirstCheckPassed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServiceLocationsData {
            get {
                return ((string)(this["ServiceLocationsData"]));
            }
            set {
                this["ServiceLocationsData"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RemindToRenewTVSubscription {
            get {
                return ((bool)(this["RemindToRenewTVSubscription"]));
            }
            set {
                this["RemindToRenewTVSubscription"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("236, 222, 170")]
        public global::System.Drawing.Color WpfButtonOrangeLight {
            get {
                return ((global::System.Drawing.Color)(this["WpfButtonOrangeLight"]));
            }
            set {
                this["WpfButtonOrangeLight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("238, 154, 29")]
        public global::System.Drawing.Color WpfButtonOrangeDark {
            get {
                return ((global::System.Drawing.Color)(this["WpfButtonOrangeDark"]));
            }
            set {
                this["WpfButtonOrangeDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double TipsWidth {
            get {
                return ((double)(this["TipsWidth"]));
            }
            set {
                this["TipsWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double TipsHeight {
            get {
                return ((double)(this["TipsHeight"]));
            }
            set {
                this["TipsHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double TipsLeft {
            get {
                return ((double)(this["TipsLeft"]));
            }
            set {
                this["TipsLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double TipsTop {
            get {
                return ((double)(this["TipsTop"]));
            }
            set {
                this["TipsTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TipsWindowState {
            get {
                return ((int)(this["TipsWindowState"]));
            }
            set {
                this["TipsWindowState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNoContactsWarningDialog {
            get {
                return ((bool)(this["ShowNoContactsWarningDialog"]));
            }
            set {
                this["ShowNoContactsWarningDialog"] = value;
            }
        }
    }
}
