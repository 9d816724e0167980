using System.Data;

namespace FTM.Sources.Data
{
    /// <summary>
    /// The source-template records the template views bind to: one table per template, named as the
    /// view's bindingSource.DataMember, with one text column per field the view shows.
    /// </summary>
    public partial class sources : DataSet
    {
        public sources()
        {
            DataSetName = "sources";
            Tables.Add(new LegacySourceDataTable());
            Tables.Add(new G1_1_ArtifactSourceDataTable());
            Tables.Add(new G1_2_DigitalArchiveSourceDataTable());
            Tables.Add(new G1_3_CollectionManuscriptRecordSourceDataTable());
            Tables.Add(new G1_4_DocumentManuscriptRecordSourceDataTable());
            Tables.Add(new G1_5_SeriesManuscriptRecordSourceDataTable());
            Tables.Add(new G1_6_PersonalBibleSourceDataTable());
            Tables.Add(new G1_7_PortraitSourceDataTable());
            Tables.Add(new G1_11_FHLGSUPreservationFilmSourceDataTable());
            Tables.Add(new G1_12_InHouseFilmSourceDataTable());
            Tables.Add(new G1_13_ArtifactSourceDataTable());
            Tables.Add(new G1_14_DiaryOrJournalSourceDataTable());
            Tables.Add(new G1_15_FamilyBibleRecordSourceDataTable());
            Tables.Add(new G1_16_FamilyChartOrGroupSheetSourceDataTable());
            Tables.Add(new G1_17_HistoricLetterSourceDataTable());
            Tables.Add(new G1_19_LegalDocumentUnrecordedFamilyCopySourceDataTable());
            Tables.Add(new G1_21_PersonalEmailSourceDataTable());
            Tables.Add(new G1_23_TraditionRecordedSourceDataTable());
            Tables.Add(new G1_24_FirsthandKnowledgeSourceDataTable());
            Tables.Add(new G2_8_OnlineDatabaseSourceDataTable());
            Tables.Add(new G2_9_ArchivedInHouseDataTable());
            Tables.Add(new G2_10_ArchivedOffSiteSourceDataTable());
            Tables.Add(new G2_15_StudentTranscriptSourceDataTable());
            Tables.Add(new G3_8_MemorialPlaqueSourceDataTable());
            Tables.Add(new G3_9_CemeteryAbstractVerticalFileSourceDataTable());
            Tables.Add(new G3_10_CemeteryAbstractCardFileSourceDataTable());
            Tables.Add(new G3_11_OnlineDatabaseSourceDataTable());
            Tables.Add(new G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceDataTable());
            Tables.Add(new G5_1_NamedVolumeHeldByChurchSourceDataTable());
            Tables.Add(new G5_2_NumberedVolumeHeldByChurchSourceDataTable());
            Tables.Add(new G5_3_NamedVolumeArchivedOffSiteSourceDataTable());
            Tables.Add(new G5_4_NumberedVolumeArchivedOffSiteSourceDataTable());
            Tables.Add(new G5_5_DigitizedOnlineDataTable());
            Tables.Add(new G5_6_FHLGSUCopySourceDataTable());
            Tables.Add(new G5_7_LDSRecordsFHLSourceDataTable());
            Tables.Add(new G5_8_PublicationSourceDataTable());
            Tables.Add(new G5_9_ChurchCertificateSourceDataTable());
            Tables.Add(new G5_11_ChurchRecordsDatabaseOnlineSourceDataTable());
            Tables.Add(new G6_1_LocalCaseFilesSourceDataTable());
            Tables.Add(new G6_2_LocalRecordBookSourceDataTable());
            Tables.Add(new G6_3_LocalCaseFilesArchivedOffsiteSourceDataTable());
            Tables.Add(new G6_4_LocalRecordBooksArchivedOffsiteSourceDataTable());
            Tables.Add(new G6_5_StateAppealsCourtRecordBookSourceDataTable());
            Tables.Add(new G6_8_MicrofilmArchivalCopySourceDataTable());
            Tables.Add(new G6_9_MicrofilmFHLGSUCopySourceDataTable());
            Tables.Add(new G6_10_OnlineImageSourceDataTable());
            Tables.Add(new G6_11_DatabasesOnlineSourceDataTable());
            Tables.Add(new G7_2_FilesMovedToStateArchivesSourceDataTable());
            Tables.Add(new G7_3_RegistersNamedVolumeSourceDataTable());
            Tables.Add(new G7_4_RegistersNumberedVolumeSourceDataTable());
            Tables.Add(new G7_5_VitalRecordsCertificateSourceDataTable());
            Tables.Add(new G7_6_VitalRecordsRegisterSourceDataTable());
            Tables.Add(new G7_7_VitalRecordAmendedSourceDataTable());
            Tables.Add(new G7_8_VitalRecordDelayedSourceDataTable());
            Tables.Add(new G7_9_MiscellaneousFilesSourceDataTable());
            Tables.Add(new G8_9_AbstractsOnlineSourceDataTable());
            Tables.Add(new G9_1_AudioRecordingsNationalArchivesSourceDataTable());
            Tables.Add(new G9_2_ManuscriptsLibraryOfCongressSourceDataTable());
            Tables.Add(new G9_3_ManuscriptsNationalArchivesSourceDataTable());
            Tables.Add(new G9_4_ManuscriptsNationalArchivesRegionalSourceDataTable());
            Tables.Add(new G9_5_MapsNationalArchivesSourceDataTable());
            Tables.Add(new G9_6_PhotographsLibraryOfCongressSourceDataTable());
            Tables.Add(new G9_7_RailroadRetirementBoardPensionFileSourceDataTable());
            Tables.Add(new G9_8_SocialSecurityAdministrationFormsSS5SourceDataTable());
            Tables.Add(new G9_9_CDDVDPublicationSourceDataTable());
            Tables.Add(new G9_10_DatabasesOnlineNationalArchivesAustraliaSourceDataTable());
            Tables.Add(new G9_14_NARAMicrofilmNARAStyleCitationSourceDataTable());
            Tables.Add(new G9_15_NARAMicrofilmPublicationsStyleCitationSourceDataTable());
            Tables.Add(new G9_16_LibraryOfCongressSourceDataTable());
            Tables.Add(new G9_17_NationalArchivesUSSourceDataTable());
            Tables.Add(new G9_18_PatentTrademarkOfficeUSSourceDataTable());
            Tables.Add(new G10_2_BookChapterSourceDataTable());
            Tables.Add(new G10_9_AudioBookSourceDataTable());
            Tables.Add(new G10_11_VideoSourceDataTable());
            Tables.Add(new G10_16_OnlinePublicationSourceDataTable());
            Tables.Add(new G11_1_BookBasicFormatSourceDataTable());
            Tables.Add(new G11_2_CaseReportersSeriesNamedForEditorSourceDataTable());
            Tables.Add(new G11_3_CaseReportersStandardizedSeriesSourceDataTable());
            Tables.Add(new G11_8_StatutesStateSourceDataTable());
            Tables.Add(new G11_9_CongressionalRecordsVolumeFromTitlePageSourceDataTable());
            Tables.Add(new G11_10_CongressionalRecordsAcademicStyleSourceDataTable());
            Tables.Add(new G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceDataTable());
            Tables.Add(new G12_6_NewsletterArticlePrintEditionSourceDataTable());
            Tables.Add(new G12_7_NewspaperArticlePrintEditionSourceDataTable());
            Tables.Add(new G12_7_1_NewspaperArticlePrintEditionByNameSourceDataTable());
            Tables.Add(new G12_12_RadioTelevisionClipSourceDataTable());
        }

