/*
 * Groups clan members and, on first access to Facts, builds a fact manager whose create and delete
 * callbacks turn fact data into Fact objects and register them by ID. Each clan takes the next
 * number from a static counter as its ID. Facts created without a valid ID get IDs counted down
 * from a second static counter shared by all clans. Members keep insertion order and are handed
 * out only as array copies.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Clan : IFactContainer
    {
        #region Class Members

        private FactManager _facts;
        private int _id;
        private List<ClanMember> _members = new List<ClanMember>();

        /// <summary>
        /// Interlocked.Decrement returns the new value, so the first fact given an ID here gets
        /// Int32.MaxValue - 1001 and the next gets Int32.MaxValue - 1002.
        /// </summary>
        private static int nextFactID = Int32.MaxValue - 1000;
        private static int nextID = 0;

        #endregion

        #region Constructors

        public Clan()
        {
            // The pre-increment means the first clan created gets ID 1.
            this._id = ++nextID;
        }

        #endregion

        private void InitializeFacts()
        {
            // The callbacks read _facts only when they run, which is after this assignment, so
            // they see this manager. Delete takes a FactData snapshot before detaching, so the
            // returned data reflects the fact as it was while attached.
            this._facts = new MyFactManager(
                this,
                delegate(FactData fd){
                    if(!fd.ID.IsValid)
                        fd.ID = (FactID)Interlocked.Decrement(ref nextFactID);
                    IFact f = new Fact(this, fd);
                    return _facts.Attach(f);
                },
                delegate(IFact f){
                    FactData fd = new FactData(f);
                    _facts.Detach(f);
                    return fd;
            });
        }

        private class MyFactManager : FactManager
        {
            private Clan _clan;

            public MyFactManager(
                Clan clan, DelegateCreate createFunc, DelegateDelete deleteFunc
            ) : base(createFunc, deleteFunc)
            {
                this.Initialize(clan);
            }

            private void Initialize(Clan clan)
            {
                this._clan = clan;
                this._Attach =
                    delegate(IFact f) {
                        (f as Fact).Owner = this;
                        // Dictionary.Add throws ArgumentException if a fact with the same ID is
                        // already attached.
                        this._items.Add(f.ID, f);
                        return f;
                };

                this._Detach =
                    delegate(IFact f) {
                        (f as Fact).Owner = this._clan;
                        this._items.Remove(f.ID);
                        return f;
                };
            }
        }

        #region Properties

        public int ID                       { get { return this._id; } }
        public ClanMember[] Members         { get { return this._members.ToArray(); } }

        #endregion
        #region Public Methods

        public void AddMember(ClanMember member)
        {
            // ClanMember does not override Equals, so this rejects only the same instance; a
            // second object with the same role and person is still added.
            if(!this._members.Contains(member))
                this._members.Add(member);
        }

        public ClanMember FindMember(PersonID id)
        {
            // Returns the first member in insertion order whose person equals id, or null when
            // none does.
            foreach(ClanMember cm in this._members)
                if(cm.Person == id) return cm;
            return null;
        }

        #endregion

        private ClanMember FindMember(string role)
        {
            foreach(ClanMember cm in this._members)
                if(KinshipRole.Match(role, cm.Role)) return cm;
            return null;
        }

        /// <summary>
        /// Gathers every member whose role matches, in insertion order, and returns an empty array
        /// when none match.
        /// </summary>
        private ClanMember[] FindMembers(string role)
        {
            List<ClanMember> list = new List<ClanMember>();
            foreach(ClanMember cm in this._members)
                if(KinshipRole.Match(role, cm.Role)) list.Add(cm);
            return list.ToArray();
        }

        #region IContainer Members

        public FactManager Facts
        {
            get{
                // Built on first access and reused afterwards.
                if(this._facts == null)
                    this.InitializeFacts();
                return this._facts;
            }
        }

        #endregion
    }
}
