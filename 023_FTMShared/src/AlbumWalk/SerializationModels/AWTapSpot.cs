/*
 * Models one spot of a TAP data file: a marked region given by type, center and radius. Through
 * ReferencedID it points at a person or an object of the same file, and it carries optional
 * narration metadata and audio fragments. Most JSON-bound members are plain properties; the
 * display members are computed again on each read. ReferencedPerson and ReferencedObject search
 * the owning IAWTapDataJSON, so DataJson must be assigned before Title, NickName or
 * ObjectDescription can draw on them. Id is not read from JSON; it is built lazily from PlayIndex,
 * so PlayIndex should be set before Id is first read.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.AlbumWalk.SerializationModels {
    public class AWTapSpot : IAWTapSpot {
        #region IAWTapSpot implementation

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "center")]
        public string Center { get; set; }

        [JsonProperty(PropertyName = "radius")]
        public double? Radius { get; set; }

        [JsonProperty(PropertyName = "skipped")]
        public bool Skipped { get; set; }

        [JsonProperty(PropertyName = "referencedID")]
        public string ReferencedID { get; set; }

        [JsonProperty(PropertyName = "metadata")]
        public IAWTapSpotMetadata Metadata { get; set; }

        [JsonProperty(PropertyName = "transcriptionFilename")]
        public string TranscriptionFilename { get; set; }

        [JsonProperty(PropertyName = "localName")]
        public IAWTapLocalSpotName LocalName { get; set; }

        /// <summary>
        /// Starts as an empty sequence so callers can enumerate it without a null check. The JSON
        /// constructor keeps this default when the file has no fragments.
        /// </summary>
        [JsonProperty(PropertyName = "mediaFragments")]
        public IEnumerable<IAWTapAudioFragment> MediaFragments { get; set; } = Enumerable.Empty<IAWTapAudioFragment>();

        private string _id;
        [JsonIgnore]
        public string Id {
            get {
                // Generated on first read and then kept: PlayIndex 3 gives "3_" followed by a new
                // GUID. Changing PlayIndex afterwards does not change an Id that already exists.
                return _id ?? (_id = $"{PlayIndex}_{Guid.NewGuid()}");
            }
            set {
                _id = value;
            }
        }

        /// <summary>
        /// Used for displaying in the media list.
        /// </summary>
        [JsonIgnore]
        public string Title {
            get {
                // The local short name wins. Only null, not an empty string, moves on to the
                // referenced person's title and then to GlobalStrings.Untitled.
                var result = LocalName?.ShortName;
                if (result == null) {
                    result = ReferencedPerson?.Title;
                }

                if (result == null) {
                    result = GlobalStrings.Untitled;
                }

                return result;
            }
        }

        /// <summary>
        /// This is used when formatting text.
        /// </summary>
        [JsonIgnore]
        public string NickName {
            get {
                var person = ReferencedPerson;
                // Uses the local nickname first, then the referenced person's nickname. The result
                // is null when neither is set.
                return LocalName?.Nick ?? person?.NickName;
            }
        }

        [JsonIgnore]
        public string RelationText {
            get {
                var metadata = Metadata;
                var narrators = metadata?.Narrators;
                // Narrators with a null or empty Relation are dropped. Relations "mother" and
                // "uncle" give "mother, uncle".
                var relations = narrators?
                                .Where(a => !string.IsNullOrEmpty(a.Relation))
                                .Select(a => a.Relation)
                                .ToArray();
                // Gives null rather than an empty string when there is no metadata, no narrator
                // list, or no non-empty relation.
                if (relations == null || !relations.Any()) {
                    return null;
                }

                // This second filter drops only whitespace-only relations. If every relation is
                // whitespace, the result is an empty string, not null.
                return string.Join(", ", relations.Where(a => !string.IsNullOrWhiteSpace(a)));
            }
        }

        [JsonIgnore]
        public int PlayIndex { get; set; }

        [JsonIgnore]
        public string ObjectDescription {
            get {
                // The linked object's description takes precedence over the local additional
                // description.
                return ReferencedObject?.ObjectDescription ?? LocalName?.AdditionalDescription;
            }
        }

        /// <summary>
        /// This field and the ReferencedObject property are mutually exclusive, so the spot will
        /// have exactly one or the other.
        /// </summary>
        [JsonIgnore]
        public IAWTapPerson ReferencedPerson {
            get {
                // Searches Persons on every read, comparing each Id to ReferencedID without regard
                // to case. The first match wins; the result is null when DataJson or Persons is
                // missing or nothing matches.
                return DataJson?.Persons?
                        .FirstOrDefault(a => StringComparer.OrdinalIgnoreCase.Equals(a.Id, ReferencedID));
            }
        }

        /// <summary>
        /// This field and the ReferencedPerson property are mutually exclusive, so the spot will
        /// have exactly one or the other.
        /// </summary>
        [JsonIgnore]
        public IAWTapObject ReferencedObject {
            get {
                // Same first-match, case-insensitive lookup as ReferencedPerson, but over the
                // Objects list.
                return DataJson?.Objects?
                        .FirstOrDefault(a => StringComparer.OrdinalIgnoreCase.Equals(a.Id, ReferencedID));
            }
        }

        private IAWTapDataJSON _dataJson;
        [JsonIgnore]
        public IAWTapDataJSON DataJson { get => _dataJson; set => _dataJson = value; }
        [JsonIgnore]
        public IList<string> MediaIdList { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "citationText")]
        public string CitationText { get; set;}
        [JsonIgnore]
        [JsonProperty(PropertyName = "removed")]
        public bool Removed { get; set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "SyncableMediaPrefix|primaryMedia")]
        public string SyncableMediaPrefixPrimaryMedia { get; set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "SyncableMediaPrefix|originalMedia")]
        public string SyncableMediaPrefixOriginalMedia { get; set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "SyncableMediaPrefix|additionalMedia")]
        public string SyncableMediaPrefixAdditionalMedia { get; set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "SyncableMediaPrefix|ftmUnique")]
        public string SyncableMediaPrefixFtmUnique { get; set; }

        [JsonIgnore]
        public string ServerId { get; set; }

        #endregion IAWTapSpot implementation

        /// <summary>
        /// Newtonsoft.Json cannot create the interface-typed properties itself, so it passes
        /// concrete types through these parameters. A missing mediaFragments becomes an empty
        /// sequence.
        /// </summary>
        [JsonConstructor]
        internal AWTapSpot(
            AWTapSpotMetadata metadata,
            IEnumerable<AWTapAudioFragment> mediaFragments,
            AWTapLocalSpotName localName)
            : this() {
            this.Metadata = metadata;
            var mediaFragmentsIn = mediaFragments;
            this.MediaFragments = mediaFragmentsIn ?? Enumerable.Empty<IAWTapAudioFragment>();
            this.LocalName = localName;
        }

        /// <summary>
        /// This constructor must be declared explicitly because the default constructor is hidden by
        /// the explicit constructor, since we specify properties first.
        /// </summary>
        public AWTapSpot() {
        }
    }
}