        public class LegacySourceDataTable : SourceDataTable
        {
            public LegacySourceDataTable() : base("LegacySource", "Title", "Author", "PublisherName", "PublisherLocation", "PublishDate") { }
        }

        public class G1_1_ArtifactSourceDataTable : SourceDataTable
        {
            public G1_1_ArtifactSourceDataTable() : base("G1_1_ArtifactSource", "CreatorSurname", "CreatorForenames", "CreatorOther", "ArtifactTitle", "ArtifactType", "CreationDate", "Collection") { }
        }

        public class G1_2_DigitalArchiveSourceDataTable : SourceDataTable
        {
            public G1_2_DigitalArchiveSourceDataTable() : base("G1_2_DigitalArchiveSource", "Collection", "CollectionFormat", "WebsiteCreatorOwner", "WebsiteTitle", "URL", "Year") { }
        }

        public class G1_3_CollectionManuscriptRecordSourceDataTable : SourceDataTable
        {
            public G1_3_CollectionManuscriptRecordSourceDataTable() : base("G1_3_CollectionManuscriptRecordSource", "Collection") { }
        }

        public class G1_4_DocumentManuscriptRecordSourceDataTable : SourceDataTable
        {
            public G1_4_DocumentManuscriptRecordSourceDataTable() : base("G1_4_DocumentManuscriptRecordSource", "DocumentTitle", "SeriesNumber", "SeriesName", "Collection") { }
        }

