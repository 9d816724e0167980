#region References
using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;
using Environment = System.Environment;
using Image = System.Drawing.Image;
#endregion

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Event item within a person's timeline to display on a timeline chart.
    /// </summary>
    public sealed class TimelineItem
    {
        /// <summary>
        /// Person the timeline is built for.
        /// </summary>
        readonly IPerson _person;

        /// <summary>
        /// Family member shared the timeline item with <see cref="_person"/>.
        /// </summary>
        readonly IPerson _familyMember;

        /// <summary>
        /// Timeline report options.
        /// </summary>
        readonly ITimelineReportOptions _tro;

        /// <summary>
        /// Object representation of the event.
        /// </summary>
        public IFact EventFact { get; private set; }

        /// <summary>
        /// Icon image associated with the event.
        /// </summary>
        public System.Drawing.Image EventIcon { get; private set; }
        /// <summary>
        /// Icon identifier for the associated event.
        /// </summary>
        public string EventIconId { get; private set; }

        /// <summary>
        /// Year and age at event lower line.
        /// </summary>
        public string YearAndAge { get; set; }

        /// <summary>
        /// Event name/description.
        /// </summary>
        public string EventName { get; private set; }

        /// <summary>
        /// Event date upper line.
        /// </summary>
        public string EventDate { get; set; }

        /// <summary>
        /// Data series type of event.
        /// </summary>
        public TimelineEventType EventType { get; private set; }

        /// <summary>
        /// Initialize a new instance of the TimelineItem class.
        /// </summary>
        /// <param name="person">Person event belongs to.</param>
        /// <param name="startDate">Start time frame for event (must be on or before eventDate).</param>
        /// <param name="eventFact">Object representation of an event.</param>
        /// <param name="eventName">Specifies the event name (description).</param>
        /// <param name="eventText">Specifies extended description.</param>
        /// <param name="eventType">Data series type of event.</param>
        /// <param name="familyMember">Family member who shared the event, or if not a family event.</param>
        /// <param name="tro">Timeline report options.</param>
        public TimelineItem(IPerson person, IDate startDate, IFact eventFact, string eventName, string eventText, TimelineEventType eventType, IPerson familyMember, ITimelineReportOptions tro)
        {
            _person = person;
            _familyMember = familyMember;
            _tro = tro;

            EventFact = eventFact;

            EventName = eventName;
            // The extra text goes on its own line only if a name exists, e.g. "Birth" and "At
            // home" give "Birth\nAt home"; a null name leaves just the text.
            if (!String.IsNullOrEmpty(eventText))
            {
                if (!String.IsNullOrEmpty(EventName))
                {
                    EventName += Environment.NewLine;
                }
                EventName += eventText;
            }

            // With a null fact both lines are empty, so EventDate becomes an empty string on
            // either path. tro is always dereferenced and must not be null.
            string line1 = eventFact == null ? string.Empty : eventFact.ToString("d");
            string line2 = eventFact == null ? string.Empty : eventFact.ToString("PT");
            EventDate = tro.UseCustomFactSentences ? FactCustomSentence(eventFact) : FactFormatTwoLines(line1, line2); // don't use line1, line2 when custom sentences need to be used

            // Null when the date is not an SDNDate; the value is handed to Age as it is.
            var sdnDateEventDate = eventFact?.Date as SDNDate;
            // A missing or keyword date leaves YearAndAge null.
            if (eventFact?.Date != null && !(eventFact.Date is KeywordDate))
            {
                // A birth date must exist for an age to show, but the age is measured from
                // startDate, not from the birth date.
                if (person.Birth?.Date != null)
                {
                    if (EventFact?.Type.ID != FactTypeID.BIRTH)
                    {
                        YearAndAge = new Age(startDate as SDNDate, sdnDateEventDate).ToString();
                    }
                    else
                    {
                        var birthAge = new Age(startDate as SDNDate, sdnDateEventDate);
                        // For a birth event only whole years are shown, e.g. "3". Under a year the
                        // full Age text is used, unless every part is zero, which leaves it blank.
                        if (birthAge.Years > 0)
                        {
                            YearAndAge = birthAge.Years.ToString();
                        }
                        else
                        {
                            YearAndAge = birthAge.Years == 0 && birthAge.Months == 0 && birthAge.Days == 0
                                ? string.Empty
                                : birthAge.ToString();
                        }
                    }
                }

                // A startDate after the event date blanks the age, per the constructor's
                // on-or-before rule.
                if (startDate != null && startDate.CompareTo(eventFact.Date) > 0)
                {
                    YearAndAge = string.Empty;
                }

                if (EventFact?.Date != null && EventFact.Date.Year != null)
                {
                    var tempYear = eventFact.Date.Year;
                    int? tempMonth = null;
                    int? tempDay = null;
                    // Rebuilt from the year alone, with no month, day or modifier, so the first
                    // line carries only the year. With no age the result ends in an empty second
                    // line.
                    var tempDate = Date.CreateInstance(SDNDate.Encode(tempYear, tempMonth, tempDay, DateModifier.None));
                    YearAndAge = $"{tempDate}{Environment.NewLine}{YearAndAge}";
                }
            }

            EventType = eventType;
        }

        /// <summary>
        /// Initialize a new instance of the TimelineItem class for a family event.
        /// </summary>
        /// <param name="eventFact"></param>
        /// <param name="eventType"></param>
        /// <param name="tro"></param>
        public TimelineItem(IFact eventFact, TimelineEventType eventType, ITimelineReportOptions tro)
        {
            // This constructor leaves _person and _familyMember null, and eventFact must not be
            // null.
            _tro = tro;

            EventFact = eventFact;

            var line1 = eventFact.ToString("d");
            var userCustomSentence = tro.UseCustomFactSentences;

            if (eventFact is HistoricalFact)
            {
                var line2Short = eventFact.ToString("p");

                var historicalFact = this.EventFact as HistoricalFact;
                if (historicalFact != null)
                {
                    // ShowHistoricalEventDetails chooses the long "DP" date and the full text over
                    // the short "d" and "p" lines. Custom sentences are never used for historical
                    // facts.
                    string line1Long = historicalFact.ToString("DP");
                    string line2Long = historicalFact.Text;
                    // The category line is never empty because of the parentheses, so the name
                    // always has two lines.
                    EventName = FactFormatTwoLines(historicalFact.Title, $"({historicalFact.Category})");
                    EventDate = tro.ShowHistoricalEventDetails ? FactFormatTwoLines(line1Long, line2Long) : FactFormatTwoLines(line1, line2Short);
                }
            }
            else
            {
                var line2 = eventFact.ToString("PT");
                EventName = eventFact.ToString();
                EventDate = userCustomSentence ? FactCustomSentence(eventFact) : FactFormatTwoLines(line1, line2); // don't use line1, line2 when custom sentences need to be used
            }

            EventType = eventType;
        }

        /// <summary>
        /// Clears any earlier icon first so one from a previous call cannot survive when nothing is
        /// found now. It is safe to call repeatedly.
        /// </summary>
        public void PrepareIcon()
        {
            // Always reset images
            EventIcon = null;
            EventIconId = null;

            // Attempt to init the image(s)
            InitIcon(EventFact);
        }

        /// <summary>
        /// Initialize the icon associated with the event.
        /// </summary>
        /// <param name="eventFact">Object representation of an event.</param>
        private void InitIcon(IFact eventFact)
        {
            // Attempt to locate a media item associated with the fact
            IMedia eventMedia = null;
            // Only facts that implement IMediaContainer can supply a thumbnail; otherwise
            // eventMedia stays null.
            var hasMedia = eventFact as IMediaContainer;
            if (hasMedia != null)
            {
                // Retrieve the first media object
                // The order of media display should correspond to order in media tab in the Person Edit Desk

                // Retrieve all primary media items
                var eventsMedia = hasMedia.Media.GetAll();

                // If there are no media items look for contextual fact coming from person to event photo...
                IPerson person = this._familyMember ?? this._person;
                if ((eventsMedia == null) || (eventsMedia.Count == 0))
                {
                    // For a birth fact where the person has a photo, contextual media is skipped,
                    // so the person's photo can be used instead.
                    if (eventFact.Type.ID != FactTypeID.BIRTH || (eventFact.Type.ID == FactTypeID.BIRTH && person.Photo == null))
                    {
                        eventsMedia = hasMedia.Media.GetAll(true);
                    }
                }

                // The first item is the default, and the first item with Order 0 wins over it.
                if ((eventsMedia != null) && (0 < eventsMedia.Count))
                {
                    // Initialize with first item in the list
                    eventMedia = eventsMedia[0];

                    // Iterate over media objects attempting to locate one based on relative media order
                    // Note: If there are multiple media with same Order, we default to first item in collection
                    foreach (IMedia mediaItem in eventsMedia)
                    {
                        var media = mediaItem as IOrdered;
                        if (media != null && 0 == media.Order)
                        {
                            eventMedia = mediaItem;
                            break;
                        }
                    }
                }
            }
            
            // Default Icons
            switch (EventType)
            {
                case TimelineEventType.Individual:
                    // A thumbnail found below replaces this icon. Silhouettes are only requested
                    // when icons are off, so with icons on and no photo the sex icon stays.
                    if (_tro.IncludeEventIcons)
                        switch (_person.Sex)
                        {
                            case Sex.Male:
                                EventIcon = GlobalResources.individual_male_large;
                                EventIconId = "individual_male_large";
                                break;
                            case Sex.Female:
                                EventIcon = GlobalResources.individual_female_large;
                                EventIconId = "individual_female_large";
                                break;
                            default:
                                EventIcon = GlobalResources.individual_unknown_large;
                                EventIconId = "individual_unknown_large";
                                break;
                        }

                    if (_tro.UseThumbnails)
                    {
                        Image thumbnail;
                        string id;
                        thumbnail = GetThumbnail(eventMedia, _person, !_tro.IncludeEventIcons, out id);
                        if (thumbnail != null)
                        {
                            EventIcon = thumbnail;
                            EventIconId = id;
                            return;
                        }
                    }
                    break;

                case TimelineEventType.Shared:
                    if (_tro.IncludeEventIcons)
                    {
                        EventIcon = GlobalResources.shared_large;
                        EventIconId = "shared_large";
                    }
                    if (_tro.UseThumbnails)
                    {
                        Image thumbnail;
                        string id;
                        // The family member's photo is tried before the person's, with the same
                        // event media both times. With icons off and a non-null member this call
                        // already returns a silhouette, so the second try is reached only when
                        // _familyMember is null.
                        thumbnail = GetThumbnail(eventMedia, _familyMember, !_tro.IncludeEventIcons, out id);
                        if (thumbnail != null)
                        {
                            EventIcon = thumbnail;
                            EventIconId = id;
                            return;
                        }
                        thumbnail = GetThumbnail(eventMedia, _person, !_tro.IncludeEventIcons, out id);
                        if (thumbnail != null)
                        {
                            EventIcon = thumbnail;
                            EventIconId = id;
                            return;
                        }
                    }
                    break;

                case TimelineEventType.Family:
                    if (_tro.IncludeEventIcons)
                    {
                        EventIcon = GlobalResources.family_large;
                        EventIconId = "family_large";
                    }
                    if (_tro.UseThumbnails)
                    {
                        Image thumbnail;
                        string id;
                        // Only the family member is considered; when _familyMember is null only
                        // the event media can give a thumbnail.
                        thumbnail = GetThumbnail(eventMedia, _familyMember, !_tro.IncludeEventIcons, out id);
                        if (thumbnail != null)
                        {
                            EventIcon = thumbnail;
                            EventIconId = id;
                            return;
                        }
                    }
                    break;

                // Historic events never get a thumbnail, only the optional icon.
                case TimelineEventType.Historic:
                    if (_tro.IncludeEventIcons)
                    {
                        EventIcon = GlobalResources.historical_large;
                        EventIconId = "historical_large";
                    }
                    break;
            }
        }

        /// <summary>
        /// Obtain a thumbnail image, font back to defaults if not requested.
        /// </summary>
        /// <param name="eventMedia">Primary media object associated with event.</param>
        /// <param name="person">Person for silhouette in absence of photo.</param>
        /// <param name="useSilhouette">Flag if silhouette should be used.</param>
        /// <param name="imageId">Returns the image identifier.</param>
        /// <returns>Thumbnail image or <c>null</c> if requested were not available.</returns>
        private static Image GetThumbnail(IMedia eventMedia, IPerson person, bool useSilhouette, out string imageId)
        {
            Image thumbnail = null;
            // "default" comes back with a null image when nothing was found.
            imageId = "default";

            if (eventMedia != null)
            {
                if (eventMedia.Thumbnail == null)
                {
                    // The regenerated thumbnail is stored on the media object, so later calls
                    // reuse it.
                    eventMedia.Thumbnail = ImageUtils.RefreshThumbnail(eventMedia);
                }

                if (eventMedia.Thumbnail != null)
                {
                    thumbnail = eventMedia.Thumbnail;
                    imageId = "media_" + eventMedia.ID.ToString();
                }
            }

            if ((thumbnail == null) && (person != null) && (person.Photo != null))
            {
                if (person.Photo.Thumbnail == null)
                {
                    person.Photo.Thumbnail = ImageUtils.RefreshThumbnail(person.Photo);
                }

                if (person.Photo.Thumbnail != null)
                {
                    thumbnail = person.Photo.Thumbnail;
                    imageId = "person_" + person.ID.ToString();
                }
            }

            if (useSilhouette)
            {
                // If no image fallback to default image when "silhouette" is required
                if ((thumbnail == null) && (person != null))
                {
                    if (person.Sex == Sex.Male)
                    {
                        thumbnail = GlobalResources.silhouette_male;
                        imageId = "silhouette_male";
                    }
                    else if (person.Sex == Sex.Female)
                    {
                        thumbnail = GlobalResources.silhouette_female;
                        imageId = "silhouette_female";
                    }
                    else
                    {
                        thumbnail = GlobalResources.silhouette_unknown;
                        imageId = "silhouette_unknown";
                    }
                }
            }

            return thumbnail;
        }

        /// <summary>
        /// Joins non-empty lines: ("a","") gives "a", ("","b") gives "b", and ("a","b") gives
        /// "a\nb".
        /// </summary>
        private static string FactFormatTwoLines(string line1, string line2)
        {
            if (string.IsNullOrEmpty(line2)) return line1;

            var result = line1;
            if (!string.IsNullOrEmpty(result)) result += Environment.NewLine;
            result += line2;
            return result;
        }

        private string FactCustomSentence(IFact eventFact)
        {
            var customSentence = string.Empty;
            if (eventFact != null)
            {
                // for custom sentences PT is replaced with how the fact sentences are setup so this argument could be different than person or relationship, which it if it was null before
                var customSentenceFormatInfo = new CustomFactSentenceFormatInfo { ShowPrivateFacts = true };
                object owner = (eventFact as IOwned)?.Owner;

                // If the event is an individual event - set the person for the fact other than "the person" using the timeline if the sentence format is person or relationship
                if (owner is IPerson)
                {
                    customSentenceFormatInfo.RootPerson = owner as IPerson;
                }

                // if it is a family event - attempt to pick a person who is the partner in the relationship if the sentence format is person or relationship, as this determines the pronouns used
                else if (owner is IRelationship)
                {
                    var rel = (IRelationship)owner;
                    // The primary partner is preferred, falling back to the secondary.
                    customSentenceFormatInfo.RootPerson = rel.Primary ?? rel.Secondary;
                }
                else
                {
                    // In the family-event constructor _person is null, so RootPerson ends up null
                    // here.
                    customSentenceFormatInfo.RootPerson = _person;
                }

                var sentenceFormat = eventFact.Type.SentenceFormat;

                customSentence = eventFact.ToString(sentenceFormat, customSentenceFormatInfo);
                // An empty custom sentence falls back to the same two-line date and place text
                // used without custom sentences.
                if (string.IsNullOrEmpty(customSentence))
                {
                    var line1 = eventFact.ToString("d");
                    var line2 = eventFact.ToString("PT");
                    customSentence = FactFormatTwoLines(line1, line2);
                }
            }
            return customSentence;
        }
    }
}
