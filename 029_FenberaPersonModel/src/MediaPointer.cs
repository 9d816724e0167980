/*
 * Models a pointer to a media item by string Id, with confidence, coordinates, a media type and an
 * optional tree GID, serialized under short JSON keys. The hash rests on Id alone, so the Id
 * setter reports the old and new hash to every registered container callback, letting holders
 * re-index the pointer. The media type is kept as a string with a lazily parsed enum cache that
 * the string setter clears.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class MediaPointer : EntityBase, IHashCodeChangedNotification
    {
        private string _id;
        private List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;
        private MediaType? _type;
        private string _typeString;

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                var other = obj as MediaPointer;
                if (other == null)
                {
                    return false;
                }

                // Type, TreeGid and CloneObjectId take no part in the comparison; equal pointers
                // share an Id and so hash alike.
                if (Id == other.Id && Confidence == other.Confidence && Coordinates == other.Coordinates)
                {
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null Id hashes to 0, so all pointers without an Id fall into the same bucket.
            if (Id == null)
            {
                return 0;
            }
            return Id.GetHashCode();
        }

        public override void Overlay(EntityBase from)
        {
            var m = from as MediaPointer;
            if (m != null)
            {
                Confidence = m.Confidence ?? Confidence;
                Coordinates = m.Coordinates ?? Coordinates;
                // A null in the source keeps the current value, and Id, TreeGid and CloneObjectId
                // are not copied here. Assigning TypeString also clears the cached type.
                TypeString = m.TypeString ?? TypeString;
            }
            base.Overlay(from);
        }

        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback != null && container != null)
            {
                // Needs the same callback and container pair that was registered; a null container
                // does nothing.
                _idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
            }
        }

        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback == null)
            {
                _idChangedCallback = new List<Tuple<IdentiferChangedCallback, object>>();
            }

            // Duplicates are kept, so a pair added twice is called twice for each change.
            _idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }

        [JsonProperty(PropertyName = "coid", NullValueHandling = NullValueHandling.Ignore)]
        public string CloneObjectId { get; set; }

        [JsonProperty(PropertyName = "c", NullValueHandling = NullValueHandling.Ignore)]
        public int? Confidence { get; set; }

        [JsonProperty(PropertyName = "coord", NullValueHandling = NullValueHandling.Ignore)]
        public string Coordinates { get; set; }
        
        [JsonProperty(PropertyName = "id")]
        public string Id
        {
            get
            {
                return _id;
            }
        
            set
            {
                // Read before the change so each callback receives the old hash and then the new
                // one, e.g. 0 and then the Id's hash when an Id is first assigned after
                // registration.
                int hash = GetHashCode();
                _id = value;
                if (_idChangedCallback != null)
                {
                    foreach (var ic in _idChangedCallback)
                    {
                        ic.Item1(ic.Item2, hash, GetHashCode());
                    }
                }
            }
        }

        [JsonProperty(PropertyName = "tgid", NullValueHandling = NullValueHandling.Ignore)]
        public GID TreeGid { get; set; }
        
        [JsonIgnore]
        public MediaType Type
        {
            get
            {
                // Parses TypeString on first read and caches the result until TypeString changes.
                return (MediaType)(_type ??
                       (_type = EnumHelper.ToEnum<MediaType>(TypeString)));
            }
            set
            {
                TypeString = EnumHelper.ToEnumString(value);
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
