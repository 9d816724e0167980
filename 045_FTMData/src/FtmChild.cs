using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// A child of a family, read from its child-relationship record. The family's first person
    /// (Person1) is taken as the father, whose nature to the child is Nature1, and the second
    /// (Person2) as the mother, with Nature2. Setters save the record at once.
    /// </summary>
    public class FtmChild : IChild
    {
        private readonly IDbChildRelationship _record;
        private readonly IManagersProvider _managersProvider;

        internal FtmChild(IDbChildRelationship record, IDbChildRelationshipManager dbManager, IManagersProvider managersProvider)
        {
            _record = record;
            _managersProvider = managersProvider;
        }

        internal IDbChildRelationship Record
        {
            get { return _record; }
        }

        public IPerson Person
        {
            get { return _managersProvider.PersonManager.Get(_record.PersonId); }
        }

        public int Order
        {
            get { return _record.Order; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;
                _record.Order = value;
                _record.Save();
            }
        }

        public RelationshipInfo RelationshipWithFather
        {
            get { return new RelationshipInfo(RelationshipStatus.Unknown, (RelationshipNature)_record.Nature1); }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;
                _record.Nature1 = (int)value.Nature;
                _record.Save();
            }
        }

        public RelationshipInfo RelationshipWithMother
        {
            get { return new RelationshipInfo(RelationshipStatus.Unknown, (RelationshipNature)_record.Nature2); }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;
                _record.Nature2 = (int)value.Nature;
                _record.Save();
            }
        }

        /// <summary>
        /// The child's name as the person formats it.
        /// </summary>
        public override string ToString()
        {
            IPerson person = Person;
            return person != null ? person.ToString() : string.Empty;
        }
    }
}
