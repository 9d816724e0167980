namespace FTM.UI.PublishModule.Properties {


    /// <summary>
    /// The part's user settings; the program reloads, upgrades and saves them with the others.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AhnentafelReportPreferredSettings {
            get {
                return ((string)(this["AhnentafelReportPreferredSettings"]));
            }
            set {
                this["AhnentafelReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CalendarReportPreferredSettings {
            get {
                return ((string)(this["CalendarReportPreferredSettings"]));
            }
            set {
                this["CalendarReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ChartPreferredSettings {
            get {
                return ((string)(this["ChartPreferredSettings"]));
            }
            set {
                this["ChartPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomReportPreferredSettings {
            get {
                return ((string)(this["CustomReportPreferredSettings"]));
            }
            set {
                this["CustomReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DataErrorsReportPreferredSettings {
            get {
                return ((string)(this["DataErrorsReportPreferredSettings"]));
            }
            set {
                this["DataErrorsReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DescendanctReportPreferredSettings {
            get {
                return ((string)(this["DescendanctReportPreferredSettings"]));
            }
            set {
                this["DescendanctReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DocumentedFactsPreferredSettings {
            get {
                return ((string)(this["DocumentedFactsPreferredSettings"]));
            }
            set {
                this["DocumentedFactsPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FamilyGroupSheetPreferredSettings {
            get {
                return ((string)(this["FamilyGroupSheetPreferredSettings"]));
            }
            set {
                this["FamilyGroupSheetPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FamilyViewPreferredSettings {
            get {
                return ((string)(this["FamilyViewPreferredSettings"]));
            }
            set {
                this["FamilyViewPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string IndexOfIndividualsReportPreferredSettings {
            get {
                return ((string)(this["IndexOfIndividualsReportPreferredSettings"]));
            }
            set {
                this["IndexOfIndividualsReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string IndividualReportPreferredSettings {
            get {
                return ((string)(this["IndividualReportPreferredSettings"]));
            }
            set {
                this["IndividualReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string KinshipReportPreferredSettings {
            get {
                return ((string)(this["KinshipReportPreferredSettings"]));
            }
            set {
                this["KinshipReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LDSOrdinanceReportPreferredSettings {
            get {
                return ((string)(this["LDSOrdinanceReportPreferredSettings"]));
            }
            set {
                this["LDSOrdinanceReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LDSOrdinanceSummaryReportPreferredSettings {
            get {
                return ((string)(this["LDSOrdinanceSummaryReportPreferredSettings"]));
            }
            set {
                this["LDSOrdinanceSummaryReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MRU_BackgroundImageDirectory {
            get {
                return ((string)(this["MRU_BackgroundImageDirectory"]));
            }
            set {
                this["MRU_BackgroundImageDirectory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MRU_InsertImageDirectory {
            get {
                return ((string)(this["MRU_InsertImageDirectory"]));
            }
            set {
                this["MRU_InsertImageDirectory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MarriageReportPreferredSettings {
            get {
                return ((string)(this["MarriageReportPreferredSettings"]));
            }
            set {
                this["MarriageReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MediaItemReportPreferredSettings {
            get {
                return ((string)(this["MediaItemReportPreferredSettings"]));
            }
            set {
                this["MediaItemReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MediaUsageReportPreferredSettings {
            get {
                return ((string)(this["MediaUsageReportPreferredSettings"]));
            }
            set {
                this["MediaUsageReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutlineAncestorReportPreferredSettings {
            get {
                return ((string)(this["OutlineAncestorReportPreferredSettings"]));
            }
            set {
                this["OutlineAncestorReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutlineDescendantReportPreferredSettings {
            get {
                return ((string)(this["OutlineDescendantReportPreferredSettings"]));
            }
            set {
                this["OutlineDescendantReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ParentageReportPreferredSettings {
            get {
                return ((string)(this["ParentageReportPreferredSettings"]));
            }
            set {
                this["ParentageReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PhotoAlbumReportPreferredSettings {
            get {
                return ((string)(this["PhotoAlbumReportPreferredSettings"]));
            }
            set {
                this["PhotoAlbumReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PlaceUsageReportPreferredSettings {
            get {
                return ((string)(this["PlaceUsageReportPreferredSettings"]));
            }
            set {
                this["PlaceUsageReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RelationshipReportPreferredSettings {
            get {
                return ((string)(this["RelationshipReportPreferredSettings"]));
            }
            set {
                this["RelationshipReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ResearchNoteReportPreferredSettings {
            get {
                return ((string)(this["ResearchNoteReportPreferredSettings"]));
            }
            set {
                this["ResearchNoteReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SourceBibliographyPreferredSettings {
            get {
                return ((string)(this["SourceBibliographyPreferredSettings"]));
            }
            set {
                this["SourceBibliographyPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SourceUsageReportPreferredSettings {
            get {
                return ((string)(this["SourceUsageReportPreferredSettings"]));
            }
            set {
                this["SourceUsageReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SurnameReportPreferredSettings {
            get {
                return ((string)(this["SurnameReportPreferredSettings"]));
            }
            set {
                this["SurnameReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TaskListReportPreferredSettings {
            get {
                return ((string)(this["TaskListReportPreferredSettings"]));
            }
            set {
                this["TaskListReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TextItemReportPreferredSettings {
            get {
                return ((string)(this["TextItemReportPreferredSettings"]));
            }
            set {
                this["TextItemReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TimelineReportPreferredSettings {
            get {
                return ((string)(this["TimelineReportPreferredSettings"]));
            }
            set {
                this["TimelineReportPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UnDocumentedFactsPreferredSettings {
            get {
                return ((string)(this["UnDocumentedFactsPreferredSettings"]));
            }
            set {
                this["UnDocumentedFactsPreferredSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserTemplateDirectory {
            get {
                return ((string)(this["UserTemplateDirectory"]));
            }
            set {
                this["UserTemplateDirectory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AhnentafelReportCombined_Prompt {
            get {
                return ((bool)(this["AhnentafelReportCombined_Prompt"]));
            }
            set {
                this["AhnentafelReportCombined_Prompt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DescendantReportCombined_Prompt {
            get {
                return ((bool)(this["DescendantReportCombined_Prompt"]));
            }
            set {
                this["DescendantReportCombined_Prompt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsPublishDetailsIndexOpen {
            get {
                return ((bool)(this["IsPublishDetailsIndexOpen"]));
            }
            set {
                this["IsPublishDetailsIndexOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsPublishIndexOpen {
            get {
                return ((bool)(this["IsPublishIndexOpen"]));
            }
            set {
                this["IsPublishIndexOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool KinshipReport_PromptForMultiple {
            get {
                return ((bool)(this["KinshipReport_PromptForMultiple"]));
            }
            set {
                this["KinshipReport_PromptForMultiple"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int PublishCollectionVerticalSplitDistance {
            get {
                return ((int)(this["PublishCollectionVerticalSplitDistance"]));
            }
            set {
                this["PublishCollectionVerticalSplitDistance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int PublishDetailsIndexSplitDistance {
            get {
                return ((int)(this["PublishDetailsIndexSplitDistance"]));
            }
            set {
                this["PublishDetailsIndexSplitDistance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int PublishDetailsVerticalSplitDistance {
            get {
                return ((int)(this["PublishDetailsVerticalSplitDistance"]));
            }
            set {
                this["PublishDetailsVerticalSplitDistance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int PublishIndexSplitDistance {
            get {
                return ((int)(this["PublishIndexSplitDistance"]));
            }
            set {
                this["PublishIndexSplitDistance"] = value;
            }
        }
    }
}
