/*
 * Wraps a RepositoryData record behind IRepository, forwarding reads and writes of Name, Address,
 * Phone and Email to it and exposing its ID read-only. Equality compares the ID and all four text
 * fields, and ToString uses Name when it is set.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Repository : IRepository
    {
        private RepositoryData _data;

        public Repository()
        {
            _data = new RepositoryData();
        }

        public Repository(RepositoryData data)
        {
            _data = data;
        }

        public string Name
        {
            get
            {
                return _data.Name;
            }
            set
            {
                _data.Name = value;
            }
        }

        public string Address
        {
            get
            {
                return _data.Address;
            }
            set
            {
                _data.Address = value;
            }
        }

        public string Phone
        {
            get
            {
                return _data.Phone;
            }
            set
            {
                _data.Phone = value;
            }
        }

        public string Email
        {
            get
            {
                return _data.Email;
            }
            set
            {
                _data.Email = value;
            }
        }

        public RepositoryID ID
        {
            get
            {
                return _data.ID;
            }
        }
        
        public bool Equals(IRepository other)
        {
            // An IRepository of any other class is unequal even when every field matches.
            if (!(other is Repository))
            {
                return false;
            }

            // String == compares by value, so two null fields count as equal.
            return _data.ID == other.ID
                && _data.Name == other.Name
                && _data.Address == other.Address
                && _data.Email == other.Email
                && _data.Phone == other.Phone;
        }

        public override string ToString()
        {
            if (Name != null)
            {
                return Name;
            }

            // With no Name, this gives the type's full name from object.ToString.
            return base.ToString();
        }
    }
}