        public class G1_5_SeriesManuscriptRecordSourceDataTable : SourceDataTable
        {
            public G1_5_SeriesManuscriptRecordSourceDataTable() : base("G1_5_SeriesManuscriptRecordSource", "SeriesName", "Collection") { }
        }

        public class G1_6_PersonalBibleSourceDataTable : SourceDataTable
        {
            public G1_6_PersonalBibleSourceDataTable() : base("G1_6_PersonalBibleSource", "OwnerSurname", "OwnerForenames", "BibleInclusiveDates", "BibleTitle", "Publisher", "PublicationPlace", "DatePublished", "Collection") { }
        }

        public class G1_7_PortraitSourceDataTable : SourceDataTable
        {
            public G1_7_PortraitSourceDataTable() : base("G1_7_PortraitSource", "SubjectSurname", "SubjectForenames", "SubjectOther", "CreationDate", "Collection") { }
        }

        public class G1_11_FHLGSUPreservationFilmSourceDataTable : SourceDataTable
        {
            public G1_11_FHLGSUPreservationFilmSourceDataTable() : base("G1_11_FHLGSUPreservationFilmSource", "CompilerSurname", "CompilerForenames", "SeriesTitle", "NumberOfVolumes", "ItemType", "CreationDate", "OwnerRepository", "OwnerLocation", "FilmType", "NumberOfRolls") { }
        }

        public class G1_12_InHouseFilmSourceDataTable : SourceDataTable
        {
            public G1_12_InHouseFilmSourceDataTable() : base("G1_12_InHouseFilmSource", "Collection", "FilmID", "NumberOfRolls") { }
        }

        public class G1_13_ArtifactSourceDataTable : SourceDataTable
        {
            public G1_13_ArtifactSourceDataTable() : base("G1_13_ArtifactSource", "CompilerSurname", "CompilerForenames", "ArtifactType", "CreationDate", "Owner", "OwnerAddress", "OwnerLocation", "YearOwned") { }
        }

        public class G1_14_DiaryOrJournalSourceDataTable : SourceDataTable
        {
            public G1_14_DiaryOrJournalSourceDataTable() : base("G1_14_DiaryOrJournalSource", "AuthorSurname", "AuthorForenames", "ManuscriptTitle", "RecordType", "PlaceCreated", "RecordDates", "Owner", "OwnerAddress", "OwnerLocation", "YearOwned") { }
        }

        public class G1_15_FamilyBibleRecordSourceDataTable : SourceDataTable
        {
            public G1_15_FamilyBibleRecordSourceDataTable() : base("G1_15_FamilyBibleRecordSource", "OwnerSurname", "OwnerForenames", "InclusiveDates", "RecordTitle", "BibleTitle", "PlaceOfPublication", "Publisher", "YearPublished", "Owner", "OwnerAddress", "OwnerLocation", "YearOwned") { }
        }

        public class G1_16_FamilyChartOrGroupSheetSourceDataTable : SourceDataTable
        {
            public G1_16_FamilyChartOrGroupSheetSourceDataTable() : base("G1_16_FamilyChartOrGroupSheetSource", "CompilerSurname", "CompilerForenames", "CompilerCredentials", "Collection", "OwnerSupplier", "OwnerSupplierAddress", "OwnerSupplierLocation", "YearSupplied") { }
        }

        public class G1_17_HistoricLetterSourceDataTable : SourceDataTable
        {
            public G1_17_HistoricLetterSourceDataTable() : base("G1_17_HistoricLetterSource", "WriterSurname", "WriterForenames", "WriterOther", "WriterLocation", "Recipient", "RecipientIdentity", "RecordDate", "Owner", "OwnerAddress", "OwnerLocation", "YearOwned") { }
        }

        public class G1_19_LegalDocumentUnrecordedFamilyCopySourceDataTable : SourceDataTable
        {
            public G1_19_LegalDocumentUnrecordedFamilyCopySourceDataTable() : base("G1_19_LegalDocumentUnrecordedFamilyCopySource", "Collection", "Owner", "OwnerAddress", "OwnerLocation", "YearOwned", "RecordID", "RecordDate") { }
        }

        public class G1_21_PersonalEmailSourceDataTable : SourceDataTable
        {
            public G1_21_PersonalEmailSourceDataTable() : base("G1_21_PersonalEmailSource", "Collection", "ResearcherSurname", "ResearcherForenames", "ResearcherEmail", "ResearcherAddress", "ResearcherLocation", "WriterSurname", "WriterForenames", "WriterAddress", "WriterLocation", "WriterContact", "RecipientSurname", "RecipientForenames") { }
        }

