/*
 * Models a union between a primary and a secondary person, with a nature, a status, a list of
 * children and its own managers for facts, notes, media and citations. Both constructors call
 * Initialize to create those managers. Identity rests on the RelationshipID: Equals compares IDs
 * only. A relationship built from data with an invalid ID gets a temporary ID counted down from
 * Int32.MaxValue through a static counter shared by all instances.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Relationship : IRelationship, INoteContainer, ICitationContainer, IMediaContainer
    {
        private IPerson _primary;
        private IPerson _secondary;
        private RelationshipNature _nature;
        private RelationshipStatus _status;
        private bool _isLivingPersonInRelationship;
        private FactManager _facts;
        private NoteManager _notes;
        private MediaManager _media;
        private CitationManager _citations;
        RelationshipID _id;
        /// <summary>
        /// This empty list is kept only by the data constructor; the other constructor replaces it
        /// with the caller's list.
        /// </summary>
        private IList<IChild> _children = new List<IChild>();

        public Relationship(RelationshipData data)
        {
            // Post-decrement of the shared counter: the first relationship without a valid ID gets
            // Int32.MaxValue, the next gets Int32.MaxValue - 1, and so on.
            _id = data.ID.IsValid ? data.ID : (RelationshipID)nextID--;
            _primary = data.Primary;
            _secondary = data.Secondary;
            _status = data.Status;
            _nature = data.Nature;
            _isLivingPersonInRelationship = data.IsLivingPersonInRelationship;
            // Managers are created only in Initialize, so each constructor must call it or Facts
            // and the interface managers stay null.
            Initialize();
        }

        void Initialize()
        {
            _facts = new MyFactManager(this);
            _notes = new GenericNoteManager(this);
            _media = new GenericMediaManager();
            _citations = new GenericCitationManager();
        }

        public Relationship(RelationshipID ID, IPerson primary, IPerson secondary, IList<IChild> children)
        {
            _id = ID;
            _primary = primary;
            _secondary = secondary;
            // The caller's list is stored by reference, so AddChild and RemoveChild change that
            // same list, and a null list makes them throw.
            _children = children;
            Initialize();
        }

        public IPerson Primary { get { return _primary; } set { _primary = value; } }
        public IPerson Secondary { get { return _secondary; } set { _secondary = value; } }
        public RelationshipNature Nature { get { return _nature; } set { _nature = value; } }
        public RelationshipStatus Status { get { return _status; } set { _status = value; } }
        public bool IsLivingPersonInRelationship { get { return _isLivingPersonInRelationship; } }

        public string GetAutoReferenceNumber()
        {
            // The ID fills the placeholder in RINFormatInfo.AutoRINUnionFormat.
            return String.Format(RINFormatInfo.AutoRINUnionFormat, ID);
        }

        public IChild AddChild(IPerson child)
        {
            // Each call wraps the person in a new Child, so adding the same person twice yields
            // two entries.
            Child foo = new Child(child);
            _children.Add(foo);
            return foo;
        }

        public void AddPerson(string role, IPerson person)
        {
            // Only roles "H", "W" and "E" are taken, and any other role is ignored. The first
            // accepted person fills the primary slot and each later one overwrites the secondary
            // slot.
            if (role.Equals("H") || role.Equals("W") || role.Equals("E"))
                if (_primary == null)
                    _primary = person;
                else
                    _secondary = person;
        }

        public void RemoveChild(IPerson child)
        {
            // Only the first entry whose Person matches by == is removed. The break is required
            // because changing the list during foreach would make the next MoveNext throw.
            foreach (IChild foo in _children)
            {
                if (foo.Person == child)
                {
                    this._children.Remove(foo);
                    break;
                }
            }
        }

        public IList<IChild> GetChildren(bool sort)
        {
            // Returns the stored list itself, so the caller's changes to it affect this
            // relationship.
            return _children;
        }

        #region IIdentifiable<RelationshipID> Members
        public RelationshipID ID
        {
            get { return _id; }
        } 
        #endregion

        #region IFactContainer Members

        public FactManager Facts
        {
            get { return _facts; }
        }

        #endregion

        #region IEquatable<IRelationship> Members

        public bool Equals(IRelationship other)
        {
            if (other == null) return false;
            // Two distinct objects with the same ID are equal; the people and children are not
            // compared.
            return this._id == other.ID;
        }

        #endregion

        #region INoteContainer Members
        /// <summary>
        /// This and the other explicit implementations below are reachable only through a cast to
        /// the interface.
        /// </summary>
        NoteManager INoteContainer.Notes
        {
            get { return _notes; }
        }

        #endregion

        #region ICitationContainer Members

        CitationManager ICitationContainer.Citations
        {
            get { return _citations; }
        }

        #endregion
        #region IMediaContainer Members

        MediaManager IMediaContainer.Media
        {
            get { return _media; }
        }

        #endregion
        /// <summary>
        /// Static, so a single countdown is shared by every Relationship in the process.
        /// </summary>
        static int nextID = Int32.MaxValue;
    }
}
