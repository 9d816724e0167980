/*
 * Source entity for citations: publication details, an optional collection id, and RepositoryGid,
 * a further GID. Like the other identified citation types, equality and hashing use only Gid, and
 * the Gid setter tells each registered callback the hash before and after the change together with
 * the container it was registered for. Overlay copies every non-null field from another source and
 * leaves Gid alone.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class CitationSource : EntityBase, IIdentifiedAsset, IHashCodeChangedNotification
    {
        public CitationSource()
        {
        }

        /// <summary>
        /// Either GID subtype is assigned through the Gid setter; no callback can be registered
        /// before the constructor finishes.
        /// </summary>
        public CitationSource(RecordSourceGID gid)
        {
            Gid = gid;
        }

        public CitationSource(UserSourceGID gid)
        {
            Gid = gid;
        }

        [JsonProperty(PropertyName = "auth", NullValueHandling = NullValueHandling.Ignore)]
        public string Author { get; set; }

        [JsonProperty(PropertyName = "cn", NullValueHandling = NullValueHandling.Ignore)]
        public string CallNumber { get; set; }

        [JsonProperty(PropertyName = "cid", NullValueHandling = NullValueHandling.Ignore)]
        public int? CollectionId { get; set; }

        private GID _gid;
        [JsonProperty(PropertyName = "gid")]
        public GID Gid
        {
            get { return _gid; }
            set
            {
                // Read first because the hash depends on Gid; each callback receives its
                // container, the old hash and the new one, in registration order.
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

        [JsonProperty(PropertyName = "note", NullValueHandling = NullValueHandling.Ignore)]
        public string Note { get; set; }

        [JsonProperty(PropertyName = "pubd", NullValueHandling = NullValueHandling.Ignore)]
        public string PublishDate { get; set; }

        [JsonProperty(PropertyName = "pub", NullValueHandling = NullValueHandling.Ignore)]
        public string Publisher { get; set; }

        [JsonProperty(PropertyName = "publ", NullValueHandling = NullValueHandling.Ignore)]
        public string PublishLocation { get; set; }

        [JsonProperty(PropertyName = "refn", NullValueHandling = NullValueHandling.Ignore)]
        public string Refn { get; set; }

        [JsonProperty(PropertyName = "rgid", NullValueHandling = NullValueHandling.Ignore)]
        public GID RepositoryGid { get; set; }

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Nullable fields merge the same way as strings: a source CollectionId of null keeps the
        /// current one, while a source value of 5 replaces it. RepositoryGid is replaced only by a
        /// non-null source GID.
        /// </summary>
        public override void Overlay(EntityBase from)
        {
            CitationSource fromCitationSource = from as CitationSource;
            if (fromCitationSource != null)
            {
                Author = fromCitationSource.Author ?? Author;
                CallNumber = fromCitationSource.CallNumber ?? CallNumber;
                CollectionId = fromCitationSource.CollectionId ?? CollectionId;
                Note = fromCitationSource.Note ?? Note;
                PublishDate = fromCitationSource.PublishDate ?? PublishDate;
                PublishLocation = fromCitationSource.PublishLocation ?? PublishLocation;
                Publisher = fromCitationSource.Publisher ?? Publisher;
                Refn = fromCitationSource.Refn ?? Refn;
                RepositoryGid = fromCitationSource.RepositoryGid ?? RepositoryGid;
                Title = fromCitationSource.Title ?? Title;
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

            // If parameter cannot be cast to CitationSource return false.
            CitationSource s = obj as CitationSource;
            if ((object)s == null)
            {
                return false;
            }

            // Compares Gid only, so sources with identical titles but different Gids are unequal;
            // this must stay in step with GetHashCode for hash-based sets.
            return Gid == s.Gid;
        }

        public override int GetHashCode()
        {
            return Gid != null ? Gid.GetHashCode() : 0;
        }

        List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;
        /// <summary>
        /// The pair is stored as (callback, container) and is never deduplicated.
        /// </summary>
        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback == null)
                _idChangedCallback = new List<Tuple<IdentiferChangedCallback, object>>();
            _idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }

        /// <summary>
        /// Matching is by value on both the callback and the container, so the same delegate and
        /// object must be passed as at registration; only the first match is removed.
        /// </summary>
        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback != null && container != null)
                _idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }
    }
}