        public class G1_23_TraditionRecordedSourceDataTable : SourceDataTable
        {
            public G1_23_TraditionRecordedSourceDataTable() : base("G1_23_TraditionRecordedSource", "Collection", "CompilerSurname", "CompilerForenames", "RecordType", "RecordDate", "OwnerSurname", "OwnerForenames", "OwnerAddress", "OwnerLocation", "Subject") { }
        }

        public class G1_24_FirsthandKnowledgeSourceDataTable : SourceDataTable
        {
            public G1_24_FirsthandKnowledgeSourceDataTable() : base("G1_24_FirsthandKnowledgeSource", "IndividualSurname", "IndividualForenames", "IndividualAddress", "IndividualLocation", "InformationType") { }
        }

        public class G2_8_OnlineDatabaseSourceDataTable : SourceDataTable
        {
            public G2_8_OnlineDatabaseSourceDataTable() : base("G2_8_OnlineDatabaseSource", "Organization", "WebsiteTitle", "URL", "Year") { }
        }

        public class G2_9_ArchivedInHouseDataTable : SourceDataTable
        {
            public G2_9_ArchivedInHouseDataTable() : base("G2_9_ArchivedInHouse", "Organization", "Collection") { }
        }

        public class G2_10_ArchivedOffSiteSourceDataTable : SourceDataTable
        {
            public G2_10_ArchivedOffSiteSourceDataTable() : base("G2_10_ArchivedOffSiteSource", "Organization", "FileTitle", "ItemType") { }
        }

        public class G2_15_StudentTranscriptSourceDataTable : SourceDataTable
        {
            public G2_15_StudentTranscriptSourceDataTable() : base("G2_15_StudentTranscriptSource", "StudentSurname", "StudentForenames", "ClassYear", "Institution", "InstitutionLocation", "RecordHolder", "HolderAddress", "HolderLocation", "YearHeld") { }
        }

        public class G3_8_MemorialPlaqueSourceDataTable : SourceDataTable
        {
            public G3_8_MemorialPlaqueSourceDataTable() : base("G3_8_MemorialPlaqueSource", "Cemetery", "Location", "ItemType") { }
        }

        public class G3_9_CemeteryAbstractVerticalFileSourceDataTable : SourceDataTable
        {
            public G3_9_CemeteryAbstractVerticalFileSourceDataTable() : base("G3_9_CemeteryAbstractVerticalFileSource", "FileTitle", "CreationDate") { }
        }

        public class G3_10_CemeteryAbstractCardFileSourceDataTable : SourceDataTable
        {
            public G3_10_CemeteryAbstractCardFileSourceDataTable() : base("G3_10_CemeteryAbstractCardFileSource", "FileTitle", "CreationDate") { }
        }

        public class G3_11_OnlineDatabaseSourceDataTable : SourceDataTable
        {
            public G3_11_OnlineDatabaseSourceDataTable() : base("G3_11_OnlineDatabaseSource", "CreatorSurname", "CreatorForenames", "DatabaseTitle", "WebsiteTitle", "URL", "Year") { }
        }

        public class G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceDataTable : SourceDataTable
        {
            public G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceDataTable() : base("G4_10_NonpopulationSchedulesUNCMicrofilmPubSource", "CensusYearID", "State", "County", "ScheduleID", "FilmTitle", "FilmID", "RollNumber", "PublicationPlace", "Publisher", "Year") { }
        }

        public class G5_1_NamedVolumeHeldByChurchSourceDataTable : SourceDataTable
        {
            public G5_1_NamedVolumeHeldByChurchSourceDataTable() : base("G5_1_NamedVolumeHeldByChurchSource", "ChurchAuthor", "ChurchLocation", "RecordBook") { }
        }

        public class G5_2_NumberedVolumeHeldByChurchSourceDataTable : SourceDataTable
        {
            public G5_2_NumberedVolumeHeldByChurchSourceDataTable() : base("G5_2_NumberedVolumeHeldByChurchSource", "ChurchAuthor", "ChurchLocation", "RecordSeries") { }
        }

        public class G5_3_NamedVolumeArchivedOffSiteSourceDataTable : SourceDataTable
        {
            public G5_3_NamedVolumeArchivedOffSiteSourceDataTable() : base("G5_3_NamedVolumeArchivedOffSiteSource", "ChurchAuthor", "ChurchLocation", "RecordBook", "Collection") { }
        }

