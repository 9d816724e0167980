/*
 * Pairs one note with the record that owns it, for listing in the notes interface. Each
 * constructor fixes the owner kind and stores only the references that kind needs, leaving the
 * rest null; the relationship and fact constructors always set the note type to General. After
 * construction only Note and IsDirty can change. ToString builds a display label from the owner
 * kind and note type, prefixing union-related entries with five spaces.
 */
using System;
using System.Text;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using FTM.Shared;

namespace FTM.UI.Common
{
    internal class NoteItem : INoteItemOwner
    {
        IRelationship _relationship;
        IPerson _person;
        IFact _fact;
        IMedia _media;
        IPlace _place;
        ICitation _source;
        INote _note;
        NoteType _noteType;
        NoteOwner _owner;
        /// <summary>
        /// Starts false and is changed only through the setter, so callers must mark edits
        /// themselves.
        /// </summary>
        bool _isDirty = false;

        /// <summary>
        /// Settable so a caller can attach a note to the item after it is built.
        /// </summary>
        public INote Note
        {
            set { _note = value; }
            get { return _note; }
        }

        public IMedia Media
        {
            get { return _media; }
        }

        public ICitation Source
        {
            get { return _source; }
        }

        public IPlace Place
        {
            get { return _place; }
        }

        public IPerson Person
        {
            get { return _person; }
        }

        public IFact Fact
        {
            get { return _fact; }
        }

        public IRelationship Relationship
        {
            get { return _relationship; }
        }

        public NoteType NoteType
        {
            get { return _noteType; }
        }

        public NoteOwner NoteOwner
        {
            get { return _owner; }
        }

        public bool IsDirty
        {
            set { _isDirty = value; }
            get { return _isDirty; }
        }

        // for artifacts
        public NoteItem(IMedia media, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Media;
            _media = media;
            _note = note;
            _noteType = noteType;
        }

        // for citations
        public NoteItem(ICitation source, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Source;
            _source = source;
            _note = note;
            _noteType = noteType;
        }

        // for places
        public NoteItem(IPlace place, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Place;
            _place = place;
            _note = note;
            _noteType = noteType;
        }

        // for persons
        public NoteItem(IPerson person, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Person;
            _person = person;
            _note = note;
            _noteType = noteType;
        }

        // for relationships
        public NoteItem(IRelationship rel, INote note)
        {
            _owner = NoteOwner.Union;
            _relationship = rel;
            _note = note;
            _noteType = NoteType.General;
        }

        // for facts
        public NoteItem(IFact fact, INote note, NoteOwner owner)
        {
            // The owner kind is taken from the caller, so ToString follows it: passing PersonFact
            // gives the fact label, while passing Media gives the artifact label even though only
            // the fact is stored.
            _owner = owner;
            _fact = fact;
            _note = note;
            _noteType = NoteType.General;
        }

        // for person facts
        public NoteItem(IPerson person, IFact fact, INote note)
        {
            // Both the person and the fact are kept, but ToString uses only the fact.
            _owner = NoteOwner.PersonFact;
            _person = person;
            _fact = fact;
            _note = note;
            _noteType = NoteType.General;
        }

        // for relationship facts
        public NoteItem(IRelationship rel, IFact fact, INote note)
        {
            _owner = NoteOwner.UnionFact;
            _relationship = rel;
            _fact = fact;
            _note = note;
            _noteType = NoteType.General;
        }

        /// <summary>
        /// PersonFact and UnionFact entries use the same format with the fact's type and text; the
        /// union one gets the five-space prefix. Union notes reuse the person labels behind the
        /// same prefix, Media and Source share one artifact label, and any other owner gives the
        /// Unknown label.
        /// </summary>
        public override string ToString()
        {
            string desc = "     ";

            if (_owner == NoteOwner.PersonFact)
            {
                // The fact must be non-null here; only the fact constructors guarantee that.
                return string.Format(GlobalStrings.NotePersonFactLabelFormat, _fact.Type.ToString(), _fact.ToString());
            }

            if (_owner == NoteOwner.UnionFact)
            {
                StringBuilder sb = new StringBuilder(desc);
                sb.AppendFormat(GlobalStrings.NotePersonFactLabelFormat, _fact.Type.ToString(), _fact.ToString());
                return sb.ToString();
            }

            if (_owner == NoteOwner.Person)
            {
                if (_noteType == NoteType.Research)
                {
                    return GlobalStrings.NoteResearchNoteLabel;
                }
                return GlobalStrings.NotePersonGeneralNoteLabel;
            }

            if (_owner == NoteOwner.Union)
            {
                if (_noteType == NoteType.Research)
                {
                    return string.Format("{0}{1}", desc, GlobalStrings.NoteResearchNoteLabel);
                }
                return string.Format("{0}{1}", desc, GlobalStrings.NotePersonGeneralNoteLabel);
            }

            if (_owner == NoteOwner.Media)
            {
                return GlobalStrings.NoteArtifactGeneralNoteLabel;
            }

            if (_owner == NoteOwner.Source)
            {
                return GlobalStrings.NoteArtifactGeneralNoteLabel;
            }

            if (_owner == NoteOwner.Place)
            {
                return GlobalStrings.NotePlaceGeneralNoteLabel;
            }

            return GlobalStrings.Unknown;
        }
    }
}
