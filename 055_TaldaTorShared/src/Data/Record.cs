/*
 * Holds one record's people, its focus person and its clans. It also holds managers for citations,
 * repositories, sources, media and thumbnails, each created on first access. Clans is a plain
 * array that AddClan replaces with a copy one element longer, and each new clan starts with the
 * focus person as a member in role "I". GetRole and GetClans look a person up by scanning the
 * members of every clan.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Migration;

namespace TaldaTor.Shared.Data
{
    public class Record : IMediaContainer, ICitationContainer
    {
        private MyCacheBasedPersonManager _people;
        private PersonID _focusPerson;
        private Clan[] _clans;
        private string _moniker;
        /// <summary>
        /// Lazy delays building the thumbnail manager until ThumbnailManager is first read; the
        /// default Lazy mode builds it only once even under concurrent access.
        /// </summary>
        private readonly Lazy<LazyThumbnailManager> _lazyThumbnaiManager;
        private CitationManager _citations;
        private RepositoryManager _repositories;
        private SourceManager _sources;
        private MediaManager _media;

        public Record() 
        { 
            // Starting with an empty array lets AddClan read Length and lets GetRole and GetClans
            // enumerate without a null check.
            _clans = new Clan[] {}; 

            _lazyThumbnaiManager = new Lazy<LazyThumbnailManager>(() => new LazyThumbnailManager());
        }

        public LazyThumbnailManager ThumbnailManager
        {
            get { return _lazyThumbnaiManager.Value; }
        }
        /// <summary>
        /// Chains to the parameterless constructor so the clan array and the lazy thumbnail manager
        /// are set up here too.
        /// </summary>
        public Record(PersonID focusPerson) : this()
        {
            _focusPerson = focusPerson;
        }

        public string ID
        {
            get { return _moniker; }
            set { _moniker = value; }
        }

        public Clan[] Clans
        {
            get { return _clans; }
            set { _clans = value; }
        }

        public Clan AddClan()
        {
            // The array grows by one on each call: with 2 clans a 3-slot array is made, the old
            // clans are copied into slots 0 and 1, and the new clan goes in slot 2.
            Clan[] newClans = new Clan[_clans.Length + 1];
            _clans.CopyTo(newClans, 0);
            Clan newClan = new Clan();
            newClan.AddMember(new ClanMember("I", _focusPerson));
            newClans[newClans.Length - 1] = newClan;
            _clans = newClans;
            return newClan;
        }

        public MyCacheBasedPersonManager People
        {
            // The manager is created on first access as a GenericPersonManager and reused after
            // that.
            get { if (_people == null) _people = new GenericPersonManager(); return _people; }
        }

        public IPerson FocusPerson
        {
            // The person is looked up by the stored ID on every read. The setter keeps only
            // value.ID, so a null value throws NullReferenceException.
            get { return People.Get(_focusPerson); }
            set { this._focusPerson = value.ID; }
        }

        public string GetRole(PersonID id)
        {
            // Returns the role from the first match, scanning clans in array order. A person in
            // several clans gets the role from the earliest clan.
            foreach (Clan clan in _clans)
            {
                foreach (ClanMember member in clan.Members)
                {
                    if (member.Person == id) return member.Role;
                }
            }
            return "";  // Shouldn't happen
        }

        public Clan[] GetClans(PersonID id)
        {
            // A fresh array is returned each time, and it is empty when the person is in no clan.
            List<Clan> ret = new List<Clan>();
            foreach (Clan clan in _clans)
            {
                if (clan.FindMember(id) != null)
                {
                    ret.Add(clan);
                }
            }
            return ret.ToArray();
        }

        #region ICitationContainer Members
        public CitationManager Citations
        {
            // Created on first access and reused afterwards; the other managers below follow the
            // same pattern.
            get { return _citations ?? (_citations = new GenericCitationManager()); }
        }
        #endregion

        #region ISourceContainer Members
        public RepositoryManager Repositories
        {
            get { return _repositories ?? (_repositories = new GenericRepositoryManager()); }
        }

        public SourceManager Sources
        {
            get { return _sources ?? (_sources = new GenericSourceManager()); }
        }
        #endregion

        #region IMediaContainer Members
        public MediaManager Media
        {
            get { return _media ?? (_media = new GenericMediaManager()); }
        }
        #endregion
    }
}
