/*
 * Builds one row of a timeline report from a fact: the event name text, a date and place text, a
 * year-and-age column and an icon or thumbnail. One constructor handles a fact of a person or
 * family member and works out the age from a start date; the other takes a fact with no person
 * attached, such as a historical event. Both set EventType before calling InitIcon, which picks
 * media from the fact and then chooses the icon by EventType and by the options in
 * TimelineReportOptions. Text is joined into two lines by FactFormatTwoLines or built from the
 * fact type's custom sentence when that option is on.
 */
using System;
using System.Drawing;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Environment = System.Environment;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class TimelineItem
    {
        /// <summary>
        /// The report subject: used for the birth check, the sex-based icon, the thumbnail fallback
        /// and as the default root of custom sentences; null when the fact-only constructor is
        /// used.
        /// </summary>
        private readonly IPerson _person;
        /// <summary>
        /// Set when the event belongs to a relative; InitIcon prefers it over _person for the birth
        /// photo check and for shared and family thumbnails.
        /// </summary>
        private readonly IPerson _familyMember;
        private readonly TimelineReportOptions _tro;

        #region Properties

        public IFact EventFact { get; private set; }

        public Image EventIcon { get; private set; }

        /// <summary>
        /// Year on the first line and age on the second; stays null from the fact-only constructor.
        /// </summary>
        public string YearAndAge { get; set; }

        public string EventName { get; private set; }

        public string EventDate { get; set; }

        public TimelineEventType EventType { get; private set; }

        #endregion //Properties

        /// <summary>
        /// The age is measured from startDate to the fact's date, and the name and text are
        /// combined into EventName.
        /// </summary>
        public TimelineItem(IPerson person,
            IDate startDate,
            IFact eventFact,
            string eventName,
            string eventText,
            TimelineEventType eventType,
            IPerson familyMember,
            TimelineReportOptions tro)
        {
            _person = person;
            _familyMember = familyMember;
            _tro = tro;
            EventFact = eventFact;
            EventName = eventName;
            // Event text goes on its own line after the name, so name "N" and text "T" give "N",
            // newline, "T"; with no name the text alone is used.
            if (!String.IsNullOrEmpty(eventText))
            {
                if (!String.IsNullOrEmpty(EventName))
                {
                    EventName += Environment.NewLine;
                }
                EventName += eventText;
            }

            // Both lines stay empty for a null fact, and FactFormatTwoLines then yields an empty
            // EventDate.
            string line1Content = eventFact == null ? String.Empty : eventFact.ToString("d");
            string line2Content = eventFact == null ? String.Empty : eventFact.ToString("PT");

            EventDate = tro.UseCustomFactSentences ?
                FactCustomSentence(eventFact) :
                FactFormatTwoLines(line1Content, line2Content);

            // Year and age are only worked out when the fact has a date that is not a KeywordDate.
            if (eventFact != null && eventFact.Date != null && !(eventFact.Date is KeywordDate))
            {
                // if there is a birth, compute the age and provide it on the 2nd line of the YearAndAge
                // otherwise, hide the age
                if (_person.Birth != null && _person.Birth.Date != null)
                {
                    // special case for bith fact, detect "Age of 0 days" string (not <age years="0" days="13" /> but: "age 0 days"
                    if (EventFact != null && EventFact.Type.ID != FactTypeID.Birth)
                    {
                        // Both dates are cast with as SDNDate, so a date of any other kind reaches
                        // Age as null.
                        YearAndAge = new Age(startDate as SDNDate, eventFact.Date as SDNDate).ToString();
                    }
                    else
                    {
                        // On a birth fact, 3 whole years give "3", exactly 0 years, months and
                        // days give an empty string, and something like 0 years 2 months falls
                        // back to the full age text.
                        var age = new Age(startDate as SDNDate, eventFact.Date as SDNDate);
                        // a birth event that is not the immediate birth event -- we're going to suppress the years if 0
                        if (0 < age.Years) YearAndAge = age.Years.ToString();
                        else if (age.Years == 0 && age.Months == 0 && age.Days == 0) YearAndAge = String.Empty;
                        else YearAndAge = age.ToString(); // do the default formatting because it's just days, weeks, or months old
                    }
                }
                // An event earlier than the start date clears any age, whether or not one was set
                // above.
                if (startDate != null && startDate.CompareTo(eventFact.Date) > 0)
                {
                    YearAndAge = String.Empty;
                }

                // An exact date is built from the year alone so only the year is shown, placed
                // above the age; when the age is empty the result ends with a line break.
                if (EventFact != null && EventFact.Date != null && EventFact.Date.Year != null)
                {
                    var tmp = EventFact.Date.Year;
                    Date yr = TaldaTor.Shared.Date.CreateInstance(
                        SDNDate.Encode(tmp, null, null, DateModifier.Exact));
                    YearAndAge = string.Format("{0}{1}{2}", yr, Environment.NewLine, YearAndAge);
                }
            }

            EventType = eventType;

            InitIcon(eventFact);
        }

        /// <summary>
        /// Used for facts with no person, family member or start date, so YearAndAge stays null and
        /// only the fact's own text is used.
        /// </summary>
        public TimelineItem(IFact eventFact, TimelineEventType eventType, TimelineReportOptions tro)
        {
            _tro = tro;
            EventFact = eventFact;
            string line1Content = eventFact.ToString("d");
            // Historical facts show their title and category as the name; EventDate comes from the
            // fact's own details ("DP" text plus Text) when ShowHistoricalEventDetails is on, and
            // from the computed "d" and "p" lines otherwise.
            if (eventFact is HistoricalFact)
            {
                string line2Calculated = eventFact.ToString("p");
                var historicalFact = EventFact as HistoricalFact;
                if (historicalFact != null)
                {
                    string line2FromFile = historicalFact.ToString("DP");
                    string details = historicalFact.Text;
                    EventName = FactFormatTwoLines(historicalFact.Title, String.Format("({0})", historicalFact.Category));
                    EventDate = tro.ShowHistoricalEventDetails
                        ? FactFormatTwoLines(line2FromFile, details)
                        : FactFormatTwoLines(line1Content, line2Calculated);
                }
            }
            else
            {
                // Non-historical facts use the fact's default text as the name and the same date
                // rules as the first constructor.
                string line2Content = eventFact.ToString("PT");
                EventName = eventFact.ToString();
                EventDate = tro.UseCustomFactSentences ?
                    FactCustomSentence(eventFact) :
                    FactFormatTwoLines(line1Content, line2Content);
            }

            EventType = eventType;

            InitIcon(eventFact);
        }

        /// <summary>
        /// Picks the media to show for the fact, then sets EventIcon by EventType, so EventType
        /// must already be set when this runs.
        /// </summary>
        private void InitIcon(TaldaTor.Shared.Interfaces.IFact eventFact)
        {
            IMedia reportMedia = null; // the media we find to use

            var mediaContainer = eventFact as IMediaContainer;
            if (mediaContainer != null)
            {
                var mediaList = mediaContainer.Media.GetAll();

                // Family member if there is one, otherwise the person; only consulted to see
                // whether a birth already has a photo.
                IPerson who = _familyMember ?? _person;
                // if the list is empty, get everything and let it figure out what to use
                if (mediaList == null || mediaList.Count == 0)
                {
                    // With no media on the fact, the generic photos are fetched unless this is a
                    // birth and who already has a photo, in which case the person's photo is left
                    // for GetThumbnail to find.
                    if (eventFact.Type.ID != FactTypeID.Birth ||
                        (eventFact.Type.ID == FactTypeID.Birth && who.Photo == null))
                    {
                        // using "true" forces it the generic photos filter to always be applied
                        mediaList = mediaContainer.Media.GetAll(true);
                    }
                }
                // if the list is empty we now skip the 2nd filter loop and use the person's default image
                if (mediaList != null && 0 < mediaList.Count)
                {
                    // we know there's at least one photo
                    // in case there's more than one photo in the list, try to find the right one based on the Order
                    reportMedia = mediaList[0];
                    // now delve into the list
                    foreach (var item in mediaList)
                    {
                        // The first media item whose Order is 0 wins; otherwise the first item
                        // stays chosen, so orders 2, 0, 1 select the second item.
                        var order = item as IOrdered;
                        if (order == null) continue;
                        if (order.Order != 0) continue;
                        // we found the right image because the order is 0
                        reportMedia = item;
                        break;
                    }
                }
            }

            // The generic icon is set first when IncludeEventIcons is on and is then replaced by a
            // thumbnail when one is found.
            switch (EventType)
            {
                case TimelineEventType.Individual:
                    if (_tro.IncludeEventIcons)
                    {
                        switch (_person.Sex)
                        {
                            case Sex.Male:
                                EventIcon = GlobalResources.individual_male_large;
                                break;
                            case Sex.Female:
                                EventIcon = GlobalResources.individual_female_large;
                                break;
                            default:
                                EventIcon = GlobalResources.individual_unknown_large;
                                break;
                        }
                    }
                    if (_tro.UseThumbnails)
                    {
                        Image thumbnailImage = GetThumbnail(reportMedia, _person, !_tro.IncludeEventIcons); // if thumbnails are enabled, only use the sillhouette when include icons is false
                        if (thumbnailImage != null)
                        {
                            EventIcon = thumbnailImage;
                        }
                    }
                    break;
                // Tries the family member's thumbnail first and falls back to the person's.
                case TimelineEventType.Shared:
                    if (_tro.IncludeEventIcons)
                    {
                        EventIcon = GlobalResources.shared_large;
                    }
                    if (_tro.UseThumbnails)
                    {
                        Image thumbnailImage = GetThumbnail(reportMedia, _familyMember, !_tro.IncludeEventIcons);
                        if (thumbnailImage != null)
                        {
                            EventIcon = thumbnailImage;
                        }
                        else // if family member has no thumbnail, use the spouse thumbnail
                        {
                            thumbnailImage = GetThumbnail(reportMedia, _person, !_tro.IncludeEventIcons);
                            if (thumbnailImage != null)
                            {
                                EventIcon = thumbnailImage;
                            }
                        }
                    }
                    break;
                // Only the family member's thumbnail is tried; when none is found the generic
                // family icon, if any, stays.
                case TimelineEventType.Family:
                    if (_tro.IncludeEventIcons)
                    {
                        EventIcon = GlobalResources.family_large;
                    }
                    if (_tro.UseThumbnails)
                    {
                        Image thumbnailImage = GetThumbnail(reportMedia, _familyMember, !_tro.IncludeEventIcons);
                        if (thumbnailImage != null)
                        {
                            EventIcon = thumbnailImage;
                        }
                    }
                    break;
                // Historic events never get a thumbnail, only the generic icon.
                case TimelineEventType.Historic:
                    if (_tro.IncludeEventIcons)
                    {
                        EventIcon = GlobalResources.historical_large;
                    }
                    break;
            }
        }

        /// <summary>
        /// Tries the event media's thumbnail, then the person's photo thumbnail, regenerating and
        /// storing either one on its media when it is missing; a silhouette by sex is only used
        /// when useSilhouette is set and a person is given, otherwise the result can be null.
        /// </summary>
        private static Image GetThumbnail(IMedia eventMedia, IPerson person, bool useSilhouette)
        {
            Image thumbnail = null;
            if (eventMedia != null)
            {
                if (eventMedia.Thumbnail == null) eventMedia.Thumbnail = ImageUtils.RefreshThumbnail(eventMedia);
                if (eventMedia.Thumbnail != null) thumbnail = eventMedia.Thumbnail;
            }
            if (thumbnail == null && person != null)
            {
                if (person.Photo != null)
                {
                    if (person.Photo.Thumbnail == null) person.Photo.Thumbnail = ImageUtils.RefreshThumbnail(person.Photo);
                    if (person.Photo.Thumbnail != null) thumbnail = person.Photo.Thumbnail;
                }
            }

            // Returns the thumbnail found so far unless a silhouette is both wanted and needed.
            if (!(useSilhouette && thumbnail == null && person != null)) return thumbnail;
            if (person.Sex == Sex.Male) thumbnail = GlobalResources.silhouette_male;
            else if (person.Sex == Sex.Female) thumbnail = GlobalResources.silhouette_female;
            else thumbnail = GlobalResources.silhouette_unknown;

            return thumbnail;
        }

        /// <summary>
        /// ("A", "") gives "A", ("", "B") gives "B", and ("A", "B") gives "A", newline, "B".
        /// </summary>
        private static string FactFormatTwoLines(string line1, string line2)
        {
            if (string.IsNullOrEmpty(line2))
            {
                return line1;
            }

            var val = line1;
            if (!String.IsNullOrEmpty(val))
            {
                val += Environment.NewLine;
            }
            val += line2;

            return val;
        }

        /// <summary>
        /// Returns an empty string for a null fact; private facts are included in the sentence.
        /// </summary>
        private string FactCustomSentence(IFact eventFact)
        {
            string val = string.Empty;

            if (eventFact != null)
            {
                var customFactSentenceFormatInfo = new PersonFormatUtilities.CustomFactSentenceFormatInfo
                {
                    ShowPrivateFacts = true
                };

                // The root person is the owning person, or the relationship's Primary (Secondary
                // if Primary is null), or _person when the owner is neither.
                object owner = ((IOwned)eventFact).Owner;

                if (owner is IPerson)
                {
                    customFactSentenceFormatInfo.RootPerson = owner as IPerson;
                }
                else if (owner is IRelationship)
                {
                    var relationship = (IRelationship)owner;
                    customFactSentenceFormatInfo.RootPerson = relationship.Primary ?? relationship.Secondary;
                }
                else
                {
                    customFactSentenceFormatInfo.RootPerson = _person;
                }

                string sentenceFormat = eventFact.Type.SentenceFormat;
                // The fact type's sentence format is applied through IFormattable with the format
                // info carrying the root person.
                val = ((IFormattable)eventFact).ToString(sentenceFormat, customFactSentenceFormatInfo);

                // use proper 2 lines if no custom sentence is supplied (either business rule or user configuration)
                if (string.IsNullOrEmpty(val))
                {
                    // An empty sentence falls back to the same "d" and "PT" two-line layout used
                    // without custom sentences.
                    string line1 = eventFact.ToString("d");
                    string line2 = eventFact.ToString("PT");
                    val = FactFormatTwoLines(line1, line2);
                }
            }

            return val;
        }
    }
}
