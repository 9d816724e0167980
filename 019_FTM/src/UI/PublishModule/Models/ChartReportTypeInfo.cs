/*
 * Converts between the Publish list's report types, the groups they belong to and the localized
 * names the list shows, and builds list entries for publications. Each entry pairs a
 * ChartReportType and a ChartReportGroup with an optional saved publication. Equality compares
 * type, group and publication ID, so an entry rebuilt for the same publication matches the one
 * already in the list. Static dictionaries translate list types into the types used by the report
 * options models and by the chart options. Paired MapDisplayable overloads turn resource strings
 * into enum values and back. Generate takes the group from the type, while GenerateSavedInfo takes
 * it from the publication's category, so one publication can yield entries in two different
 * groups.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models
{
   /// <summary>
   /// An entry is identified by type, group and publication together. The static members are pure
   /// lookups with no shared mutable state, so they can be called without an instance.
   /// </summary>
   public class ChartReportTypeInfo : BaseChartReportTypeInfo
   {
      /// <summary>
      /// Publication may be null for a plain catalogue entry; Equals treats two null publications
      /// as matching.
      /// </summary>
      public ChartReportTypeInfo(ChartReportType type, ChartReportGroup group, IPublication publication) : base(type, group, publication)
      {
      }

      /// <summary>
      /// An entry made again for a type, group and saved publication (as the list view selects
      /// one) is the entry the list holds for them.
      /// </summary>
      public override bool Equals(object obj)
      {
         // `as` yields null for null or for another type, so Equals(null) and a foreign object
         // both return false instead of throwing. Publications match when both are null, or when
         // both are non-null with equal IDs; a null on only one side never matches.
         ChartReportTypeInfo other = obj as ChartReportTypeInfo;
         return other != null && other.Type == Type && other.Group == Group &&
            (Publication == null ? other.Publication == null : other.Publication != null && Publication.ID.Equals(other.Publication.ID));
      }

      /// <summary>
      /// Hashes only Type and Group, which any two equal entries share, so equal entries always
      /// hash alike. Entries that differ only by publication fall into the same bucket and are told
      /// apart by Equals.
      /// </summary>
      public override int GetHashCode()
      {
         // Worked example: Type 3 and Group 2 give 3 * 397 = 1191, and 1191 ^ 2 = 1189.
         return ((int)Type * 397) ^ (int)Group;
      }

      /// <summary>
      /// The report type the report option models hold (and the report views, preferred settings,
      /// book items and report wrappers are chosen by) for a report as the Publish list names it;
      /// a type the list names as the option models do is returned as it is.
      /// </summary>
      public static ChartReportType MapReportOptionsType(ChartReportType listType)
      {
         // Lookup goes one way, from list type to options type. Two list types can share a target:
         // Register and GenealogyReport_E_Descendant both give Descendant. A type with no key,
         // such as AncestorChart_A_Pedigree, is returned unchanged.
         ChartReportType reportType;
         return ReportOptionsTypes.TryGetValue(listType, out reportType) ? reportType : listType;
      }

      /// <summary>
      /// The Publish list's chart for each chart options' type name (the name a chart saved from
      /// the chart options carries).
      /// </summary>
      internal static readonly Dictionary<ChartReportType, ChartReportType> OptionsChartTypes = new Dictionary<ChartReportType, ChartReportType>
      {
         { ChartReportType.StandardPedigree, ChartReportType.AncestorChart_A_Pedigree },
         { ChartReportType.DescendantChart, ChartReportType.AncestorChart_B_Descendant },
         { ChartReportType.Hourglass, ChartReportType.AncestorChart_D_Hourglass },
         { ChartReportType.VerticalPedigree, ChartReportType.AncestorChart_E_VerticalPedigree },
         { ChartReportType.HorizontalHourglass, ChartReportType.AncestorChart_G_HorizontalHourglass },
         { ChartReportType.BowTie, ChartReportType.AncestorChart_I_BowTie },
         { ChartReportType.Fan180, ChartReportType.AncestorChart_J_180fan },
         { ChartReportType.Tree, ChartReportType.AncestorChart_K_Tree },
         { ChartReportType.ExtendedFamilyChart, ChartReportType.AncestorChart_K_ExtendedFamily },
         { ChartReportType.FanChart, ChartReportType.AncestorChart_M_FanChart },
         { ChartReportType.AllInOneDescendantAncestorChart, ChartReportType.AncestorChart_N_AllInOne }
      };

      /// <summary>
      /// Keys are list types and values are options-model types; MapReportOptionsType reads it. The
      /// values, such as Descendant or Timeline, have no case in MapChartReportGroup, so grouping
      /// them directly gives None. Grouping should use the list type.
      /// </summary>
      internal static readonly Dictionary<ChartReportType, ChartReportType> ReportOptionsTypes = new Dictionary<ChartReportType, ChartReportType>
      {
         { ChartReportType.AncestorChart_F_Relationship, ChartReportType.ReportsRelationship },
         { ChartReportType.GenealogyReport_B_Ahnentafel, ChartReportType.Ancestor },
         { ChartReportType.GenealogyReport_E_Descendant, ChartReportType.Descendant },
         { ChartReportType.Register, ChartReportType.Descendant },
         { ChartReportType.PersonReport_A_Individual, ChartReportType.Individual },
         { ChartReportType.PersonReport_B_Custom, ChartReportType.CustomReportChartType },
         { ChartReportType.PersonReport_C_ResearchNote, ChartReportType.ReportsResearchNote },
         { ChartReportType.PersonReport_D_LDS, ChartReportType.LdsReportChartType },
         { ChartReportType.PersonReport_D_LDS_Summary, ChartReportType.LdsSummary },
         { ChartReportType.PersonReport_E_TaskList, ChartReportType.TaskList },
         { ChartReportType.PersonReport_F_DataErrors, ChartReportType.DataErrorsChartType },
         { ChartReportType.PersonReport_G_Timeline, ChartReportType.Timeline },
         { ChartReportType.PersonReport_H_Surname, ChartReportType.Surname },
         { ChartReportType.PersonReport_I_ListOfIndividuals, ChartReportType.ListOfIndividuals },
         { ChartReportType.RelationshipReport_B_Kinship, ChartReportType.KinshipReport },
         { ChartReportType.RelationshipReport_C_Marriage, ChartReportType.MarriageReportChartType },
         { ChartReportType.RelationshipReport_D_Parentage, ChartReportType.ReportsParentage },
         { ChartReportType.RelationshipReport_E_Outline, ChartReportType.OutlineDescendant },
         { ChartReportType.RelationshipReport_F_Family_View, ChartReportType.FamilyView },
         { ChartReportType.RelationshipReport_G_OutlineAncestor, ChartReportType.OutlineAncestor },
         { ChartReportType.PlaceReport_A_PlaceUsage, ChartReportType.PlaceReportA },
         { ChartReportType.MediaReport_A_MediaItem, ChartReportType.MediaItemChartType },
         { ChartReportType.MediaReport_B_PhotoAlbum, ChartReportType.ReportsPhotoAlbum },
         { ChartReportType.MediaReport_C_MediaUsage, ChartReportType.MediaUsageChartType },
         { ChartReportType.SourceReport_A_Source_Usage, ChartReportType.SourceReportA },
         { ChartReportType.SourceReport_B_Bibilography, ChartReportType.SourceBibliography },
         { ChartReportType.SourceReport_C_Documented_Events, ChartReportType.DocumentedFacts },
         { ChartReportType.SourceReport_D_UnDocumented_Events, ChartReportType.UnDocumentedEvents },
         { ChartReportType.OtherReport_A_Calendar, ChartReportType.CalendarReportChartType },
         { ChartReportType.OtherReport_B_TextItem, ChartReportType.TextItem },
         { ChartReportType.OtherReport_C_TitlePage, ChartReportType.TitlePage },
         { ChartReportType.OtherReport_D_TableOfContents, ChartReportType.TableOfContents },
         { ChartReportType.OtherReport_E_Index, ChartReportType.BookIndex },
         { ChartReportType.OtherReport_F_PlaceHolder, ChartReportType.Placeholder },
      };

      /// <summary>
      /// Falls back to the resource name for Type only when the base text is exactly String.Empty.
      /// A null from the base is passed through as null. A type with no resource name still gives
      /// an empty string.
      /// </summary>
      public override string DisplayableText
      {
         get
         {
            string displayableText = base.DisplayableText;
            if (displayableText == String.Empty)
            {
               displayableText = MapDisplayableType(Type);
            }
            return displayableText;
         }
      }

      /// <summary>
      /// Compares with string ==, which is ordinal and case-sensitive, so only the exact resource
      /// text matches. Unmatched or null input gives None. It and the ChartReportGroup overload are
      /// inverses for the same thirteen groups.
      /// </summary>
      public static ChartReportGroup MapDisplayableGroup(string group)
      {
         ChartReportGroup returnedValue = ChartReportGroup.None;

         // Branches are tried in order. If two resource strings ever held the same text, the
         // earlier branch would win and the later group could never be produced.
         if( group == ChartTypeResources.A_Charts )
            returnedValue = ChartReportGroup.Charts;
         else if( group == ChartTypeResources.B_Genealogy )
            returnedValue = ChartReportGroup.Genealogy;
         else if( group == ChartTypeResources.C_Person )
            returnedValue = ChartReportGroup.Person;
         else if( group == ChartTypeResources.D_Relationship )
            returnedValue = ChartReportGroup.Relationship;
         else if( group == ChartTypeResources.E_Place )
            returnedValue = ChartReportGroup.Place;
         else if( group == ChartTypeResources.G_Source )
            returnedValue = ChartReportGroup.Source;
         else if( group == ChartTypeResources.H_Other )
            returnedValue = ChartReportGroup.Other;
         else if( group == ChartTypeResources.I_Books )
            returnedValue = ChartReportGroup.Books;
         else if( group == ChartTypeResources.F_Media )
            returnedValue = ChartReportGroup.Media;
         else if( group == SavedPublicationsResources.K_SavedBooks )
            returnedValue = ChartReportGroup.SavedBooks;
         else if( group == SavedPublicationsResources.I_SavedCharts )
            returnedValue = ChartReportGroup.SavedChart;
         else if( group == SavedPublicationsResources.J_SavedReports )
            returnedValue = ChartReportGroup.SavedReports;
         else if (group == SavedPublicationsResources.L_SavedStories)
            returnedValue = ChartReportGroup.UserDefinedEssay;
         // Saved-story text maps to UserDefinedEssay; the reverse overload maps that group back to
         // the same string, so the round trip holds.
         return returnedValue;
      }

      /// <summary>
      /// Any group without a branch, including None, gives String.Empty. Callers can test the
      /// result against empty to tell whether the group has a display name.
      /// </summary>
      public static string MapDisplayableGroup(ChartReportGroup crg)
      {
         string returnedValue = String.Empty;

         if( crg == ChartReportGroup.Charts )
            returnedValue = ChartTypeResources.A_Charts;
         else if( crg == ChartReportGroup.Genealogy )
            returnedValue = ChartTypeResources.B_Genealogy;
         else if( crg == ChartReportGroup.Person )
            returnedValue = ChartTypeResources.C_Person;
         else if( crg == ChartReportGroup.Relationship )
            returnedValue = ChartTypeResources.D_Relationship;
         else if( crg == ChartReportGroup.Place )
            returnedValue = ChartTypeResources.E_Place;
         else if( crg == ChartReportGroup.Source )
            returnedValue = ChartTypeResources.G_Source;
         else if( crg == ChartReportGroup.Media )
            returnedValue = ChartTypeResources.F_Media;
         else if( crg == ChartReportGroup.Other )
            returnedValue = ChartTypeResources.H_Other;
         else if( crg == ChartReportGroup.Books )
            returnedValue = ChartTypeResources.I_Books;
         else if( crg == ChartReportGroup.SavedChart )
            returnedValue = SavedPublicationsResources.I_SavedCharts;
         else if( crg == ChartReportGroup.SavedReports )
            returnedValue = SavedPublicationsResources.J_SavedReports;
         else if( crg == ChartReportGroup.SavedBooks )
            returnedValue = SavedPublicationsResources.K_SavedBooks;
         else if( crg == ChartReportGroup.UserDefinedEssay )
            returnedValue = SavedPublicationsResources.L_SavedStories;
         return returnedValue;
      }

      /// <summary>
      /// Resource text to list type. The resource letters don't follow the enum letters:
      /// Chart_C_Relationship maps to AncestorChart_F_Relationship and Chart_F_HorizontalHourglass
      /// to AncestorChart_G_HorizontalHourglass, so edits must follow the pairs in the code, not
      /// the lettering.
      /// </summary>
      public static ChartReportType MapDisplayableType(string type)
      {	
         // Unmatched or null text gives default(ChartReportType), the enum's zero value. A caller
         // can't tell that result apart from a real match on that value.
         ChartReportType returnedValue = default(ChartReportType);

         // Matching is exact string equality against the current resource values, so text saved
         // under another UI language won't match.
         if( type == AncestorChartResources.Chart_A_Pedigree )
            returnedValue = ChartReportType.AncestorChart_A_Pedigree;
         else if( type == AncestorChartResources.Chart_B_Descendant )
            returnedValue = ChartReportType.AncestorChart_B_Descendant;
         else if( type == AncestorChartResources.Chart_D_Hourglass )
            returnedValue = ChartReportType.AncestorChart_D_Hourglass;
         else if( type == AncestorChartResources.Chart_E_VerticalPedigree )
            returnedValue = ChartReportType.AncestorChart_E_VerticalPedigree;
         else if( type == AncestorChartResources.Chart_C_Relationship )
            returnedValue = ChartReportType.AncestorChart_F_Relationship;
         else if( type == AncestorChartResources.Chart_F_HorizontalHourglass )
            returnedValue = ChartReportType.AncestorChart_G_HorizontalHourglass;
         else if( type == AncestorChartResources.Chart_G_BowTie )
            returnedValue = ChartReportType.AncestorChart_I_BowTie;
         else if( type == AncestorChartResources.Chart_H_Fan180 )
            returnedValue = ChartReportType.AncestorChart_J_180fan;
         else if( type == AncestorChartResources.Chart_I_Tree )
            returnedValue = ChartReportType.AncestorChart_K_Tree;
         else if( type == AncestorChartResources.Chart_J_ExtendedFamily )
            returnedValue = ChartReportType.AncestorChart_K_ExtendedFamily;
         else if( type == AncestorChartResources.Chart_K_FanChart )
            returnedValue = ChartReportType.AncestorChart_M_FanChart;
         else if( type == AncestorChartResources.Chart_L_AllInOne )
            returnedValue = ChartReportType.AncestorChart_N_AllInOne;

         else if( type == GenealogyReportsResource.GenealogyReport_A_Register )
            returnedValue = ChartReportType.Register;
         else if( type == GenealogyReportsResource.GenealogyReport_B_Ahnentafel )
            returnedValue = ChartReportType.GenealogyReport_B_Ahnentafel;
         else if( type == GenealogyReportsResource.GenealogyReport_E_Descendant )
            returnedValue = ChartReportType.GenealogyReport_E_Descendant;

         else if( type == OtherReportsResource.OtherReport_A_Calendar )
            returnedValue = ChartReportType.OtherReport_A_Calendar;
         else if( type == OtherReportsResource.OtherReport_B_TextItem )
            returnedValue = ChartReportType.OtherReport_B_TextItem;
         else if( type == OtherReportsResource.OtherReport_C_TitlePage )
            returnedValue = ChartReportType.OtherReport_C_TitlePage;
         else if( type == OtherReportsResource.OtherReport_D_TableOfContents )
            returnedValue = ChartReportType.OtherReport_D_TableOfContents;
         else if( type == OtherReportsResource.OtherReport_F_PlaceHolder )
            returnedValue = ChartReportType.OtherReport_F_PlaceHolder;
         else if( type == OtherReportsResource.OtherReport_E_Index )
            returnedValue = ChartReportType.OtherReport_E_Index;

         else if( type == PersonReportsResource.PersonReport_B_Custom )
            returnedValue = ChartReportType.PersonReport_B_Custom;
         else if( type == PersonReportsResource.PersonReport_D_LDS )
            returnedValue = ChartReportType.PersonReport_D_LDS;
         else if (type == PersonReportsResource.PersonReport_D_LDS_Summary)
             returnedValue = ChartReportType.PersonReport_D_LDS_Summary;
         else if( type == PersonReportsResource.PersonReport_A_Individual )
            returnedValue = ChartReportType.PersonReport_A_Individual;
         else if( type == PersonReportsResource.PersonReport_C_ResearchNote )
            returnedValue = ChartReportType.PersonReport_C_ResearchNote;
         else if( type == PersonReportsResource.PersonReport_E_TaskList )
            returnedValue = ChartReportType.PersonReport_E_TaskList;

         else if( type == RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet )
            returnedValue = ChartReportType.FamilyGroupSheet;
         else if( type == RelationshipReportsResource.RelationshipReport_F_Family_View )
            returnedValue = ChartReportType.RelationshipReport_F_Family_View;
         else if( type == RelationshipReportsResource.RelationshipReport_B_Kinship )
            returnedValue = ChartReportType.RelationshipReport_B_Kinship;
         else if( type == RelationshipReportsResource.RelationshipReport_C_Marriage )
            returnedValue = ChartReportType.RelationshipReport_C_Marriage;
         else if( type == RelationshipReportsResource.RelationshipReport_D_Parentage )
            returnedValue = ChartReportType.RelationshipReport_D_Parentage;
         else if( type == RelationshipReportsResource.RelationshipReport_E_Outline )
            returnedValue = ChartReportType.RelationshipReport_E_Outline;
         else if( type == RelationshipReportsResource.RelationshipReport_G_OutlineAncestor )
            returnedValue = ChartReportType.RelationshipReport_G_OutlineAncestor;

         else if( type == SpecialtyChartResource.PlaceReport_A_PlaceUsage )
            returnedValue = ChartReportType.PlaceReport_A_PlaceUsage;

         else if( type == ErrorReportsResource.MediaReport_A_MediaItem )
            returnedValue = ChartReportType.MediaReport_A_MediaItem;
         else if( type == ErrorReportsResource.MediaReport_B_PhotoAlbum )
            returnedValue = ChartReportType.MediaReport_B_PhotoAlbum;
         else if( type == ErrorReportsResource.MediaReport_C_MediaUsage )
            returnedValue = ChartReportType.MediaReport_C_MediaUsage;

         else if( type == SourceReportsResource.SourceReport_B_Bibliography )
            returnedValue = ChartReportType.SourceReport_B_Bibilography;
         else if( type == SourceReportsResource.SourceReport_C_Documented_Events )
            returnedValue = ChartReportType.SourceReport_C_Documented_Events;
         else if( type == SourceReportsResource.SourceReport_D_UnDocumented_Events )
            returnedValue = ChartReportType.SourceReport_D_UnDocumented_Events;
         else if (type == SourceReportsResource.SourceReport_A_Source_Usage)
            returnedValue = ChartReportType.SourceReport_A_Source_Usage;

         else if( type == BooksChartResource.Books_B_FenberaPress_Start )
            returnedValue = ChartReportType.Books_B_FenberaPress_Start;
         else if( type == BooksChartResource.Books_C_FenberaPress_Existing )
            returnedValue = ChartReportType.Books_C_FenberaPress_Existing;
         else if( type == BooksChartResource.Books_A_GenealogyBook )
            returnedValue = ChartReportType.Books_A_GenealogyBook;

         else if( type == PersonReportsResource.PersonReport_F_DataErrors )
            returnedValue = ChartReportType.PersonReport_F_DataErrors;
         else if( type == PersonReportsResource.PersonReport_G_Timeline )
            returnedValue = ChartReportType.PersonReport_G_Timeline;
         else if( type == PersonReportsResource.PersonReport_H_Surname )
            returnedValue = ChartReportType.PersonReport_H_Surname;
         else if( type == PersonReportsResource.PersonReport_I_ListOfIndividuals )
            returnedValue = ChartReportType.PersonReport_I_ListOfIndividuals;
         // The register entry maps to Register and the family group sheet entry maps to
         // FamilyGroupSheet, not to letter-prefixed members; the reverse overload uses the same
         // members.
         return returnedValue;
      }

      /// <summary>
      /// Inverse of the string overload: it turns each type that overload can return back into the
      /// same resource string. Keep both in step when adding a type.
      /// </summary>
      public static string MapDisplayableType(ChartReportType crt)
      {
         // Types with no branch return String.Empty. This includes the options-model types such as
         // Descendant, so DisplayableText on such an entry can end up empty.
         string returnedValue = String.Empty;

         // The Relationship chart's resource comes from AncestorChartResources even though
         // MapReportOptionsType sends its options to ReportsRelationship.
         if( crt == ChartReportType.AncestorChart_A_Pedigree )
            returnedValue = AncestorChartResources.Chart_A_Pedigree;
         else if( crt == ChartReportType.AncestorChart_B_Descendant )
            returnedValue = AncestorChartResources.Chart_B_Descendant;
         else if( crt == ChartReportType.AncestorChart_D_Hourglass )
            returnedValue = AncestorChartResources.Chart_D_Hourglass;
         else if( crt == ChartReportType.AncestorChart_E_VerticalPedigree )
            returnedValue = AncestorChartResources.Chart_E_VerticalPedigree;
         else if( crt == ChartReportType.AncestorChart_F_Relationship )
            returnedValue = AncestorChartResources.Chart_C_Relationship;
         else if( crt == ChartReportType.AncestorChart_G_HorizontalHourglass )
            returnedValue = AncestorChartResources.Chart_F_HorizontalHourglass;
         else if( crt == ChartReportType.AncestorChart_I_BowTie )
            returnedValue = AncestorChartResources.Chart_G_BowTie;
         else if( crt == ChartReportType.AncestorChart_J_180fan )
            returnedValue = AncestorChartResources.Chart_H_Fan180;
         else if( crt == ChartReportType.AncestorChart_K_Tree )
            returnedValue = AncestorChartResources.Chart_I_Tree;
         else if( crt == ChartReportType.AncestorChart_K_ExtendedFamily )
            returnedValue = AncestorChartResources.Chart_J_ExtendedFamily;
         else if( crt == ChartReportType.AncestorChart_M_FanChart )
            returnedValue = AncestorChartResources.Chart_K_FanChart;
         else if( crt == ChartReportType.AncestorChart_N_AllInOne )
            returnedValue = AncestorChartResources.Chart_L_AllInOne;

         else if( crt == ChartReportType.Register )
            returnedValue = GenealogyReportsResource.GenealogyReport_A_Register;
         else if( crt == ChartReportType.GenealogyReport_B_Ahnentafel )
            returnedValue = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
         else if( crt == ChartReportType.GenealogyReport_E_Descendant )
            returnedValue = GenealogyReportsResource.GenealogyReport_E_Descendant;

         else if( crt == ChartReportType.OtherReport_A_Calendar )
            returnedValue = OtherReportsResource.OtherReport_A_Calendar;
         else if( crt == ChartReportType.OtherReport_B_TextItem )
            returnedValue = OtherReportsResource.OtherReport_B_TextItem;
         else if( crt == ChartReportType.OtherReport_D_TableOfContents )
            returnedValue = OtherReportsResource.OtherReport_D_TableOfContents;
         else if( crt == ChartReportType.OtherReport_C_TitlePage )
            returnedValue = OtherReportsResource.OtherReport_C_TitlePage;
         else if( crt == ChartReportType.OtherReport_E_Index )
            returnedValue = OtherReportsResource.OtherReport_E_Index;
         else if( crt == ChartReportType.OtherReport_F_PlaceHolder )
            returnedValue = OtherReportsResource.OtherReport_F_PlaceHolder;

         else if( crt == ChartReportType.PersonReport_B_Custom )
            returnedValue = PersonReportsResource.PersonReport_B_Custom;
         else if( crt == ChartReportType.PersonReport_D_LDS )
            returnedValue = PersonReportsResource.PersonReport_D_LDS;
         else if (crt == ChartReportType.PersonReport_D_LDS_Summary)
             returnedValue = PersonReportsResource.PersonReport_D_LDS_Summary;
         else if( crt == ChartReportType.PersonReport_A_Individual )
            returnedValue = PersonReportsResource.PersonReport_A_Individual;
         else if( crt == ChartReportType.PersonReport_C_ResearchNote )
            returnedValue = PersonReportsResource.PersonReport_C_ResearchNote;
         else if( crt == ChartReportType.PersonReport_E_TaskList )
            returnedValue = PersonReportsResource.PersonReport_E_TaskList;

         else if( crt == ChartReportType.FamilyGroupSheet )
            returnedValue = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;
         else if( crt == ChartReportType.RelationshipReport_F_Family_View )
            returnedValue = RelationshipReportsResource.RelationshipReport_F_Family_View;
         else if( crt == ChartReportType.RelationshipReport_B_Kinship )
            returnedValue = RelationshipReportsResource.RelationshipReport_B_Kinship;
         else if( crt == ChartReportType.RelationshipReport_C_Marriage )
            returnedValue = RelationshipReportsResource.RelationshipReport_C_Marriage;
         else if( crt == ChartReportType.RelationshipReport_D_Parentage )
            returnedValue = RelationshipReportsResource.RelationshipReport_D_Parentage;
         else if( crt == ChartReportType.RelationshipReport_E_Outline )
            returnedValue = RelationshipReportsResource.RelationshipReport_E_Outline;
         else if( crt == ChartReportType.RelationshipReport_G_OutlineAncestor )
            returnedValue = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;

         else if( crt == ChartReportType.PlaceReport_A_PlaceUsage )
            returnedValue = SpecialtyChartResource.PlaceReport_A_PlaceUsage;

         else if( crt == ChartReportType.MediaReport_A_MediaItem )
            returnedValue = ErrorReportsResource.MediaReport_A_MediaItem;
         else if( crt == ChartReportType.MediaReport_B_PhotoAlbum )
            returnedValue = ErrorReportsResource.MediaReport_B_PhotoAlbum;
         else if( crt == ChartReportType.MediaReport_C_MediaUsage )
            returnedValue = ErrorReportsResource.MediaReport_C_MediaUsage;

         else if( crt == ChartReportType.SourceReport_A_Source_Usage )
            returnedValue = SourceReportsResource.SourceReport_A_Source_Usage;
         else if( crt == ChartReportType.SourceReport_B_Bibilography )
            returnedValue = SourceReportsResource.SourceReport_B_Bibliography;
         else if( crt == ChartReportType.SourceReport_C_Documented_Events )
            returnedValue = SourceReportsResource.SourceReport_C_Documented_Events;
         else if (crt == ChartReportType.SourceReport_D_UnDocumented_Events)
            returnedValue = SourceReportsResource.SourceReport_D_UnDocumented_Events;

         else if( crt == ChartReportType.Books_B_FenberaPress_Start )
            returnedValue = BooksChartResource.Books_B_FenberaPress_Start;
         else if( crt == ChartReportType.Books_C_FenberaPress_Existing )
            returnedValue = BooksChartResource.Books_C_FenberaPress_Existing;
         else if( crt == ChartReportType.Books_A_GenealogyBook )
            returnedValue = BooksChartResource.Books_A_GenealogyBook;

         else if( crt == ChartReportType.PersonReport_F_DataErrors )
            returnedValue = PersonReportsResource.PersonReport_F_DataErrors;
         else if( crt == ChartReportType.PersonReport_G_Timeline )
            returnedValue = PersonReportsResource.PersonReport_G_Timeline;
         else if( crt == ChartReportType.PersonReport_H_Surname )
            returnedValue = PersonReportsResource.PersonReport_H_Surname;
         else if( crt == ChartReportType.PersonReport_I_ListOfIndividuals )
            returnedValue = PersonReportsResource.PersonReport_I_ListOfIndividuals;

         // The media reports' names are read from ErrorReportsResource, the same class the string
         // overload checks, so both directions agree.
         return returnedValue;
      }

      /// <summary>
      /// Each listed chart type gets its own fixed name, and no two types share one, so one chart
      /// type's slot never overwrites another's.
      /// </summary>
      public static string MapTypeToHiddenDefaultChartName( ChartReportType crt )
      {
         string returnedValue = String.Empty;

         // Only charts are listed; AncestorChart_F_Relationship (made as a report), reports and
         // books return an empty string, meaning no hidden slot.
         if( crt == ChartReportType.AncestorChart_A_Pedigree )
            returnedValue = "_Last_Pedigree_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_B_Descendant )
            returnedValue = "_Last_Descendant_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_D_Hourglass )
            returnedValue = "_Last_VerticalHourglass_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_E_VerticalPedigree )
            returnedValue = "_Last_VerticalPedigree_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_G_HorizontalHourglass )
            returnedValue = "_Last_HorizontalHourglass_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_I_BowTie )
            returnedValue = "_Last_BowTie_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_J_180fan )
            returnedValue = "_Last_Fan180_Chart_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_K_Tree )
            returnedValue = "_Last_Tree_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_K_ExtendedFamily )
            returnedValue = "_Last_ExtendedFamily_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_M_FanChart )
            returnedValue = "_Last_Fan_Chart_S_LINK";
         else if( crt == ChartReportType.AncestorChart_N_AllInOne )
            returnedValue = "_Last_AllInOne_Chart_S_LINK";
         // Callers should test for String.Empty rather than null; this method never returns null.
         return returnedValue;
      }

      /// <summary>
      /// Dereferences reportTypeInfo without a check, so a null argument throws
      /// NullReferenceException. The entry's own Group is ignored and the group is recomputed from
      /// Type.
      /// </summary>
      public static ChartReportGroup MapChartReportGroup( ChartReportTypeInfo reportTypeInfo )
      {
         return MapChartReportGroup( reportTypeInfo.Type );
      }

      /// <summary>
      /// Derives a catalogue group from the type alone. A saved publication's group, such as
      /// SavedChart, is never returned here; GenerateSavedInfo takes that from the category
      /// instead.
      /// </summary>
      public static ChartReportGroup MapChartReportGroup( ChartReportType type )
      {
         // Any type not named in a case, including the options-model types in ReportOptionsTypes
         // and OtherReport_F_PlaceHolder, falls through and stays None.
         ChartReportGroup returnedValue = ChartReportGroup.None;

         // Cases fall through in stacks, so adding a type means appending a case label to the
         // stack for the group it belongs to.
         switch( type )
         {
            // Register sits with the genealogy reports even though its enum name lacks the
            // GenealogyReport_ prefix.
            case ChartReportType.GenealogyReport_B_Ahnentafel:
            case ChartReportType.GenealogyReport_E_Descendant:
            case ChartReportType.Register:
            {
               returnedValue = ChartReportGroup.Genealogy;
               break;
            }
            // PersonReport_D_LDS_Summary is grouped with the other person reports, as
            // MapDisplayableType pairs it with PersonReportsResource.
            case ChartReportType.PersonReport_B_Custom:
            case ChartReportType.PersonReport_D_LDS:
            case ChartReportType.PersonReport_A_Individual:
            case ChartReportType.PersonReport_C_ResearchNote:
            case ChartReportType.PersonReport_E_TaskList:
            case ChartReportType.PersonReport_F_DataErrors:
            case ChartReportType.PersonReport_H_Surname:
            case ChartReportType.PersonReport_G_Timeline:
            case ChartReportType.PersonReport_I_ListOfIndividuals:
                case ChartReportType.PersonReport_D_LDS_Summary:
                {
               returnedValue = ChartReportGroup.Person;
               break;
            }
            // FamilyGroupSheet belongs to Relationship here, matching its
            // RelationshipReportsResource name.
            case ChartReportType.FamilyGroupSheet:
            case ChartReportType.RelationshipReport_F_Family_View:
            case ChartReportType.RelationshipReport_B_Kinship:
            case ChartReportType.RelationshipReport_C_Marriage:
            case ChartReportType.RelationshipReport_D_Parentage:
            case ChartReportType.RelationshipReport_E_Outline:
            case ChartReportType.RelationshipReport_G_OutlineAncestor:
            {
               returnedValue = ChartReportGroup.Relationship;
               break;
            }
            case ChartReportType.PlaceReport_A_PlaceUsage:
            {
               returnedValue = ChartReportGroup.Place;
               break;
            }
            case ChartReportType.MediaReport_A_MediaItem:
            case ChartReportType.MediaReport_B_PhotoAlbum:
            case ChartReportType.MediaReport_C_MediaUsage:
            {
               returnedValue = ChartReportGroup.Media;
               break;
            }
            case ChartReportType.SourceReport_A_Source_Usage:
            case ChartReportType.SourceReport_B_Bibilography:
            case ChartReportType.SourceReport_C_Documented_Events:
            case ChartReportType.SourceReport_D_UnDocumented_Events:
            {
               returnedValue = ChartReportGroup.Source;
               break;
            }
            case ChartReportType.OtherReport_A_Calendar:
            case ChartReportType.OtherReport_B_TextItem:
            case ChartReportType.OtherReport_C_TitlePage:
            case ChartReportType.OtherReport_D_TableOfContents:
            case ChartReportType.OtherReport_E_Index:
            {
               returnedValue = ChartReportGroup.Other;
               break;
            }
            // AncestorChart_F_Relationship is grouped with the charts, even though
            // MapTypeToHiddenDefaultChartName treats it as a report and gives it no slot.
            case ChartReportType.AncestorChart_F_Relationship:
            case ChartReportType.AncestorChart_A_Pedigree:
            case ChartReportType.AncestorChart_B_Descendant:
            case ChartReportType.AncestorChart_D_Hourglass:
            case ChartReportType.AncestorChart_E_VerticalPedigree:
            case ChartReportType.AncestorChart_G_HorizontalHourglass:
            case ChartReportType.AncestorChart_I_BowTie:
            case ChartReportType.AncestorChart_J_180fan:
            case ChartReportType.AncestorChart_K_ExtendedFamily:
            case ChartReportType.AncestorChart_K_Tree:
            case ChartReportType.AncestorChart_M_FanChart:
            case ChartReportType.AncestorChart_N_AllInOne:
            {
               returnedValue = ChartReportGroup.Charts;
               break;
            }
            // The three book types share one group; all of them also appear in both
            // MapDisplayableType overloads.
            case ChartReportType.Books_A_GenealogyBook:

            case ChartReportType.Books_B_FenberaPress_Start:

            case ChartReportType.Books_C_FenberaPress_Existing:
            {
               returnedValue = ChartReportGroup.Books;
               break;
            }
         }

         // Only explicitly listed types get a group; the switch has no default branch.
         return returnedValue;
      }
      /// <summary>
      /// Builds a catalogue-style entry: the group follows the type, so a pedigree publication
      /// lands in Charts. A null publication gives null rather than an entry.
      /// </summary>
      public static ChartReportTypeInfo Generate(IPublication publication)
      {
         ChartReportTypeInfo returnedValue = null;
         if (publication != null)
         {
            // Converts the publication's stored type value into a ChartReportType. Both factory
            // methods do this the same way, so only the group differs between them.
            ChartReportType type = BasePublicationType.Type(publication.Type);
            // An unlisted type gives group None, and the entry is still created with that group.
            ChartReportGroup group = MapChartReportGroup(type);
            returnedValue = new ChartReportTypeInfo(type, group, publication);
         }
         return returnedValue;
      }

      /// <summary>
      /// Builds the entry for the saved-publications part of the list, so its group is one of the
      /// saved groups taken from the category. The same publication made through Generate has a
      /// different group, so the two entries are not Equal.
      /// </summary>
      public static ChartReportTypeInfo GenerateSavedInfo(IPublication publication)
      {
         ChartReportTypeInfo returnedValue = null;
         if (publication != null)
         {
            ChartReportType type = BasePublicationType.Type(publication.Type);
            // The group depends only on Category; the computed type plays no part in choosing it.
            ChartReportGroup group = BaseChartReportTypeInfo.MapPublicationCategoryToSavedGroup(publication.Category);
            returnedValue = new ChartReportTypeInfo(type, group, publication);
         }
         // Returns null for a null publication, the same as Generate, so callers must check before
         // use.
         return returnedValue;
      }
   }
}
