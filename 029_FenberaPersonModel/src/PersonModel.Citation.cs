/*
 * Citation entity whose identity is its Gid: Equals and GetHashCode both use only that value.
 * Because the hash changes when Gid is reassigned, the Gid setter reports the old and new hash to
 * every callback registered through SetIdentifierChangedCallback, passing each one the container
 * object it was registered with. Overlay copies non-null descriptive fields from another citation
 * and merges media, leaving Gid as it is.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class Citation : EntityBase, IIdentifiedAsset, IHashCodeChangedNotification
    {
        public Citation()
        {
        }

        /// <summary>
        /// Assigns through the Gid setter; no callbacks exist yet during construction, so nothing
        /// is notified.
        /// </summary>
        public Citation(RecordGID gid)
        {
            Gid = gid;
        }

        public Citation(UserCitationGID gid)
        {
            Gid = gid;
        }

        [JsonProperty(PropertyName = "d", NullValueHandling = NullValueHandling.Ignore)]
        public string Date { get; set; }

        private GID _gid;
        [JsonProperty(PropertyName = "gid")]
        public GID Gid
        {
            get { return _gid; }
            set
            {
                // The hash must be read before the field changes, since GetHashCode derives from
                // Gid; callbacks run on every assignment, even when the old and new hash are
                // equal.
                int preHashCode = GetHashCode();
                _gid = value;
                if (_idChangedCallback != null)
                {
                    foreach (Tuple<IdentiferChangedCallback, object> tuple in _idChangedCallback)
                    {
                        tuple.Item1(tuple.Item2, preHashCode, GetHashCode());
                    }
                }
            }
        }

        [JsonProperty(PropertyName = "iid", NullValueHandling = NullValueHandling.Ignore)]
        public string ImageId { get; set; }

        private Set<MediaPointer> _media;
        [JsonProperty(PropertyName = "mp")]
        public Set<MediaPointer> Media
        {
            // There is no setter, so the set is only ever created here, and changes made through
            // it, such as Overlay's merge, act on that one instance.
            get { return _media ?? (_media = new Set<MediaPointer>()); }
        }
        public bool ShouldSerializeMedia()
        {
            return _media != null && _media.Count > 0;
        }

        [JsonProperty(PropertyName = "ogid", NullValueHandling = NullValueHandling.Ignore)]
        public GID OriginGid { get; set; }

        [JsonProperty(PropertyName = "oi", NullValueHandling = NullValueHandling.Ignore)]
        public string OtherInfo { get; set; }

        [JsonProperty(PropertyName = "pgid", NullValueHandling = NullValueHandling.Ignore)]
        public GID PersonGid { get; set; }

        [JsonProperty(PropertyName = "sgid", NullValueHandling = NullValueHandling.Ignore)]
        public GID SourceGid { get; set; }

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "trans", NullValueHandling = NullValueHandling.Ignore)]
        public string Transcription { get; set; }

        [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Ignore)]
        public string WebAddress { get; set; }

        /// <summary>
        /// Non-null values from the source win, for example a source Title of null keeps this
        /// Title; Media is merged rather than replaced.
        /// </summary>
        public override void Overlay(EntityBase from)
        {
            Citation fromCitation = from as Citation;
            if (fromCitation != null)
            {
                Date = fromCitation.Date ?? Date;
                ImageId = fromCitation.ImageId ?? ImageId;
                OriginGid = fromCitation.OriginGid ?? OriginGid;
                OtherInfo = fromCitation.OtherInfo ?? OtherInfo;
                PersonGid = fromCitation.PersonGid ?? PersonGid;
                SourceGid = fromCitation.SourceGid ?? SourceGid;
                Title = fromCitation.Title ?? Title;
                Transcription = fromCitation.Transcription ?? Transcription;
                WebAddress = fromCitation.WebAddress ?? WebAddress;
                Media.Overlay(fromCitation.Media);
            }
            base.Overlay(from);
        }

        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to Citation return false.
            Citation cit = obj as Citation;
            if ((object)cit == null)
            {
                return false;
            }

            // Citations compare by Gid alone, which keeps Equals consistent with GetHashCode; a
            // null Gid hashes to 0.
            return Gid == cit.Gid;
        }

        public override int GetHashCode()
        {
            return Gid != null ? Gid.GetHashCode() : 0;
        }


        List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;
        /// <summary>
        /// Appends without checking for an existing pair, so registering the same callback and
        /// container twice makes it fire twice per Gid change.
        /// </summary>
        public void SetIdentifierChangedCallback(object container,IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback == null)
                _idChangedCallback = new List<Tuple<IdentiferChangedCallback, object>>();
            _idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback,container));
       }

        /// <summary>
        /// Tuple compares its items by value, so a freshly built pair matches a stored one and
        /// List.Remove deletes the first match only; a null container makes the call do nothing.
        /// </summary>
        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback != null && container != null)
                _idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }
    }
}