        public class G5_4_NumberedVolumeArchivedOffSiteSourceDataTable : SourceDataTable
        {
            public G5_4_NumberedVolumeArchivedOffSiteSourceDataTable() : base("G5_4_NumberedVolumeArchivedOffSiteSource", "ChurchAuthor", "ChurchLocation", "RecordSeries") { }
        }

        public class G5_5_DigitizedOnlineDataTable : SourceDataTable
        {
            public G5_5_DigitizedOnlineDataTable() : base("G5_5_DigitizedOnline", "ChurchAuthor", "ChurchLocation", "RecordSeries", "WebsiteTitle", "URL", "Year") { }
        }

        public class G5_6_FHLGSUCopySourceDataTable : SourceDataTable
        {
            public G5_6_FHLGSUCopySourceDataTable() : base("G5_6_FHLGSUCopySource", "ChurchAuthor", "ChurchLocation", "RecordSeries", "OwnerRepository", "OwnerRepositoryLocation", "FilmID") { }
        }

        public class G5_7_LDSRecordsFHLSourceDataTable : SourceDataTable
        {
            public G5_7_LDSRecordsFHLSourceDataTable() : base("G5_7_LDSRecordsFHLSource", "ChurchAuthor", "ChurchLocation", "RecordSeries", "Repository", "RepositoryLocation", "FilmID") { }
        }

