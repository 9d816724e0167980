/*
 * Models a pointer to a piece of evidence identified by a GID, with an optional citation,
 * confidence, coordinates and quality, serialized under short JSON keys. Its evidence type is
 * cached in _type and can come from three places: the Type setter, the serialized TypeString, or a
 * derivation from the GID's kind. The hash depends only on the Gid. For that reason the Gid setter
 * passes the old and new hash to every registered container callback, so a hashed collection
 * holding this pointer can re-file it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class EvidencePointer: EntityBase, IIdentifiedAsset, IHashCodeChangedNotification
    {
        private GID _gid;
        /// <summary>
        /// Each entry pairs a callback with the container object handed back to it when it fires;
        /// the list is created on the first registration.
        /// </summary>
        private List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;
        private EvidenceType? _type;
        private string _typeString;

        public EvidencePointer() { }

        /// <summary>
        /// Derives Type from the GID, but the Type setter also stores the type string, so later
        /// reads of Type parse that string rather than looking at the Gid again.
        /// </summary>
        internal EvidencePointer(GID gid)
        {
            _gid = gid;
            Type = GetEvidenceType(Gid);
        }

        public EvidencePointer(RecordGID gid)
        {
            _gid = gid;
            Type = EvidenceType.Record;
        }

        public EvidencePointer(UserCitationGID gid)
        {
            _gid = gid;
            Type = EvidenceType.UserCitation;
        }

        public EvidencePointer(TreePersonGID gid, EvidenceType type)
        {
            _gid = gid;
            Type = type;
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                var other = obj as EvidencePointer;
                if (other == null)
                {
                    return false;
                }

                // Compares Gid, Confidence, Coordinates and CitationGid; Quality and Type play no
                // part. Equal pointers therefore share a Gid and hash alike.
                if (Gid == other.Gid && Confidence == other.Confidence && Coordinates == other.Coordinates && CitationGid == other.CitationGid)
                {
                    return true;
                }
            }

            return false;
        }

        private EvidenceType GetEvidenceType(GID gid)
        {
            if (gid == null)
            {
                return EvidenceType.Unknown;
            }

            // The checks run in this order, so a GID passing more than one test is classed as
            // UserCitation before Record, and Record before Person; a null or unmatched GID gives
            // Unknown.
            if (gid.IsUserCitationGID())
            {
                return EvidenceType.UserCitation;
            }

            if (gid.IsRecordGID())
            {
                return EvidenceType.Record;
            }

            if (gid.IsMemberTreePersonGID() || gid.IsBigTreePersonGID())
            {
                return EvidenceType.Person;
            }

            return EvidenceType.Unknown;
        }

        public override int GetHashCode()
        {
            if(Gid != null)
            {
                return Gid.GetHashCode();
            }
            return 0;
        }

        public override void Overlay(EntityBase from)
        {
            var rp = from as EvidencePointer;
            if (rp != null)
            {
                // Each field is replaced only when the source holds a value, so nulls in the
                // source never erase data here. Clearing _type keeps _typeString, so Type is next
                // re-parsed from this object's own string.
                CitationGid = rp.CitationGid ?? CitationGid;
                Confidence = rp.Confidence ?? Confidence;
                Coordinates = rp.Coordinates ?? Coordinates;
                Quality = rp.Quality ?? Quality;
                _type = null;
            }
            base.Overlay(from);
        }

        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback != null && container != null)
            {
                // Removal matches the tuple by both callback and container, so it needs the same
                // pair that was registered; a null container does nothing.
                _idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
            }
        }

        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback == null)
            {
                _idChangedCallback = new List<Tuple<IdentiferChangedCallback,object>>();
            }

            // Duplicates are not filtered, so registering the same pair twice makes that callback
            // fire twice per Gid change.
            _idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }

        [JsonProperty(PropertyName = "cgid", NullValueHandling = NullValueHandling.Ignore)]
        public GID CitationGid { get; set; }

        [JsonProperty(PropertyName = "c", NullValueHandling = NullValueHandling.Ignore)]
        public int? Confidence { get; set; }

        [JsonProperty(PropertyName = "coord", NullValueHandling = NullValueHandling.Ignore)]
        public string Coordinates { get; set; }
        
        [JsonProperty(PropertyName = "gid")]
        public GID Gid
        {
            get
            {
                return _gid;
            }
        
            set
            {
                // The hash is read before the assignment so callbacks get the old value first;
                // e.g. moving from a null Gid passes 0 as the old hash and the new Gid's hash as
                // the new one.
                int hash = GetHashCode();
                _gid = value;
                if (_idChangedCallback != null)
                {
                    foreach (var ic in _idChangedCallback)
                    {
                        ic.Item1(ic.Item2, hash, GetHashCode());
                    }
                }
                // Dropping the cache makes Type rebuild it on its next read, from _typeString if
                // one is set, otherwise from the new Gid.
                _type = null;
            }
        }

        [JsonProperty(PropertyName = "q", NullValueHandling = NullValueHandling.Ignore)]
        public int? Quality { get; set; }

        [JsonIgnore]
        public EvidenceType Type
        {
            get
            {
                if (!_type.HasValue)
                {
                    // Resolved lazily; the cache is cleared by the Gid and TypeString setters and
                    // by Overlay.
                    _type = _typeString != null ? EnumHelper.ToEnum<EvidenceType>(_typeString) : GetEvidenceType(Gid);
                }
                return _type.Value;
            }
            set
            {
                _typeString = EnumHelper.ToEnumString(value);
                _type = value;
            }
        }

        [JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
        public string TypeString
        {
            get
            {
                return _typeString;
            }
            set
            {
                _typeString = value;
                _type = null;
            }
        }
    }
}
