/*
 * Writes the text of entries in the ancestors report into a ReportInlinesProcessor that the item
 * prototypes supply: birth and death details, marriages with each spouse, life story facts and
 * notes. The constructor builds a sentence formatter from the report's name, parentage and
 * citation generators. GetFormatOptions adds full parent names to some facts.
 * GenerateCompleteDataForPerson builds on GetSummaryForPersonAndAllSpouses, which sends each
 * couple through FormatMarriageFactForCouple.
 */
using System.Collections.Generic;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Utilities;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;
using FTM.Reports.Utils;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Data;
using FTM.UI.PublishModule;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Formatters;
using FTM.Charting.Shared.Utilities;

namespace FTM.Workspace.Publish.Reports.Ancestors
{
  public class AncestorsContentsBuilder : GenealogyContentsBuilder
  {
    /// <summary>
    /// Ancestor graph the builder was made for; BuildGraph in the source passes the same graph it
    /// walks.
    /// </summary>
    private AncestorDirectedGraph _graph;

    #region Properties

    /// <summary>
    /// Base context seen as the ancestors context; the cast throws if the builder was given any
    /// other context type.
    /// </summary>
    private new AncestorsReportContext Context
    {
      get { return (AncestorsReportContext) base.Context; }
    }

    #endregion

    internal AncestorsContentsBuilder(AncestorDirectedGraph graph, IDataService dataService, CitationStringGenerator citations, AncestorsReportContext context)
      : base(dataService, citations, context)
    {
      _graph = graph;

      var genFormatInfo = new AncestorFactSentenceFormatInfo();
      genFormatInfo.NameStringGenerator = NameGenerator;
      genFormatInfo.ParentageStringGenerator = (IParentageStringGenerator)ParentageStringGenerator;
      // The short-place-name item option picks between two place format codes for fact sentences.
      genFormatInfo.PlaceFormat = Context.ItemsOptions.FactsUseShortPlaceName ?
        "DN" : "G";
      // The citation generator passed in must also implement the charting citation interface, or
      // this cast throws InvalidCastException.
      genFormatInfo.CitationStringGenerator = (FTM.Charting.Shared.Utilities.ICitationStringGenerator)citations;

      SentenceFormatter = genFormatInfo;
    }

    /// <summary>
    /// Returns the person of the first node, in list order, whose Ahnentafel number is not -1, or
    /// null when the list is empty or every node has -1.
    /// </summary>
    private static IPerson FindAncestorOfRoot(IList<PRDirectedGraph<AncestorPerson>.GraphNode> people)
    {
      foreach (var node in people)
      {
        if (node.Value.AhnentafelNumber != -1)
        {
          return node.Value.Person;
        }
      }

      return null;
    }

    /// <summary>
    /// Starts from the base options and adds the mother-or-father full name option to a birth fact
    /// when pf has the Parent bit, and to a marriage fact when the context asks for the
    /// parent-child relation type; a birth written with only the Child flag keeps the base options.
    /// </summary>
    protected override FormatOptions GetFormatOptions(FactTypeID factId, PersonFlags pf)
    {
      var options = base.GetFormatOptions(factId, pf);
      if (factId == FactTypeID.Birth && (pf & PersonFlags.Parent) != 0)
      {
        options = options | FormatOptions.IncludeMotherOrFatherFullName;
      }

      if (factId == FactTypeID.Marriage && Context.IncludeParentChildRelationType)
      {
        options = options | FormatOptions.IncludeMotherOrFatherFullName;
      }

      return options;
    }

    private void BuildSimpleSummary(ReportInlinesProcessor proc, IPerson person, IPerson spouse,
      bool includeMarriageInformation)
    {
      FillBirthDeathInfo(proc, person, PersonFlags.Parent, false);

      if (includeMarriageInformation)
      {
        FormatMarriageFactForCouple(proc, person, spouse, PersonFlags.Parent, null);
      }
    }

    /// <summary>
    /// Uses relationshipIn when given, otherwise looks up the couple's relationship. If the
    /// preferred marriage fact exists and the date-type helper returns false, it is written as a
    /// normal sentence, with its citations added first when sources are included. A missing fact,
    /// or one the helper accepts, goes to FormatNonstandardMarriageFact.
    /// </summary>
    private void FormatMarriageFactForCouple(ReportInlinesProcessor proc, IPerson person, IPerson spouse, PersonFlags pf,
      IRelationship relationshipIn)
    {
      var options = GetFormatOptions(FactTypeID.Marriage, pf);

      var relationship = relationshipIn ?? SpouseUtil.FindRelationshipBetweenCouple(person, spouse);
      var fact = relationship.Facts.GetPreferred(FactTypeID.Marriage);
      if (!FTM.Shared.Utils.FactHasSupportedDateTypeEnumeration(fact) && fact != null)
      {
        if (_includeSources)
        {
          Citations.AddCitationsForFact(fact);
        }

        SentenceFromFact(proc, fact, person, options | FormatOptions.IncludeShortDecorationOnWarnings);
        return;
      }

      FormatNonstandardMarriageFact(proc, person, spouse, -1, relationship, fact, false);
    }

    /// <summary>
    /// Full entry: the summary with all spouses, then a life story from the facts chosen by the
    /// item options, then notes for those same facts when notes are included.
    /// </summary>
    protected internal void GenerateCompleteDataForPerson(ReportInlinesProcessor proc, IPerson person, PersonFlags pf)
    {
      GetSummaryForPersonAndAllSpouses(proc, person, pf);

      // Life story
      IList<IFact> facts = FTM.UI.PublishModule.Utilities.ReportUtils.GetFactListForFactContainer(person, Context.ItemsOptions, DataService, null);
      GenerateLifeStoryForContainer(proc, person, facts);
      if (Context.ItemsOptions.NotesInclude)
      {
        GenerateNotes(proc, person, facts);
      }
    }

    /// <summary>
    /// An ancestor's entry: the same full entry as the root's, the ancestor written as a parent.
    /// </summary>
    protected internal void GenerateDataForAncestor(ReportInlinesProcessor proc, PRDirectedGraph<AncestorPerson>.GraphNode node)
    {
      GenerateCompleteDataForPerson(proc, node.Value.Person, PersonFlags.Parent);
    }

    /// <summary>
    /// Writes the person's birth and death. Then, for each relationship in sorted order, it writes
    /// the marriage and, when a spouse is found, the spouse's birth and death with the last
    /// argument true. The person must be an FtmPerson because the loop casts it.
    /// </summary>
    protected internal void GetSummaryForPersonAndAllSpouses(ReportInlinesProcessor proc, IPerson person, PersonFlags pf)
    {
      FillBirthDeathInfo(proc, person, pf, false);

      // Each spouse
      foreach (IRelationship relationship in ((FtmPerson)person).GetSortedRelationships())
      {
        var spouse = FTM.Shared.Utils.GetSpouse(person, relationship);

        FormatMarriageFactForCouple(proc, person, spouse, pf, relationship);
        if(spouse != null)
        {
          FillBirthDeathInfo(proc, spouse, pf, true);
        }
        
      }
    }
  }
}
