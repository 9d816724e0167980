/*
 * Models a tree with a GID, descriptive settings, dates and a list of memberships, serialized
 * under short JSON keys. Equality and hashing use only the Gid, so the Gid setter reports the old
 * and new hash to registered container callbacks, letting holders re-file the tree. Overlay merges
 * non-null settings from another tree and passes both member lists on to their own Overlay. The
 * member list is written to JSON only when it holds entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenbera.PersonModel
{
    public class Tree: Asset, IIdentifiedAsset, IHashCodeChangedNotification
    {
        private GID _gid;
        private List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;
        private List<TreeMembership> _membership;

        public Tree() { }

        public Tree(BigTreeGID gid)
        {
            // No callbacks can be registered yet, so no notifications fire during construction.
            Gid = gid;
        }

        public Tree(MemberTreeGID gid)
        {
            Gid = gid;
        }

        /// <summary>
        /// No Gid is set, so such a tree hashes to 0 until one is assigned.
        /// </summary>
        public Tree(string name, int locale)
        {
            this.Name = name;
            Locale = locale;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Tree other = obj as Tree;
            if (other == null)
            {
                return false;
            }

            // Only the Gid counts; the name, members and dates are ignored.
            return Gid == other.Gid;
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
            var rp = from as Tree;
            if (rp != null)
            {
                Description = rp.Description ?? Description;
                // Each setting is replaced only by a non-null source value; CreatedDate,
                // ModifiedDate and Gid are not copied here.
                Index = rp.Index ?? Index;
                Locale = rp.Locale ?? Locale;
                this.Name = rp.Name ?? this.Name;
                OwnerId = rp.OwnerId ?? OwnerId;
                PartnerId = rp.PartnerId ?? PartnerId;
                Public = rp.Public ?? Public;
                // Reading Members on both trees creates empty lists where none were set before
                // they are passed to Overlay.
                Members.Overlay(rp.Members);
            }
            base.Overlay(from);
        }

        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback != null && container != null)
            {
                // Removal needs the same callback and container pair that was registered; a null
                // container does nothing.
                _idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
            }
        }

        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback == null)
            {
                _idChangedCallback = new List<Tuple<IdentiferChangedCallback,object>>();
            }

            // There is no duplicate check, so a repeated registration repeats the calls.
            _idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }

        [JsonProperty(PropertyName = "cd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime? CreatedDate { get; set; }

        [JsonProperty(PropertyName = "desc", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "gid")]
        public GID Gid
        {
            get
            {
                return _gid;
            }
        
            set
            {
                // The old hash is taken before the assignment; each callback then receives its
                // container, the old hash and the new one.
                int hash = GetHashCode();
                _gid = value;
                if (_idChangedCallback != null)
                {
                    foreach (var ic in _idChangedCallback)
                    {
                        ic.Item1(ic.Item2, hash, GetHashCode());
                    }
                }
            }
        }

        [JsonProperty(PropertyName = "idx", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Index { get; set; }

        [JsonProperty(PropertyName = "lcid", NullValueHandling = NullValueHandling.Ignore)]
        public int? Locale { get; set; }

        [JsonProperty(PropertyName = "members")]
        public List<TreeMembership> Members
        {
            // The first read stores a new empty list, and assigning null resets it.
            get { return _membership ?? (_membership = new List<TreeMembership>()); }
            set {_membership = value;}
        }
        
        [JsonProperty(PropertyName = "md", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime? ModifiedDate { get; set; }

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "own", NullValueHandling = NullValueHandling.Ignore)]
        public string OwnerId { get; set; }

        [JsonProperty(PropertyName = "partnerid", NullValueHandling = NullValueHandling.Ignore)]
        public int? PartnerId { get; set; }

        [JsonProperty(PropertyName = "pub", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Public { get; set; }

        /// <summary>
        /// Newtonsoft.Json calls this by name before writing Members. It reads the field directly,
        /// so a list that was never set is neither created nor written, and an empty list is
        /// skipped as well.
        /// </summary>
        public bool ShouldSerializeMembers()
        {
            return _membership != null && _membership.Count > 0;
        }
    }
}