        public class G5_8_PublicationSourceDataTable : SourceDataTable
        {
            public G5_8_PublicationSourceDataTable() : base("G5_8_PublicationSource", "FilmTitle", "NumberOfRolls", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G5_9_ChurchCertificateSourceDataTable : SourceDataTable
        {
            public G5_9_ChurchCertificateSourceDataTable() : base("G5_9_ChurchCertificateSource", "ChurchAuthor", "ChurchLocation", "Collection", "Owner", "OwnerAddress", "OwnerLocation", "YearOwned") { }
        }

        public class G5_11_ChurchRecordsDatabaseOnlineSourceDataTable : SourceDataTable
        {
            public G5_11_ChurchRecordsDatabaseOnlineSourceDataTable() : base("G5_11_ChurchRecordsDatabaseOnlineSource", "CompilerSurname", "CompilerForenames", "DatabaseTitle", "WebsiteTitle", "URL", "Year") { }
        }

        public class G6_1_LocalCaseFilesSourceDataTable : SourceDataTable
        {
            public G6_1_LocalCaseFilesSourceDataTable() : base("G6_1_LocalCaseFilesSource", "StateCountry", "County", "RecordSeries", "SeriesDate") { }
        }

        public class G6_2_LocalRecordBookSourceDataTable : SourceDataTable
        {
            public G6_2_LocalRecordBookSourceDataTable() : base("G6_2_LocalRecordBookSource", "StateCountry", "County", "RecordSeries", "SeriesDate") { }
        }

        public class G6_3_LocalCaseFilesArchivedOffsiteSourceDataTable : SourceDataTable
        {
            public G6_3_LocalCaseFilesArchivedOffsiteSourceDataTable() : base("G6_3_LocalCaseFilesArchivedOffsiteSource", "StateCountry", "County", "RecordSeries", "SeriesDate") { }
        }

        public class G6_4_LocalRecordBooksArchivedOffsiteSourceDataTable : SourceDataTable
        {
            public G6_4_LocalRecordBooksArchivedOffsiteSourceDataTable() : base("G6_4_LocalRecordBooksArchivedOffsiteSource", "StateCountry", "County", "RecordSeries", "SeriesDate") { }
        }

        public class G6_5_StateAppealsCourtRecordBookSourceDataTable : SourceDataTable
        {
            public G6_5_StateAppealsCourtRecordBookSourceDataTable() : base("G6_5_StateAppealsCourtRecordBookSource", "StateCountry", "RecordSeries", "SeriesNumber") { }
        }

        public class G6_8_MicrofilmArchivalCopySourceDataTable : SourceDataTable
        {
            public G6_8_MicrofilmArchivalCopySourceDataTable() : base("G6_8_MicrofilmArchivalCopySource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries", "SeriesDate", "FilmID") { }
        }

        public class G6_9_MicrofilmFHLGSUCopySourceDataTable : SourceDataTable
        {
            public G6_9_MicrofilmFHLGSUCopySourceDataTable() : base("G6_9_MicrofilmFHLGSUCopySource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries", "RecordRepository", "RecordRepositoryLocation", "FilmID") { }
        }

        public class G6_10_OnlineImageSourceDataTable : SourceDataTable
        {
            public G6_10_OnlineImageSourceDataTable() : base("G6_10_OnlineImageSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries", "RecordRepository", "RecordRepositoryLocation", "WebsiteCreatorOwner", "WebsiteTitle", "URL", "Year") { }
        }

        public class G6_11_DatabasesOnlineSourceDataTable : SourceDataTable
        {
            public G6_11_DatabasesOnlineSourceDataTable() : base("G6_11_DatabasesOnlineSource", "DatabaseTitle", "WebsiteCreatorOwner", "WebsiteTitle", "URL", "Year") { }
        }

        public class G7_2_FilesMovedToStateArchivesSourceDataTable : SourceDataTable
        {
            public G7_2_FilesMovedToStateArchivesSourceDataTable() : base("G7_2_FilesMovedToStateArchivesSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries", "Collection") { }
        }

        public class G7_3_RegistersNamedVolumeSourceDataTable : SourceDataTable
        {
            public G7_3_RegistersNamedVolumeSourceDataTable() : base("G7_3_RegistersNamedVolumeSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries") { }
        }

        public class G7_4_RegistersNumberedVolumeSourceDataTable : SourceDataTable
        {
            public G7_4_RegistersNumberedVolumeSourceDataTable() : base("G7_4_RegistersNumberedVolumeSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries") { }
        }

        public class G7_5_VitalRecordsCertificateSourceDataTable : SourceDataTable
        {
            public G7_5_VitalRecordsCertificateSourceDataTable() : base("G7_5_VitalRecordsCertificateSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries") { }
        }

        public class G7_6_VitalRecordsRegisterSourceDataTable : SourceDataTable
        {
            public G7_6_VitalRecordsRegisterSourceDataTable() : base("G7_6_VitalRecordsRegisterSource", "StateCountry", "County", "LocalJurisdiction", "SpecificVolume") { }
        }

        public class G7_7_VitalRecordAmendedSourceDataTable : SourceDataTable
        {
            public G7_7_VitalRecordAmendedSourceDataTable() : base("G7_7_VitalRecordAmendedSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries") { }
        }

        public class G7_8_VitalRecordDelayedSourceDataTable : SourceDataTable
        {
            public G7_8_VitalRecordDelayedSourceDataTable() : base("G7_8_VitalRecordDelayedSource", "StateCountry", "County", "LocalJurisdiction", "RecordSeries") { }
        }

        public class G7_9_MiscellaneousFilesSourceDataTable : SourceDataTable
        {
            public G7_9_MiscellaneousFilesSourceDataTable() : base("G7_9_MiscellaneousFilesSource", "StateCountry", "RecordSeries", "RecordGroupNameNumber") { }
        }

        public class G8_9_AbstractsOnlineSourceDataTable : SourceDataTable
        {
            public G8_9_AbstractsOnlineSourceDataTable() : base("G8_9_AbstractsOnlineSource", "CompilerSurname", "CompilerForenames", "CompilerOther", "ArticleTitle", "ItemType", "WebsiteCreatorOwner", "WebsiteTitle", "URL", "Year") { }
        }

        public class G9_1_AudioRecordingsNationalArchivesSourceDataTable : SourceDataTable
        {
            public G9_1_AudioRecordingsNationalArchivesSourceDataTable() : base("G9_1_AudioRecordingsNationalArchivesSource", "Series", "RecordGroupTitle", "RecordGroupNo", "NARALocation") { }
        }

        public class G9_2_ManuscriptsLibraryOfCongressSourceDataTable : SourceDataTable
        {
            public G9_2_ManuscriptsLibraryOfCongressSourceDataTable() : base("G9_2_ManuscriptsLibraryOfCongressSource", "SeriesTitle", "Collection", "Division") { }
        }

        public class G9_3_ManuscriptsNationalArchivesSourceDataTable : SourceDataTable
        {
            public G9_3_ManuscriptsNationalArchivesSourceDataTable() : base("G9_3_ManuscriptsNationalArchivesSource", "Series", "SubgroupTitle", "RecordGroupTitle", "RecordGroupNo") { }
        }

        public class G9_4_ManuscriptsNationalArchivesRegionalSourceDataTable : SourceDataTable
        {
            public G9_4_ManuscriptsNationalArchivesRegionalSourceDataTable() : base("G9_4_ManuscriptsNationalArchivesRegionalSource", "SubgroupTitle", "Series", "RecordGroupTitle", "RecordGroupNo", "NARARegion", "NARALocation") { }
        }

        public class G9_5_MapsNationalArchivesSourceDataTable : SourceDataTable
        {
            public G9_5_MapsNationalArchivesSourceDataTable() : base("G9_5_MapsNationalArchivesSource", "FileUnit", "FileUnitDate", "Series", "RecordGroupTitle", "RecordGroupNo", "NARALocation") { }
        }

        public class G9_6_PhotographsLibraryOfCongressSourceDataTable : SourceDataTable
        {
            public G9_6_PhotographsLibraryOfCongressSourceDataTable() : base("G9_6_PhotographsLibraryOfCongressSource", "SubseriesTitle", "SeriesTitle", "Collection", "Division") { }
        }

        public class G9_7_RailroadRetirementBoardPensionFileSourceDataTable : SourceDataTable
        {
            public G9_7_RailroadRetirementBoardPensionFileSourceDataTable() : base("G9_7_RailroadRetirementBoardPensionFileSource", "PensionerSurname", "PensionerForenames", "FileNumber", "FileYear", "RecordGroupTitle", "RecordGroupNo") { }
        }

        public class G9_8_SocialSecurityAdministrationFormsSS5SourceDataTable : SourceDataTable
        {
            public G9_8_SocialSecurityAdministrationFormsSS5SourceDataTable() : base("G9_8_SocialSecurityAdministrationFormsSS5Source", "SSALocation") { }
        }

        public class G9_9_CDDVDPublicationSourceDataTable : SourceDataTable
        {
            public G9_9_CDDVDPublicationSourceDataTable() : base("G9_9_CDDVDPublicationSource", "CreatorAuthor", "Title", "PublicationFormat", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G9_10_DatabasesOnlineNationalArchivesAustraliaSourceDataTable : SourceDataTable
        {
            public G9_10_DatabasesOnlineNationalArchivesAustraliaSourceDataTable() : base("G9_10_DatabasesOnlineNationalArchivesAustraliaSource", "DatabaseCreatorOwner", "DatabaseTitle", "WebsiteTitle", "CreatorOwner", "URL", "Year") { }
        }

        public class G9_14_NARAMicrofilmNARAStyleCitationSourceDataTable : SourceDataTable
        {
            public G9_14_NARAMicrofilmNARAStyleCitationSourceDataTable() : base("G9_14_NARAMicrofilmNARAStyleCitationSource", "SeriesTitle", "SubgroupTitle", "RecordGroupTitle", "RecordGroupNo", "FilmID", "NumberOfRolls") { }
        }

        public class G9_15_NARAMicrofilmPublicationsStyleCitationSourceDataTable : SourceDataTable
        {
            public G9_15_NARAMicrofilmPublicationsStyleCitationSourceDataTable() : base("G9_15_NARAMicrofilmPublicationsStyleCitationSource", "PublicationTitle", "PublicationNumber", "NumberOfRolls", "Year") { }
        }

        public class G9_16_LibraryOfCongressSourceDataTable : SourceDataTable
        {
            public G9_16_LibraryOfCongressSourceDataTable() : base("G9_16_LibraryOfCongressSource", "DatabaseTitle", "WebsiteTitle", "URL", "Year") { }
        }

        public class G9_17_NationalArchivesUSSourceDataTable : SourceDataTable
        {
            public G9_17_NationalArchivesUSSourceDataTable() : base("G9_17_NationalArchivesUSSource", "DatabaseTitle", "URL", "Year") { }
        }

        public class G9_18_PatentTrademarkOfficeUSSourceDataTable : SourceDataTable
        {
            public G9_18_PatentTrademarkOfficeUSSourceDataTable() : base("G9_18_PatentTrademarkOfficeUSSource", "DatabaseTitle", "ItemType", "URL", "Year") { }
        }

        public class G10_2_BookChapterSourceDataTable : SourceDataTable
        {
            public G10_2_BookChapterSourceDataTable() : base("G10_2_BookChapterSource", "AuthorSurname", "AuthorForenames", "AuthorCredentials", "AuthorOther", "EditorName", "BookTitle", "Subtitle", "ChapterTitle", "Publisher", "PublicationPlace", "Year", "ChapterPages") { }
        }

        public class G10_9_AudioBookSourceDataTable : SourceDataTable
        {
            public G10_9_AudioBookSourceDataTable() : base("G10_9_AudioBookSource", "AuthorSurname", "AuthorForenames", "AuthorCredentials", "AuthorOther", "MainTitle", "Subtitle", "Format", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G10_11_VideoSourceDataTable : SourceDataTable
        {
            public G10_11_VideoSourceDataTable() : base("G10_11_VideoSource", "PresenterSurname", "PresenterForenames", "PresenterCredentials", "PresenterOther", "Title", "Series", "Format", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G10_16_OnlinePublicationSourceDataTable : SourceDataTable
        {
            public G10_16_OnlinePublicationSourceDataTable() : base("G10_16_OnlinePublicationSource", "AuthorSurname", "AuthorForenames", "AuthorCredentials", "AuthorOther", "Title", "OriginalPublicationYear", "NewFormat", "WebsiteTitle", "URL", "Year") { }
        }

        public class G11_1_BookBasicFormatSourceDataTable : SourceDataTable
        {
            public G11_1_BookBasicFormatSourceDataTable() : base("G11_1_BookBasicFormatSource", "AuthorSurname", "AuthorForenames", "AuthorCredentials", "AuthorOther", "Title", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G11_2_CaseReportersSeriesNamedForEditorSourceDataTable : SourceDataTable
        {
            public G11_2_CaseReportersSeriesNamedForEditorSourceDataTable() : base("G11_2_CaseReportersSeriesNamedForEditorSource", "EditorSurname", "EditorForenames", "EditorOther", "Title", "NumberOfVolumes", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G11_3_CaseReportersStandardizedSeriesSourceDataTable : SourceDataTable
        {
            public G11_3_CaseReportersStandardizedSeriesSourceDataTable() : base("G11_3_CaseReportersStandardizedSeriesSource", "Title", "SpecificVolumes", "CourtTermSubtitle", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G11_8_StatutesStateSourceDataTable : SourceDataTable
        {
            public G11_8_StatutesStateSourceDataTable() : base("G11_8_StatutesStateSource", "AuthorSurname", "AuthorForenames", "AuthorOther", "Title", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G11_9_CongressionalRecordsVolumeFromTitlePageSourceDataTable : SourceDataTable
        {
            public G11_9_CongressionalRecordsVolumeFromTitlePageSourceDataTable() : base("G11_9_CongressionalRecordsVolumeFromTitlePageSource", "Title", "Congress", "Session", "CongressionalYear", "DocumentID", "Publisher", "PublicationPlace", "Year") { }
        }

        public class G11_10_CongressionalRecordsAcademicStyleSourceDataTable : SourceDataTable
        {
            public G11_10_CongressionalRecordsAcademicStyleSourceDataTable() : base("G11_10_CongressionalRecordsAcademicStyleSource", "SeriesTitle", "Congress", "Session", "CongressionalYear") { }
        }

        public class G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceDataTable : SourceDataTable
        {
            public G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceDataTable() : base("G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSource", "AuthorSurname", "AuthorForenames", "AuthorOther", "BookTitle", "SeriesID", "Year") { }
        }

        public class G12_6_NewsletterArticlePrintEditionSourceDataTable : SourceDataTable
        {
            public G12_6_NewsletterArticlePrintEditionSourceDataTable() : base("G12_6_NewsletterArticlePrintEditionSource", "AuthorSurname", "AuthorForenames", "AuthorOther", "ArticleTitle", "NewsletterTitle", "NewsletterVolume", "NewsletterIssueDate", "Pages") { }
        }

        public class G12_7_NewspaperArticlePrintEditionSourceDataTable : SourceDataTable
        {
            public G12_7_NewspaperArticlePrintEditionSourceDataTable() : base("G12_7_NewspaperArticlePrintEditionSource", "State", "City", "NewspaperName", "IssuesExamined") { }
        }

        public class G12_7_1_NewspaperArticlePrintEditionByNameSourceDataTable : SourceDataTable
        {
            public G12_7_1_NewspaperArticlePrintEditionByNameSourceDataTable() : base("G12_7_1_NewspaperArticlePrintEditionByNameSource", "NewspaperName", "State", "City") { }
        }

        public class G12_12_RadioTelevisionClipSourceDataTable : SourceDataTable
        {
            public G12_12_RadioTelevisionClipSourceDataTable() : base("G12_12_RadioTelevisionClipSource", "PresenterSurname", "PresenterForenames", "PresenterOther", "ClipID", "ShowTitle", "SegmentTitle", "BroadcastDate", "Format", "ProducerNetwork", "WebsiteTitle", "URL", "Year") { }
        }
    }
}
