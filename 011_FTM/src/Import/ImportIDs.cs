/*
 * Defines four value types that each wrap a single int identifier for addresses, facts,
 * individuals and marriages. Implicit conversions in both directions keep them usable as plain
 * ints, and equality and hashing go through the wrapped value. The default value holds 0, for
 * which IsZero is true.
 */
using System;

namespace FTM.Import
{
    // ----------------------------------------------------------------------
    public struct AddressID
    {
        int id;

        /// <summary>
        /// Lets an AddressID be passed wherever an int is expected.
        /// </summary>
        public static implicit operator int(AddressID id)
        {
            return id.id;
        }

        /// <summary>
        /// Lets an int be assigned directly, as in AddressID a = 5; there is no range check, so a
        /// value like -1 is kept as given.
        /// </summary>
        public static implicit operator AddressID(int id)
        {
            return new AddressID(id);
        }

        internal AddressID(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Changes only the struct instance it is used on, not copies taken from it earlier.
        /// </summary>
        internal int Val
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// True for default(AddressID), since the field starts at 0.
        /// </summary>
        public Boolean IsZero
        {
            get { return (id == 0); }
        }

        public static Boolean operator == (AddressID id1, AddressID id2)
        {
            if (Object.ReferenceEquals(id1, id2))
                return true;
            // Two IDs are equal exactly when their ints match, so 7 and 7 are equal.
            return id1.id == id2.id;
        }

        public static Boolean operator != (AddressID id1, AddressID id2)
        {
            return !(id1 == id2);
        }


        public override Boolean Equals(Object obj)
        {
            // Anything that is not an AddressID, including a boxed int with the same value,
            // compares unequal.
            if (!(obj is AddressID))
                return false;
            return Equals((AddressID) obj);
        }

        public Boolean Equals(AddressID id)
        {
            return this == id;
        }

        public override int GetHashCode()
        {
            // The int itself serves as the hash, which matches equality, so equal IDs land in the
            // same dictionary bucket.
            return id;
        }

        public override String ToString()
        {
            // Prints only the number, so an ID of 42 shows as "42".
            return id.ToString();
        }
    }

    // ----------------------------------------------------------------------
    public struct FactID
    {
        /// <summary>
        /// Same shape as AddressID: the int is the whole state, and two FactIDs are equal when
        /// their ints match.
        /// </summary>
        int id;

        public static implicit operator int (FactID id)
        {
            return id.id;
        }

        public static implicit operator FactID(int id)
        {
            return new FactID(id);
        }

        internal FactID(int id)
        {
            this.id = id;
        }

        internal int Val
        {
            get { return id; }
            set { id = value; } 
        }

        public Boolean IsZero
        {
            get { return (id == 0); } 
        }

        public static Boolean operator == (FactID id1, FactID id2)
        {
            if (Object.ReferenceEquals(id1, id2))
                return true;
            return id1.id == id2.id;
        }

        public static Boolean operator != (FactID id1, FactID id2)
        {
            return !(id1 == id2);
        }

        public override Boolean Equals(Object obj)
        {
            // A FactID never equals an ID of another type here, even one with the same number,
            // because of this type test.
            if (!(obj is FactID))
                return false;
            return Equals((FactID) obj);
        }

        public Boolean Equals(FactID id)
        {
            return this == id;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override String ToString()
        {
            return id.ToString();
        }
    }

    // ----------------------------------------------------------------------
    public struct IndID
    {
        /// <summary>
        /// Same shape as the other IDs; the int is the whole state of an IndID.
        /// </summary>
        int id;

        public static implicit operator int(IndID id)
        {
            return id.id;
        }

        public static implicit operator IndID(int id)
        {
            return new IndID(id);
        }

        internal IndID(int id)
        {
            this.id = id;
        }

        internal int Val
        {
            get { return id; }
            set { id = value; } 
        }

        public Boolean IsZero
        {
            get { return (id == 0); } 
        }

        public static Boolean operator == (IndID id1, IndID id2)
        {
            if (Object.ReferenceEquals(id1, id2))
                return true;
            return id1.id == id2.id;
        }

        public static Boolean operator != (IndID id1, IndID id2)
        {
            return !(id1 == id2);
        }

        public override Boolean Equals(Object obj)
        {
            if (!(obj is IndID))
                return false;
            return Equals((IndID) obj);
        }

        public Boolean Equals(IndID id)
        {
            return this == id;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override String ToString()
        {
            return id.ToString();
        }
    }

    // ----------------------------------------------------------------------
    public struct MrgID
    {
        /// <summary>
        /// Same shape as the other IDs; the int is the whole state of a MrgID.
        /// </summary>
        int id;

        public static implicit operator int (MrgID id)
        {
            return id.id;
        }

        public static implicit operator MrgID(int id)
        {
            return new MrgID(id);
        }

        internal MrgID(int id)
        {
            this.id = id;
        }

        internal int Val
        {
            get { return id; }
            set { id = value; }
        }

        public Boolean IsZero
        {
            get { return (id == 0); } 
        }

        public static Boolean operator == (MrgID id1, MrgID id2)
        {
            if (Object.ReferenceEquals(id1, id2))
                return true;
            return id1.id == id2.id;
        }

        public static Boolean operator != (MrgID id1, MrgID id2)
        {
            return !(id1 == id2);
        }

        public override Boolean Equals(Object obj)
        {
            if (!(obj is MrgID))
                return false;
            return Equals((MrgID) obj);
        }

        public Boolean Equals(MrgID id)
        {
            return this == id;
        }

        public override int GetHashCode()
        {
            // Hash and equality both rest on the int, so MrgIDs work as dictionary keys by value.
            return id;
        }

        public override String ToString()
        {
            return id.ToString();
        }
    }
}
