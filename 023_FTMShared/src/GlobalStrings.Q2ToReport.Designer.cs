namespace FTM.Shared {
    using System;
    
    
    public partial class GlobalStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Q2FTM&lt;sup&gt;SM&lt;/sup&gt;.
        /// </summary>
        public static string Q2FTM {
            get {
                return ResourceManager.GetString("Q2FTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Q3FTM&lt;sup&gt;SM&lt;/sup&gt;.
        /// </summary>
        public static string Q3FTM {
            get {
                return ResourceManager.GetString("Q3FTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Q4FTM&lt;sup&gt;SM&lt;/sup&gt;.
        /// </summary>
        public static string Q4FTM {
            get {
                return ResourceManager.GetString("Q4FTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quality.
        /// </summary>
        public static string Quality {
            get {
                return ResourceManager.GetString("Quality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blue.
        /// </summary>
        public static string QualityScoreBlue {
            get {
                return ResourceManager.GetString("QualityScoreBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gold.
        /// </summary>
        public static string QualityScoreGold {
            get {
                return ResourceManager.GetString("QualityScoreGold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Path Strength.
        /// </summary>
        public static string QualityScoreLabel {
            get {
                return ResourceManager.GetString("QualityScoreLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Rated.
        /// </summary>
        public static string QualityScoreNotRated {
            get {
                return ResourceManager.GetString("QualityScoreNotRated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stars.
        /// </summary>
        public static string QualityScoreStarPlural {
            get {
                return ResourceManager.GetString("QualityScoreStarPlural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to star.
        /// </summary>
        public static string QualityScoreStarSingular {
            get {
                return ResourceManager.GetString("QualityScoreStarSingular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Q.
        /// </summary>
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random Image from My File.
        /// </summary>
        public static string RandomImageFromMyFile {
            get {
                return ResourceManager.GetString("RandomImageFromMyFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rate....
        /// </summary>
        public static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A clear source is a modern source from reliable documentation. Birth records in the U.S. from the 1940s onward are clear sources for information about the subjects of the records. Most information in newspapers from the 2000s are clear sources because they are a widely accepted reliable source for information about current events..
        /// </summary>
        public static string RateSourceClearDescription {
            get {
                return ResourceManager.GetString("RateSourceClearDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Source.
        /// </summary>
        public static string RateSourceClearTitle {
            get {
                return ResourceManager.GetString("RateSourceClearTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Derivative sources are not the original source but are others derived from the original source, perhaps from indexes or abstracts, which someone else has put together. They might be well-done indexes and abstracts. Although originals are always best, sometimes it is not possible to get original sources, so derivative sources may be the best available.  For example, indexed data from a website, like the Social Security Death Index..
        /// </summary>
        public static string RateSourceDerivativeDescription {
            get {
                return ResourceManager.GetString("RateSourceDerivativeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Derivative Source.
        /// </summary>
        public static string RateSourceDerivativeTitle {
            get {
                return ResourceManager.GetString("RateSourceDerivativeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of a source is based on its contents, location, publication, and verification. Certain sources appear more reliable than others. For example, the Social Security Death Index is often considered a reliable source for information about deaths in the United States because it is verified by the records stored by the Social Security Administration..   The Source Rating Guide is a summary of the Source Quality section of the &quot;FTM-Sci Method of Performing Research&quot;; that section provides additional insight about the value and contents of various sources..   Note: This hints screen has an overlapping, expanded screen available via the Source Quality screen..
        /// </summary>
        public static string RateSourceDialogDescription {
            get {
                return ResourceManager.GetString("RateSourceDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Rating Guide.
        /// </summary>
        public static string RateSourceDialogTitle {
            get {
                return ResourceManager.GetString("RateSourceDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct evidence, in the genealogical sense, refers to sources that contain information that directly proves an assertion. Direct evidence is included in all types of sources including original, derivative, primary, and secondary. For example, a baptism record is direct evidence of the baptism event. A genealogist requesting a baptism record from a specific baptism registry would expect a baptism record in that source as direct evidence, while a certain 19th-century census would be indirect evidence because the regulations instructed people to record age, not birthdate..
        /// </summary>
        public static string RateSourceDirectDesciption {
            get {
                return ResourceManager.GetString("RateSourceDirectDesciption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct Evidence.
        /// </summary>
        public static string RateSourceDirectTitle {
            get {
                return ResourceManager.GetString("RateSourceDirectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indirect Evidence gives secondary source of information that must be tied together with evidence from other sources to tell the full story. Indirect evidence is only available from original or primary sources, such as within city street directories listing a family each year, indicating they were living somewhere, even if there are no entries for certain years..
        /// </summary>
        public static string RateSourceIndirectDescription {
            get {
                return ResourceManager.GetString("RateSourceIndirectDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indirect Evidence.
        /// </summary>
        public static string RateSourceIndirectTitle {
            get {
                return ResourceManager.GetString("RateSourceIndirectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marginal sources may be reliable but may not be and should be verified with other sources. Video is considered a marginal source. For example, a videotape of Grandma talking on her birthday is a good source but only because one can see, hear, and judge whether she seemed alert and mentally organized enough to be describing the events well. What makes videotape good and a 60-page document bad? In the case of the document, the person telling the story is not alert or coherent. This would make the video a good source, but the written document without grandmother present might be labeled marginal. When using video and audio tapes, make a clear notation about your interpretation of the contents..
        /// </summary>
        public static string RateSourceMarginalDescription {
            get {
                return ResourceManager.GetString("RateSourceMarginalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marginal Source.
        /// </summary>
        public static string RateSourceMarginalTitle {
            get {
                return ResourceManager.GetString("RateSourceMarginalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original sources are generally preferred. An original source is one that was created at the time it purports to reflect. It must be an original for the information it is being used for and for the specific assertion claimed. A Prisoner of War (POW) card could be an original card completed after the War about things before, during, and after the POW episode. The question is: for what information are you using it? If you are using it as an original source to verify POW status, then that is acceptable. If it is used as an original source to verify all information on the card, then it could be erroneous information because others assert the prisoner was confused by the end of the War. Do not confuse information about date of creation with information about date of publication. If the information might be false, but the source was created and not altered, it is still an original..
        /// </summary>
        public static string RateSourceOriginalDescription {
            get {
                return ResourceManager.GetString("RateSourceOriginalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original Source.
        /// </summary>
        public static string RateSourceOriginalTitle {
            get {
                return ResourceManager.GetString("RateSourceOriginalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary sources were information recorded by a participant or official at the time of occurrence. Was information recorded by a participant or official at the time the event occurred? Often, primary and secondary sources refer to information within the original source. This could be reflected in one document, such as the witnessing official recording the information about birth dates at the time of the birth and indicating he or she was the recorder, but the birthdate may have come from the mother (a participant). The witness or registrar is the official whose job it is to record what he or she hears in the hospital about the birth of the child. His or her questioning of the hospital may have occurred immediately after the birth and be considered immediate source material..
        /// </summary>
        public static string RateSourcePrimaryDescription {
            get {
                return ResourceManager.GetString("RateSourcePrimaryDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary Source.
        /// </summary>
        public static string RateSourcePrimaryTitle {
            get {
                return ResourceManager.GetString("RateSourcePrimaryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary Evidence doesn&apos;t mean &quot;second class&quot; evidence, but that the evidence was recorded after the events occurred. This evidence may have been recorded days, weeks, years, or more after-the-fact. Secondary sources of information are not participants or officials. Often, primary and secondary sources refer to information within the original source. This could be reflected in one document, such as the witnessing official recording the information about birth dates at the time of the birth and indicating he or she was the recorder..
        /// </summary>
        public static string RateSourceSecondaryDesciption {
            get {
                return ResourceManager.GetString("RateSourceSecondaryDesciption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary Evidence.
        /// </summary>
        public static string RateSourceSecondaryTitle {
            get {
                return ResourceManager.GetString("RateSourceSecondaryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read-only.
        /// </summary>
        public static string ReadOnly {
            get {
                return ResourceManager.GetString("ReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read-Only.
        /// </summary>
        public static string ReadOnly2 {
            get {
                return ResourceManager.GetString("ReadOnly2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must read all the terms and conditions before downloading a music package..
        /// </summary>
        public static string ReadTermsAndConditions {
            get {
                return ResourceManager.GetString("ReadTermsAndConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;No, I really do want to cancel!&apos;.
        /// </summary>
        public static string ReallyCancel {
            get {
                return ResourceManager.GetString("ReallyCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent FTM trees.
        /// </summary>
        public static string RecentTrees {
            get {
                return ResourceManager.GetString("RecentTrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recommended.
        /// </summary>
        public static string Recommended {
            get {
                return ResourceManager.GetString("Recommended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record.
        /// </summary>
        public static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redo.
        /// </summary>
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redoing rolled back change.
        /// </summary>
        public static string RedoingRollBackChanges {
            get {
                return ResourceManager.GetString("RedoingRollBackChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The most recently saved version of this file uses a large amount of memory in change tracking. Do you want to reduce the size? Removing the change tracking history will reduce the file size, but the original data will be the originally opened data..
        /// </summary>
        public static string ReduceChangeLogSizeFormat {
            get {
                return ResourceManager.GetString("ReduceChangeLogSizeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce Size.
        /// </summary>
        public static string ReduceChangeLogSizeTitle {
            get {
                return ResourceManager.GetString("ReduceChangeLogSizeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce Size.
        /// </summary>
        public static string ReduceSize {
            get {
                return ResourceManager.GetString("ReduceSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reducing Size....
        /// </summary>
        public static string ReducingChangeLogEllipsis {
            get {
                return ResourceManager.GetString("ReducingChangeLogEllipsis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Note.
        /// </summary>
        public static string ReferenceNote {
            get {
                return ResourceManager.GetString("ReferenceNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to second great-aunt.
        /// </summary>
        public static string RegexInvitationRelationRole_2ndGreatAunt {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_2ndGreatAunt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to second great granddaughter.
        /// </summary>
        public static string RegexInvitationRelationRole_2ndGreatGranddaughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_2ndGreatGranddaughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to second great-grandfather.
        /// </summary>
        public static string RegexInvitationRelationRole_2ndGreatGrandfather {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_2ndGreatGrandfather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to second great-grandmother.
        /// </summary>
        public static string RegexInvitationRelationRole_2ndGreatGrandmother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_2ndGreatGrandmother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to second great-uncle.
        /// </summary>
        public static string RegexInvitationRelationRole_2ndGreatUncle {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_2ndGreatUncle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to brother.
        /// </summary>
        public static string RegexInvitationRelationRole_Brother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Brother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to brother-in-law.
        /// </summary>
        public static string RegexInvitationRelationRole_BrotherInLaw {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_BrotherInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cousin.
        /// </summary>
        public static string RegexInvitationRelationRole_Cousin {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Cousin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cousin&apos;s husband.
        /// </summary>
        public static string RegexInvitationRelationRole_CousinHusband {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_CousinHusband", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cousin&apos;s wife.
        /// </summary>
        public static string RegexInvitationRelationRole_CousinWife {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_CousinWife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to daughter.
        /// </summary>
        public static string RegexInvitationRelationRole_Daughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Daughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to daughter-in-law.
        /// </summary>
        public static string RegexInvitationRelationRole_DaughterInLaw {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_DaughterInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to father.
        /// </summary>
        public static string RegexInvitationRelationRole_Father {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Father", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to father-in-law.
        /// </summary>
        public static string RegexInvitationRelationRole_FatherInLaw {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_FatherInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to grandchild.
        /// </summary>
        public static string RegexInvitationRelationRole_Grandchild {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Grandchild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to granddaughter.
        /// </summary>
        public static string RegexInvitationRelationRole_Granddaughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Granddaughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to grandson.
        /// </summary>
        public static string RegexInvitationRelationRole_Grandson {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Grandson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great-aunt.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatAunt {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatAunt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great-aunt&apos;s husband.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatAuntHusband {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatAuntHusband", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great-grandchild.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatGrandchild {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatGrandchild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great granddaughter.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatGranddaughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatGranddaughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great-grandfather.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatGrandfather {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatGrandfather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great-grandmother.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatGrandmother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatGrandmother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great grandson.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatGrandson {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatGrandson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great-uncle.
        /// </summary>
        public static string RegexInvitationRelationRole_GreatUncle {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_GreatUncle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband.
        /// </summary>
        public static string RegexInvitationRelationRole_Husband {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Husband", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband of aunt.
        /// </summary>
        public static string RegexInvitationRelationRole_HusbandOfAunt {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_HusbandOfAunt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband of granddaughter.
        /// </summary>
        public static string RegexInvitationRelationRole_HusbandOfGranddaughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_HusbandOfGranddaughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband of grandniece.
        /// </summary>
        public static string RegexInvitationRelationRole_HusbandOfGrandNiece {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_HusbandOfGrandNiece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband of great granddaughter.
        /// </summary>
        public static string RegexInvitationRelationRole_HusbandOfGreatGranddaughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_HusbandOfGreatGranddaughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband of great grandniece.
        /// </summary>
        public static string RegexInvitationRelationRole_HusbandOfGreatGrandNiece {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_HusbandOfGreatGrandNiece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to husband of niece.
        /// </summary>
        public static string RegexInvitationRelationRole_HusbandOfNiece {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_HusbandOfNiece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to maternal paternal grandfather
        ///.
        /// </summary>
        public static string RegexInvitationRelationRole_MaternalPaternalGrandfather {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_MaternalPaternalGrandfather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to maternal paternal grandmother.
        /// </summary>
        public static string RegexInvitationRelationRole_MaternalPaternalGrandmother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_MaternalPaternalGrandmother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mother.
        /// </summary>
        public static string RegexInvitationRelationRole_Mother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Mother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mother-in-law.
        /// </summary>
        public static string RegexInvitationRelationRole_MotherInLaw {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_MotherInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nephew.
        /// </summary>
        public static string RegexInvitationRelationRole_Nephew {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Nephew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to niece.
        /// </summary>
        public static string RegexInvitationRelationRole_Niece {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Niece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sister.
        /// </summary>
        public static string RegexInvitationRelationRole_Sister {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Sister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sister-in-law.
        /// </summary>
        public static string RegexInvitationRelationRole_SisterInLaw {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_SisterInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to son.
        /// </summary>
        public static string RegexInvitationRelationRole_Son {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Son", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to son-in-law.
        /// </summary>
        public static string RegexInvitationRelationRole_SonInLaw {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_SonInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepbrother.
        /// </summary>
        public static string RegexInvitationRelationRole_Stepbrother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Stepbrother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepdaughter.
        /// </summary>
        public static string RegexInvitationRelationRole_Stepdaughter {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Stepdaughter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to step-father.
        /// </summary>
        public static string RegexInvitationRelationRole_Stepfather_with_dash {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Stepfather_with_dash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepgrandfather
        ///.
        /// </summary>
        public static string RegexInvitationRelationRole_StepGrandfather {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_StepGrandfather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepgrandmother
        ///.
        /// </summary>
        public static string RegexInvitationRelationRole_StepGrandmother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_StepGrandmother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepmother.
        /// </summary>
        public static string RegexInvitationRelationRole_Stepmother {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Stepmother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepsister.
        /// </summary>
        public static string RegexInvitationRelationRole_Stepsister {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Stepsister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to stepson.
        /// </summary>
        public static string RegexInvitationRelationRole_Stepson {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Stepson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to uncle.
        /// </summary>
        public static string RegexInvitationRelationRole_Uncle {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Uncle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to uncle&apos;s wife.
        /// </summary>
        public static string RegexInvitationRelationRole_UnclesWife {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_UnclesWife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife.
        /// </summary>
        public static string RegexInvitationRelationRole_Wife {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_Wife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of n-great-uncle.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOf_N_GreatUncle {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOf_N_GreatUncle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of grandnephew.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOfGrandNephew {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOfGrandNephew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of grandson.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOfGrandson {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOfGrandson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of great grand nephew.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOfGreatGrandNephew {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOfGreatGrandNephew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of great grandson.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOfGreatGrandson {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOfGreatGrandson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of great-uncle.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOfGreatUncle_WITH_DASH {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOfGreatUncle_WITH_DASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wife of nephew.
        /// </summary>
        public static string RegexInvitationRelationRole_WifeOfNephew {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRole_WifeOfNephew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to aunt.
        /// </summary>
        public static string RegexInvitationRelationRoleAunt {
            get {
                return ResourceManager.GetString("RegexInvitationRelationRoleAunt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;sup&gt;®&lt;/sup&gt;.
        /// </summary>
        public static string RegisteredTrademarkSymbol {
            get {
                return ResourceManager.GetString("RegisteredTrademarkSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are logged into your Fenbera account and have a subscription! FTM will automatically search Fenbera for setting details...you may also add public or private atlas locations..
        /// </summary>
        public static string RegistrationLoggedInFenbera {
            get {
                return ResourceManager.GetString("RegistrationLoggedInFenbera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are logged into your free FamilySearch account! FTM will automatically search FamilySearch for setting details...you may also add public or private atlas locations..
        /// </summary>
        public static string RegistrationLoggedInFS {
            get {
                return ResourceManager.GetString("RegistrationLoggedInFS", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to You are logged into your account and have a subscription! FTM will automatically search online sources for places...you may also add public or private atlas locations..
        /// </summary>
        public static string RegistrationLoggedInTV {
            get {
                return ResourceManager.GetString("RegistrationLoggedInTV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are logged into your account and have a free subscription! FTM will automatically search TreeView for places...you may also purchase a premium membership or add public or private atlas locations..
        /// </summary>
        public static string RegistrationLoggedInTVSubscribedPart1 {
            get {
                return ResourceManager.GetString("RegistrationLoggedInTVSubscribedPart1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to igCommon:FTM.Shared.RegistrationLoggedInTVSubscribedPart1.
        /// </summary>
        public static string RegistrationLoggedInTVSubscribedPart2 {
            get {
                return ResourceManager.GetString("RegistrationLoggedInTVSubscribedPart2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are logged into your account and have a trial subscription! FTM will automatically search TreeView for places...you may also add public or private atlas locations and purchase a premium membership..
        /// </summary>
        public static string RegistrationLoggedInTVTrial {
            get {
                return ResourceManager.GetString("RegistrationLoggedInTVTrial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTM&lt;sup&gt;SM&lt;/sup&gt; is not registered. You can get more data by registering FTM.  To answer this prompt, you must access TreeView from your Personal Desktop each time to get updated subscription status...FTM won&apos;t detect changes unless you click here..
        /// </summary>
        public static string RegistrationNotCreatedPart1 {
            get {
                return ResourceManager.GetString("RegistrationNotCreatedPart1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to igCommon:FTM.Shared.RegistrationNotCreatedPart1.
        /// </summary>
        public static string RegistrationNotLoggedInTVSubscribedPart3 {
            get {
                return ResourceManager.GetString("RegistrationNotLoggedInTVSubscribedPart3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ancestral File may have been tampered with so Family Tree Maker may no longer work. Please contact Ancestral File.
        /// </summary>
        public static string RegistryMayHaveBeenTamperedWith {
            get {
                return ResourceManager.GetString("RegistryMayHaveBeenTamperedWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registry Modification.
        /// </summary>
        public static string RegistryModificationError {
            get {
                return ResourceManager.GetString("RegistryModificationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registry Modification.
        /// </summary>
        public static string RegistryModificationTitle {
            get {
                return ResourceManager.GetString("RegistryModificationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship:.
        /// </summary>
        public static string Relationship {
            get {
                return ResourceManager.GetString("Relationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship:.
        /// </summary>
        public static string RelationshipArtifactLabel {
            get {
                return ResourceManager.GetString("RelationshipArtifactLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship: {0}.
        /// </summary>
        public static string RelationshipArtifactLabelFormat {
            get {
                return ResourceManager.GetString("RelationshipArtifactLabelFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship between.
        /// </summary>
        public static string RelationshipBetween {
            get {
                return ResourceManager.GetString("RelationshipBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The relationship cannot be null. .
        /// </summary>
        public static string RelationshipCannotBeNull {
            get {
                return ResourceManager.GetString("RelationshipCannotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Relationship Chart.
        /// </summary>
        public static string RelationshipChart {
            get {
                return ResourceManager.GetString("RelationshipChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship: {0}.
        /// </summary>
        public static string RelationshipFactArtifactLabelFormat {
            get {
                return ResourceManager.GetString("RelationshipFactArtifactLabelFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (foster).
        /// </summary>
        public static string RelationshipFoster {
            get {
                return ResourceManager.GetString("RelationshipFoster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to grand.
        /// </summary>
        public static string RelationshipGrand {
            get {
                return ResourceManager.GetString("RelationshipGrand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great.
        /// </summary>
        public static string RelationshipGreat {
            get {
                return ResourceManager.GetString("RelationshipGreat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to great grand.
        /// </summary>
        public static string RelationshipGreatGrand {
            get {
                return ResourceManager.GetString("RelationshipGreatGrand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (half).
        /// </summary>
        public static string RelationshipHalf {
            get {
                return ResourceManager.GetString("RelationshipHalf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (in-law).
        /// </summary>
        public static string RelationshipInLaw {
            get {
                return ResourceManager.GetString("RelationshipInLaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to in.
        /// </summary>
        public static string RelationshipInSentence {
            get {
                return ResourceManager.GetString("RelationshipInSentence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a marriage as the starting point..
        /// </summary>
        public static string RelationshipMustHaveAMarriage {
            get {
                return ResourceManager.GetString("RelationshipMustHaveAMarriage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Note.
        /// </summary>
        public static string RelationshipNote {
            get {
                return ResourceManager.GetString("RelationshipNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Notes.
        /// </summary>
        public static string RelationshipNotes {
            get {
                return ResourceManager.GetString("RelationshipNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Notes for {0}.
        /// </summary>
        public static string RelationshipNotesFor {
            get {
                return ResourceManager.GetString("RelationshipNotesFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship.
        /// </summary>
        public static string RelationshipReport_ReportName {
            get {
                return ResourceManager.GetString("RelationshipReport_ReportName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship between {0} and {1}.
        /// </summary>
        public static string RelationshipReport_TypeRelated {
            get {
                return ResourceManager.GetString("RelationshipReport_TypeRelated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} and {1} are related. Our software has no reason to believe that their common ancestor lived before 1500 A.D..
        /// </summary>
        public static string RelationshipReport_TypeRelated1 {
            get {
                return ResourceManager.GetString("RelationshipReport_TypeRelated1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Our software has II.e documented that {0} and {1} were born in or after 1500 A.D.  Their actual relationship , if any, may be outside the limits of the relationship path determined.  .
        /// </summary>
        public static string RelationshipReport_TypeRelated2 {
            get {
                return ResourceManager.GetString("RelationshipReport_TypeRelated2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string RelationshipReport_TypeSelf {
            get {
                return ResourceManager.GetString("RelationshipReport_TypeSelf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} and {1} are not related for at least 8 of their 9 known generations of ancestors..
        /// </summary>
        public static string RelationshipReport_TypeUnrelated {
            get {
                return ResourceManager.GetString("RelationshipReport_TypeUnrelated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Report.
        /// </summary>
        public static string RelationshipReportTitle {
            get {
                return ResourceManager.GetString("RelationshipReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (step).
        /// </summary>
        public static string RelationshipStep {
            get {
                return ResourceManager.GetString("RelationshipStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to times removed.
        /// </summary>
        public static string RelationshipTimesRemoved {
            get {
                return ResourceManager.GetString("RelationshipTimesRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unrelated.
        /// </summary>
        public static string RelationshipType_Unrelated {
            get {
                return ResourceManager.GetString("RelationshipType_Unrelated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Themselves.
        /// </summary>
        public static string RelativeHintRelationshipSelf {
            get {
                return ResourceManager.GetString("RelativeHintRelationshipSelf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload.
        /// </summary>
        public static string Reload {
            get {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change which FamilySearch Person....
        /// </summary>
        public static string RematchToFamilySearchPerson {
            get {
                return ResourceManager.GetString("RematchToFamilySearchPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remind Me Later.
        /// </summary>
        public static string RemindMeLater {
            get {
                return ResourceManager.GetString("RemindMeLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning: This folder resides on removable media. If the media is not available, your media cannot be found. Would you like to choose a different folder?.
        /// </summary>
        public static string RemovableMediaWarning {
            get {
                return ResourceManager.GetString("RemovableMediaWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Access.
        /// </summary>
        public static string RemoveAccess {
            get {
                return ResourceManager.GetString("RemoveAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Address.
        /// </summary>
        public static string RemoveAddress {
            get {
                return ResourceManager.GetString("RemoveAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove this backup?.
        /// </summary>
        public static string RemoveBackupDescription {
            get {
                return ResourceManager.GetString("RemoveBackupDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Backup.
        /// </summary>
        public static string RemoveBackupTitle {
            get {
                return ResourceManager.GetString("RemoveBackupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from Guest List.
        /// </summary>
        public static string RemoveContactFromGuestList {
            get {
                return ResourceManager.GetString("RemoveContactFromGuestList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove this snapshot from Antenna? You will no longer be able to view the particular snapshot of the tree..
        /// </summary>
        public static string RemoveFewSnapshot {
            get {
                return ResourceManager.GetString("RemoveFewSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Antenna snapshot.
        /// </summary>
        public static string RemoveFewSnapshotTitle {
            get {
                return ResourceManager.GetString("RemoveFewSnapshotTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from Guest List.
        /// </summary>
        public static string RemoveGroupFromGuestList {
            get {
                return ResourceManager.GetString("RemoveGroupFromGuestList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure?.
        /// </summary>
        public static string RemoveGuestSharingAntennaTreeDialogErrorHeader {
            get {
                return ResourceManager.GetString("RemoveGuestSharingAntennaTreeDialogErrorHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The last snapshot of the Antenna tree {0} will be permanently deleted. You will no longer be shared in this Antenna tree..
        /// </summary>
        public static string RemoveLastGuestSharingAntennaTreeDialogDetailsFormatter {
            get {
                return ResourceManager.GetString("RemoveLastGuestSharingAntennaTreeDialogDetailsFormatter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to permanently remove this Antenna tree?.
        /// </summary>
        public static string RemoveLastGuestSharingAntennaTreeDialogHeaderFormatter {
            get {
                return ResourceManager.GetString("RemoveLastGuestSharingAntennaTreeDialogHeaderFormatter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove this snapshot? This is the last of the tree&apos;s snapshots. By removing this snapshot the entire tree will be lost..
        /// </summary>
        public static string RemoveLastSnapshot {
            get {
                return ResourceManager.GetString("RemoveLastSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove last Antenna snapshot.
        /// </summary>
        public static string RemoveLastSnapshotTitle {
            get {
                return ResourceManager.GetString("RemoveLastSnapshotTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Link to FamilySearch Person.
        /// </summary>
        public static string RemoveLinkToFamilySearchPerson {
            get {
                return ResourceManager.GetString("RemoveLinkToFamilySearchPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Person?.
        /// </summary>
        public static string RemovePerson_ {
            get {
                return ResourceManager.GetString("RemovePerson_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Picture.
        /// </summary>
        public static string RemovePicture {
            get {
                return ResourceManager.GetString("RemovePicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Profile Picture?.
        /// </summary>
        public static string RemoveProfilePicture {
            get {
                return ResourceManager.GetString("RemoveProfilePicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove this snapshot?.
        /// </summary>
        public static string RemoveSnapshot {
            get {
                return ResourceManager.GetString("RemoveSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Antenna snapshot.
        /// </summary>
        public static string RemoveSnapshotTitle {
            get {
                return ResourceManager.GetString("RemoveSnapshotTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Unlinked Citation.
        /// </summary>
        public static string RemoveUnlinkedCitationCaption {
            get {
                return ResourceManager.GetString("RemoveUnlinkedCitationCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} does not exist in media {1}. Make sure the media is inserted..
        /// </summary>
        public static string RemoveUnlinkedCitationMessage {
            get {
                return ResourceManager.GetString("RemoveUnlinkedCitationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combined.
        /// </summary>
        public static string RenameCombined {
            get {
                return ResourceManager.GetString("RenameCombined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {1} already exists. Do you want to use it anyway?.
        /// </summary>
        public static string RenameDialogMessage {
            get {
                return ResourceManager.GetString("RenameDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to overwrite the existing file?.
        /// </summary>
        public static string RenameDialogQuestion {
            get {
                return ResourceManager.GetString("RenameDialogQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File already exists.
        /// </summary>
        public static string RenameDialogTitle {
            get {
                return ResourceManager.GetString("RenameDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media file &apos;{0}&apos; could not be renamed..
        /// </summary>
        public static string RenameMediaFileErrorFormat {
            get {
                return ResourceManager.GetString("RenameMediaFileErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Media File.
        /// </summary>
        public static string RenameMediaFileTitle {
            get {
                return ResourceManager.GetString("RenameMediaFileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Renaming Missing Media File.
        /// </summary>
        public static string RenamingMissingMediaFile {
            get {
                return ResourceManager.GetString("RenamingMissingMediaFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rendering {0}.
        /// </summary>
        public static string RenderingReport {
            get {
                return ResourceManager.GetString("RenderingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repairing.
        /// </summary>
        public static string RepairingFile {
            get {
                return ResourceManager.GetString("RepairingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace.
        /// </summary>
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace All.
        /// </summary>
        public static string ReplaceAll {
            get {
                return ResourceManager.GetString("ReplaceAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace All Text.
        /// </summary>
        public static string ReplaceAllText {
            get {
                return ResourceManager.GetString("ReplaceAllText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace person and all linked places?.
        /// </summary>
        public static string ReplacePerson_ {
            get {
                return ResourceManager.GetString("ReplacePerson_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the tree on treeview.com.
        /// </summary>
        public static string ReplaceTreeVaultTreeTitle {
            get {
                return ResourceManager.GetString("ReplaceTreeVaultTreeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Export Report as CSV.
        /// </summary>
        public static string Report_ContextMenu_ExportCsv {
            get {
                return ResourceManager.GetString("Report_ContextMenu_ExportCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export _Report as Word Document.
        /// </summary>
        public static string Report_ContextMenu_ExportDocx {
            get {
                return ResourceManager.GetString("Report_ContextMenu_ExportDocx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Export Report as HTML.
        /// </summary>
        public static string Report_ContextMenu_ExportHtml {
            get {
                return ResourceManager.GetString("Report_ContextMenu_ExportHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Report as Image.
        /// </summary>
        public static string Report_ContextMenu_ExportImage {
            get {
                return ResourceManager.GetString("Report_ContextMenu_ExportImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Report as Adobe _PDF.
        /// </summary>
        public static string Report_ContextMenu_ExportPdf {
            get {
                return ResourceManager.GetString("Report_ContextMenu_ExportPdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Print Report.
        /// </summary>
        public static string Report_ContextMenu_Print {
            get {
                return ResourceManager.GetString("Report_ContextMenu_Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Report as a _CSV.
        /// </summary>
        public static string Report_ContextMenu_SendCsv {
            get {
                return ResourceManager.GetString("Report_ContextMenu_SendCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Report as a Word _Document.
        /// </summary>
        public static string Report_ContextMenu_SendDocx {
            get {
                return ResourceManager.GetString("Report_ContextMenu_SendDocx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Report as an _HTML.
        /// </summary>
        public static string Report_ContextMenu_SendHtml {
            get {
                return ResourceManager.GetString("Report_ContextMenu_SendHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Report as an _Image.
        /// </summary>
        public static string Report_ContextMenu_SendImage {
            get {
                return ResourceManager.GetString("Report_ContextMenu_SendImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Report as a _PDF.
        /// </summary>
        public static string Report_ContextMenu_SendPdf {
            get {
                return ResourceManager.GetString("Report_ContextMenu_SendPdf", resourceCulture);
            }
        }
    }
}
