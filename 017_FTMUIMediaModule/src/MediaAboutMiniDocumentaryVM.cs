/*
 * Builds the read-only "about" data for a mini-documentary tap file. The constructor indexes the
 * tap's own persons, then fills the album, event and recording properties and one MiniDocItemVM
 * per spot in a single pass. Each person reference becomes a name by trying its manually entered
 * name, then the injected lookup delegate, then the tap's person list. CopyInfoCommand turns the
 * filled properties and each item's InfoText into labelled lines on the clipboard.
 * DateTimeExtension supplies the date-and-time text for every date shown.
 */
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Clipboard = System.Windows.Clipboard;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// The tap file and the lookup delegate may both be null. Every read through them is
    /// null-conditional, so missing data leaves the bound properties null instead of throwing.
    /// </summary>
    public class MediaAboutMiniDocumentaryVM : ViewModelBase
    {
        #region Fields

        private IAlbumWalkTapFile _tapFile;
        /// <summary>
        /// Given person ids, returns persons keyed by id. Only the first entry's ToString is used,
        /// and a null or empty result sends the lookup on to the tap's own persons.
        /// </summary>
        private Func<string[], IDictionary<string, IPerson>> _getPersonByGuid;

        #endregion

        #region Properties
        public string AlbumName { get => Get<string>(); set => Set(value); }
        public string EventLocation { get => Get<string>(); set => Set(value); }
        public string EventDate { get => Get<string>(); set => Set(value); }
        public string EventDescription { get => Get<string>(); set => Set(value); }
        public string Narrators { get => Get<string>(); set => Set(value); }
        public string Interviewers { get => Get<string>(); set => Set(value); }
        public string RecordingLocation { get => Get<string>(); set => Set(value); }
        public string RecordingDate { get => Get<string>(); set => Set(value); }

        public bool IsBusy { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// False when no tap file was supplied.
        /// </summary>
        public bool IsValid => _tapFile?.IsValid ?? false;

        public IReadOnlyList<MiniDocItemVM> MiniDocItems
        {
            get => Get<IReadOnlyList<MiniDocItemVM>>();
            set => Set(value);
        }
        #endregion

        #region Events

        #endregion

        #region Commands
        public System.Windows.Input.ICommand CopyInfoCommand => CreateCommand(CopyInfoExecute);

        #endregion

        #region Constructors

        public MediaAboutMiniDocumentaryVM(IAlbumWalkTapFile tapFile, Func<string[], IDictionary<string, IPerson>> getPersonByGuid)
        {
            _tapFile = tapFile;
            _getPersonByGuid = getPersonByGuid;
            // Must be built before the load below, because name lookups fall back to this map.
            // ToDictionary throws on a duplicate or null Id, and a missing person list gives an
            // empty map.
            _tapFilePersons = _tapFile?.TapData?.Persons?.ToDictionary(b => b.Id, b => b) ?? new Dictionary<string, IAWTapPerson>();
            // The method awaits nothing, so every property is filled before the constructor
            // returns, and IsBusy is true only inside this call.
            LoadMiniDocItemsAsync();
        }

        #endregion

        private async void LoadMiniDocItemsAsync()
        {
            try
            {
                IsBusy = true;
                // Each ?? step skips only a null, so an empty Album.Name is shown as it is. The
                // chain runs album name, album title, event name, then the Untitled text.
                this.AlbumName = _tapFile?.Album?.Name ?? _tapFile?.Album?.AlbumTitle ?? _tapFile?.TapData?.TapFile?.Metadata?.EventName ?? GlobalStrings.Untitled;

                this.EventLocation = _tapFile?.TapData?.TapFile?.Metadata?.EventLocation?.ToString();
                this.EventDate = _tapFile?.TapData?.TapFile?.Metadata?.EventDate?.GetAWFormattedDateTime();
                this.EventDescription = _tapFile?.TapData?.TapFile?.Metadata?.EventDescription;
                // Each narrator shows its manually entered name when that is not blank, otherwise
                // the name resolved from its PersonID, which may be null.
                var narrators = _tapFile?.TapData?.TapFile?.Metadata?.Narrators?.Select(b => !string.IsNullOrWhiteSpace(b.ManuallyEnteredName) ? b.ManuallyEnteredName : GetFtmPersonNameStrByGuid(b.PersonID))?.ToList();

                if (narrators != null && narrators.Any())
                { 
                    // Blank or unresolved names are dropped before joining, e.g. Ann, null, Bob
                    // gives "Ann, Bob". If every name drops out the result is an empty string,
                    // while a missing or empty list leaves Narrators null.
                    this.Narrators = string.Join(", ", narrators.Where(b => !string.IsNullOrWhiteSpace(b)))?.Trim();
                }

                var interviewers = _tapFile?.TapData?.TapFile?.Metadata?.Interviewers?.Select(b => !string.IsNullOrWhiteSpace(b.ManuallyEnteredName) ? b.ManuallyEnteredName : GetFtmPersonNameStrByGuid(b.PersonID))?.ToList();

                if (interviewers != null && interviewers.Any())
                {
                    // Same rule as for narrators: blanks are removed and the rest are joined with
                    // a comma and space.
                    this.Interviewers = string.Join(", ", interviewers.Where(b => !string.IsNullOrWhiteSpace(b)))?.Trim();
                }

                this.RecordingLocation = _tapFile?.TapData?.TapFile?.Metadata?.RecordingLocation?.ToString();
                this.RecordingDate = _tapFile?.TapData?.TapFile?.Metadata?.RecordingDate?.GetAWFormattedDateTime();

                // Every spot gets an item here, skipped or not, in tap order. A missing spot list
                // leaves MiniDocItems null.
                this.MiniDocItems = _tapFile?.TapData?.TapFile?.Spots?.Select(spot =>
                {
                    MiniDocItemVM itemvm = new MiniDocItemVM();
                    // A null Radius counts as 0, so a spot without a positive radius is named with
                    // the narration text, or "" if that text is null, instead of its title.
                    if (spot.Radius.GetValueOrDefault() <= 0d)
                    {
                        itemvm.Name = GlobalStrings.Narration ?? "";
                    }
                    else
                    {
                        itemvm.Name = spot.Title;
                    }

                    var narratorsManuallyEnteredOrGuid = spot.Metadata?.Narrators?.Select(
                        b => !string.IsNullOrWhiteSpace(b.ManuallyEnteredName) ? b.ManuallyEnteredName : GetFtmPersonNameStrByGuid(b.PersonID))?.ToList();

                    if (narratorsManuallyEnteredOrGuid != null && narratorsManuallyEnteredOrGuid.Any())
                    {
                        // Unlike the album-level lists, this joined text is not trimmed.
                        itemvm.Narrators = string.Join(", ", narratorsManuallyEnteredOrGuid.Where(b => !string.IsNullOrWhiteSpace(b)));
                    }

                    var spotInterviewers = spot.Metadata?.Interviewers?.Select(b => !string.IsNullOrWhiteSpace(b.ManuallyEnteredName) ? b.ManuallyEnteredName : GetFtmPersonNameStrByGuid(b.PersonID))?.ToList();

                    if (spotInterviewers != null && spotInterviewers.Any())
                    {
                        itemvm.Interviewers = string.Join(", ", spotInterviewers.Where(b => !string.IsNullOrWhiteSpace(b)));
                    }

                    itemvm.RecordingLocation = spot.Metadata?.RecordingLocation?.ToString();
                    itemvm.RecordingDate = spot.Metadata?.RecordingDate?.GetAWFormattedDateTime();
                    itemvm.ObjectDescription = spot.ObjectDescription;
                    itemvm.RelationToNarrator = spot.RelationText;

                    return itemvm;
                })?.ToList();
            }
            finally
            {
                // In finally, so IsBusy is cleared even if reading the tap data or the lookup
                // delegate throws.
                IsBusy = false; 
            }
        }

        /// <summary>
        /// The delegate is asked first with a one-element array, and its first returned entry wins.
        /// Otherwise the tap's person list is searched, and null means no name was found.
        /// </summary>
        private string GetFtmPersonNameStrByGuid(string guid)
        {
            // A null or blank guid is passed to the delegate as it is; only the tap fallback
            // rejects it.
            var personDict = _getPersonByGuid?.Invoke(new[] { guid });

            if (personDict != null && personDict.Any()) 
            {
                return personDict.First().Value.ToString();
            }

            return GetPersonNameFromTap(guid);
        }

        #region TapFileInfo
        /// <summary>
        /// Tap persons keyed by Id. The constructor always assigns it, so it is never null
        /// afterwards.
        /// </summary>
        private Dictionary<string, IAWTapPerson> _tapFilePersons;

        private string GetPersonNameFromTap(string guid)
        {
            // A blank id returns null without touching the map, which also keeps TryGetValue from
            // throwing on a null key.
            if (!string.IsNullOrWhiteSpace(guid) && _tapFilePersons.TryGetValue(guid, out var tapperson)) // Does not have guid but has person from tap
            {
                return tapperson.Title;
            }

            return null;
        }


        #endregion

        /// <summary>
        /// Writes one "label value" line for each non-blank property in a fixed order, then a blank
        /// line, then each item's InfoText. InfoText already ends in a newline, so joining with
        /// another newline leaves an empty line between items.
        /// </summary>
        private void CopyInfoExecute()
        {
            string copytext = string.Empty;

            if (!String.IsNullOrWhiteSpace(this.AlbumName))
            { 
                copytext = GlobalStrings.LblAlbumName + " " + this.AlbumName + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.EventLocation))
            {
                copytext += GlobalStrings.LblEventLocation + " " + this.EventLocation + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.EventDate))
            {
                copytext += GlobalStrings.LblEventDate + " " + this.EventDate + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.EventDescription))
            {
                copytext += GlobalStrings.LblEventDescription + " " + this.EventDescription + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.Narrators))
            {
                copytext += GlobalStrings.LblNarrators + " " + this.Narrators + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.Interviewers))
            {
                copytext += GlobalStrings.LblInterviewers + " " + this.Interviewers + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.RecordingLocation))
            {
                copytext += GlobalStrings.LblRecordingLocation + " " + this.RecordingLocation + Environment.NewLine;
            }
            if (!String.IsNullOrWhiteSpace(this.RecordingDate))
            {
                copytext += GlobalStrings.LblRecordingDate + " " + this.RecordingDate + Environment.NewLine;
            }

            copytext += Environment.NewLine;

            // Any exception from building the item text or setting the clipboard is caught and
            // discarded, so the command gives no sign of failure.
            try
            { 
                if (MiniDocItems?.Any() == true)
                {
                    copytext += String.Join(Environment.NewLine, MiniDocItems.Select(b => b.InfoText));
                }

                System.Windows.Clipboard.SetText(copytext);
            }
            catch
            { 
            }
        }
    }

    /// <summary>
    /// Holds one spot's text, filled by MediaAboutMiniDocumentaryVM's load. Its plain
    /// auto-properties raise no change notifications.
    /// </summary>
    public class MiniDocItemVM
    {
        public string Name { get; set; }
        public string Narrators { get; set; }
        public string Interviewers { get; set; }
        public string RecordingLocation { get; set; }
        public string RecordingDate { get; set; }
        public string ObjectDescription { get; set; }
        public string RelationToNarrator { get; set; }

        /// <summary>
        /// True when at least one text field is not null, empty or whitespace.
        /// </summary>
        public bool IsNotEmpty
        {
            get
            {
                return (!string.IsNullOrWhiteSpace(Name)
                                        || !string.IsNullOrWhiteSpace(Narrators)
                                        || !string.IsNullOrWhiteSpace(Interviewers)
                                        || !string.IsNullOrWhiteSpace(RecordingLocation)
                                        || !string.IsNullOrWhiteSpace(RecordingDate)
                                        || !string.IsNullOrWhiteSpace(ObjectDescription)
                                        || !string.IsNullOrWhiteSpace(RelationToNarrator));
            }
        }

        /// <summary>
        /// Starts with the bare name as a heading line, then labelled lines for the name and each
        /// other non-blank field, each ending in a newline. An item with every field blank gives an
        /// empty string.
        /// </summary>
        public string InfoText
        {
            get
            {
                string copytext = string.Empty;

                if (!String.IsNullOrWhiteSpace(Name))
                {
                    copytext = Name + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(Name))
                {
                    copytext += GlobalStrings.LblName + " " + Name + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(Narrators))
                {
                    copytext += GlobalStrings.LblNarrators + " " + Narrators + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(Interviewers))
                {
                    copytext += GlobalStrings.LblInterviewers + " " + Interviewers + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(RecordingLocation))
                {
                    copytext += GlobalStrings.LblRecordingLocation + " " + RecordingLocation + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(RecordingDate))
                {
                    copytext += GlobalStrings.LblRecordingDate + " " + RecordingDate + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(ObjectDescription))
                {
                    copytext += GlobalStrings.LblObjectDescription + " " + ObjectDescription + Environment.NewLine;
                }
                if (!String.IsNullOrWhiteSpace(RelationToNarrator))
                {
                    copytext += GlobalStrings.LblRelationToNarrator + " " + RelationToNarrator + Environment.NewLine;
                }

                return copytext;
            }
        }
    }


    public static class DateTimeExtension
    {
        /// <summary>
        /// The date and the time both come from the same local-time value, and ToLocalTime treats
        /// an Unspecified-kind value as UTC. The date is encoded through SDNDate, wrapped in Date
        /// and formatted with the DateOutputFormatString setting, then the short time is appended
        /// after a space.
        /// </summary>
        public static string GetAWFormattedDateTime(this DateTime dateTime)
        {
            var time = dateTime.ToLocalTime().ToShortTimeString();

            string sdndate = TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode(dateTime.ToLocalTime())).ToString(FTM.Shared.Settings.Default.DateOutputFormatString) + " " + time;

            return sdndate;
        }
    }
}
