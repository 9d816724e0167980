/*
 * Builds the XML data for a report about one media item. GenerateReportSpecificData finds the
 * item, then writes a tabMedia element with its details and tabMediaNotes elements for its notes.
 * It then writes one tabMediaUsage element for each reference whose owner is a person,
 * relationship, fact, citation or source. All output goes to the inherited xmlWriter, so elements
 * appear in the order these calls run. Usage rows carry their text as RTF built in a temporary
 * RichTextBox, so the configured font, colour and alignment travel with it. When no usage row is
 * written, a single not-linked row takes their place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
  public sealed class MediaItemReportDocument : BaseReportDocument
  {
    #region Constructor

    /// <summary>
    /// Sets reportName to identify this report. The options passed in are later cast explicitly to
    /// MediaItemReportOptions, so they must be of that type or the cast throws.
    /// </summary>
    public MediaItemReportDocument( BaseReportOptions reportOptions, IDataService dbManager ) : base( reportOptions, dbManager )
    {
      reportName = "MediaItemReport";
    }

    #endregion Constructor

    #region Overrides

    /// <summary>
    /// Writes the body in a fixed order: media details, then notes, then usage rows. matches counts
    /// the usage rows, so the fallback row is written only when none were produced. Text options
    /// are read from key 12 of the font options; TryGetValue leaves textOptions null when that key
    /// is absent, and WriteMediaUsage reads its members.
    /// </summary>
    protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
      // Get text options
      reportOptions.FontOptions.TextOptionsDictionary.TryGetValue( 12, out TextOptions textOptions );

      // Try to get the media from the database (may be blank) then use the one from the report options
      IMedia media = ( dbManager.Media.Get( ( (MediaItemReportOptions)reportOptions ).SelectedMediaId ) ?? ( (MediaItemReportOptions)reportOptions ).SelectedMedia );

      // Keep track of how many matches we find
      int matches = 0;

      // Write the media
      if ( media != null && media.ID != MediaID.None )
      {
        // Details, notes and references are written only for a media item with a real ID. A media
        // object from the options whose ID is MediaID.None goes straight to the fallback check
        // below.
        WriteMedia( media );
        WriteMediaNotes( media, textOptions );
        // Get references
        IList<IMedia> references = dbManager.Media.GetReferences( media );
        // A null reference list writes no usage rows and leaves matches at 0.
        if ( references != null )
        {
          foreach ( IMedia reference in references )
          {
            // Null check
            object owner = (reference as IOwned)?.Owner;
            // A reference with no owner, or whose owner is none of the five handled types, adds no
            // row and leaves matches unchanged.
            if ( owner != null )
            {
              if ( owner is IPerson )
              {
                IPerson person = owner as IPerson;
                // Only direct person owners pass the person on, so only these rows get a
                // colPersonId element.
                WriteMediaUsage( media, GlobalStrings.Person, person.Name.ToString( "R" ), textOptions, person );
                matches += 1;
              }
              else if ( owner is IRelationship )
              {
                IRelationship relationship = owner as IRelationship;
                // Partner names are joined with ", " only when both exist. Primary "Ann Lee" and
                // Secondary "Tom Lee" give "Ann Lee, Tom Lee". Only a Secondary gives "Tom Lee",
                // and no partners give an empty string.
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
                // A fact is described through its own owner. A fact owned by something other than
                // a person or a relationship writes no row and does not count as a match.
                object factOwner = (fact as IOwned)?.Owner;
                if ( factOwner != null && factOwner is IPerson )
                {
                  IPerson person = factOwner as IPerson;
                  string data = string.Empty;
                  // A private fact shows only the person's name and hides its type and text.
                  // Otherwise name "Ann Lee", type Birth and fact text "1900" give "Ann Lee -
                  // Birth: 1900".
                  if ( fact.IsPrivate )
                  {
                    data = person.Name.ToString( "R" );
                  }
                  else
                  {
                    data = string.Format( "{0} - {1}: {2}", person.Name.ToString( "R" ), fact.Type.ToString(), fact.ToString() );
                  }
                  WriteMediaUsage( media, GlobalStrings.IndividualFact, data, textOptions, null );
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
                  // The same privacy rule applies to shared facts: a private fact shows only the
                  // partner names.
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

      // Write a not-linked usage for no matches
      if ( matches == 0 && media != null )
      {
        // This also runs when the media's ID is MediaID.None, so a resolved item without a real ID
        // still gets a not-linked row. It is skipped only when no media object was found.
        WriteMediaUsage( media, string.Empty, GlobalStrings.NotLinkedToPeopleFactsOrSources, textOptions, null );
      }
    }

    #endregion Overrides

    #region Private Methods

    /// <summary>
    /// Writes one tabMedia element, which stays empty for null media. Categories are joined with ",
    /// ", so "Family" and "1900s" give "Family, 1900s", and null categories give an empty string.
    /// </summary>
    private void WriteMedia( IMedia media )
    {
      xmlWriter.WriteStartElement( "tabMedia" );

      if ( media != null )
      {
        ReportUtils.WriteElement( xmlWriter, "colID", media.ID.ToString() );
        ReportUtils.WriteElement( xmlWriter, "colMedia", media.ToString() );
        ReportUtils.WriteElement( xmlWriter, "colCaption", media.Caption );
        ReportUtils.WriteElement( xmlWriter, "colDate", media.Date );

        string categories = "";
        if ( media.Categories != null )
        {
          foreach ( string s in media.Categories )
          {
            if ( !string.IsNullOrEmpty( categories ) )
            {
              categories += ", ";
            }
            categories += s;
          }
        }
        ReportUtils.WriteElement( xmlWriter, "colCategories", categories );

        ReportUtils.WriteElement( xmlWriter, "colDescription", media.Description );

        // FileInfo rejects an empty path, hence this check. With a filename, FileInfo only parses
        // the path, so "C:\Photos\a.jpg" gives name "a.jpg" and location "C:\Photos" whether or
        // not the file exists. Without a filename, all three columns get the same null or empty
        // value.
        if ( !string.IsNullOrEmpty( media.Filename ) )
        {
          FileInfo fi = new FileInfo( media.Filename );
          ReportUtils.WriteElement( xmlWriter, "colFullFilename", media.Filename );
          ReportUtils.WriteElement( xmlWriter, "colFileName", fi.Name );
          ReportUtils.WriteElement( xmlWriter, "colFileLocation", fi.DirectoryName );
        }
        else
        {
          ReportUtils.WriteElement( xmlWriter, "colFullFilename", media.Filename );
          ReportUtils.WriteElement( xmlWriter, "colFileName", media.Filename );
          ReportUtils.WriteElement( xmlWriter, "colFileLocation", media.Filename );
        }

        ReportUtils.WriteElement( xmlWriter, "colIsPrivate", media.IsPrivate.ToString() );
      }

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Media that is not an INoteContainer gets no notes element. Each non-null note becomes its
    /// own tabMediaNotes element. If none was written, because there are no notes, all are null, or
    /// cancellation hit before the first, a placeholder note is written instead.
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
          WriteNote( note.Text, textOptions );
          madeNote = true;
        }
      }

      if ( !madeNote )
      {
        WriteNote( GlobalStrings.Publsih_NoNotes, textOptions );
      }
    }

    /// <summary>
    /// When the inherited privatized flag is set, every note element is suppressed, including the
    /// placeholder.
    /// </summary>
    private void WriteNote( string note, TextOptions textOptions )
    {
      if ( privatized )
      {
        return;
      }

      xmlWriter.WriteStartElement( "tabMediaNotes" );
      ReportUtils.WriteElement( xmlWriter, "colNote", ReportUtils.ApplyReportBodyFormattingToNote( textOptions, note, null ) );
      xmlWriter.WriteEndElement();
    }

    private void WriteMediaUsage( IMedia media, string type, string data, TextOptions textOptions, IPerson person )
    {
      // A throwaway RichTextBox turns data into RTF carrying the font and colour from textOptions.
      // It is disposed after the element is closed.
      RichTextBox tempTextBox = new RichTextBox();
      tempTextBox.Clear();
      tempTextBox.Font = textOptions.TextFont;
      tempTextBox.ForeColor = Color.FromName( textOptions.TextColor );

      // Centre maps to the RTF control word \qc and right to \qr. Any other alignment inserts
      // nothing, leaving the default left alignment.
      string justification = ( textOptions.TextAlignment == TextAlignment.Center ) ? "\\qc" : ( textOptions.TextAlignment == TextAlignment.Right ) ? "\\qr" : "";

      xmlWriter.WriteStartElement( "tabMediaUsage" );

      if ( media != null )
      {
        ReportUtils.WriteElement( xmlWriter, "colID", media.ID.ToString() );
        ReportUtils.WriteElement( xmlWriter, "colMedia", media.ToString() );
        ReportUtils.WriteElement( xmlWriter, "colFilename", media.Filename );
        ReportUtils.WriteElement( xmlWriter, "colType", type );
        // Data that is already RTF is loaded as is. Plain text goes through Text, so the control
        // wraps it in RTF using the font and colour set above.
        if ( RTFUtils.StringIsRtf( data ) )
        {
          tempTextBox.Rtf = data;
        }
        else
        {
          tempTextBox.Text = data;
        }
        if ( !string.IsNullOrEmpty( tempTextBox.Rtf ) )
        {
          // Inserts the alignment word after every \pard, so "\pard\f0 Ann" becomes "\pard\qc\f0
          // Ann" for centred text.
          tempTextBox.Rtf = tempTextBox.Rtf.Replace( @"\pard", @"\pard" + justification );
        }
        ReportUtils.WriteElement( xmlWriter, "colData", tempTextBox.Rtf );

        if ( person != null )
        {
          ReportUtils.WriteElement( xmlWriter, "colPersonId", person.ID.ToString() );
        }
      }

      xmlWriter.WriteEndElement();

      tempTextBox.Dispose();
    }

    #endregion
  }
}
