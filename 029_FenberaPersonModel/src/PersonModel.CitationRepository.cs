/*
 * Repository entity for citations, identified only by its Gid, with contact details and a call
 * number carried as optional strings under short JSON keys. Setting Gid reports the before and
 * after hash to each registered callback with its container, since Equals and GetHashCode depend
 * on Gid alone. Overlay fills in fields from another repository wherever that one has a non-null
 * value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class CitationRepository : EntityBase, IIdentifiedAsset, IHashCodeChangedNotification
    {
        public CitationRepository()
        {
        }

        /// <summary>
        /// Both constructors route through the Gid setter; with no callbacks registered yet,
        /// nothing is notified.
        /// </summary>
        public CitationRepository(FenberaRecordRepositoryGID gid)
        {
            Gid = gid;
        }

        public CitationRepository(UserRepositoryGID gid)
        {
            Gid = gid;
        }

        [JsonProperty(PropertyName = "adr", NullValueHandling = NullValueHandling.Ignore)]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "cn", NullValueHandling = NullValueHandling.Ignore)]
        public string CallNumber { get; set; }

        [JsonProperty(PropertyName = "eml", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        private GID _gid;
        [JsonProperty(PropertyName = "gid")]
        public GID Gid
        {
            get { return _gid; }
            set
            {
                // Captured before the assignment because GetHashCode reads Gid; a null Gid gives
                // 0, so setting the first Gid reports 0 as the old hash.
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

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "note", NullValueHandling = NullValueHandling.Ignore)]
        public string Note { get; set; }

        [JsonProperty(PropertyName = "ph", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "refn", NullValueHandling = NullValueHandling.Ignore)]
        public string Refn { get; set; }

        /// <summary>
        /// Only the seven string fields are merged, each keeping its current value when the
        /// source's is null; Gid is never copied, and the update state is merged by EntityBase
        /// afterwards.
        /// </summary>
        public override void Overlay(EntityBase from)
        {
            CitationRepository fromCitationRepository = from as CitationRepository;
            if (fromCitationRepository != null)
            {
                Address = fromCitationRepository.Address ?? Address;
                CallNumber = fromCitationRepository.CallNumber ?? CallNumber;
                Email = fromCitationRepository.Email ?? Email;
                Name = fromCitationRepository.Name ?? Name;
                Note = fromCitationRepository.Note ?? Note;
                Phone = fromCitationRepository.Phone ?? Phone;
                Refn = fromCitationRepository.Refn ?? Refn;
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

            // If parameter cannot be cast to CitationRepository return false.
            CitationRepository repository = obj as CitationRepository;
            if ((object)repository == null)
            {
                return false;
            }

            // Identity is the Gid alone, matching GetHashCode, so two repositories with different
            // names but the same Gid are equal.
            return Gid == repository.Gid;
        }

        public override int GetHashCode()
        {
            return Gid != null ? Gid.GetHashCode() : 0;
        }


        List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;
        /// <summary>
        /// Duplicates are stored as separate entries, and each fires on every Gid change.
        /// </summary>
        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback == null)
                _idChangedCallback = new List<Tuple<IdentiferChangedCallback, object>>();
            _idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }

        /// <summary>
        /// Removes at most one entry equal by value to the given pair; nothing happens when no list
        /// exists yet or container is null.
        /// </summary>
        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
            if (_idChangedCallback != null && container != null)
                _idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
        }
    }
}
