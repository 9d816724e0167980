/*
 * Maps a person's sex and a fact type to a biography sentence or prefix taken from
 * PersonFormatUtilities.BioSentences. The static constructor creates one dictionary and fills it
 * once through InitTable. Every key is a sex prefix, "M_" or "F_", followed by the fact type's
 * integer value. LookupSentence rebuilds the same key from its arguments and reads the dictionary.
 * Each fact type is entered under both prefixes, and fact types that describe a couple map both
 * prefixes to one shared sentence. For an unknown sex the male sentence is fetched, and its He and
 * His tokens are swapped for neutral wording before it is returned.
 */
using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    /// <summary>
    /// Table for looking up grammatically correct biography sentences/prefixes for included facts based on the sex of the person
    /// </summary>
    public static class BioSentenceLookupTable
    {
        /// <summary>
        /// Prefix for keys that hold male wording. LookupSentence also picks it for Sex.Unknown, so
        /// unknown-sex lookups read these same entries before their pronouns are replaced.
        /// </summary>
        private const string maleKeyPrefix = "M_";
        /// <summary>
        /// Prefix for keys that hold female wording. LookupSentence picks it for every sex value
        /// other than Male and Unknown.
        /// </summary>
        private const string femaleKeyPrefix = "F_";
        /// <summary>
        /// Single flat table from composite key to sentence text; for example "F_" plus a fact type
        /// whose integer value is 13 gives the key "F_13". It is written only while the type
        /// initializes, and afterwards only LookupSentence reads it.
        /// </summary>
        private static readonly Dictionary<string, string> bioSentenceLookup;

        /// <summary>
        /// Runs once, before the first call to LookupSentence. If any Add in InitTable meets a key
        /// that is already present it throws, and the failure surfaces as a
        /// TypeInitializationException on every later use of the class.
        /// </summary>
        static BioSentenceLookupTable()
        {
            // Created with default capacity and grown as entries are added. It must exist before
            // InitTable runs, because InitTable adds straight into this field.
            bioSentenceLookup = new Dictionary<string, string>();
            // After this call the table is complete; nothing else in the class adds or removes
            // entries.
            InitTable();
        }

        /// <summary>
        /// Initialize the lookup table
        /// </summary>
        private static void InitTable()
        {
            //1: AnotherName Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.AlsoKnownAs).ToString(), PersonFormatUtilities.BioSentences.Bio_AltName_Male);
            // Each fact type is entered twice, once per prefix, so a lookup for either sex finds
            // an entry. These entries use Add, which throws on a repeated key. The AKA entries
            // further down use the indexer instead, which overwrites an entry already stored under
            // the same key rather than throwing.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.AlsoKnownAs).ToString(), PersonFormatUtilities.BioSentences.Bio_AltName_Female);

            //2: Birth Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Birth).ToString(), PersonFormatUtilities.BioSentences.Bio_Birth_Male);
            // The female entry is read for Sex.Female and for any other value that is neither Male
            // nor Unknown. The male entry is read for Male and Unknown.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Birth).ToString(), PersonFormatUtilities.BioSentences.Bio_Birth_Female);

            //3: Death Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Death).ToString(), PersonFormatUtilities.BioSentences.Bio_Death_Male);
            // The values are read from PersonFormatUtilities.BioSentences when the type
            // initializes, so the table keeps the strings those members returned at that moment,
            // not a live link to them.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Death).ToString(), PersonFormatUtilities.BioSentences.Bio_Death_Female);

            //4: Marriage Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Marriage).ToString(), PersonFormatUtilities.BioSentences.Bio_Marriage_Couple);
            // Marriage describes two people, so both keys point at the same couple sentence and
            // the person's sex has no effect on the text returned. For Sex.Unknown the pronoun
            // replacement still runs, but it changes only text in which the He or His token
            // occurs.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Marriage).ToString(), PersonFormatUtilities.BioSentences.Bio_Marriage_Couple);

            //5: Adopted Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Adoption).ToString(), PersonFormatUtilities.BioSentences.Bio_Adoption_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Adoption).ToString(), PersonFormatUtilities.BioSentences.Bio_Adoption_Female);

            //6: Annulment Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Annulment).ToString(), PersonFormatUtilities.BioSentences.Bio_Annulment_Couple);
            // Like marriage, annulment stores one couple sentence under both prefixes, so editing
            // this value changes the result for every sex.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Annulment).ToString(), PersonFormatUtilities.BioSentences.Bio_Annulment_Couple);

            //7: Baptism Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Baptism).ToString(), PersonFormatUtilities.BioSentences.Bio_Baptism_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Baptism).ToString(), PersonFormatUtilities.BioSentences.Bio_Baptism_Female);

            //8: Baptism - LDS Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.BaptismLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_BaptismLDS_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.BaptismLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_BaptismLDS_Female);

            //9: BarMitzvah Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.BarMitzvah).ToString(), PersonFormatUtilities.BioSentences.Bio_BarMitzvah_Male);
            // Entries are not restricted by sex: a male and a female BarMitzvah key both exist, so
            // the lookup finds an entry for this fact type whatever the sex. Choosing fitting
            // wording is left to the BioSentences values.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.BarMitzvah).ToString(), PersonFormatUtilities.BioSentences.Bio_BarMitzvah_Female);

            //11: BatMitzvah Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.BatMitzvah).ToString(), PersonFormatUtilities.BioSentences.Bio_BatMitzvah_Male);
            // The BatMitzvah key differs from the BarMitzvah key only in the fact type number. Any
            // two fact types added here with Add must keep distinct FactTypeID values, or the
            // second Add throws during type initialization.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.BatMitzvah).ToString(), PersonFormatUtilities.BioSentences.Bio_BatMitzvah_Female);

            //12: Blessing Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Blessing).ToString(), PersonFormatUtilities.BioSentences.Bio_Blessing_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Blessing).ToString(), PersonFormatUtilities.BioSentences.Bio_Blessing_Female);

            //13: Burial Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Burial).ToString(), PersonFormatUtilities.BioSentences.Bio_Burial_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Burial).ToString(), PersonFormatUtilities.BioSentences.Bio_Burial_Female);

            //14: Caste Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Caste).ToString(), PersonFormatUtilities.BioSentences.Bio_Caste_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Caste).ToString(), PersonFormatUtilities.BioSentences.Bio_Caste_Female);

            //15: Census Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Census).ToString(), PersonFormatUtilities.BioSentences.Bio_Census_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Census).ToString(), PersonFormatUtilities.BioSentences.Bio_Census_Female);

            //16: Christening Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Christening).ToString(), PersonFormatUtilities.BioSentences.Bio_Christening_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Christening).ToString(), PersonFormatUtilities.BioSentences.Bio_Christening_Female);

            //17: Circumcision Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Circumcision).ToString(), PersonFormatUtilities.BioSentences.Bio_Circumcision_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Circumcision).ToString(), PersonFormatUtilities.BioSentences.Bio_Circumcision_Female);

            //18: Confirmation Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Confirmation).ToString(), PersonFormatUtilities.BioSentences.Bio_Confirmation_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Confirmation).ToString(), PersonFormatUtilities.BioSentences.Bio_Confirmation_Female);

            //19: Confirmation - LDS Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.ConfirmationLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_ConfirmationLDS_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.ConfirmationLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_ConfirmationLDS_Female);

            //20: Cremation Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Cremation).ToString(), PersonFormatUtilities.BioSentences.Bio_Cremation_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Cremation).ToString(), PersonFormatUtilities.BioSentences.Bio_Cremation_Female);

            //21: Degree Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Degree).ToString(), PersonFormatUtilities.BioSentences.Bio_Degree_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Degree).ToString(), PersonFormatUtilities.BioSentences.Bio_Degree_Female);

            //22: Divorce Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Divorce).ToString(), PersonFormatUtilities.BioSentences.Bio_Divorce_Couple);
            // Divorce is another couple fact: one sentence shared by both prefixes.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Divorce).ToString(), PersonFormatUtilities.BioSentences.Bio_Divorce_Couple);

            //23: Education Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Education).ToString(), PersonFormatUtilities.BioSentences.Bio_Education_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Education).ToString(), PersonFormatUtilities.BioSentences.Bio_Education_Female);

            //24: Elected Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Elected).ToString(), PersonFormatUtilities.BioSentences.Bio_Elected_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Elected).ToString(), PersonFormatUtilities.BioSentences.Bio_Elected_Female);

            //25: Emigration Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Emigration).ToString(), PersonFormatUtilities.BioSentences.Bio_Emigration_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Emigration).ToString(), PersonFormatUtilities.BioSentences.Bio_Emigration_Female);

            //26: Employment Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Employment).ToString(), PersonFormatUtilities.BioSentences.Bio_Employment_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Employment).ToString(), PersonFormatUtilities.BioSentences.Bio_Employment_Female);

            //27: Endowment - LDS Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.EndowmentLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_EndowmentLDS_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.EndowmentLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_EndowmentLDS_Female);

            //28: Engagement Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Engagement).ToString(), PersonFormatUtilities.BioSentences.Bio_Engagement_Couple);
            // Engagement likewise shares one couple sentence across both prefixes.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Engagement).ToString(), PersonFormatUtilities.BioSentences.Bio_Engagement_Couple);

            //29: Excommunication Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Excommunication).ToString(), PersonFormatUtilities.BioSentences.Bio_Excommunication_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Excommunication).ToString(), PersonFormatUtilities.BioSentences.Bio_Excommunication_Female);

            //30: FirstCommunion Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.FirstCommunion).ToString(), PersonFormatUtilities.BioSentences.Bio_FirstCommunion_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.FirstCommunion).ToString(), PersonFormatUtilities.BioSentences.Bio_FirstCommunion_Female);

            //31: Funeral Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Funeral).ToString(), PersonFormatUtilities.BioSentences.Bio_Funeral_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Funeral).ToString(), PersonFormatUtilities.BioSentences.Bio_Funeral_Female);

            //32: Graduation Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Graduation).ToString(), PersonFormatUtilities.BioSentences.Bio_Graduation_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Graduation).ToString(), PersonFormatUtilities.BioSentences.Bio_Graduation_Female);

            //33: Immigration Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Immigration).ToString(), PersonFormatUtilities.BioSentences.Bio_Immigration_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Immigration).ToString(), PersonFormatUtilities.BioSentences.Bio_Immigration_Female);

            //34: MilitaryService Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MilitaryService).ToString(), PersonFormatUtilities.BioSentences.Bio_MilitaryService_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MilitaryService).ToString(), PersonFormatUtilities.BioSentences.Bio_MilitaryService_Female);

            //35: Mission - LDS Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MissionLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_MissionLDS_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MissionLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_MissionLDS_Female);

            //38: Naturalization Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Naturalization).ToString(), PersonFormatUtilities.BioSentences.Bio_Naturalization_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Naturalization).ToString(), PersonFormatUtilities.BioSentences.Bio_Naturalization_Female);

            //39: Ordination Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Ordination).ToString(), PersonFormatUtilities.BioSentences.Bio_Ordination_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Ordination).ToString(), PersonFormatUtilities.BioSentences.Bio_Ordination_Female);

            //40: Probate Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Probate).ToString(), PersonFormatUtilities.BioSentences.Bio_Probate_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Probate).ToString(), PersonFormatUtilities.BioSentences.Bio_Probate_Female);

            //41: Property Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Property).ToString(), PersonFormatUtilities.BioSentences.Bio_Property_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Property).ToString(), PersonFormatUtilities.BioSentences.Bio_Property_Female);

            //42: Retirement Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Retirement).ToString(), PersonFormatUtilities.BioSentences.Bio_Retirement_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Retirement).ToString(), PersonFormatUtilities.BioSentences.Bio_Retirement_Female);

            //43: SealedToParents - LDS Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.SealedToParentsLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_SealedToParentsLDS_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.SealedToParentsLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_SealedToParentsLDS_Female);

            //44: Separation Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Separation).ToString(), PersonFormatUtilities.BioSentences.Bio_Separation_Couple);
            // Separation uses the same couple sentence for both keys.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Separation).ToString(), PersonFormatUtilities.BioSentences.Bio_Separation_Couple);

            //45: Will Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Will).ToString(), PersonFormatUtilities.BioSentences.Bio_Will_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Will).ToString(), PersonFormatUtilities.BioSentences.Bio_Will_Female);

            //46: AKA Sentence
            bioSentenceLookup[maleKeyPrefix + ((int)FactTypeID.AKA).ToString()] = PersonFormatUtilities.BioSentences.Bio_AKA_Male;
            // AKA and AlsoKnownAs are one fact type (46), so the AKA sentences replace the
            // alternate-name ones added first.
            bioSentenceLookup[femaleKeyPrefix + ((int)FactTypeID.AKA).ToString()] = PersonFormatUtilities.BioSentences.Bio_AKA_Female;

            //47: Title Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Title).ToString(), PersonFormatUtilities.BioSentences.Bio_Title_Male);
            // Entries after the AKA block go back to Add, so a duplicate key here still throws
            // during type initialization.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Title).ToString(), PersonFormatUtilities.BioSentences.Bio_Title_Female);

            //49: Address Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Address).ToString(), PersonFormatUtilities.BioSentences.Bio_Address_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Address).ToString(), PersonFormatUtilities.BioSentences.Bio_Address_Female);

            //50: Email Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Email).ToString(), PersonFormatUtilities.BioSentences.Bio_Email_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Email).ToString(), PersonFormatUtilities.BioSentences.Bio_Email_Female);

            //51: WebAddress Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.WebAddress).ToString(), PersonFormatUtilities.BioSentences.Bio_WebAddress_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.WebAddress).ToString(), PersonFormatUtilities.BioSentences.Bio_WebAddress_Female);

            //52: PhoneNumber Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.PhoneNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_PhoneNumber_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.PhoneNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_PhoneNumber_Female);

            //54: MilitarySerialNumber Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MilitarySerialNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_MilitarySerialNumber_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MilitarySerialNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_MilitarySerialNumber_Female);

            //55: Height Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Height).ToString(), PersonFormatUtilities.BioSentences.Bio_Height_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Height).ToString(), PersonFormatUtilities.BioSentences.Bio_Height_Female);

            //56: Weight Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Weight).ToString(), PersonFormatUtilities.BioSentences.Bio_Weight_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Weight).ToString(), PersonFormatUtilities.BioSentences.Bio_Weight_Female);

            //57: CauseOfDeath Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.CauseOfDeath).ToString(), PersonFormatUtilities.BioSentences.Bio_CauseOfDeath_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.CauseOfDeath).ToString(), PersonFormatUtilities.BioSentences.Bio_CauseOfDeath_Female);

            //58: MedicalCondition Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MedicalCondition).ToString(), PersonFormatUtilities.BioSentences.Bio_MedicalCondition_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MedicalCondition).ToString(), PersonFormatUtilities.BioSentences.Bio_MedicalCondition_Female);

            //59: DNAMarkers Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.DNAMarkers).ToString(), PersonFormatUtilities.BioSentences.Bio_DNAMarkers_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.DNAMarkers).ToString(), PersonFormatUtilities.BioSentences.Bio_DNAMarkers_Female);

            //60: Nationality Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Nationality).ToString(), PersonFormatUtilities.BioSentences.Bio_Nationality_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Nationality).ToString(), PersonFormatUtilities.BioSentences.Bio_Nationality_Female);

            //61: Occupation Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Occupation).ToString(), PersonFormatUtilities.BioSentences.Bio_Occupation_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Occupation).ToString(), PersonFormatUtilities.BioSentences.Bio_Occupation_Female);

            //62: Religion Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Religion).ToString(), PersonFormatUtilities.BioSentences.Bio_Religion_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Religion).ToString(), PersonFormatUtilities.BioSentences.Bio_Religion_Female);

            //64: ReferenceNumber Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.FamilyReferenceNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_ReferenceNumber_Couple);
            // FamilyReferenceNumber uses the couple reference-number sentence, while
            // ReferenceNumber at the end of this method uses separate male and female sentences.
            // The two stay apart only because their FactTypeID values differ.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.FamilyReferenceNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_ReferenceNumber_Couple);

            //65: Namesake Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Namesake).ToString(), PersonFormatUtilities.BioSentences.Bio_Namesake_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Namesake).ToString(), PersonFormatUtilities.BioSentences.Bio_Namesake_Female);

            //66: ChristeningAdult Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.ChristeningAdult).ToString(), PersonFormatUtilities.BioSentences.Bio_ChristeningAdult_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.ChristeningAdult).ToString(), PersonFormatUtilities.BioSentences.Bio_ChristeningAdult_Female);

            //67: Residence Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Residence).ToString(), PersonFormatUtilities.BioSentences.Bio_Residence_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Residence).ToString(), PersonFormatUtilities.BioSentences.Bio_Residence_Female);

            //74: SealedToSpouse - LDS Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.SealedToSpouseLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_SealedToSpouse_Couple);
            // SealedToSpouseLDS stores the couple sentence under both prefixes, like the other
            // spouse-related facts.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.SealedToSpouseLDS).ToString(), PersonFormatUtilities.BioSentences.Bio_SealedToSpouse_Couple);

            //75: MarriageLicense Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MarriageLicense).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageLicense_Couple);
            // This entry and the marriage-license, contract, bann, settlement and divorce-filed
            // entries that follow are all couple facts, each with a single sentence for both
            // sexes.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MarriageLicense).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageLicense_Couple);

            //76: MarriageContract Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MarriageContract).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageContract_Couple);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MarriageContract).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageContract_Couple);

            //77: MarriageBann Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MarriageBann).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageBann_Couple);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MarriageBann).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageBann_Couple);

            //78: MarriageSettlement Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.MarriageSettlement).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageSettlement_Couple);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.MarriageSettlement).ToString(), PersonFormatUtilities.BioSentences.Bio_MarriageSettlement_Couple);

            //81: DivorceFiled Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.DivorceFiled).ToString(), PersonFormatUtilities.BioSentences.Bio_DivorceFiled_Couple);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.DivorceFiled).ToString(), PersonFormatUtilities.BioSentences.Bio_DivorceFiled_Couple);

            //82: SocialSecurityNumber Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.SocialSecurityNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_SocialSecurityNumber_Male);
            // SocialSecurityNumber, like the other identifier facts in this table, has distinct
            // male and female sentences.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.SocialSecurityNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_SocialSecurityNumber_Female);

            //85: AFN Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.AFN).ToString(), PersonFormatUtilities.BioSentences.Bio_AFN_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.AFN).ToString(), PersonFormatUtilities.BioSentences.Bio_AFN_Female);

            //86: Arrival Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Arrival).ToString(), PersonFormatUtilities.BioSentences.Bio_Arrival_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Arrival).ToString(), PersonFormatUtilities.BioSentences.Bio_Arrival_Female);

            //87: Departure Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.Departure).ToString(), PersonFormatUtilities.BioSentences.Bio_Departure_Male);
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.Departure).ToString(), PersonFormatUtilities.BioSentences.Bio_Departure_Female);

            //53: ReferenceNumber Sentence
            bioSentenceLookup.Add(maleKeyPrefix + ((int)FactTypeID.ReferenceNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_ReferenceNumber_Male);
            // This pair is added after the Departure block. Insertion order does not affect
            // dictionary lookup; it matters only for whether an earlier Add already used the same
            // key.
            bioSentenceLookup.Add(femaleKeyPrefix + ((int)FactTypeID.ReferenceNumber).ToString(), PersonFormatUtilities.BioSentences.Bio_ReferenceNumber_Female);
        }

        /// <summary>
        /// Looks up a grammatically correct biography sentence/prefix for included facts based on the sex of the person
        /// </summary>
        /// <param name="sex">the sex of the person</param>
        /// <param name="typeId">the fact type</param>
        /// <returns>a sentence/prefix</returns>
        public static string LookupSentence(Sex sex, FactTypeID typeId)
        {
            // Returned unchanged when no entry matches, so a fact type with no sentence in the
            // table yields string.Empty rather than null or an exception.
            string result = string.Empty;
            // Built in two steps: first the sex prefix, then the fact type number.
            string key = string.Empty;
            // Unknown shares the male key, and the male wording fetched for it is made neutral
            // below. Every other value, Female included, falls through to the female prefix.
            if (sex == Sex.Male || sex == Sex.Unknown)
            {
                key += maleKeyPrefix;
            }
            else
            {
                // Reached for Female and for any Sex value other than Male and Unknown.
                key += femaleKeyPrefix;
            }

            // The enum is cast to int before formatting so that the key matches the ones InitTable
            // built; for example, Sex.Female with a fact type of value 22 gives "F_22".
            key += ((int)typeId).ToString();
            // ContainsKey guards the indexer, which would throw KeyNotFoundException for any
            // FactTypeID value InitTable never adds.
            if (bioSentenceLookup.ContainsKey(key))
            {
                result = bioSentenceLookup[key];
                // Only the unknown-sex path rewrites the text; Male and Female results are
                // returned exactly as stored.
                if (sex == Sex.Unknown)
                {
                    // string.Replace with two strings matches ordinally and case-sensitively, so
                    // only exact occurrences of the He token change. He is replaced before His,
                    // and the second replacement runs over the output of the first.
                    result = result.Replace(PersonFormatUtilities.BioSentences.He, PersonFormatUtilities.BioSentences.ThePerson);

                    // Replacing the possessive in its own step lets it map to ThePersons rather
                    // than ThePerson. The stored dictionary value is not altered, because Replace
                    // returns a new string, so the next unknown-sex lookup starts again from the
                    // stored male text.
                    result = result.Replace(PersonFormatUtilities.BioSentences.His, PersonFormatUtilities.BioSentences.ThePersons);
                }
            }

            // The result is the stored sentence, its neutralised form for Sex.Unknown, or
            // string.Empty when the key is absent.
            return result;
        }
    }
}
