/*
 * Wraps a fact type's integer number in a struct that converts implicitly to and from int, so
 * constants such as Birth can be assigned straight to a FactTypeID and a FactTypeID can be passed
 * wherever an int is expected. Equality and hashing look only at the wrapped number, so a
 * FactTypeID and an int holding the same value compare equal, including through Equals(object).
 * The TypeConverter attribute attaches FactTypeIDConverter to the type, and the struct is marked
 * Serializable.
 */
using System;
using System.ComponentModel;

namespace TaldaTor.Shared.Interfaces
{
	[Serializable]
	[TypeConverter( typeof( FactTypeIDConverter ) )]
	public partial struct FactTypeID : IEquatable<FactTypeID>, IEquatable<int>
	{
		/// <summary>
		/// Numbering has gaps (10, 36-37, 68-73, 79-80, 84); values are fixed identifiers, so
		/// existing numbers must not be reused or renumbered.
		/// </summary>
		/// <summary>
		/// No fact type chosen (a date box not yet given one).
		/// </summary>
		public const int Undefined                 =  0;
		public const int Name                      =  1;
		public const int Birth                     =  2;
		public const int Death                     =  3;
		public const int Marriage                  =  4;
		public const int Adoption                  =  5;
		public const int Annulment                 =  6;
		public const int Baptism                   =  7;
		public const int BaptismLds                =  8;
		public const int BarMitzvah                =  9;
		public const int BatMitzvah                = 11;
		public const int Blessing                  = 12;
		public const int Burial                    = 13;
		public const int Caste                     = 14;
		public const int Census                    = 15;
		public const int Christening               = 16;
		public const int Circumcision              = 17;
		public const int Confirmation              = 18;
		public const int ConfirmationLds           = 19;
		public const int Cremation                 = 20;
		public const int Degree                    = 21;
		public const int Divorce                   = 22;
		public const int Education                 = 23;
		public const int Elected                   = 24;
		public const int Emigration                = 25;
		public const int Employment                = 26;
		public const int EndowmentLds              = 27;
		public const int Engagement                = 28;
		public const int Excommunication           = 29;
		public const int FirstCommunion            = 30;
		public const int Funeral                   = 31;
		public const int Graduation                = 32;
		public const int Immigration               = 33;
		public const int Military                  = 34;
		public const int Mission                   = 35;
		public const int Naturalization            = 38;
		public const int Ordination                = 39;
		public const int Probate                   = 40;
		public const int Property                  = 41;
		public const int Retirement                = 42;
		public const int SealToParentsLds          = 43;
		public const int Separation                = 44;
		public const int Will                      = 45;
		public const int AKA                       = 46;
		public const int Title                     = 47;
		public const int Sex                       = 48;
		public const int Address                   = 49;
		public const int Email                     = 50;
		public const int WebAddress                = 51;
		public const int PhoneNumber               = 52;
		public const int PersonReferenceID         = 53;
		public const int MilitaryID                = 54;
		public const int Height                    = 55;
		public const int Weight                    = 56;
		public const int CauseOfDeath              = 57;
		public const int Medical                   = 58;
		public const int DNA                       = 59;
		public const int Nationality               = 60;
		public const int Occupation                = 61;
		public const int Religion                  = 62;
		public const int Settled                   = 63;
		public const int UnionReferenceID          = 64;
		public const int Namesake                  = 65;
		public const int AdultChristening          = 66;
		public const int Residence                 = 67;
		public const int SealToSpouseLds           = 74;
		public const int MarriageLicense           = 75;
		public const int MarriageContract          = 76;
		public const int MarriageBann              = 77;
		public const int MarriageSettlement        = 78;

		public const int DivorceFiled              = 81;
		public const int SSN                       = 82;
		public const int Description               = 83;
		public const int AFN                       = 85;
		public const int Arrival                   = 86;
		public const int Departure                 = 87;
		public const int InitiatoryLds             = 88;
		public const int Destination               = 89;
		public const int Origin                    = 90;
		public const int Ordinance                 = 91;			// not LDS
		/// <summary>
		/// Not offered among the facts a sticky note can add.
		/// </summary>
		public const int Entourage                 = 92;

        // For custom fact type IDs
		public const int UserDefined               = 1000;

		/// <summary>
		/// The wrapped number; default(FactTypeID) holds 0, which equals Undefined and which
		/// IsValid reports as false.
		/// </summary>
		private int _id;
		/// <summary>
		/// The two implicit conversions let FactTypeID.Death, an int constant, be assigned to a
		/// FactTypeID, and let a FactTypeID be used as a plain int again without a cast.
		/// </summary>
		public static implicit operator int( FactTypeID id ) { return id._id; }
		public static implicit operator FactTypeID( int id ) { return new FactTypeID( id ); }
		/// <summary>
		/// Prints the bare number, so Birth gives "2" rather than a name.
		/// </summary>
		public override string ToString() { return _id.ToString(); }

		/// <summary>
		/// True only for positive numbers: Undefined (0) and any negative value are invalid, while
		/// UserDefined (1000) and higher numbers are valid.
		/// </summary>
		public bool IsValid {
			get { return _id > 0; }
		}

		/// <summary>
		/// Private, so a value comes only from the implicit int conversion or from default, which
		/// gives 0.
		/// </summary>
		private FactTypeID( int id ) { _id = id; }

		/// <summary>
		/// Also matches a boxed int: a FactTypeID holding 2, compared with a boxed int 2, is equal.
		/// Other boxed types such as long, and null, give false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ( obj is FactTypeID )
				return Equals( ( FactTypeID ) obj );
			else
				return obj is int && Equals( ( int ) obj );
		}

		/// <summary>
		/// The hash is the number itself, which agrees with Equals and with int's own hash, so an
		/// int and a FactTypeID of equal value fall into the same bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return _id;
		}

		public bool Equals( FactTypeID other )
		{
			return _id == other._id;
		}

		public bool Equals( int other )
		{
			return _id == other;
		}
	}
}
