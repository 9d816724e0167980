/*
 * Wraps plain integer row identifiers in distinct value types, one per kind (address, fact,
 * individual, MrgID, relationship, note, place, citation, master source, repository, file), so an
 * identifier of one kind is not silently accepted where another kind is expected. Every struct has
 * the same shape: one private int, implicit conversions to and from int, an IsZero test, and
 * equality, hashing and text that rest only on that int. Raw database integers pass in and out
 * freely, while moving a value across kinds needs an explicit step through int.
 */
using FTM.Data.DB;
using FTM.Shared;
using System.Data.OleDb;

namespace FTM.Import
{    
    /// <summary>
    /// Typed address identifier. A default value wraps 0, so an unset field or array slot of this
    /// type reports IsZero as true.
    /// </summary>
    public struct AddressID
    {
        /// <summary>
        /// Unwraps with no check, so an AddressID can go straight into integer columns or
        /// parameters.
        /// </summary>
        public static implicit operator int(AddressID id)
        {
            return id.id;
        }

        /// <summary>
        /// Any int converts without validation, including 0 and negative numbers. C# applies only
        /// one user-defined conversion implicitly, so another ID type cannot become an AddressID
        /// through int without an explicit (int) cast.
        /// </summary>
        public static implicit operator AddressID(int id)
        {
            return new AddressID(id);
        }

        /// <summary>
        /// The constructor is internal, but code outside the assembly can still create values
        /// through the public conversion from int.
        /// </summary>
        internal AddressID(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Because this is a struct, setting Val on a copy, such as one read from a property or a
        /// dictionary, changes only that copy.
        /// </summary>
        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		/// <summary>
		/// Equality is decided by the wrapped integers alone: AddressID 7 equals AddressID 7
		/// wherever each came from.
		/// </summary>
		public static bool operator == (AddressID id1, AddressID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		/// <summary>
		/// Defined as the negation of ==, so the two operators cannot disagree.
		/// </summary>
		public static bool operator != (AddressID id1, AddressID id2)
		{
			return !(id1 == id2);
		}

		/// <summary>
		/// Only a boxed AddressID can compare equal. Null, a boxed int 7 or a boxed FactID 7 all
		/// give false, even against AddressID 7.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is AddressID))
			{
				return false;
			}

			return Equals((AddressID)obj);
		}

		/// <summary>
		/// Typed overload that Equals(object) calls after its type check; it avoids boxing when the
		/// caller already holds an AddressID.
		/// </summary>
		public bool Equals(AddressID id)
		{
			return (this == id);
		}

		/// <summary>
		/// Returns the integer itself, so equal values hash alike, as dictionary keys require;
		/// AddressID 42 hashes to 42.
		/// </summary>
		public override int GetHashCode()
		{
			return id;
		}

		/// <summary>
		/// Prints only the number, such as "42", with no type prefix, so IDs of different kinds
		/// look identical in logs.
		/// </summary>
		public override string ToString()
		{
			return id.ToString();
		}

        // Private stuff
        private int id;		
    }

    /// <summary>
    /// Typed fact identifier, with the same int-backed behaviour as AddressID.
    /// </summary>
    public struct FactID
    {
        public static implicit operator int(FactID id)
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

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (FactID id1, FactID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (FactID id1, FactID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FactID))
			{
				return false;
			}

			return Equals((FactID)obj);
		}

