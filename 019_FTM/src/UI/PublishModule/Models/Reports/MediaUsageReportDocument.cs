/*
 * Builds the XML data for a report that lists where every media item is used, limited to usages
 * tied to the people selected in the report options. GenerateReportSpecificData walks all media
 * and skips private items unless they are requested. For each reference it asks OwnerCanBeIncluded
 * whether the owner passes its type switch and reaches a selected person, following citations and
 * sources back to their owners recursively. Each accepted usage becomes a tabMediaUsage element
 * that repeats the media's details, categories and notes. Media with no references at all can get
 * one not-linked row.
 */
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
  public sealed class MediaUsageReportDocument : SelectedIndividualsReportDocument
  {
    #region Constructor

    /// <summary>
    /// Sets reportName to identify this report. The options must be MediaUsageReportOptions, since
    /// the methods below cast to that type and read its switches and PersonLookup.
    /// </summary>
    public MediaUsageReportDocument( BaseReportOptions reportOptions, IDataService dbManager ) : base( reportOptions, dbManager )
    {
      reportName = "MediaUsageReport";
    }

    #endregion Constructor

    #region Overrides

    /// <summary>
    /// For each media item, usage rows come first, then the optional not-linked row.
    /// CancelReportGeneration is checked before each media item and each reference, so a cancelled
    /// run ends with the rows already written.
    /// </summary>
    protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
      // Get text options
      reportOptions.FontOptions.TextOptionsDictionary.TryGetValue( 12, out TextOptions textOptions );

      MediaUsageReportOptions mediaUsageOptions = reportOptions as MediaUsageReportOptions;

      bool includePrivateMedia = mediaUsageOptions.IncludePrivateMedia;
      bool showUnlinkedMedia = mediaUsageOptions.ShowUnlinkedMedia;

      // Media are processed in the order GetAll returns them. A null list writes nothing.
      IList<IMedia> items = dbManager.Media.GetAll();
      if ( items != null )
      {
        foreach ( IMedia media in items )
        {
          if ( CancelReportGeneration )
          {
            break;
          }

          // Private media are skipped entirely unless IncludePrivateMedia is set, so they never
          // get a not-linked row either.
          if ( media.IsPrivate && !includePrivateMedia )
          {
            continue;
          }

          // Keep track of how many matches we find
          int matches = 0;

          // Go through its references
          if ( media != null && media.ID != MediaID.None )
          {
            // References are fetched only for an item with a real ID. An item with MediaID.None
            // still reaches the not-linked check below.
            IList<IMedia> references = dbManager.Media.GetReferences( media );
            if ( references != null )
            {
              foreach ( IMedia reference in references )
              {
                if ( CancelReportGeneration )
                {
                  break;
                }

                object owner = (reference as IOwned)?.Owner;
                if ( owner == null )
                {
                  continue;
                }

                // Owners that fail the type switches or touch no selected person are skipped and
                // do not count as matches.
                if ( OwnerCanBeIncluded( owner ) )
                {
                  if ( owner is IPerson )
                  {
                    IPerson person = owner as IPerson;
                    // Person names go through ReportUtils.FormatPersonName with the inherited
                    // includedItemsLookup entry and format "R". Relationship and fact rows use the
                    // names directly.
                    WriteMediaUsage( media, GlobalStrings.Person, ReportUtils.FormatPersonName( person, includedItemsLookup[1], "R" ), textOptions, person );
                    matches += 1;
                  }
                  else if ( owner is IRelationship )
                  {
                    IRelationship relationship = owner as IRelationship;
                    string data = string.Empty;
                    if ( relationship.Primary != null )
                    {
                      data += relationship.Primary.Name.ToString();
                    }

                    if ( relationship.Secondary != null )
                    {
                      if ( !string.IsNullOrEmpty( data ) )
                      {
                        data += ", ";
                      }

                      data += relationship.Secondary.Name.ToString();
                    }

                    WriteMediaUsage( media, GlobalStrings.Relationship, data, textOptions, null );
                    matches += 1;
                  }
                  else if ( owner is IFact )
                  {
                    IFact fact = ( IFact )owner;
                    object factOwner = (fact as IOwned)?.Owner;
                    if ( factOwner != null && factOwner is IPerson )
                    {
                      // Unlike relationship and citation rows, an individual fact row passes its
                      // owning person, so colPersonId holds that person's ID.
                      IPerson person = factOwner as IPerson;
                      string data;
                      if ( fact.IsPrivate )
                      {
                        data = person.Name.ToString( "R" );
                      }
                      else
                      {
                        data = string.Format( "{0} - {1}: {2}", person.Name.ToString( "R" ), fact.Type.ToString(), fact.ToString() );
                      }
                      WriteMediaUsage( media, GlobalStrings.IndividualFact, data, textOptions, person );
                      matches += 1;
                    }
                    else if ( factOwner != null && factOwner is IRelationship )
                    {
                      IRelationship relationship = factOwner as IRelationship;
                      string relationshipName = string.Empty;
                      if ( relationship.Primary != null )
                      {
                        relationshipName += relationship.Primary.Name.ToString();
                      }

                      if ( relationship.Secondary != null )
                      {
                        if ( !string.IsNullOrEmpty( relationshipName ) )
                        {
                          relationshipName += ", ";
                        }

                        relationshipName += relationship.Secondary.Name.ToString();
                      }

                      string data;
                      // A private shared fact shows only the partner names and hides its type and
                      // text.
                      if ( fact.IsPrivate )
                      {
                        data = relationshipName;
                      }
                      else
                      {
                        data = string.Format( "{0} - {1}: {2}", relationshipName, fact.Type.ToString(), fact.ToString() );
                      }

                      WriteMediaUsage( media, GlobalStrings.SharedFact, data, textOptions, null );
                      matches += 1;
                    }
                  }
                  else if ( owner is ICitation )
                  {
                    ICitation citation = owner as ICitation;
                    WriteMediaUsage( media, GlobalStrings.SourceCitation, citation.ToString(), textOptions, null );
                    matches += 1;
                  }
                  else if ( owner is IMasterSource )
                  {
                    IMasterSource masterSource = owner as IMasterSource;
                    WriteMediaUsage( media, GlobalStrings.Source, masterSource.ToString(), textOptions, null );
                    matches += 1;
                  }
                }
              }
            }
          }

          // Write a not-linked usage if the caller wants to show unlinked media when it doesn't have any matching usages
          if ( matches == 0 && showUnlinkedMedia && MediaIsNotLinked( media ) )
          {
            // matches can be 0 even for referenced media when every owner was filtered out.
            // MediaIsNotLinked therefore asks for the real reference count. One reference to an
            // unselected person gives matches 0 but a count of 1, so no row is written.
            WriteMediaUsage( media, string.Empty, GlobalStrings.NotLinkedToPeopleFactsOrSources, textOptions, null );
          }
        }
      }
    }

    /// <summary>
    /// True only when the data service reports zero references, regardless of the report's filters.
    /// </summary>
    private bool MediaIsNotLinked( IMedia media )
    {
      return dbManager.Media.GetReferenceCount( media ) == 0;
    }

    /// <summary>
    /// Returns true only when the owner's type switch is on and the owner leads to a person in
    /// PersonLookup. A disabled switch or any other type gives false. A citation passes when any
    /// object referencing it has an owner that passes this test recursively. A master source tests
    /// each associated citation through the citation branch, so sources also need ShowCitationMedia
    /// set.
    /// </summary>
    private bool OwnerCanBeIncluded( object owner )
    {
      MediaUsageReportOptions reportOptions = this.reportOptions as MediaUsageReportOptions;

      bool includeMediaUsage = false;

      Dictionary<int, IPerson> personLookup = reportOptions.PersonLookup;

      if ( owner is IPerson && reportOptions.ShowPersonMedia )
      {
        includeMediaUsage = personLookup.ContainsKey( ( ( IPerson )owner ).ID );
      }
      else if ( owner is IRelationship && reportOptions.ShowRelationshipMedia )
      {
        includeMediaUsage = RelationshipContainsIncludedPerson( ( IRelationship )owner );
      }
      else if ( owner is IFact && reportOptions.ShowFactMedia )
      {
        object factOwner = ( ( IFact )owner as IOwned )?.Owner;
        if ( factOwner is IRelationship && RelationshipContainsIncludedPerson( ( IRelationship )factOwner ) )
        {
          includeMediaUsage = true;
        }
        else if ( factOwner is IPerson && personLookup.ContainsKey( ( ( IPerson )factOwner ).ID ) )
        {
          includeMediaUsage = true;
        }
      }
      else if ( owner is ICitation && reportOptions.ShowCitationMedia )
      {
        foreach ( ICitation citationInSource in dbManager.Citations.GetReferences( owner as ICitation ) )
        {
          object sourceOwner = ( citationInSource as IOwned )?.Owner;
          if ( sourceOwner != null && OwnerCanBeIncluded( sourceOwner ) )
          {
            includeMediaUsage = true;
            break;
          }
        }
      }
      else if ( owner is IMasterSource && reportOptions.ShowSourceMedia )
      {
        ICitationContainer container = owner as ICitationContainer;
        // A source that is not an ICitationContainer, or has no citation collection, is excluded.
        if ( container?.Citations is null ) return false;

        foreach ( ICitation citationInSource in container.Citations.GetAssociatedCitations() )
        {
          if ( OwnerCanBeIncluded( citationInSource ) )
          {
            includeMediaUsage = true;
            break;
          }
        }
      }

      return includeMediaUsage;
    }

    /// <summary>
    /// True when any present partner's ID is in PersonLookup, read here through the
    /// SelectedIndividualReportOptions type. A null relationship or two missing partners give
    /// false. With Primary ID 5 in the lookup and Secondary ID 9 absent, the result is true.
    /// </summary>
    private bool RelationshipContainsIncludedPerson( IRelationship relationship )
    {
      Dictionary<int, IPerson> personLookup = ( reportOptions as SelectedIndividualReportOptions ).PersonLookup;
      bool containsIncludedPerson = false;
      if ( relationship != null )
      {
        if ( relationship.Primary != null && relationship.Secondary == null )
        {
          containsIncludedPerson = personLookup.ContainsKey( relationship.Primary.ID );
        }
        else if ( relationship.Primary == null && relationship.Secondary != null )
        {
          containsIncludedPerson = personLookup.ContainsKey( relationship.Secondary.ID );
        }
        else if ( relationship.Primary != null && relationship.Secondary != null )
        {
          containsIncludedPerson = personLookup.ContainsKey( relationship.Primary.ID ) || personLookup.ContainsKey( relationship.Secondary.ID );
        }
      }

      return containsIncludedPerson;
    }

    /// <summary>
    /// Each usage row repeats the media's details, categories and notes, so media used three times
    /// writes its notes three times. Unlike the single-item report, data is formatted with
    /// ApplyReportBodyFormattingToNote rather than built as RTF.
    /// </summary>
    private void WriteMediaUsage( IMedia media, string type, string data, TextOptions textOptions, IPerson person )
    {
      xmlWriter.WriteStartElement( "tabMediaUsage" );

      if ( media != null )
      {
        ReportUtils.WriteElement( xmlWriter, "colID", media.ID.ToString() );
        ReportUtils.WriteElement( xmlWriter, "colMedia", media.ToString() );
        ReportUtils.WriteElement( xmlWriter, "colCaption", media.Caption );
        ReportUtils.WriteElement( xmlWriter, "colDate", media.Date );
        ReportUtils.WriteElement( xmlWriter, "colDescription", media.Description );
        ReportUtils.WriteElement( xmlWriter, "colFilename", media.Filename );
        ReportUtils.WriteElement( xmlWriter, "colType", type );
        ReportUtils.WriteElement( xmlWriter, "colData", ReportUtils.ApplyReportBodyFormattingToNote( textOptions, data, null ) );
        ReportUtils.WriteElement( xmlWriter, "colIsPrivate", media.IsPrivate.ToString() );

        WriteMediaCategory( media );
        WriteMediaNotes( media, textOptions );

        if ( person != null )
        {
          ReportUtils.WriteElement( xmlWriter, "colPersonId", person.ID.ToString() );
        }
      }

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Categories are joined with ", ", so "Family" and "Census" give "Family, Census". Null
    /// categories give an empty string, and cancellation writes the partial list built so far.
    /// </summary>
    private void WriteMediaCategory( IMedia media )
    {
      string categories = string.Empty;
      if (media.Categories != null)
      {
        foreach ( string s in media.Categories )
        {
          if ( CancelReportGeneration )
          {
            break;   
          }

          if ( !string.IsNullOrEmpty( categories ) )
          {
            categories += ", ";
          }

          categories += s;
        }
      }
      ReportUtils.WriteElement( xmlWriter, "colCategories", categories );
    }

    /// <summary>
    /// Must run while a tabMediaUsage element is open, because it writes colNotes elements into it:
    /// one for each non-null note, or a single placeholder when none was written. Media that is not
    /// an INoteContainer gets no colNotes element.
    /// </summary>
    private void WriteMediaNotes( IMedia media, TextOptions textOptions )
    {
      if ( !( media is INoteContainer noteContainer ) )
      {
        return;
      }

      bool madeNote = false;
      foreach ( INote note in noteContainer.Notes.GetAll() )
      {
        if ( CancelReportGeneration )
        {
          break;
        }

        if ( note != null )
        {
          ReportUtils.WriteElement( xmlWriter, "colNotes", ReportUtils.ApplyReportBodyFormattingToNote( textOptions, note.Text, null ) );
          madeNote = true;
        }
      }

      if ( !madeNote )
      {
        ReportUtils.WriteElement( xmlWriter, "colNotes", ReportUtils.ApplyReportBodyFormattingToNote( textOptions, GlobalStrings.Publsih_NoNotes, null ) );
      }
    }

    #endregion Overrides
  }
}
