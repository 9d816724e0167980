namespace FTM.Import {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ImportStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ImportStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FTM.Import.ImportStrings", typeof(ImportStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Analyzing File Progress.
        /// </summary>
        public static string AnalyzingFileProgress {
            get {
                return ResourceManager.GetString("AnalyzingFileProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Converting File To Format.
        /// </summary>
        public static string ConvertingFileToFormat {
            get {
                return ResourceManager.GetString("ConvertingFileToFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error Invalid Date.
        /// </summary>
        public static string ErrorInvalidDate {
            get {
                return ResourceManager.GetString("ErrorInvalidDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Age Bad Range.
        /// </summary>
        public static string GedcomErrorAgeBadRange {
            get {
                return ResourceManager.GetString("GedcomErrorAgeBadRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Age Not Num.
        /// </summary>
        public static string GedcomErrorAgeNotNum {
            get {
                return ResourceManager.GetString("GedcomErrorAgeNotNum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Chan Missing Date.
        /// </summary>
        public static string GedcomErrorChanMissingDate {
            get {
                return ResourceManager.GetString("GedcomErrorChanMissingDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Chan Parsing Failed.
        /// </summary>
        public static string GedcomErrorChanParsingFailed {
            get {
                return ResourceManager.GetString("GedcomErrorChanParsingFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Child No Xref.
        /// </summary>
        public static string GedcomErrorChildNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorChildNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Date Invalid.
        /// </summary>
        public static string GedcomErrorDateInvalid {
            get {
                return ResourceManager.GetString("GedcomErrorDateInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Fam No Xref.
        /// </summary>
        public static string GedcomErrorFamNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorFamNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Famc No Xref.
        /// </summary>
        public static string GedcomErrorFamcNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorFamcNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Fams No Xref.
        /// </summary>
        public static string GedcomErrorFamsNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorFamsNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Header Date Bad.
        /// </summary>
        public static string GedcomErrorHeaderDateBad {
            get {
                return ResourceManager.GetString("GedcomErrorHeaderDateBad", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Header Date Missing.
        /// </summary>
        public static string GedcomErrorHeaderDateMissing {
            get {
                return ResourceManager.GetString("GedcomErrorHeaderDateMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Husb No Xref.
        /// </summary>
        public static string GedcomErrorHusbNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorHusbNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Ignore Change Tag.
        /// </summary>
        public static string GedcomErrorIgnoreChangeTag {
            get {
                return ResourceManager.GetString("GedcomErrorIgnoreChangeTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Ignore Media Tag.
        /// </summary>
        public static string GedcomErrorIgnoreMediaTag {
            get {
                return ResourceManager.GetString("GedcomErrorIgnoreMediaTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Ignore Note Tag.
        /// </summary>
        public static string GedcomErrorIgnoreNoteTag {
            get {
                return ResourceManager.GetString("GedcomErrorIgnoreNoteTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Ignore Repo Tag.
        /// </summary>
        public static string GedcomErrorIgnoreRepoTag {
            get {
                return ResourceManager.GetString("GedcomErrorIgnoreRepoTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Ignore Souce Tag.
        /// </summary>
        public static string GedcomErrorIgnoreSouceTag {
            get {
                return ResourceManager.GetString("GedcomErrorIgnoreSouceTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Ind No Xref.
        /// </summary>
        public static string GedcomErrorIndNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorIndNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Conc.
        /// </summary>
        public static string GedcomErrorInvalidConc {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidConc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Cont.
        /// </summary>
        public static string GedcomErrorInvalidCont {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidCont", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Custom Fact.
        /// </summary>
        public static string GedcomErrorInvalidCustomFact {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidCustomFact", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Data.
        /// </summary>
        public static string GedcomErrorInvalidData {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Level.
        /// </summary>
        public static string GedcomErrorInvalidLevel {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidLevel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Media Path.
        /// </summary>
        public static string GedcomErrorInvalidMediaPath {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidMediaPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Record.
        /// </summary>
        public static string GedcomErrorInvalidRecord {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidRecord", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Tag.
        /// </summary>
        public static string GedcomErrorInvalidTag {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Uid.
        /// </summary>
        public static string GedcomErrorInvalidUid {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidUid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Invalid Xref.
        /// </summary>
        public static string GedcomErrorInvalidXref {
            get {
                return ResourceManager.GetString("GedcomErrorInvalidXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Level Too Large.
        /// </summary>
        public static string GedcomErrorLevelTooLarge {
            get {
                return ResourceManager.GetString("GedcomErrorLevelTooLarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Line Prefix.
        /// </summary>
        public static string GedcomErrorLinePrefix {
            get {
                return ResourceManager.GetString("GedcomErrorLinePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Media No Xref.
        /// </summary>
        public static string GedcomErrorMediaNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorMediaNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Missing Tag.
        /// </summary>
        public static string GedcomErrorMissingTag {
            get {
                return ResourceManager.GetString("GedcomErrorMissingTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error No Notes.
        /// </summary>
        public static string GedcomErrorNoNotes {
            get {
                return ResourceManager.GetString("GedcomErrorNoNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error No Notes For Xref.
        /// </summary>
        public static string GedcomErrorNoNotesForXref {
            get {
                return ResourceManager.GetString("GedcomErrorNoNotesForXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Note No Xref.
        /// </summary>
        public static string GedcomErrorNoteNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorNoteNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Repo No Xref.
        /// </summary>
        public static string GedcomErrorRepoNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorRepoNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Source No Xref.
        /// </summary>
        public static string GedcomErrorSourceNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorSourceNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Text Too Long.
        /// </summary>
        public static string GedcomErrorTextTooLong {
            get {
                return ResourceManager.GetString("GedcomErrorTextTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Unknown Code.
        /// </summary>
        public static string GedcomErrorUnknownCode {
            get {
                return ResourceManager.GetString("GedcomErrorUnknownCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Unknown Relationship.
        /// </summary>
        public static string GedcomErrorUnknownRelationship {
            get {
                return ResourceManager.GetString("GedcomErrorUnknownRelationship", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Unknown Tag.
        /// </summary>
        public static string GedcomErrorUnknownTag {
            get {
                return ResourceManager.GetString("GedcomErrorUnknownTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Wife No Xref.
        /// </summary>
        public static string GedcomErrorWifeNoXref {
            get {
                return ResourceManager.GetString("GedcomErrorWifeNoXref", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Error Wrong Version.
        /// </summary>
        public static string GedcomErrorWrongVersion {
            get {
                return ResourceManager.GetString("GedcomErrorWrongVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedcom Import Title.
        /// </summary>
        public static string GedcomImportTitle {
            get {
                return ResourceManager.GetString("GedcomImportTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gedzip Format Error.
        /// </summary>
        public static string GedzipFormatError {
            get {
                return ResourceManager.GetString("GedzipFormatError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Contains Errors.
        /// </summary>
        public static string ImportContainsErrors {
            get {
                return ResourceManager.GetString("ImportContainsErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Created By Unknown.
        /// </summary>
        public static string ImportCreatedByUnknown {
            get {
                return ResourceManager.GetString("ImportCreatedByUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import File Has No Data Error.
        /// </summary>
        public static string ImportFileHasNoDataError {
            get {
                return ResourceManager.GetString("ImportFileHasNoDataError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Percent Complete.
        /// </summary>
        public static string ImportPercentComplete {
            get {
                return ResourceManager.GetString("ImportPercentComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Summary Created By.
        /// </summary>
        public static string ImportSummaryCreatedBy {
            get {
                return ResourceManager.GetString("ImportSummaryCreatedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Summary Created On.
        /// </summary>
        public static string ImportSummaryCreatedOn {
            get {
                return ResourceManager.GetString("ImportSummaryCreatedOn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Summary File.
        /// </summary>
        public static string ImportSummaryFile {
            get {
                return ResourceManager.GetString("ImportSummaryFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Title.
        /// </summary>
        public static string ImportTitle {
            get {
                return ResourceManager.GetString("ImportTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Unknown Error Restart.
        /// </summary>
        public static string ImportUnknownErrorRestart {
            get {
                return ResourceManager.GetString("ImportUnknownErrorRestart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Errors.
        /// </summary>
        public static string LabelErrors {
            get {
                return ResourceManager.GetString("LabelErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Families.
        /// </summary>
        public static string LabelFamilies {
            get {
                return ResourceManager.GetString("LabelFamilies", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label File.
        /// </summary>
        public static string LabelFile {
            get {
                return ResourceManager.GetString("LabelFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Individuals.
        /// </summary>
        public static string LabelIndividuals {
            get {
                return ResourceManager.GetString("LabelIndividuals", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Media.
        /// </summary>
        public static string LabelMedia {
            get {
                return ResourceManager.GetString("LabelMedia", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Other.
        /// </summary>
        public static string LabelOther {
            get {
                return ResourceManager.GetString("LabelOther", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Progress.
        /// </summary>
        public static string LabelProgress {
            get {
                return ResourceManager.GetString("LabelProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Sources.
        /// </summary>
        public static string LabelSources {
            get {
                return ResourceManager.GetString("LabelSources", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Merge Title.
        /// </summary>
        public static string MergeTitle {
            get {
                return ResourceManager.GetString("MergeTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Packaging Files Progress.
        /// </summary>
        public static string PackagingFilesProgress {
            get {
                return ResourceManager.GetString("PackagingFilesProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Percent Complete.
        /// </summary>
        public static string SavePercentComplete {
            get {
                return ResourceManager.GetString("SavePercentComplete", resourceCulture);
            }
        }
    }
}
