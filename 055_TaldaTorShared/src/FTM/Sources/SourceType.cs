/*
 * Lists the source kinds, one member per kind, with LegacySource first. Each member's underlying
 * int is its position in the list counting from zero, so values depend on order, not on the group
 * and item numbers in the names. Most members appear grouped by the leading number in their name.
 * A run of members near the end belongs to earlier groups but sits after the last group instead of
 * beside its relatives.
 */
namespace FTM.Sources
{
    /// <summary>
    /// No member sets a value explicitly. Inserting or removing a member anywhere but the end
    /// therefore shifts the int value of every member after it, and any stored or cast values would
    /// then map to different kinds. Adding new kinds at the end keeps existing values.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// LegacySource is 0, which is also default(SourceType), so an unset field of this type
        /// reads as LegacySource.
        /// </summary>
        LegacySource,
        /// <summary>
        /// The first group runs from 1 to 23 in order, so here the item number in the name equals
        /// the int value: G1_1 is 1 and G1_23 is 23.
        /// </summary>
        G1_1_ArtifactSource,
        G1_2_DigitalArchiveSource,
        G1_3_CollectionManuscriptRecordSource,
        G1_4_DocumentManuscriptRecordSource,
        G1_5_SeriesManuscriptRecordSource,
        G1_6_PersonalBibleSource,
        G1_7_PortraitSource,
        G1_8_ResearchReportSource,
        G1_9_UnpublishedNarrativeSource,
        G1_10_VerticalFileSource,
        G1_11_FHLGSUPreservationFilmSource,
        G1_12_InHouseFilmSource,
        /// <summary>
        /// Names ending alike, such as G1_1_ArtifactSource and G1_13_ArtifactSource, are distinct
        /// members with distinct values (1 and 13); the prefix is what tells them apart.
        /// </summary>
        G1_13_ArtifactSource,
        G1_14_DiaryOrJournalSource,
        G1_15_FamilyBibleRecordSource,
        G1_16_FamilyChartOrGroupSheetSource,
        G1_17_HistoricLetterSource,
        G1_18_InterviewTapeTranscriptSource,
        G1_19_LegalDocumentUnrecordedFamilyCopySource,
        G1_20_PersonalCorrespondenceSource,
        G1_21_PersonalEmailSource,
        G1_22_ResearchReportSource,
        G1_23_TraditionRecordedSource,
        /// <summary>
        /// From here the name no longer matches the value: G2_1_BoundVolumeSource is 24, because it
        /// follows LegacySource and the 23 members of the first group.
        /// </summary>
        G2_1_BoundVolumeSource,
        G2_2_DocumentLooseRecordSource,
        G2_3_ExtractSuppliedByStaffSource,
        G2_4_MicrofilmSource,
        G2_5_OnlineDatabaseSource,
        G2_6_OnlineImageSource,
        G2_7_ApplicationFileSource,
        /// <summary>
        /// G2_8_OnlineDatabaseSource repeats the ending of G2_5 but is its own member, with value
        /// 31 against 28.
        /// </summary>
        G2_8_OnlineDatabaseSource,
        G2_9_ArchivedInHouse,
        G2_10_ArchivedOffSiteSource,
        G2_11_GeneticTestingSource,
        G2_12_HistoricalResearchCorporateSource,
        G2_13_HistoricalResearchOnlineSource,
        G2_14_AdministrativeMaterialSource,
        G2_15_StudentTranscriptSource,
        G3_1_PersonallyUsedSource,
        G3_2_SuppliedByStaffSource,
        G3_3_OnlineImageSource,
        G3_4_PreservationFilmFHLGSUSource,
        G3_5_RuralLocationSource,
        G3_6_UrbanLocationSource,
        G3_7_OnlineImageSource,
        G3_8_MemorialPlaqueSource,
        G3_9_CemeteryAbstractVerticalFileSource,
        G3_10_CemeteryAbstractCardFileSource,
        G3_11_OnlineDatabaseSource,
        /// <summary>
        /// G4_1 is 50; the group has twenty members, ending with G4_20 at 69.
        /// </summary>
        G4_1_LocalCopyUSFederalCensusSource,
        G4_2_NationalArchivesCopySource,
        G4_3_CDDVDUSSource,
        G4_4_OnlineComercialSiteUSSource,
        G4_5_OnlineArchivesFranceSource,
        G4_6_OnlineArchivesUKWalesSource,
        G4_7_NativeAmericanTribalCensusSource,
        G4_8_NonpopulationSchedulesNARAFilmSource,
        G4_9_NonpopulationSchedulesFHLGSUFilmSource,
        G4_10_NonpopulationSchedulesUNCMicrofilmPubSource,
        G4_11_PopulationSchedulesUS1790_1840Source,
        G4_12_PopulationSchedulesUS1850_1870Source,
        G4_13_PopulationSchedulesUS1850_1860SlavesSource,
        G4_14_PopulationSchedulesUS1880_1930Source,
        G4_15_PopulationSchedulesUSStateLevelInHouseSource,
        G4_16_StateSponsoredFHLGSUSource,
        G4_17_DatabaseCDDVDSource,
        G4_18_DatabaseOnlineSource,
        G4_19_SOUNDEXMiracodeSource,
        G4_20_StatisticalDatabaseOnlineSource,
        G5_1_NamedVolumeHeldByChurchSource,
        G5_2_NumberedVolumeHeldByChurchSource,
        G5_3_NamedVolumeArchivedOffSiteSource,
        G5_4_NumberedVolumeArchivedOffSiteSource,
        G5_5_DigitizedOnline,
        G5_6_FHLGSUCopySource,
        G5_7_LDSRecordsFHLSource,
        G5_8_PublicationSource,
        G5_9_ChurchCertificateSource,
        G5_10_ChurchRecordBookRecopiedSource,
        G5_11_ChurchRecordsDatabaseOnlineSource,
        G6_1_LocalCaseFilesSource,
        G6_2_LocalRecordBookSource,
        G6_3_LocalCaseFilesArchivedOffsiteSource,
        G6_4_LocalRecordBooksArchivedOffsiteSource,
        G6_5_StateAppealsCourtRecordBookSource,
        G6_6_StateLegislativePetitionsFilesSource,
        G6_7_CDDVDSource,
        G6_8_MicrofilmArchivalCopySource,
        G6_9_MicrofilmFHLGSUCopySource,
        G6_10_OnlineImageSource,
        G6_11_DatabasesOnlineSource,
        G7_1_FileItemSource,
        G7_2_FilesMovedToStateArchivesSource,
        G7_3_RegistersNamedVolumeSource,
        G7_4_RegistersNumberedVolumeSource,
        G7_5_VitalRecordsCertificateSource,
        G7_6_VitalRecordsRegisterSource,
        G7_7_VitalRecordAmendedSource,
        G7_8_VitalRecordDelayedSource,
        G7_9_MiscellaneousFilesSource,
        G7_10_VitalRecordsCertificateSource,
        G7_11_VitalRecordsRegisterSource,
        G7_12_VitalRecordsAmendedSource,
        G8_1_LocalCaseFileSource,
        G8_2_LocalRegisterSource,
        G8_3_LocalTractPlatBookSource,
        G8_4_StateLevelLandGrandRegisterSource,
        G8_5_StateLevelLandWarrantsLooseSource,
        G8_6_CDDVDSource,
        G8_7_MicrofilmSource,
        G8_8_OnlineSource,
        G8_9_AbstractsOnlineSource,
        G8_10_DatabaseOnlineSource,
        G9_1_AudioRecordingsNationalArchivesSource,
        G9_2_ManuscriptsLibraryOfCongressSource,
        G9_3_ManuscriptsNationalArchivesSource,
        G9_4_ManuscriptsNationalArchivesRegionalSource,
        G9_5_MapsNationalArchivesSource,
        G9_6_PhotographsLibraryOfCongressSource,
        G9_7_RailroadRetirementBoardPensionFileSource,
        G9_8_SocialSecurityAdministrationFormsSS5Source,
        G9_9_CDDVDPublicationSource,
        G9_10_DatabasesOnlineNationalArchivesAustraliaSource,
        G9_11_DatabasesOnlineNationalArchivesCanadaSource,
        G9_12_DatabasesOnlineNationalArchivesUKSource,
        G9_13_DatabasesOnlineNationalArchivesUSSource,
        G9_14_NARAMicrofilmNARAStyleCitationSource,
        G9_15_NARAMicrofilmPublicationsStyleCitationSource,
        G9_16_LibraryOfCongressSource,
        G9_17_NationalArchivesUSSource,
        G9_18_PatentTrademarkOfficeUSSource,
        /// <summary>
        /// G10_1_BooksBasicFormatSource is 132 and G11_1_BookBasicFormatSource is 148; the similar
        /// names differ by one letter and by group.
        /// </summary>
        G10_1_BooksBasicFormatSource,
        G10_2_BookChapterSource,
        G10_3_BookEditedSource,
        G10_4_BookMultivolumeSetSource,
        G10_5_BookReprintSource,
        G10_6_BookRevisedEditionSource,
        G10_7_LeafletSource,
        G10_8_MapSource,
        G10_9_AudioBookSource,
        G10_10_CDDVDBookTextSource,
        G10_11_VideoSource,
        G10_12_WebsiteAsBookSource,
        G10_13_CDDVDPublicationSource,
        G10_14_MicrofilmFHLGSUCopySource,
        G10_15_MicrofilmPublicationSource,
        G10_16_OnlinePublicationSource,
        G11_1_BookBasicFormatSource,
        G11_2_CaseReportersSeriesNamedForEditorSource,
        G11_3_CaseReportersStandardizedSeriesSource,
        G11_4_CodesStatutesOnlineStateDatabaseSource,
        G11_5_CodesStatutesOnlineUSCodeSource,
        G11_6_SlipLawFederalSource,
        G11_7_StatutesFederalSource,
        G11_8_StatutesStateSource,
        G11_9_CongressionalRecordsVolumeFromTitlePageSource,
        G11_10_CongressionalRecordsAcademicStyleSource,
        G11_11_CongressionalRecordsOnlineImageSource,
        G11_12_NationalArchivesUSGuidesDescriptivePamphletOnlineSource,
        G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSource,
        G12_1_JournalArticlePrintEditionSource,
        G12_2_JournalArticleOnlineArchivesPrintJournalSource,
        G12_3_JournalArticleOnlineJournalSource,
        G12_4_MagazineArticlePrintEditionSource,
        G12_5_MagazineArticleOnlineReprintRandomTitleSource,
        G12_6_NewsletterArticlePrintEditionSource,
        G12_7_NewspaperArticlePrintEditionSource,
        G12_8_NewspaperArticleOnlineArchiveSource,
        G12_9_BlogSource,
        G12_10_DiscussionFormListSource,
        G12_11_PodcastSource,
        /// <summary>
        /// G12_12_RadioTelevisionClipSource, at 172, is the last member in group order.
        /// </summary>
        G12_12_RadioTelevisionClipSource,
        /// <summary>
        /// The members from here to the end belong to earlier groups but take values 173 to 185 by
        /// position. G4_6_1 is 173 though G4_6 is 55, and G4_4_1 (178) comes after G4_14_1 (177).
        /// </summary>
        G4_6_1_OnlineCommercialSiteGenericSource,
        G4_11_1_PopulationSchedulesUS1790_1840Source,
        G4_12_1_PopulationSchedulesUS1850_1870Source,
        G4_13_1_PopulationSchedulesUS1850_1860SlavesSource,
        G4_14_1_PopulationSchedulesUS1880_1930Source,
        G4_4_1_OnlineComercialSiteUSSource,
        G4_6_2_OnlineCommercialSiteGenericSource,
        G9_13_1_DatabasesOnlineGenericSource,
        G9_13_2_DatabasesOnlineSSDISource,
        G12_7_1_NewspaperArticlePrintEditionByNameSource,
        G12_8_1_NewspaperArticleOnlineArchiveByNameSource,
        /// <summary>
        /// G1_24_FirsthandKnowledgeSource is 184, not 24, since it sits here instead of after
        /// G1_23; a range check from G1_1 to G1_23 would not include it.
        /// </summary>
        G1_24_FirsthandKnowledgeSource,
        /// <summary>
        /// G10_16_1_OnlinePublicationByTitleSource, at 185, is the last value; the comma after it
        /// lets new members be appended.
        /// </summary>
        G10_16_1_OnlinePublicationByTitleSource,

    }
}
