/*
 * Renders data items as TX Text Control text fields in a rich text editor and keeps a numbered
 * citation list in step with them. Each field's Name holds a serialized InsertableDataItem.
 * InitTextFields and UpdateFactField read it back with InitFromString, fetch the current text
 * through SetTextFieldText from the IDataService, and append superscript citation numbers built by
 * AddCitations. The static _citations list maps each citation ID to its number (its position plus
 * one), and ReloadDocumentCitations writes it out as one field with the reserved ID -1 at the end
 * of the document. InsertObject is the entry point for new content, and
 * HandleTextFieldsOnDeleteAndBackspace removes whole fields on deletion and releases citations
 * that are no longer referenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using FTM.Shared.PersonFormatUtilities;
using FTM.UI.Common;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

using TXTextControl;

namespace FTM.Shared.Controls.FullTextEditor
{
  public class SmartStoryTextFieldHelper
  {
    /// <summary>
    /// Reserved ID of the single citation-list field. Every other named field is read as a data
    /// field whose Name deserializes into an InsertableDataItem.
    /// </summary>
    const int CITATIONFIELDID = -1;

    /// <summary>
    /// Static, so all instances share one list, and each constructor call replaces it with an empty
    /// one. Index i holds the ID shown as number i+1. A slot set to null by
    /// RemoveCitationsIfPossible keeps the numbers after it unchanged.
    /// </summary>
    private static List<string> _citations;
    /// <summary>
    /// True between a StartListFormat and an EndList control object, so a second StartListFormat
    /// continues the numbering instead of restarting it.
    /// </summary>
    bool _inList;
    /// <summary>
    /// Loaded on the first lookup and not reloaded by this class afterwards.
    /// </summary>
    static IEnumerable<IFact> _historicalFacts;
    /// <summary>
    /// Set after a data field is inserted and cleared after plain text or a picture.
    /// InsertStringData reads it to decide whether a block insert needs a leading space.
    /// </summary>
    bool _lastItemWasTextField;

    public SmartStoryTextFieldHelper()
    {
      _citations = new  List<string>();
    }

    private static IFact GetHistoricalFact(string title)
    {
      if (_historicalFacts == null)
      {
        _historicalFacts = new FactServiceAgent().GetHistoricalFacts();
      }

      // Every cached fact is cast to HistoricalFact, so the cache must hold only that type.
      // Returns null when no title matches.
      return _historicalFacts.Where(fact => ((HistoricalFact)fact).Title == title).FirstOrDefault();
    }

    public static bool IsCitationField(int id)
    {
      return id == CITATIONFIELDID;
    }

    private static void ClearSuperScripts(TextControl textControl)
    {
      var superscriptIndexes = new List<Tuple<int, int>>();
      var textToSearch = textControl.Text.Replace("\r", "");

      // Matches runs of digits, each optionally followed by commas, such as 3 or 1,2,5, which is
      // the form AddCitations writes.
      var numberPattern = new Regex(@"(\d,*)+");

      for (var match = numberPattern.Match(textToSearch); match.Success; match = match.NextMatch())
      {
        textControl.Select(match.Index, match.Length);
        var selection = textControl.Selection;
        // A number is marked for removal when its baseline is 100 or the input format reports
        // superscript. All other numbers are left in place.
        if ((selection.Baseline != 100) && (textControl.InputFormat.Superscript != true))
        {
          continue;
        }
        superscriptIndexes.Add(new Tuple<int, int>(selection.Start, selection.Text.Length));
      }

      // Deleting from the last match backwards keeps the stored earlier positions valid, because
      // each deletion only shifts the text after it.
      superscriptIndexes.Reverse();
      foreach (var superscript in superscriptIndexes)
      {
        textControl.Select(superscript.Item1, superscript.Item2);
        textControl.Selection.Text = "";
      }
    }

    /// <summary>Initialize the text field data</summary>
    /// <remarks>This method will update the text field content</remarks>
    public void InitTextFields(TextControl textControl, IDataService dataManager)
    {
      if (dataManager == null || textControl?.TextFields == null)
      {
        return;
      }

      // Numbering restarts here, so citations are renumbered 1, 2, ... in the order the fields are
      // visited below.
      _citations.Clear();
      if (textControl.TextFields.GetItem(CITATIONFIELDID) != null)
      {
        // The old citation list and superscript numbers are removed first. ReloadDocumentCitations
        // rebuilds the list at the end from the fresh numbering.
        textControl.TextFields.Remove(textControl.TextFields.GetItem(CITATIONFIELDID), false);
      }

      ClearSuperScripts(textControl);
      textControl.DocumentLinks?.Clear(false);

      // Unnamed fields are collected and removed after the loop rather than while the field
      // collection is being enumerated.
      var removeFields = new List<TextField>();
      foreach (TextField field in textControl.TextFields)
      {
        if ((field == null) || (field.ID == CITATIONFIELDID))
        {
          continue;
        }

        if (string.IsNullOrEmpty(field.Name))
        {
          removeFields.Add(field);
          continue;
        }
        var serializer = new InsertableDataItem();
        // The Name carries the serialized item that InsertInsertableDataItem stored when it
        // created the field.
        serializer.InitFromString(field.Name);

        switch (serializer.ObjectType)
        {
          case SmartStoryObjectType.TextFile:
          case SmartStoryObjectType.Citation:
            SetFieldRtfText(textControl, dataManager, serializer, field);
            break;

          case SmartStoryObjectType.Fact:
            // Fact fields take their citation IDs from the current data, so citations added to or
            // removed from the fact since insertion show up here.
            serializer = RefreshCitationIDs(serializer, dataManager);
            var citationSuffix = serializer.citationIDs != null ? AddCitations(serializer.citationIDs) : "";
            field.Text = SetTextFieldText(dataManager, serializer) + citationSuffix;
            // A fact without citations needs no superscript step, so the loop moves on to the next
            // field.
            if (citationSuffix.Length <= 0)
            {
              continue;
            }
            // Field Start is 1-based. For a field at Start 11 with text "born 1900 1,2" (length
            // 13) and suffix "1,2", the selection starts at 11+13-3-1 = 20 and covers the three
            // suffix characters. FontSize 120 is in the same twentieths of a point used by
            // InsertObject, so it is 6 pt.
            textControl.Selection = new Selection(field.Start + field.Length - citationSuffix.Length - 1, citationSuffix.Length)
            {
              FontSize = 120
            };
            if (textControl.InputFormat != null)
            {
              textControl.InputFormat.Superscript = true;
            }
            break;

          default:
            field.Text = SetTextFieldText(dataManager, serializer);
            break;
        }
      }

      foreach (var field in removeFields)
      {
        // Removal failures are ignored so one bad field does not stop the rest of the removals or
        // the citation reload.
        try
        {
          textControl.TextFields.Remove(field, true);
        }
        catch
        {
        }
      }
      ReloadDocumentCitations(textControl, dataManager);
    }


    /// <summary>
    /// Replaces the item's citation IDs with the fact's current ones and returns the same item. An
    /// item whose citationIDs is null stays null, so it never gets numbers. A missing fact, or a
    /// fact that is not an ICitationContainer, keeps the stored IDs.
    /// </summary>
    private static InsertableDataItem RefreshCitationIDs(InsertableDataItem item, IDataService dataManager)
    {
      var fact = dataManager.Facts.Get((FactID)item.ObjectId);

      if ((fact != null) && (item.citationIDs != null))
      {
        var citationContainer = fact as ICitationContainer;
        if (citationContainer != null)
        {
          item.citationIDs = citationContainer.Citations.GetAll().Select(c => c.ID.ToString()).ToArray();
        }
      }
      return item;
    }

    private void InsertStringData(TextControl textControl, string s, bool blockInsert)
    {
      // Text containing an RTF header is loaded as formatted content at the selection. Anything
      // else is written as plain text.
      if (s.Contains(@"\rtf1"))
      {
        textControl.Selection.Load(s, StringStreamType.RichTextFormat);
      }
      else
      {
        if (blockInsert)
        {
          // In block mode one leading space is added when the previous text ended with '.' or ')'
          // or was a data field, unless the new text starts with ',', ')', '.' or a newline. For
          // example, after a field, "  was born" becomes " was born".
          if (!s.StartsWith(",") && !s.StartsWith(")") && !s.StartsWith(".") && !s.StartsWith("\n")
              && ((textControl.Selection.Text.EndsWith(".") || textControl.Selection.Text.EndsWith(")")) || _lastItemWasTextField))
          {
            s = " " + s.TrimStart(new [] { ' ' });
          }
        }
        // If the caret sits inside a field, it is moved just past that field so the new text does
        // not become part of it.
        var tf = textControl.TextFields.GetItem();
        if (tf != null)
        {
          textControl.InputPosition = new InputPosition(tf.Start + tf.Length, TextFieldPosition.OutsideTextField);
        }
        textControl.Selection.Text = s;
      }
    }

    private void InsertInsertableDataItem(TextControl textControl, IDataService dataManager, InsertableDataItem insertObject, bool blockInsert)
    {
      // The Name stores the serialized item, which InitTextFields, UpdateFactField and the delete
      // handler later read back.
      var field = new TextField()
      {
        Name = insertObject.ToString(),
        DoubledInputPosition = true,
        DoubleClickEvent = true,
        ShowActivated = true
      };

      switch (insertObject.ObjectType)
      {
        case SmartStoryObjectType.TextFile:
        case SmartStoryObjectType.Citation:
          // If adding fails, the caret is adjusted again and the add is retried once. A second
          // failure propagates to the caller.
          try
          {
            AdjustInputPositionForTextfield(textControl);
            textControl.TextFields.Add(field);
          }
          catch
          {
            AdjustInputPositionForTextfield(textControl);
            textControl.TextFields.Add(field);
          }

          SetFieldRtfText(textControl, dataManager, insertObject, field);
          // The caret goes to the field's last position, outside the field, and a space follows,
          // so later typing lands after the field.
          textControl.InputPosition = new InputPosition(field.Start + field.Length - 1, TextFieldPosition.OutsideTextField);
          textControl.Selection.Text = " ";
          _lastItemWasTextField = true;
          break;

        default:
          // Citation numbers are assigned before the text is known, by reusing or appending
          // entries in _citations.
          var citationSuffix = insertObject.citationIDs == null ? "" : AddCitations(insertObject.citationIDs);

          field.Text = SetTextFieldText(dataManager, insertObject) + citationSuffix;
          // An empty text means the object could not be resolved. In that case no field is added
          // and _lastItemWasTextField keeps its previous value.
          if (!string.IsNullOrEmpty(field.Text))
          {
            try
            {
              AdjustInputPositionForTextfield(textControl);
              textControl.TextFields.Add(field);
              if (citationSuffix.Length > 0)
              {
                // Same suffix selection as in InitTextFields: the last citationSuffix.Length
                // characters of the field get the small superscript format.
                textControl.Selection = new Selection(field.Start + field.Length - citationSuffix.Length - 1, citationSuffix.Length)
                {
                  FontSize = 120
                };
                textControl.InputFormat.Superscript = true;
              }
            }
            catch
            {
              AdjustInputPositionForTextfield(textControl);
              textControl.TextFields.Add(field);
              if (citationSuffix.Length > 0)
              {
                textControl.Selection = new Selection(field.Start + field.Length - citationSuffix.Length - 1, citationSuffix.Length)
                {
                  FontSize = 120
                };
                textControl.InputFormat.Superscript = true;
              }
            }
            textControl.InputPosition = new InputPosition(field.Start + field.Length - 1, TextFieldPosition.OutsideTextField);
            // Superscript is turned off at the caret so text typed after the citation numbers is
            // not raised.
            textControl.InputFormat.Superscript = false;
            // Block inserts skip the trailing space. InsertStringData adds a leading one to the
            // following text when needed.
            if (!blockInsert)
            {
              textControl.Selection.Text = " ";
            }
            _lastItemWasTextField = true;
          }
          break;
      }
    }

    /// <summary>
    /// Gives the person's 1-based place among the preferred parents' children, for example 2 for
    /// the second child. Returns -1 when the person has no preferred parents or is not among the
    /// listed children.
    /// </summary>
    static int GetChildNumber(IDataService dataManager, PersonID personID)
    {
      var children = GetSiblings(GetFamilyGroup(dataManager, personID))?.ToArray();
      int childNumber = -1;
      if (children == null)
      {
        return childNumber;
      }

      for (var i = 0; i < children.Length; i++)
      {
        var c = children[i];
        if ((c?.Person!=null) && (c.Person.ID==personID))
        {
          childNumber = (i + 1);
          break;
        }
      }
      return childNumber;
    }

    /// <summary>
    /// Applies the object's font and frame at the selection, then dispatches on the runtime type of
    /// DataItem. Data types other than the four handled are ignored after the formatting step.
    /// </summary>
    public void InsertObject(TextControl textControl, IDataService dataManager, FormattableDataObject o, bool blockInsert)
    {
      if (o.Font != null)
      {
        textControl.Selection.FontName = o.Font.Name;
        // The size in points is multiplied by 20, so a 12 pt font becomes 240. The fractional part
        // of the point size is dropped by the int cast.
        textControl.Selection.FontSize = ((int)o.Font.Size)*20;
        textControl.Selection.Bold = o.Font.Bold;
        textControl.Selection.Italic = o.Font.Italic;
      }

      // A frame change first inserts a newline, unless the current paragraph's frame is
      // NameBorderShadow, and then applies the object's frame.
      if (textControl.Selection.ParagraphFormat.Frame != o.FrameStyle)
      {
        if (textControl.Selection.ParagraphFormat.Frame != Frame.NameBorderShadow)
        {
          textControl.Selection.Text = "\n";
        }
        textControl.Selection.ParagraphFormat.Frame = o.FrameStyle;
      }

      if (o.DataItem is string)
      {
        InsertStringData(textControl, o.DataItem.ToString(), blockInsert);
        _lastItemWasTextField = false;
      }
      else if (o.DataItem is InsertableDataItem)
      {
        // The data-field flag is set inside InsertInsertableDataItem, and only when a field was
        // actually added.
        InsertInsertableDataItem(textControl, dataManager, (InsertableDataItem)o.DataItem, blockInsert);
      }
      else if (o.DataItem is IMedia)
      {
        InsertPicture(textControl, (IMedia)o.DataItem);
        _lastItemWasTextField = false;
      }
      else if (o.DataItem is SmartStoryControlObject)
      {
        var objCont = (SmartStoryControlObject)o.DataItem;
        switch (objCont.TypeOfControl)
        {
          case SmartStoryControlType.StartListFormat:
            var listFormat = (ListFormat)objCont.ControlParameters;
            textControl.Selection.ListFormat = listFormat;
            // Numbering restarts only at the first list start. Further starts before an EndList
            // continue the same numbering.
            textControl.Selection.ListFormat.RestartNumbering = !_inList;
            _inList = true;
            break;

          case SmartStoryControlType.EndList:
            // Ending a list also resets the left indent to zero.
            textControl.Selection.ListFormat.Type = ListType.None;
            textControl.Selection.ParagraphFormat.LeftIndent = 0;
            _inList = false;
            break;
        }
      }
    }

    /// <summary>
    /// Writes the media item's picture (its image file) at the caret, outside any field; a media
    /// item that is no image file writes nothing.
    /// </summary>
    private void InsertPicture(TextControl textControl, IMedia media)
    {
      if (!ImageUtils.IsImage(media.Filename))
      {
        return;
      }
      // The caret is moved out of any field first so the image is not placed inside it.
      AdjustInputPositionForTextfield(textControl);
      textControl.Images.Add(new Image(media.Filename, 0), textControl.InputPosition.TextPosition);
    }

    /// <summary>
    /// Does nothing when the caret is outside fields. Otherwise it moves the caret before the start
    /// of the citation field, or to the last position just outside the end of any other field.
    /// </summary>
    public void AdjustInputPositionForTextfield(TextControl textControl)
    {
      if (textControl.TextFields.GetItem() != null)
      {
        var tf = textControl.TextFields.GetItem();
        if (tf.ID == CITATIONFIELDID)
        {
          // Field Start is 1-based, so Start - 1 is the zero-based position just before the field.
          textControl.InputPosition = new InputPosition(tf.Start - 1);
        }
        else
        {
          textControl.InputPosition = new InputPosition(tf.Start + tf.Length - 1, TextFieldPosition.OutsideTextField);
        }
      }
    }

    /// <summary>
    /// Returns the display text for one serialized item, or an empty string when the referenced
    /// object is missing. Some cases return early instead of reaching the final return, with the
    /// same result.
    /// </summary>
    private static string SetTextFieldText(IDataService dataManager, InsertableDataItem insertObject)
    {
      string text = "";

      switch (insertObject.ObjectType)
      {
        case SmartStoryObjectType.Fact:
          var fact = dataManager.Facts.Get((FactID)insertObject.ObjectId);
          var formatString = insertObject.FormatString;
          // A custom sentence format replaces the given format with the fact type's own when the
          // fact exists.
          if (fact != null && insertObject.FormatProvider is CustomFactSentenceFormatInfo)
          {
            formatString = fact.Type.SentenceFormat;
          }

          if (fact != null)
          {
            text = GetText(fact, formatString, insertObject.FormatProvider);

            if (insertObject.citationIDs != null)
            {
              // The suffix is discarded here. Every caller calls AddCitations for these IDs
              // beforehand, so they are already listed and keep their numbers.
              AddCitations(insertObject.citationIDs);
            }
          }
          else
          {
            // A fact not found in the data is looked up as a historical fact, using the ObjectId
            // as its title. It is formatted with the stored format string, not a sentence format.
            fact = GetHistoricalFact((string)insertObject.ObjectId);
            if (fact != null)
            {
              text = ((IFormattable)fact).ToString(insertObject.FormatString, insertObject.FormatProvider);
            }
          }
          break;

        case SmartStoryObjectType.Citation:
          var citation = dataManager.Citations.Get((SourceID)insertObject.ObjectId);
          if (citation != null)
          {
            text = citation.ToString();
          }
          break;

        case SmartStoryObjectType.Note:
          // Note IDs are stored as strings and parsed to int, so a non-numeric ID throws
          // FormatException.
          var note = dataManager.Notes.Get((NoteID)int.Parse((string)insertObject.ObjectId));
          if (note != null)
          {
            text = note.Text;
          }
          break;

        case SmartStoryObjectType.PersonID:
          var person = dataManager.People.Get((string)insertObject.ObjectId);
          // The autoID marker is removed from this item's format string, every occurrence of it.
          // The field Name was serialized before this call, so the marker is still there and is
          // stripped again on each refresh.
          if (insertObject.FormatString.StartsWith("autoID"))
          {
            insertObject.FormatString = insertObject.FormatString.Replace("autoID", "");
            if (person == null)
              break;
            // Uses the person's preferred Name fact. If there is none, a blank Name fact attached
            // to the person is formatted so the format string still applies.
            var firstNameFact = person.Facts.GetPreferred(FactTypeID.Name);
            if (firstNameFact != null)
            {
              text = GetText(firstNameFact, insertObject.FormatString, insertObject.FormatProvider);
            }
            else
            {
              var firstNameFactData = new FactData(new FactTypeData(FactTypeID.Name));
              text = GetText(new Fact(person, firstNameFactData), insertObject.FormatString, insertObject.FormatProvider);
            }
          }
          else if (person != null)
            text = ((IFormattable)person).ToString(insertObject.FormatString, insertObject.FormatProvider);
          break;

        case SmartStoryObjectType.RelationshipID:
          var relationship = dataManager.Relationships.Get((RelationshipID)Convert.ToInt32(insertObject.ObjectId));
          if (relationship != null)
          {
            if (insertObject.FormatString.StartsWith("autoID"))
            {
              insertObject.FormatString = insertObject.FormatString.Replace("autoID", "");
            }

            // Same pattern for relationships: the preferred Marriage fact, or a blank Marriage
            // fact tied to the relationship.
            var relationShipFact = relationship.Facts.GetPreferred(FactTypeID.Marriage);
            if (relationShipFact == null)
            {
              var familiyNameFactData = new FactData(new FactTypeData(FactTypeID.Marriage));
              text = GetText(new Fact(relationship, familiyNameFactData), insertObject.FormatString, insertObject.FormatProvider);
            }
            else
            {
              return GetText(relationShipFact, insertObject.FormatString, insertObject.FormatProvider);
            }
          }
          break;

        // For a family of three children the result is 3 - 1 = 2, written in words by
        // ToCardinal("W").
        case SmartStoryObjectType.SiblingCount:
          // Counts the preferred parents' children minus the person, as words; having no preferred
          // parents gives zero.
          return  ((GetSiblings(GetFamilyGroup(dataManager, (PersonID)insertObject.ObjectId))?.Count() ?? 1)-1).ToCardinal("W");

        case SmartStoryObjectType.ChildNumber:
          // The data service is cast to the concrete FTM.Data.DataManager, so another IDataService
          // implementation throws InvalidCastException. A -1 from GetChildNumber is passed to the
          // formatter unchanged.
          var childNumber = GetChildNumber((FTM.Data.DataManager)dataManager, (PersonID)insertObject.ObjectId);
          return new OrdinalNumberFormatInfo().Format("W", childNumber, null);

        case SmartStoryObjectType.Age:
          // The ObjectId holds the start and end fact IDs joined by a colon, start first.
          var idParts = insertObject.ObjectId.Split(':');
          return GetAge(dataManager, (FactID)idParts[0], (FactID)idParts[1]);
      }
      return text;
    }


    /// <summary>
    /// Computes the age between two facts' dates. It returns "age unknown" when either fact or
    /// either date is missing, or when building the Age throws.
    /// </summary>
    static string GetAge(IDataService dataManager, FactID startFactID, FactID endFactID)
    {
      var start = dataManager.Facts.Get(startFactID);
      var end = dataManager.Facts.Get(endFactID);

      Age age = null;
      try
      {
        if ((start != null) && (end != null) && (start.Date != null) && (end.Date != null))
        {
          // The casts to SDNDate are inside the try, so a date of another type also ends in "age
          // unknown".
          age = new Age((SDNDate)start.Date, (SDNDate)end.Date);
        }
      }
      catch (Exception)
      {
        //specifying bad days (e.g. 31 June for startdate) can lead to null result
      }


      if (age != null)
      {
        return age.ToString();
      }

      return "age unknown";
    }


    static string GetText(IFact fact, string formatString, IFormatProvider formatProvider)
    {
      // There are some reports (DateSummary, DataText) that don't wait to select a date>"modifier" as part of the date
      // We still want to suppress it by default, but these reports should be able to see it - hence the silliness below
      if (formatString == "d")
      {
        // The shared default is cloned so that turning off the modifier does not change it for
        // other callers.
        var df = (DateFormatInfo)DateFormatInfo.Default.Clone();
        df.SuppressModifier = true;
        return fact.Date.ToString(df);
      }

      // Any other non-empty format goes to the fact's IFormattable implementation. An empty or
      // null format falls back to ToString.
      if (!string.IsNullOrEmpty(formatString))
      {
        return ((IFormattable)fact).ToString(formatString, formatProvider);
      }

      return fact.ToString();
    }

    /// <summary>
    /// Replaces a field's content with the item's text. RTF content is trimmed of trailing
    /// paragraph marks before it is loaded.
    /// </summary>
    private static void SetFieldRtfText(TextControl textControl, IDataService dataManager, InsertableDataItem item, TextField field)
    {
      // Field Start is 1-based while the selection is zero-based, so this selects exactly the
      // field's content, which the new text then replaces.
      textControl.Selection.Start = field.Start - 1;
      textControl.Selection.Length = field.Length;

      var rtfText = SetTextFieldText(dataManager, item);
      if (rtfText.Contains(@"\rtf1"))
      {
        var plainText = Utils.RtfToText(rtfText, false).TrimEnd('\r', '\n');

        // see if we can strip out some crud - wordpad tends to pad these inserts with extra. We can detect this by 
        // finding the last word in the plain text....
        var wordStart = plainText.LastIndexOf(' ') + 1;
        // For the plain text "the Smith family", wordStart is 10 and the word kept is "family".
        // Text without spaces keeps the whole string.
        plainText = plainText.Substring(wordStart, plainText.Length - wordStart);
        var currentFont = textControl.Font;

        using (var tempBox = new RichTextBox())
        {
          // The RTF is passed through a temporary RichTextBox together with the editor's current
          // font and selection colour. The box's Rtf output replaces the original.
          Utils.AppendTextToRtb(tempBox, rtfText, currentFont, textControl.Selection.ForeColor);
          rtfText = tempBox.Rtf;

          // remove paragraph marks that appear AFTER wordStart, since these are inserted by wordpad when we trim the intended string
          var pp = rtfText.LastIndexOf(@"\pard");
          // Each \pard (5 characters) after the last occurrence of that word is removed, starting
          // from the last one. If the word never occurs literally, its index is -1 and every \pard
          // is removed.
          while (pp > rtfText.LastIndexOf(plainText))
          {
            rtfText = rtfText.Remove(pp, 5);
            pp = rtfText.LastIndexOf(@"\pard");
          }

          // Then each remaining \par (4 characters) after the word is removed in the same way.
          pp = rtfText.LastIndexOf(@"\par");
          while (pp > rtfText.LastIndexOf(plainText))
          {
            rtfText = rtfText.Remove(pp, 4);
            pp = rtfText.LastIndexOf(@"\par");
          }
        }
        textControl.Selection.Load(rtfText, StringStreamType.RichTextFormat);
      }
      else
      {
        textControl.Selection.Text = rtfText;
      }
    }

    /// <summary>
    /// Returns comma-separated citation numbers, reusing existing ones and appending new IDs. With
    /// _citations = [A, B] and IDs [B, C], the result is "2,3" and C is added as the third entry.
    /// Null or empty input gives "".
    /// </summary>
    private static string AddCitations(IEnumerable<string> citationIDs)
    {
      if (citationIDs == null)
      {
        return "";
      }

      var citationSuffix = "";
      foreach (var id in citationIDs)
      {
        if (_citations.Contains(id))
        {
          // already exists...reuse
          citationSuffix += _citations.IndexOf(id) + 1 + ",";
        }
        else
        {
          // doesn't yet exist
          citationSuffix += _citations.Count + 1 + ",";
          _citations.Add(id);
        }
      }
      return citationSuffix.TrimEnd(',');
    }

    public void ReloadDocumentCitations(TextControl textControl, IDataService dataManager)
    {
      // With no fields at all, or only the citation field, nothing is cited any more, so numbering
      // starts over.
      if (((textControl.TextFields.Count <= 1) && textControl.TextFields.GetItem(CITATIONFIELDID) != null)
        || textControl.TextFields.Count == 0)
      {
        _citations.Clear();
      }

      var lastInputPos = textControl.InputPosition.TextPosition;
      var citationTf1 = GetCitationField(textControl);

      // All is also true for an empty list, so a list with no live citations removes the field.
      if (_citations.All(c => c == null))
      {
        textControl.TextFields.Remove(citationTf1, false);
      }
      else
      {
        citationTf1.Text = GlobalStrings.Citations;
        // Numbers come from list positions, so a released null slot leaves a gap. For [A, null, C]
        // the list shows 1 and 3. Citations missing from the data are skipped.
        for (var i = 0; i < _citations.Count; i++)
        {
          if (_citations[i] == null)
          {
            continue;
          }
          var citation = dataManager.Citations.Get((SourceID)_citations[i]);
          if (citation == null)
          {
            continue;
          }
          citationTf1.Text = citationTf1.Text + string.Format("{0} {1}\n", i + 1, Utils.RtfToText(citation.ToString(), false));
        }

        // A new field is added at the very end of the text. The caret is moved there first and put
        // back afterwards.
        if (textControl.TextFields.GetItem(CITATIONFIELDID) == null)
        {
          textControl.InputPosition = new InputPosition(textControl.Text.Length);
          textControl.TextFields.Add(citationTf1);
        }
        textControl.InputPosition = new InputPosition(lastInputPos);
      }
    }

    /// <summary>
    /// Returns the document's citation field, or a new unattached one with the reserved ID, which
    /// the caller must add.
    /// </summary>
    private static TextField GetCitationField(TextControl textControl)
    {
      var citationTf1 = textControl.TextFields.GetItem(CITATIONFIELDID);
      if (citationTf1 == null)
      {
        citationTf1 = new TextField
        {
          ID = CITATIONFIELDID,
          ShowActivated = true,
          DoubledInputPosition = true
        };
      }
      return citationTf1;
    }

    /// <summary>
    /// Gathers the citation IDs still referenced by the remaining data fields. Each given ID found
    /// in none of them has its slot in _citations set to null instead of being removed, so the
    /// other citations keep their numbers. Callers remove the deleted field first so its own IDs
    /// are not counted.
    /// </summary>
    private static void RemoveCitationsIfPossible(TextControl textControl, IEnumerable<string> citationIDs)
    {
      var currentCitationIDs = new List<string>();

      foreach (TextField field in textControl.TextFields)
      {
        if (field.ID == CITATIONFIELDID)
        {
          continue;
        }

        var serializer = new InsertableDataItem();
        serializer.InitFromString(field.Name);
        if (serializer.citationIDs != null)
        {
          currentCitationIDs.AddRange(serializer.citationIDs);
        }
      }

      foreach (var citId in citationIDs)
      {
        if (currentCitationIDs.Count(id => citId == id) == 0)
        {
          var index = _citations.IndexOf(citId);
          if (index >= 0)
          {
            _citations[index] = null;
          }
        }
      }
    }

    /// <summary>
    /// Refreshes, in place, the fields whose ObjectId matches the fact plus every person field.
    /// Citation numbers come from the IDs stored in each field's Name and reuse existing entries.
    /// </summary>
    internal void UpdateFactField(TextControl textControl, IDataService dataManager, FactID factID)
    {
      if (textControl.TextFields == null)
      {
        return;
      }

      foreach (TextField field in textControl.TextFields)
      {
        var serializer = new InsertableDataItem();
        serializer.InitFromString(field.Name);
        // Only fields whose id matches the fact, and person fields, are refreshed.
        if (serializer.ObjectId != factID.ToString() && serializer.ObjectType != SmartStoryObjectType.PersonID)
        {
          continue;
        }

        switch (serializer.ObjectType)
        {
          case SmartStoryObjectType.TextFile:
          case SmartStoryObjectType.Citation:
            SetFieldRtfText(textControl, dataManager, serializer, field);
            break;

          default:
            // Unlike InitTextFields, the citation IDs are not refreshed from the fact, and a field
            // without IDs gets an empty suffix.
            var citationSuffix = AddCitations(serializer.citationIDs);
            field.Text = SetTextFieldText(dataManager, serializer) + citationSuffix;
            if (citationSuffix.Length > 0)
            {
              textControl.Selection = new Selection(field.Start + field.Length - citationSuffix.Length - 1, citationSuffix.Length)
              {
                FontSize = 120
              };
              if (textControl.InputFormat != null)
              {
                textControl.InputFormat.Superscript = true;
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Returns true only when the caret is in a field and the key is not a navigation key, or when
    /// Delete or Backspace targets the citation list. Any other Delete or Backspace returns false
    /// after removing fields as needed.
    /// </summary>
    internal bool HandleTextFieldsOnDeleteAndBackspace(TextControl textControl, IDataService dataManager, Keys keyData)
    {
      // Delete and Backspace are handled here only when Images.GetItem() returns null.
      if ((keyData == Keys.Delete || keyData == Keys.Back) && textControl.Images.GetItem() == null)
      {
        TextField field = null;
        foreach (TextField tf in textControl.TextFields)
        {
          // Delete picks the field that starts right at the caret: at caret 10, a field with Start
          // 11. Backspace picks the field that ends right before the caret: Start 6 with Length 5
          // occupies 5 to 9, so 6+5 = 11 = 10+1.
          if (keyData == Keys.Delete && tf.Start == textControl.InputPosition.TextPosition + 1)
            field = tf;
          if (keyData == Keys.Back && tf.Start + tf.Length == textControl.InputPosition.TextPosition + 1)
            field = tf;

          if (field != null)
            break;
        }

        var deletedCitationInserts = false;
        // With a selection, each field the range test matches is removed together with its now
        // unused citations, then the selected text is cleared. The fields are first copied to an
        // array so removing them does not disturb the loop.
        if (textControl.Selection.Length > 0)
        {
          var fields = new TextField[textControl.TextFields.Count];
          textControl.TextFields.CopyTo(fields, 0);
          foreach (TextField tf in fields)
          {
            if (tf.Start + tf.Length - 1 >= textControl.Selection.Start && tf.Start <= textControl.Selection.Start + textControl.Selection.Length)
            {
              textControl.TextFields.Remove(tf);
              var serializer = new InsertableDataItem();
              serializer.InitFromString(tf.Name);
              var citationIDs = new List<string>();
              if (serializer.citationIDs != null)
              {
                citationIDs.AddRange(serializer.citationIDs);
              }
              RemoveCitationsIfPossible(textControl, citationIDs);
              deletedCitationInserts = true;
            }
          }
          textControl.Selection.Text = "";
        }
        else if (textControl.TextFields.GetItem() != null || field != null)
        {
          // Without a selection, the field next to the caret found above, or the field holding the
          // caret, is removed as a whole.
          var tf = field ?? textControl.TextFields.GetItem();
          if (tf.ID == CITATIONFIELDID)
          {
            // The citation list cannot be deleted this way, and the result is true for Delete and
            // Backspace.
            return !IsKeyAllowed(keyData);
          }

          var serializer = new InsertableDataItem();
          serializer.InitFromString(tf.Name);
          var citationIDs = new List<string>();
          if (serializer.citationIDs != null)
          {
            citationIDs.AddRange(serializer.citationIDs);
          }
          textControl.TextFields.Remove(tf);
          RemoveCitationsIfPossible(textControl, citationIDs);
          deletedCitationInserts = true;
        }
        // The citation field is rebuilt only when a data field was removed.
        if (deletedCitationInserts)
        {
          ReloadDocumentCitations(textControl, dataManager);
        }
        return false;
      }

      if (textControl.TextFields.GetItem() != null)
      {
        return !IsKeyAllowed(keyData);
      }
      return false;
    }

    /// <summary>
    /// Returns true only for the arrow keys, Home, End, Page Up (Prior) and Page Down (Next).
    /// </summary>
    private static bool IsKeyAllowed(Keys key)
    {
      var blocked = false;
      if (new List<Keys>
      {
         Keys.Down, Keys.Left, Keys.Right, Keys.Up, Keys.Home, Keys.End, Keys.Prior, Keys.Next
      }.Contains(key))
      {
        blocked = true;
      }
      return blocked;
    }

    private static IEnumerable<IChild> GetSiblings(IRelationship parentRelationship)
    {
      // A null relationship gives null, which GetChildNumber treats as no children and the sibling
      // count as zero.
      return parentRelationship?.GetChildren(true);
    }

    private static IRelationship GetFamilyGroup(IDataService dataService, PersonID personID)
    {
      // Null when the person is not found.
      return dataService.People.Get(personID)?.GetPreferredParents();
    }
  }
}