		public bool Equals(FactID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

    /// <summary>
    /// Typed individual identifier. Assigning an IndID to a FactID does not compile, but FactID f =
    /// (int)indId does, because only the int-to-FactID step is then implicit.
    /// </summary>
    public struct IndID
    {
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

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (IndID id1, IndID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (IndID id1, IndID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is IndID))
			{
				return false;
			}

			return Equals((IndID)obj);
		}

		public bool Equals(IndID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

    /// <summary>
    /// MrgID wraps an int with the same equality, hashing and text rules as the other ID structs.
    /// </summary>
    public struct MrgID
    {
        public static implicit operator int(MrgID id)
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

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (MrgID id1, MrgID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (MrgID id1, MrgID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is MrgID))
			{
				return false;
			}

			return Equals((MrgID)obj);
		}

		public bool Equals(MrgID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

   /// <summary>
   /// Typed relationship identifier. Its Equals(object) rejects a boxed value of any other ID type
   /// even when the numbers match.
   /// </summary>
   public struct RelationshipID
    {
        public static implicit operator int(RelationshipID id)
        {
            return id.id;
        }

        public static implicit operator RelationshipID(int id)
        {
            return new RelationshipID(id);
        }

        internal RelationshipID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (RelationshipID id1, RelationshipID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (RelationshipID id1, RelationshipID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is RelationshipID))
			{
				return false;
			}

			return Equals((RelationshipID)obj);
		}

		public bool Equals(RelationshipID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

    /// <summary>
    /// Typed note identifier. NoteID 3 and PlaceID 3 both print "3", so the type has to be known
    /// from context.
    /// </summary>
    public struct NoteID
    {
        public static implicit operator int(NoteID id)
        {
            return id.id;
        }

        public static implicit operator NoteID(int id)
        {
            return new NoteID(id);
        }

        internal NoteID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (NoteID id1, NoteID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (NoteID id1, NoteID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is NoteID))
			{
				return false;
			}

			return Equals((NoteID)obj);
		}

		public bool Equals(NoteID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

	/// <summary>
	/// Typed place identifier. Since the hash is the raw number, PlaceIDs used as keys spread
	/// across buckets exactly as their integers do.
	/// </summary>
	public struct PlaceID
    {
        public static implicit operator int(PlaceID id)
        {
            return id.id;
        }

        public static implicit operator PlaceID(int id)
        {
            return new PlaceID(id);
        }

        internal PlaceID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (PlaceID id1, PlaceID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (PlaceID id1, PlaceID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is PlaceID))
			{
				return false;
			}

			return Equals((PlaceID)obj);
		}

		public bool Equals(PlaceID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

    /// <summary>
    /// Typed citation identifier. GedcomSource keeps these as values in the provider's citation
    /// dictionaries and reads them back with TryGetValue.
    /// </summary>
    public struct SourceID
    {
        public static implicit operator int(SourceID id)
        {
            return id.id;
        }

        public static implicit operator SourceID(int id)
        {
            return new SourceID(id);
        }

		internal SourceID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (SourceID id1, SourceID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (SourceID id1, SourceID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is SourceID))
			{
				return false;
			}

			return Equals((SourceID)obj);
		}

		public bool Equals(SourceID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

    /// <summary>
    /// Typed master-source identifier. GedcomSource.GetMasterSourceID makes one from -1 when a
    /// master source cannot be created, and GedcomSource.Process continues only for values above 0.
    /// </summary>
    public struct MasterSourceID
    {
        public static implicit operator int(MasterSourceID id)
        {
            return id.id;
        }

        public static implicit operator MasterSourceID(int id)
        {
            return new MasterSourceID(id);
        }

        internal MasterSourceID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (MasterSourceID id1, MasterSourceID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (MasterSourceID id1, MasterSourceID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is MasterSourceID))
			{
				return false;
			}

			return Equals((MasterSourceID)obj);
		}

		public bool Equals(MasterSourceID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }

    /// <summary>
    /// Typed repository identifier. IsZero is false for negative numbers such as -1, so it detects
    /// only the 0 case.
    /// </summary>
    public struct RepositoryID
    {
        public static implicit operator int(RepositoryID id)
        {
            return id.id;
        }

        public static implicit operator RepositoryID(int id)
        {
            return new RepositoryID(id);
        }

        internal RepositoryID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (RepositoryID id1, RepositoryID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (RepositoryID id1, RepositoryID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is RepositoryID))
			{
				return false;
			}

			return Equals((RepositoryID)obj);
		}

		public bool Equals(RepositoryID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }
   
   	/// <summary>
   	/// Typed file identifier. An explicit (FileID) cast on an int is the same implicit conversion
   	/// written out.
   	/// </summary>
   	public struct FileID
    {
        public static implicit operator int(FileID id)
        {
            return id.id;
        }

        public static implicit operator FileID(int id)
        {
            return new FileID(id);
        }

        internal FileID(int id)
        {
            this.id = id;
        }

        internal int Val
        {			
			get { return id; }
			set { id = value; }
        }

		public bool IsZero
		{
			get { return (0 == id); }
		} 

		public static bool operator == (FileID id1, FileID id2)
		{
			if (ReferenceEquals(id1, id2))
			{
				return true;
			}

			return (id1.id == id2.id);
		}

		public static bool operator != (FileID id1, FileID id2)
		{
			return !(id1 == id2);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FileID))
			{
				return false;
			}

			return Equals((FileID)obj);
		}

		public bool Equals(FileID id)
		{
			return (this == id);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return id.ToString();
		}
        
        // Private stuff
        private int id;		
    }
}
