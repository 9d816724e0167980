/*
 * Turns an IKinship into an InvitationRelationMapping, which pairs the text to show for a relation
 * with a name option. GetInvitationRelationMapping first matches the kinship's text against a
 * table of regex patterns from GlobalStrings. It then tries the kinship's Role code, by exact
 * lookup and then by a role pattern table. If neither matches, it returns the kinship's own text.
 * Every successful lookup yields an InvitationRelationRole first and then reads its mapping from
 * one shared role-to-mapping table, so that table must hold every role the lookup tables can
 * produce. All tables are static readonly, built once in the type initializer and only read by the
 * methods here; a swap routine, a self-check routine and a string-backed IKinship support the
 * parsing.
 */
namespace FTM.UI.TreeSharingModule.Views.InvitationTab
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text.RegularExpressions;
    using FTM.Shared;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Holds no instance state; every member works on the static tables below, which are filled
    /// during type initialization and never modified afterwards.
    /// </summary>
    public static class InvitationRelationshipMappingHelper
    {
        /// <summary>
        /// Exact lookup from a kinship Role code to a role, used by TryParseKinshipRole before any
        /// pattern is tried. The default string comparer is ordinal and case-sensitive, so a Role
        /// of "mz" misses where "MZ" hits. Example: Role "MZ" gives Aunt, and the mapping table
        /// then gives the Aunt text with FullName. Several codes share one role, such as "GCS" and
        /// "GCCS", which both give Nephew. The collection initializer calls Add, so a repeated key
        /// throws while the class initializes and makes every member of the class unusable. Each
        /// value here has an entry in _invRelRoleToInvRelMapping, which the indexer at the lookup
        /// relies on.
        /// </summary>
        private static readonly Dictionary<string, InvitationRelationRole> _kinshipRoleToInvRelRole
            = new Dictionary<string, InvitationRelationRole>
      {
        { "PGCS", InvitationRelationRole.Cousin },
        { "PGCD", InvitationRelationRole.Cousin },
        { "PPGS", InvitationRelationRole.Cousin },
        { "PPGD", InvitationRelationRole.Cousin },
        { "PGCC", InvitationRelationRole.Cousin },
        { "PPGC", InvitationRelationRole.Cousin },
        { "PGCCS", InvitationRelationRole.Cousin },
        { "PPPGS", InvitationRelationRole.Cousin },
        { "PGCCD", InvitationRelationRole.Cousin },
        { "PPPGD", InvitationRelationRole.Cousin },
        { "PGCCC", InvitationRelationRole.Cousin },
        { "PPPGC", InvitationRelationRole.Cousin },
        { "PPGCS", InvitationRelationRole.Cousin },
        { "PPGCD", InvitationRelationRole.Cousin },
        { "PPGCC", InvitationRelationRole.Cousin },
        { "PPGCCD", InvitationRelationRole.Cousin },
        { "PPPGCD", InvitationRelationRole.Cousin },
        { "PPGCCC", InvitationRelationRole.Cousin },
        { "PPPGCC", InvitationRelationRole.Cousin },
        { "PPGCCS", InvitationRelationRole.Cousin },
        { "PPPGCS", InvitationRelationRole.Cousin },
        { "PPPZ", InvitationRelationRole.SecondGreatAunt },
        { "CCCD", InvitationRelationRole.SecondGreatGrandDaughter },
        { "PPPF", InvitationRelationRole.SecondGreatGrandFather },
        { "PPPM", InvitationRelationRole.SecondGreatGrandMother },
        { "PPPB", InvitationRelationRole.SecondGreatUncle },
        { "PPPGCCD", InvitationRelationRole.Cousin },
        { "PPPGCCC", InvitationRelationRole.Cousin },
        { "PPPGCCS", InvitationRelationRole.Cousin },
        { "PZ", InvitationRelationRole.Aunt },
        { "MZ", InvitationRelationRole.Aunt },
        { "FZ", InvitationRelationRole.Aunt },
        { "B", InvitationRelationRole.Brother },
        { "GH", InvitationRelationRole.BrotherInLaw },
        { "WB", InvitationRelationRole.BrotherInLaw },
        { "HB", InvitationRelationRole.BrotherInLaw },
        { "EB", InvitationRelationRole.BrotherInLaw },
        { "D", InvitationRelationRole.Daughter },
        { "CW", InvitationRelationRole.DaughterInLaw },
        { "F", InvitationRelationRole.Father },
        { "GCS", InvitationRelationRole.Nephew },
        { "GCD", InvitationRelationRole.Niece },
        { "SD", InvitationRelationRole.GrandDaughter },
        { "DD", InvitationRelationRole.GrandDaughter },
        { "CD", InvitationRelationRole.GrandDaughter },
        { "DS", InvitationRelationRole.GrandSon },
        { "CS", InvitationRelationRole.GrandSon },
        { "SS", InvitationRelationRole.GrandSon },
        { "GCCS", InvitationRelationRole.Nephew },
        { "GCCD", InvitationRelationRole.Niece },
        { "SCC", InvitationRelationRole.GreatGrandChild },
        { "DDC", InvitationRelationRole.GreatGrandChild },
        { "DSC", InvitationRelationRole.GreatGrandChild },
        { "CDC", InvitationRelationRole.GreatGrandChild },
        { "CSC", InvitationRelationRole.GreatGrandChild },
        { "DCC", InvitationRelationRole.GreatGrandChild },
        { "CCC", InvitationRelationRole.GreatGrandChild },
        { "SDC", InvitationRelationRole.GreatGrandChild },
        { "SSC", InvitationRelationRole.GreatGrandChild },
        { "DCD", InvitationRelationRole.GreatGrandDaughter },
        { "CCD", InvitationRelationRole.GreatGrandDaughter },
        { "SDD", InvitationRelationRole.GreatGrandDaughter },
        { "SSD", InvitationRelationRole.GreatGrandDaughter },
        { "SCD", InvitationRelationRole.GreatGrandDaughter },
        { "DDD", InvitationRelationRole.GreatGrandDaughter },
        { "DSD", InvitationRelationRole.GreatGrandDaughter },
        { "CDD", InvitationRelationRole.GreatGrandDaughter },
        { "CSD", InvitationRelationRole.GreatGrandDaughter },
        { "MMF", InvitationRelationRole.GreatGrandFather },
        { "FFF", InvitationRelationRole.GreatGrandFather },
        { "FMF", InvitationRelationRole.GreatGrandFather },
        { "PPF", InvitationRelationRole.GreatGrandFather },
        { "MPF", InvitationRelationRole.GreatGrandFather },
        { "FPF", InvitationRelationRole.GreatGrandFather },
        { "PFF", InvitationRelationRole.GreatGrandFather },
        { "MFF", InvitationRelationRole.GreatGrandFather },
        { "PMF", InvitationRelationRole.GreatGrandFather },
        { "PFM", InvitationRelationRole.GreatGrandMother },
        { "MFM", InvitationRelationRole.GreatGrandMother },
        { "PMM", InvitationRelationRole.GreatGrandMother },
        { "MMM", InvitationRelationRole.GreatGrandMother },
        { "FFM", InvitationRelationRole.GreatGrandMother },
        { "FMM", InvitationRelationRole.GreatGrandMother },
        { "PPM", InvitationRelationRole.GreatGrandMother },
        { "MPM", InvitationRelationRole.GreatGrandMother },
        { "FPM", InvitationRelationRole.GreatGrandMother },
        { "DCS", InvitationRelationRole.GreatGrandSon },
        { "CCS", InvitationRelationRole.GreatGrandSon },
        { "SDS", InvitationRelationRole.GreatGrandSon },
        { "SSS", InvitationRelationRole.GreatGrandSon },
        { "SCS", InvitationRelationRole.GreatGrandSon },
        { "DDS", InvitationRelationRole.GreatGrandSon },
        { "DSS", InvitationRelationRole.GreatGrandSon },
        { "CDS", InvitationRelationRole.GreatGrandSon },
        { "CSS", InvitationRelationRole.GreatGrandSon },
        { "PPZ", InvitationRelationRole.GreatAunt },
        { "PPB", InvitationRelationRole.GreatUncle },
        { "H", InvitationRelationRole.Husband },
        { "PGCSH", InvitationRelationRole.CousinsHusband },
        { "PGCDH", InvitationRelationRole.CousinsHusband },
        { "PPGSH", InvitationRelationRole.CousinsHusband },
        { "PPGDH", InvitationRelationRole.CousinsHusband },
        { "PGCCH", InvitationRelationRole.CousinsHusband },
        { "PPGCH", InvitationRelationRole.CousinsHusband },
        { "PGCCSH", InvitationRelationRole.CousinsHusband },
        { "PPPGSH", InvitationRelationRole.CousinsHusband },
        { "PGCCDH", InvitationRelationRole.CousinsHusband },
        { "PPPGDH", InvitationRelationRole.CousinsHusband },
        { "PGCCCH", InvitationRelationRole.CousinsHusband },
        { "PPPGCH", InvitationRelationRole.CousinsHusband },
        { "PPGCSH", InvitationRelationRole.CousinsHusband },
        { "PPGCDH", InvitationRelationRole.CousinsHusband },
        { "PPGCCH", InvitationRelationRole.CousinsHusband },
        { "PPGCCDH", InvitationRelationRole.CousinsHusband },
        { "PPPGCDH", InvitationRelationRole.CousinsHusband },
        { "PPGCCCH", InvitationRelationRole.CousinsHusband },
        { "PPPGCCH", InvitationRelationRole.CousinsHusband },
        { "PPGCCSH", InvitationRelationRole.CousinsHusband },
        { "PPPGCSH", InvitationRelationRole.CousinsHusband },
        { "PPPZH", InvitationRelationRole.GreatAuntsHusband },
        { "PPPGCCDH", InvitationRelationRole.CousinsHusband },
        { "PPPGCCCH", InvitationRelationRole.CousinsHusband },
        { "PPPGCCSH", InvitationRelationRole.CousinsHusband },
        { "PZH", InvitationRelationRole.AuntsHusband },
        { "MZH", InvitationRelationRole.AuntsHusband },
        { "FZH", InvitationRelationRole.AuntsHusband },
        { "GCDH", InvitationRelationRole.GrandNiecesHusband },
        { "SDH", InvitationRelationRole.GrandDaughtersHusband },
        { "DDH", InvitationRelationRole.GrandDaughtersHusband },
        { "CDH", InvitationRelationRole.GrandDaughtersHusband },
        { "GCCDH", InvitationRelationRole.GreatGrandNiecesHusband },
        { "DCDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "CCDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "SDDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "SSDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "SCDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "DDDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "DSDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "CDDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "CSDH", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "PPZH", InvitationRelationRole.GreatAuntsHusband },
        { "ZDH", InvitationRelationRole.NiecesHusband },
        { "GDH", InvitationRelationRole.NiecesHusband },
        { "BDH", InvitationRelationRole.NiecesHusband },
        { "MBD", InvitationRelationRole.Cousin },
        { "MZC", InvitationRelationRole.Cousin },
        { "MBC", InvitationRelationRole.Cousin },
        { "MGS", InvitationRelationRole.Cousin },
        { "MGD", InvitationRelationRole.Cousin },
        { "MGC", InvitationRelationRole.Cousin },
        { "MZS", InvitationRelationRole.Cousin },
        { "MZD", InvitationRelationRole.Cousin },
        { "MBS", InvitationRelationRole.Cousin },
        { "MF", InvitationRelationRole.GrandFather },
        { "MM", InvitationRelationRole.GrandMother },
        { "M", InvitationRelationRole.Mother },
        { "GS", InvitationRelationRole.Nephew },
        { "BS", InvitationRelationRole.Nephew },
        { "ZS", InvitationRelationRole.Nephew },
        { "ZD", InvitationRelationRole.Niece },
        { "GD", InvitationRelationRole.Niece },
        { "BD", InvitationRelationRole.Niece },
        { "FF", InvitationRelationRole.GrandFather },
        { "FM", InvitationRelationRole.GrandMother },
        { "Z", InvitationRelationRole.Sister },
        { "WZ", InvitationRelationRole.SisterInLaw },
        { "GW", InvitationRelationRole.SisterInLaw },
        { "HZ", InvitationRelationRole.SisterInLaw },
        { "EZ", InvitationRelationRole.SisterInLaw },
        { "S", InvitationRelationRole.Son },
        { "CH", InvitationRelationRole.SonInLaw },
        { "PEF", InvitationRelationRole.StepGrandFather },
        { "PPH", InvitationRelationRole.StepGrandFather },
        { "PHS", InvitationRelationRole.StepBrother },
        { "PWS", InvitationRelationRole.StepBrother },
        { "MHS", InvitationRelationRole.StepBrother },
        { "FWS", InvitationRelationRole.StepBrother },
        { "PES", InvitationRelationRole.StepBrother },
        { "MES", InvitationRelationRole.StepBrother },
        { "FES", InvitationRelationRole.StepBrother },
        { "PW", InvitationRelationRole.StepMother },
        { "FW", InvitationRelationRole.StepMother },
        { "PHD", InvitationRelationRole.StepSister },
        { "PWD", InvitationRelationRole.StepSister },
        { "MHD", InvitationRelationRole.StepSister },
        { "FWD", InvitationRelationRole.StepSister },
        { "PED", InvitationRelationRole.StepSister },
        { "MED", InvitationRelationRole.StepSister },
        { "FED", InvitationRelationRole.StepSister },
        { "PB", InvitationRelationRole.Uncle },
        { "MB", InvitationRelationRole.Uncle },
        { "FB", InvitationRelationRole.Uncle },
        { "W", InvitationRelationRole.Wife },
        { "PGCSW", InvitationRelationRole.CousinsWife },
        { "PGCDW", InvitationRelationRole.CousinsWife },
        { "PPGSW", InvitationRelationRole.CousinsWife },
        { "PPGDW", InvitationRelationRole.CousinsWife },
        { "PGCCW", InvitationRelationRole.CousinsWife },
        { "PPGCW", InvitationRelationRole.CousinsWife },
        { "PGCCSW", InvitationRelationRole.CousinsWife },
        { "PPPGSW", InvitationRelationRole.CousinsWife },
        { "PGCCDW", InvitationRelationRole.CousinsWife },
        { "PPPGDW", InvitationRelationRole.CousinsWife },
        { "PGCCCW", InvitationRelationRole.CousinsWife },
        { "PPPGCW", InvitationRelationRole.CousinsWife },
        { "PPGCSW", InvitationRelationRole.CousinsWife },
        { "PPGCDW", InvitationRelationRole.CousinsWife },
        { "PPGCCW", InvitationRelationRole.CousinsWife },
        { "PPGCCDW", InvitationRelationRole.CousinsWife },
        { "PPPGCDW", InvitationRelationRole.CousinsWife },
        { "PPGCCCW", InvitationRelationRole.CousinsWife },
        { "PPPGCCW", InvitationRelationRole.CousinsWife },
        { "PPGCCSW", InvitationRelationRole.CousinsWife },
        { "PPPGCSW", InvitationRelationRole.CousinsWife },
        { "PPPBW", InvitationRelationRole.GreatUnclesWife },
        { "PPPGCCDW", InvitationRelationRole.CousinsWife },
        { "PPPGCCCW", InvitationRelationRole.CousinsWife },
        { "PPPGCCSW", InvitationRelationRole.CousinsWife },
        { "GCSW", InvitationRelationRole.GrandNephewsWife },
        { "DSW", InvitationRelationRole.GrandSonsWife },
        { "CSW", InvitationRelationRole.GrandSonsWife },
        { "SSW", InvitationRelationRole.GrandSonsWife },
        { "GCCSW", InvitationRelationRole.GreatGrandNephewsWife },
        { "DCSW", InvitationRelationRole.GreatGrandSonsWife },
        { "CCSW", InvitationRelationRole.GreatGrandSonsWife },
        { "SDSW", InvitationRelationRole.GreatGrandSonsWife },
        { "SSSW", InvitationRelationRole.GreatGrandSonsWife },
        { "SCSW", InvitationRelationRole.GreatGrandSonsWife },
        { "DDSW", InvitationRelationRole.GreatGrandSonsWife },
        { "DSSW", InvitationRelationRole.GreatGrandSonsWife },
        { "CDSW", InvitationRelationRole.GreatGrandSonsWife },
        { "CSSW", InvitationRelationRole.GreatGrandSonsWife },
        { "PPBW", InvitationRelationRole.GreatUnclesWife },
        { "GSW", InvitationRelationRole.NephewsWife },
        { "BSW", InvitationRelationRole.NephewsWife },
        { "ZSW", InvitationRelationRole.NephewsWife },
      };

        /// <summary>
        /// Final step of every successful lookup: role to display text plus name option. FirstName
        /// is used for Brother, Daughter, Father, FatherInLaw, Husband, Mother, MotherInLaw,
        /// Sister, Son, Wife and the StepBrother, StepMother, StepFather, StepSister, StepSon and
        /// StepDaughter roles. FullName is used for all the others, including the in-law siblings
        /// and children. The SecondGreat roles reuse the same text resources as the plain great
        /// roles, except that GreatAunt and GreatUncle use the _WithDash resources, so two roles
        /// can render identical text. Every role produced by the code table and by the string
        /// pattern table has a key here. A missing key would make the indexers in the Try methods
        /// throw.
        /// </summary>
        private static readonly Dictionary<InvitationRelationRole, InvitationRelationMapping> _invRelRoleToInvRelMapping
            = new Dictionary<InvitationRelationRole, InvitationRelationMapping>
      {
        { InvitationRelationRole.Cousin, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Cousin,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.SecondGreatAunt, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatAunt, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.SecondGreatGrandDaughter, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughter,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.SecondGreatGrandFather, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandFather, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.SecondGreatGrandMother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandMother, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.SecondGreatUncle, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatUncle, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Aunt, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Aunt,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Brother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Brother,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.BrotherInLaw, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_BrotherInLaw,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Daughter, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Daughter,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.DaughterInLaw, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_DaughterInLaw,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Father, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Father,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.FatherInLaw, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_FatherInLaw, InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.Nephew, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Nephew, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Niece, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Niece,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandDaughter, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandDaughter, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandSon, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandSon, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandChild, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandChild, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandDaughter, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughter, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandFather, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandFather, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandMother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandMother, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandSon, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandSon, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatAunt, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatAunt_WithDash, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatUncle, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatUncle_WithDash,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Husband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Husband,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.CousinsHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_CousinsHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatAuntsHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatAuntsHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.AuntsHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_AuntsHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandNiecesHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandNiecesHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandDaughtersHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandDaughterHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandNiecesHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandNieceHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandDaughtersHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughterHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.NiecesHusband, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_NiecesHusband, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandFather, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandFather, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandMother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandMother, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Mother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Mother, InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.MotherInLaw, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_MotherInLaw, InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.Sister, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Sister, InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.SisterInLaw, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_SisterInLaw,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Son, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Son,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.SonInLaw, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_SonInLaw,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.StepGrandMother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepGrandMother, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.StepGrandFather, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepGrandFather, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.StepBrother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepBrother,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.StepMother, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepMother, InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.StepFather, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepFather, InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.StepSister, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepSister,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.StepSon, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepSon,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.StepDaughter, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_StepDaughter,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.Uncle, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Uncle,InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.Wife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_Wife,InvitationRelationNameOption.FirstName) },
        { InvitationRelationRole.CousinsWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_CousinsWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatUnclesWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatUnclesWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatUnclesWife_WITHDASH, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatUnclesWife_WithDash, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandNephewsWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandNephewWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GrandSonsWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GrandSonsWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandNephewsWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandNephewsWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.GreatGrandSonsWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_GreatGrandsonsWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.NephewsWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_NephewsWife, InvitationRelationNameOption.FullName) },
        { InvitationRelationRole.UnclesWife, new InvitationRelationMapping(GlobalStrings.ConnectWS_InvitationTab_RelationMapping_UnclesWife, InvitationRelationNameOption.FullName) },
      };

        /// <summary>
        /// Role patterns that TryParseKinshipRole tries against the Role code only after the exact
        /// lookup in _kinshipRoleToInvRelRole misses. The first pattern that matches, with case
        /// ignored, wins. Each key must also be a key of _invRelRoleToInvRelMapping.
        /// </summary>
        private static readonly Dictionary<InvitationRelationRole, string> _invRelRoleRegexPattern = new Dictionary<InvitationRelationRole, string>();

        /// <summary>
        /// Patterns matched against the kinship's whole text by TryParseKinshipString, which is the
        /// first thing GetInvitationRelationMapping tries. The patterns come from GlobalStrings
        /// resources, so what matches depends on those resource strings. Regex.IsMatch accepts a
        /// match anywhere in the text unless a pattern anchors itself. When two patterns can match
        /// the same text, such as a great and a 2nd great variant, the entry reached first in
        /// enumeration decides the role. The two GreatUnclesWife roles use separate patterns for
        /// the dashed and undashed wording.
        /// </summary>
        private static readonly Dictionary<InvitationRelationRole, string> _kinshipStrRegexPattern
            = new Dictionary<InvitationRelationRole, string>
      {
        { InvitationRelationRole.Aunt, GlobalStrings.RegexInvitationRelationRoleAunt },

        { InvitationRelationRole.AuntsHusband, GlobalStrings.RegexInvitationRelationRole_HusbandOfAunt },

        { InvitationRelationRole.Brother, GlobalStrings.RegexInvitationRelationRole_Brother },

        { InvitationRelationRole.BrotherInLaw, GlobalStrings.RegexInvitationRelationRole_BrotherInLaw },

        { InvitationRelationRole.Cousin, GlobalStrings.RegexInvitationRelationRole_Cousin },

        { InvitationRelationRole.CousinsHusband, GlobalStrings.RegexInvitationRelationRole_CousinHusband },

        { InvitationRelationRole.CousinsWife, GlobalStrings.RegexInvitationRelationRole_CousinWife },

        { InvitationRelationRole.Daughter, GlobalStrings.RegexInvitationRelationRole_Daughter },

        { InvitationRelationRole.DaughterInLaw, GlobalStrings.RegexInvitationRelationRole_DaughterInLaw },

        { InvitationRelationRole.Father, GlobalStrings.RegexInvitationRelationRole_Father },

        { InvitationRelationRole.FatherInLaw, GlobalStrings.RegexInvitationRelationRole_FatherInLaw },

        { InvitationRelationRole.GrandNephewsWife, GlobalStrings.RegexInvitationRelationRole_WifeOfGrandNephew },

        { InvitationRelationRole.GrandNiecesHusband, GlobalStrings.RegexInvitationRelationRole_HusbandOfGrandNiece },

        { InvitationRelationRole.GrandDaughter, GlobalStrings.RegexInvitationRelationRole_Granddaughter },

        { InvitationRelationRole.GrandDaughtersHusband, GlobalStrings.RegexInvitationRelationRole_HusbandOfGranddaughter },

        { InvitationRelationRole.GrandFather, GlobalStrings.RegexInvitationRelationRole_MaternalPaternalGrandfather },

        { InvitationRelationRole.GrandMother, GlobalStrings.RegexInvitationRelationRole_MaternalPaternalGrandmother },

        { InvitationRelationRole.GrandSon, GlobalStrings.RegexInvitationRelationRole_Grandson },

        { InvitationRelationRole.GrandSonsWife, GlobalStrings.RegexInvitationRelationRole_WifeOfGrandson },

        { InvitationRelationRole.GreatAunt, GlobalStrings.RegexInvitationRelationRole_GreatAunt },
        { InvitationRelationRole.SecondGreatAunt, GlobalStrings.RegexInvitationRelationRole_2ndGreatAunt },

        { InvitationRelationRole.GreatGrandNephewsWife, GlobalStrings.RegexInvitationRelationRole_WifeOfGreatGrandNephew },

        { InvitationRelationRole.GreatGrandNiecesHusband, GlobalStrings.RegexInvitationRelationRole_HusbandOfGreatGrandNiece },

        { InvitationRelationRole.GreatGrandDaughter, GlobalStrings.RegexInvitationRelationRole_GreatGranddaughter },
        { InvitationRelationRole.SecondGreatGrandDaughter, GlobalStrings.RegexInvitationRelationRole_2ndGreatGranddaughter },

        { InvitationRelationRole.GreatGrandDaughtersHusband, GlobalStrings.RegexInvitationRelationRole_HusbandOfGreatGranddaughter },

        { InvitationRelationRole.GreatGrandFather, GlobalStrings.RegexInvitationRelationRole_GreatGrandfather },
        { InvitationRelationRole.SecondGreatGrandFather, GlobalStrings.RegexInvitationRelationRole_2ndGreatGrandfather },

        { InvitationRelationRole.GreatGrandMother, GlobalStrings.RegexInvitationRelationRole_GreatGrandmother },
        { InvitationRelationRole.SecondGreatGrandMother, GlobalStrings.RegexInvitationRelationRole_2ndGreatGrandmother },

        { InvitationRelationRole.GreatGrandSon, GlobalStrings.RegexInvitationRelationRole_GreatGrandson },

        { InvitationRelationRole.GreatGrandSonsWife, GlobalStrings.RegexInvitationRelationRole_WifeOfGreatGrandson },

        { InvitationRelationRole.GreatUncle, GlobalStrings.RegexInvitationRelationRole_GreatUncle },
        { InvitationRelationRole.SecondGreatUncle, GlobalStrings.RegexInvitationRelationRole_2ndGreatUncle },

        { InvitationRelationRole.GreatUnclesWife_WITHDASH, GlobalStrings.RegexInvitationRelationRole_WifeOfGreatUncle_WITH_DASH },

        { InvitationRelationRole.GreatUnclesWife, GlobalStrings.RegexInvitationRelationRole_WifeOf_N_GreatUncle },

        { InvitationRelationRole.GreatAuntsHusband, GlobalStrings.RegexInvitationRelationRole_GreatAuntHusband },

        { InvitationRelationRole.Husband, GlobalStrings.RegexInvitationRelationRole_Husband },

        { InvitationRelationRole.Mother, GlobalStrings.RegexInvitationRelationRole_Mother },

        { InvitationRelationRole.MotherInLaw, GlobalStrings.RegexInvitationRelationRole_MotherInLaw },

        { InvitationRelationRole.GreatGrandChild, GlobalStrings.RegexInvitationRelationRole_GreatGrandchild },

        { InvitationRelationRole.Nephew, GlobalStrings.RegexInvitationRelationRole_Nephew },

        { InvitationRelationRole.NephewsWife, GlobalStrings.RegexInvitationRelationRole_WifeOfNephew },

        { InvitationRelationRole.Niece, GlobalStrings.RegexInvitationRelationRole_Niece },

        { InvitationRelationRole.NiecesHusband, GlobalStrings.RegexInvitationRelationRole_HusbandOfNiece },

        { InvitationRelationRole.Sister, GlobalStrings.RegexInvitationRelationRole_Sister },

        { InvitationRelationRole.SisterInLaw, GlobalStrings.RegexInvitationRelationRole_SisterInLaw },

        { InvitationRelationRole.Son, GlobalStrings.RegexInvitationRelationRole_Son },

        { InvitationRelationRole.SonInLaw, GlobalStrings.RegexInvitationRelationRole_SonInLaw },

        { InvitationRelationRole.StepBrother, GlobalStrings.RegexInvitationRelationRole_Stepbrother },

        { InvitationRelationRole.StepGrandMother, GlobalStrings.RegexInvitationRelationRole_StepGrandmother },

        { InvitationRelationRole.StepGrandFather, GlobalStrings.RegexInvitationRelationRole_StepGrandfather },

        { InvitationRelationRole.StepMother, GlobalStrings.RegexInvitationRelationRole_Stepmother },

        { InvitationRelationRole.StepFather, GlobalStrings.RegexInvitationRelationRole_Stepfather_with_dash },

        { InvitationRelationRole.StepSister, GlobalStrings.RegexInvitationRelationRole_Stepsister },

        { InvitationRelationRole.StepSon, GlobalStrings.RegexInvitationRelationRole_Stepson },

        { InvitationRelationRole.StepDaughter, GlobalStrings.RegexInvitationRelationRole_Stepdaughter },

        { InvitationRelationRole.Uncle, GlobalStrings.RegexInvitationRelationRole_Uncle },

        { InvitationRelationRole.UnclesWife, GlobalStrings.RegexInvitationRelationRole_UnclesWife },

        { InvitationRelationRole.Wife, GlobalStrings.RegexInvitationRelationRole_Wife },
      };

        /// <summary>
        /// Shared empty result, exposed so callers can compare against it; it is the same object
        /// GetInvitationRelationMapping returns for a null kinship.
        /// </summary>
        public static readonly InvitationRelationMapping Empty = InvitationRelationMapping.Empty;

        /// <summary>
        /// Resolves display text for a kinship in three steps: text patterns, then the Role code,
        /// then the raw text. The result is never null. A null kinship gives Empty, and anything
        /// that cannot be resolved gives kinship.ToString() with FullName.
        /// </summary>
        public static InvitationRelationMapping GetInvitationRelationMapping(IKinship kinship)
        {
            // Null is handled here because TryParseKinshipString calls kinship.ToString() without
            // its own check.
            if (kinship == null) return InvitationRelationMapping.Empty;

            // Any exception from the lookups is swallowed, such as a KeyNotFoundException from a
            // mapping indexer or an ArgumentException from a malformed resource pattern. The call
            // then falls through to the raw-text fallback instead of failing the caller.
            try
            {
                // Text matching runs before Role matching, so when both would succeed the text
                // pattern's role is used.
                if (TryParseKinshipString(kinship, out InvitationRelationMapping relationMapping))
                {
                    return relationMapping;
                }

                // Reached only when no text pattern matched. A kinship whose Role is null or blank
                // fails here at once.
                if (TryParseKinshipRole(kinship, out relationMapping))
                {
                    return relationMapping;
                }
            }
            catch { }

            // Fallback used when neither lookup matches or when a lookup throws. It shows the
            // kinship's own text as is, with FullName. For example, a text that no pattern matches
            // and that has no Role comes back unchanged.
            return new InvitationRelationMapping(kinship.ToString(), InvitationRelationNameOption.FullName);
        }

        /// <summary>
        /// Rewrites a chained kinship text of the form a SEP b, where SEP is the of-separator
        /// resource with a space on each side, into the possessive b's a. The result is returned as
        /// a FullName mapping. recursiveLevel caps how many separators are unwound.
        /// skipGreaterKinship refuses texts with more parts than recursiveLevel + 1. useEgoSimplify
        /// runs the last unwound part through the text patterns and replaces it with that mapping's
        /// text. It returns false for a null kinship or when no swap applies.
        /// </summary>
        private static bool TryToSwapKinshipParts(IKinship kinship, out InvitationRelationMapping relationMapping, int recursiveLevel = 1, bool skipGreaterKinship = true, bool useEgoSimplify = false)
        {
            // The out value stays null on every false return, so callers must check the bool
            // before using it.
            relationMapping = null;

            if (kinship == null) return false;

            // The spaces on both sides keep the search from splitting inside a word that merely
            // contains the separator text.
            string separator = " " + GlobalStrings.ConnectWS_InvitationTab_RelationMapping_OfSeparator + " ";

            // If a person's text held the separator, the LastIndexOf and Split below would treat
            // part of a name as a relation boundary and produce a wrong possessive.
            if ((kinship.Ego?.ToString().Contains(separator) ?? false) || (kinship.Other?.ToString().Contains(separator) ?? false)) return false; // skip processing the relation mapping since person contain same kinship subparts separator

            // Captured by the local function below. Its part count check always uses this whole
            // string, never the sub-string being unwound.
            string kinshipStr = kinship.ToString();

            // The top call starts at recursiveLevel, so with the default of 1 exactly one
            // separator, the last one, is swapped.
            if (SwapKinshipParts(kinshipStr, out string result, recursiveLevel))
            {
                // Swapped text is always marked FullName, whatever relations it contains.
                relationMapping = new InvitationRelationMapping(result, InvitationRelationNameOption.FullName);
                return true;
            }

            return false;

            // Splits strIn at its last separator into str1 (before) and str2 (after), recurses on
            // str1 with level - 1, and joins the result as str2's followed by the rewritten str1.
            // Example with recursiveLevel 2 and a SEP b SEP c: the top call splits into str1 a SEP
            // b and str2 c. The inner call at level 1 splits a SEP b into a and b. Its own
            // recursion at level 0 fails, so it returns b's a, and the top call returns c's b's a.
            bool SwapKinshipParts(string strIn, out string strOut, int level = 0)
            {
                // strOut defaults to the input so that on a false return the caller can fall back
                // to its unchanged part.
                strOut = strIn;

                // Level 0 is the stop condition; the caller then keeps str1 as it is.
                if (level <= 0) return false;

                // Checks the whole kinship text, not strIn, against the outer recursiveLevel, so
                // the result is the same at every depth. Example with recursiveLevel 1: a SEP b
                // has 2 parts, which is not more than 2, so it goes on; a SEP b SEP c has 3 parts
                // and is refused. RemoveEmptyEntries keeps an empty piece between adjacent
                // separators from being counted.
                if (skipGreaterKinship && kinshipStr.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries).Length > recursiveLevel + 1) return false;


                // This search ignores case under the invariant culture, while the Split count
                // above and the Contains checks compare the separator exactly.
                int index = strIn.LastIndexOf(value: separator, comparisonType: System.StringComparison.InvariantCultureIgnoreCase);
                // -1 means no separator. 0 means the text starts with it, which would leave str1
                // empty. Both end the unwinding at this depth.
                if (index <= 0) return false;

                // Everything before the last separator, which may itself still contain separators
                // for the recursive call.
                string str1 = strIn.Substring(
                    startIndex: 0,
                    length: index);

                // The length works out to exactly the rest of the string after the separator.
                // Example: a 12-character string with a 4-character separator at index 3 gives
                // length 12 - 3 - 4 = 5, starting at 7.
                string str2 = strIn.Substring(
                    startIndex: index + separator.Length,
                    length: strIn.Length - (str1.Length) - separator.Length);

                // A blank side would produce text such as "'s b", so the swap is refused instead.
                if (string.IsNullOrWhiteSpace(str1) || string.IsNullOrWhiteSpace(str2)) return false;

                // level is 1 only at the deepest call allowed by recursiveLevel, so only that
                // call's right-hand part is simplified. With the default recursiveLevel of 1 this
                // is the top call, and the simplified part is the last segment of the text. The
                // part is wrapped in a TestKinship so it can go through the same text patterns as
                // a real kinship.
                if (useEgoSimplify && level == 1 && TryParseKinshipString(new TestKinship(str2), out InvitationRelationMapping simplifiedMapping))
                {
                    // The matched mapping's display text replaces the raw part. If that text is
                    // null, the concatenation below treats it as empty.
                    str2 = simplifiedMapping?.RelationForInvitation;
                }

                // A successful inner swap means str1 had its own separator. Its rewritten form
                // takes str1's place.
                if (SwapKinshipParts(str1, out string tmp, level - 1))
                {
                    strOut = (str2 + "'s " + tmp);
                    return true;
                }

                // Reached when str1 could not be unwound further, such as at level 0 or with no
                // separator, so str1 is used verbatim.
                strOut = (str2 + "'s " + str1);
                return true;
            }
        }

        /// <summary>
        /// Self-check of the text patterns against sample relation texts, each paired with the role
        /// whose display text it should produce. None marks chained texts that should match no
        /// pattern and should come back unchanged from the fallback.
        /// </summary>
        private static void RunTest()
        {
            // The keys are written as phrases and lowercased before use, which works because
            // TryParseKinshipString matches with IgnoreCase. Some pairs expect a plain great role
            // for a 2nd great phrase. These still pass because the check compares display text,
            // and both roles share the same resource, as with "2nd great granddaughter".
            Dictionary<string, InvitationRelationRole> kinships = new Dictionary<string, InvitationRelationRole>
      {
        { "1st cousin 1x removed", InvitationRelationRole.Cousin },
        { "1st cousin 2x removed", InvitationRelationRole.Cousin },
        { "2nd cousin", InvitationRelationRole.Cousin },
        { "4th cousin", InvitationRelationRole.Cousin },
        { "2nd cousin 1x removed", InvitationRelationRole.Cousin },
        { "2nd great aunt", InvitationRelationRole.SecondGreatAunt },
        { "2nd great-aunt", InvitationRelationRole.SecondGreatAunt },
        { "2nd great granddaughter", InvitationRelationRole.GreatGrandDaughter },
        { "2nd great grandfather", InvitationRelationRole.GreatGrandFather },
        { "2nd great grandmother", InvitationRelationRole.GreatGrandMother },
        { "2nd great uncle", InvitationRelationRole.SecondGreatUncle },
        { "2nd great-uncle", InvitationRelationRole.SecondGreatUncle },
        { "3rd cousin", InvitationRelationRole.Cousin },
        { "Aunt", InvitationRelationRole.Aunt },
        { "Brother", InvitationRelationRole.Brother },
        { "Brother-in-law", InvitationRelationRole.BrotherInLaw },
        { "Daughter", InvitationRelationRole.Daughter },
        { "Daughter-in-law", InvitationRelationRole.DaughterInLaw },
        { "Father", InvitationRelationRole.Father },
        { "Father-in-law", InvitationRelationRole.FatherInLaw },
        { "Grand nephew", InvitationRelationRole.Nephew },
        { "Grand niece", InvitationRelationRole.Niece },
        { "Granddaughter", InvitationRelationRole.GrandDaughter },
        { "Grandson", InvitationRelationRole.GrandSon },
        { "Great grand nephew", InvitationRelationRole.Nephew },
        { "Great grand niece", InvitationRelationRole.Niece },
        { "Great grandchild", InvitationRelationRole.GreatGrandChild },
        { "Great granddaughter", InvitationRelationRole.GreatGrandDaughter },
        { "Great grandfather", InvitationRelationRole.GreatGrandFather },
        { "Great grandmother", InvitationRelationRole.GreatGrandMother },
        { "Great grandson", InvitationRelationRole.GreatGrandSon },
        { "Great-aunt", InvitationRelationRole.GreatAunt },
        { "Great-uncle", InvitationRelationRole.GreatUncle },
        { "Half aunt", InvitationRelationRole.Aunt },
        { "Half brother", InvitationRelationRole.Brother },
        { "Half nephew", InvitationRelationRole.Nephew },
        { "Half niece", InvitationRelationRole.Niece },
        { "Half sister", InvitationRelationRole.Sister },
        { "Half uncle", InvitationRelationRole.Uncle },
        { "Husband", InvitationRelationRole.Husband },
        { "Husband of 1st cousin 1x removed", InvitationRelationRole.CousinsHusband },
        { "Husband of 1st cousin 2x removed", InvitationRelationRole.CousinsHusband },
        { "Husband of 2nd cousin", InvitationRelationRole.CousinsHusband },
        { "Husband of 2nd cousin 1x removed", InvitationRelationRole.CousinsHusband },
        { "Husband of 2nd great aunt", InvitationRelationRole.GreatAuntsHusband },
        { "Husband of 2nd great-aunt", InvitationRelationRole.GreatAuntsHusband },
        { "Husband of 3rd cousin", InvitationRelationRole.CousinsHusband },
        { "Husband of aunt", InvitationRelationRole.AuntsHusband },
        { "Husband of grand niece", InvitationRelationRole.GrandNiecesHusband },
        { "Husband of granddaughter", InvitationRelationRole.GrandDaughtersHusband },
        { "Husband of great grand niece", InvitationRelationRole.GreatGrandNiecesHusband },
        { "Husband of great granddaughter", InvitationRelationRole.GreatGrandDaughtersHusband },
        { "Husband of great-aunt", InvitationRelationRole.GreatAuntsHusband },
        { "Husband of great aunt", InvitationRelationRole.GreatAuntsHusband },
        { "Husband of niece", InvitationRelationRole.NiecesHusband },
        { "Maternal 1st cousin", InvitationRelationRole.Cousin },
        { "Maternal grandfather", InvitationRelationRole.GrandFather },
        { "Maternal grandmother", InvitationRelationRole.GrandMother },
        { "Mother", InvitationRelationRole.Mother },
        { "Mother-in-law", InvitationRelationRole.MotherInLaw },
        { "Nephew", InvitationRelationRole.Nephew },
        { "Niece", InvitationRelationRole.Niece },
        { "Paternal grandfather", InvitationRelationRole.GrandFather },
        { "Paternal grandmother", InvitationRelationRole.GrandMother },
        { "Sister", InvitationRelationRole.Sister },
        { "Sister-in-law", InvitationRelationRole.SisterInLaw },
        { "Son", InvitationRelationRole.Son },
        { "Son-in-law", InvitationRelationRole.SonInLaw },
        { "Step grandfather", InvitationRelationRole.StepGrandFather },
        { "Step-grandfather", InvitationRelationRole.StepGrandFather },
        { "Step grandmother", InvitationRelationRole.StepGrandMother },
        { "Step-grandmother", InvitationRelationRole.StepGrandMother },
        { "Stepbrother", InvitationRelationRole.StepBrother },
        { "Step-brother", InvitationRelationRole.StepBrother },
        { "Stepfather", InvitationRelationRole.StepFather },
        { "Step-father", InvitationRelationRole.StepFather },
        { "Stepmother", InvitationRelationRole.StepMother },
        { "Step-mother", InvitationRelationRole.StepMother },
        { "Stepsister", InvitationRelationRole.StepSister },
        { "Step-sister", InvitationRelationRole.StepSister },
        { "Stepson", InvitationRelationRole.StepSon },
        { "Step-son", InvitationRelationRole.StepSon },
        { "Stepdaughter", InvitationRelationRole.StepDaughter },
        { "Step-daughter", InvitationRelationRole.StepDaughter },
        { "Uncle", InvitationRelationRole.Uncle },
        { "Wife", InvitationRelationRole.Wife },
        { "Wife of 1st cousin 1x removed", InvitationRelationRole.CousinsWife },
        { "Wife of 1st cousin 2x removed", InvitationRelationRole.CousinsWife },
        { "Wife of 2nd cousin", InvitationRelationRole.CousinsWife },
        { "Wife of 2nd cousin 1x removed", InvitationRelationRole.CousinsWife },
        { "Wife of 1st great uncle", InvitationRelationRole.GreatUnclesWife },
        { "Wife of 1st great-uncle", InvitationRelationRole.GreatUnclesWife_WITHDASH },
        { "Wife of 2nd great uncle", InvitationRelationRole.GreatUnclesWife },
        { "Wife of 2nd great-uncle", InvitationRelationRole.GreatUnclesWife_WITHDASH },
        { "Wife of 3rd cousin", InvitationRelationRole.CousinsWife },
        { "Wife of grand nephew", InvitationRelationRole.GrandNephewsWife },
        { "Wife of grandson", InvitationRelationRole.GrandSonsWife },
        { "Wife of great grand nephew", InvitationRelationRole.GreatGrandNephewsWife },
        { "Wife of great grandson", InvitationRelationRole.GreatGrandSonsWife },
        { "Wife of great-uncle", InvitationRelationRole.GreatUnclesWife_WITHDASH },
        { "Wife of great uncle", InvitationRelationRole.GreatUnclesWife },
        { "Wife of nephew", InvitationRelationRole.NephewsWife },
        { "Wife of uncle", InvitationRelationRole.UnclesWife },
        { "half aunt of wife of husband", InvitationRelationRole.None },
        { "brother-in-law of 4th cousin 1x removed", InvitationRelationRole.None },
        { "uncle of partner of niece", InvitationRelationRole.None },
        { "1st cousin of partner of niece", InvitationRelationRole.None },
        { "nephew of wife of 3rd cousin", InvitationRelationRole.None },
        { "brother-in-law of 4th cousin 1x removed of wife of husband of half niece", InvitationRelationRole.None },
      };

            // Each sample is checked on its own; there is no state between iterations.
            foreach (var item in kinships)
            {
                // TestKinship leaves Role, Ego and Other null, so only the text path of the lookup
                // can match.
                var kinship = new TestKinship(item.Key.ToLower());

                // Success only means some pattern matched. Whether it is the right one is decided
                // by comparing texts next.
                if (TryParseKinshipString(kinship, out InvitationRelationMapping relationMapping))
                {
                    // A match passes when its text equals the text of the expected role's mapping.
                    // None has no mapping entry, so a None sample that matches some pattern fails
                    // the TryGetValue and does not pass.
                    if (_invRelRoleToInvRelMapping.TryGetValue(item.Value, out InvitationRelationMapping expectedRelMap) && relationMapping?.RelationForInvitation.Equals(expectedRelMap.RelationForInvitation) == true) continue;
                }
                else if (item.Value == InvitationRelationRole.None)
                {
                    // Goes through the full entry point. Role is null, so TryParseKinshipRole
                    // returns false at once, and the fallback returns the lowercased text itself.
                    relationMapping = GetInvitationRelationMapping(kinship);
                    // True when the fallback returned the input unchanged. For "uncle of partner
                    // of niece", true means no pattern caught the chained text.
                    bool test = relationMapping.RelationForInvitation.Equals(item.Key.ToLower());
                }
            }
        }

        /// <summary>
        /// Minimal IKinship that carries only a string. It lets plain text go through
        /// TryParseKinshipString and GetInvitationRelationMapping, both here and inside the swap
        /// routine.
        /// </summary>
        private class TestKinship : IKinship
        {
            /// <summary>
            /// Returned verbatim by ToString, which is all the text patterns read.
            /// </summary>
            private string _kinshipString;

            /// <summary>
            /// No setter and no assignment, so it is always null. The Contains check in the swap
            /// routine treats null as not containing the separator.
            /// </summary>
            public object Ego { get; }

            /// <summary>
            /// Always null, like Ego.
            /// </summary>
            public object Other { get; }

            /// <summary>
            /// Always null, so TryParseKinshipRole rejects every TestKinship at its blank check.
            /// </summary>
            public string Role { get; }

            /// <summary>
            /// The lookups here never call this member, so it throws NotSupportedException.
            /// </summary>
            public string GetRelationshipKind(string format, TaldaTor.Shared.Interfaces.RelationshipID relId)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The lookups here never call this member either; any call throws
            /// NotSupportedException.
            /// </summary>
            public RelationshipID[] GetRoleRelationshipIds()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The string is kept exactly as given, without trimming or changing case.
            /// </summary>
            public TestKinship(string kinshipString)
            {
                _kinshipString = kinshipString;
            }

            /// <summary>
            /// The text lookups call ToString on the kinship, so this override is what makes a
            /// TestKinship match like a real kinship text.
            /// </summary>
            public override string ToString()
            {
                return _kinshipString;
            }
        }

        /// <summary>
        /// Resolves a role from the kinship's Role code: an exact, case-sensitive lookup in the
        /// code table first, then the role patterns with case ignored. It returns false on a null
        /// kinship, a blank Role, or no match.
        /// </summary>
        private static bool TryParseKinshipRole(IKinship kinship, out InvitationRelationMapping relationMapping)
        {
            // The out value stays null on every false path.
            relationMapping = null;
            // The null-conditional lets a null kinship reach the blank check and return false
            // instead of throwing.
            var _kinshipRole = kinship?.Role;

            // check kinship role avaialble or not
            if (string.IsNullOrWhiteSpace(value: _kinshipRole)) return false;

            // if exists simple select invitationRelationRole based on the kinshipRole
            if (_kinshipRoleToInvRelRole.TryGetValue(_kinshipRole, out InvitationRelationRole invRole))
            {
                // The indexer throws if the role lacks a mapping entry. Every value of the code
                // table has one, and under GetInvitationRelationMapping a throw would end in the
                // raw-text fallback.
                relationMapping = _invRelRoleToInvRelMapping[invRole];
                // An exact code hit always beats the patterns below.
                return true;
            }

            // if not exists then find by matching regex with the patterns list
            foreach (var item in _invRelRoleRegexPattern)
            {
                // The role this pattern yields when it matches.
                var roleEnum = item.Key;
                // Pattern text, used as given.
                var pattern = item.Value;

                // Unanchored unless the pattern anchors itself. The first match in enumeration
                // order wins.
                if (Regex.IsMatch(input: _kinshipRole, pattern: pattern, RegexOptions.IgnoreCase))
                {
                    // The same indexer rule applies: the pattern's role must be a key of the
                    // mapping table.
                    relationMapping = _invRelRoleToInvRelMapping[roleEnum];
                    return true;
                }
            }

            // No exact code and no pattern matched.
            return false;
        }

        /// <summary>
        /// Matches the kinship's text against each pattern in _kinshipStrRegexPattern, with case
        /// ignored, and returns the mapping of the first role whose pattern matches. Precondition:
        /// kinship is non-null, since it is dereferenced without a check;
        /// GetInvitationRelationMapping and the callers that pass a new TestKinship meet this.
        /// </summary>
        private static bool TryParseKinshipString(IKinship kinship, out InvitationRelationMapping relationMapping)
        {
            // Left null on a false return, as in the other Try methods.
            relationMapping = null;

            // The text is read once and reused for every pattern. A null from ToString would make
            // Regex.IsMatch throw, which GetInvitationRelationMapping catches.
            string _kinshipString = kinship.ToString();

            // Patterns are tried one by one until the first match, so the cost grows with the
            // table's size for texts that match late or not at all.
            foreach (var item in _kinshipStrRegexPattern)
            {
                // The role this pattern yields when it matches.
                var roleEnum = item.Key;
                // Resource pattern text, used as given.
                var pattern = item.Value;

                // Whether the match covers the whole text or only part of it depends on the
                // pattern. A short pattern without anchors can therefore claim a longer chained
                // text.
                if (Regex.IsMatch(input: _kinshipString, pattern: pattern, RegexOptions.IgnoreCase))
                {
                    // Every key of the string pattern table has a mapping entry, so this lookup
                    // finds its role.
                    relationMapping = _invRelRoleToInvRelMapping[roleEnum];
                    return true;
                }
            }

            // No pattern matched. GetInvitationRelationMapping then moves on to the Role code.
            return false;
        }
    }
}
