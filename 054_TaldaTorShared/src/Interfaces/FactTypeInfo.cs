using System;

namespace TaldaTor.Shared.Interfaces
{
	[Flags]
	public enum FactTypeInfo : int
	{
		None		= 0x00,

		/// <summary>
		/// All sets every bit except the sign bit, so it includes bits that no named flag uses.
		/// </summary>
		All			= 0x00000000 | ( int.MaxValue ),
		HasText		= 0x00000001,
		HasDate		= 0x00000002,
		HasPlace	= 0x00000004,
		HasStatus	= 0x00000008,
		LDS			= 0x00000010,
		LDSOrdinance = 0x00000020,
		Person		= 0x00000100,
		Union		= 0x00000200,
		Place		= 0x00000400,
		Custom		= 0x00008000,
		Private		= 0x00010000,

		/// <summary>
		/// Date is the name for HasDate; Builtin marks a type the program defines itself (not
		/// Custom) and Event a type that happens at a time rather than describes a person.
		/// </summary>
		Date		= HasDate,
		Builtin		= 0x00020000,
		Event		= 0x00040000,
		/// <summary>
		/// Each fact of the type belongs to its own owner (a person or a relationship): two of them
		/// under different owners are never one event repeated.
		/// </summary>
		CreateOwned	= 0x00200000,

		/// <summary>
		/// Standard is the name for Builtin (a type that is not Custom). A relationship keeps the facts
		/// of Union types and the person events moved onto it (kProxyEvent); either bit marks a type
		/// a relationship may create.
		/// </summary>
		Standard	= Builtin,
		ManagedByRelationship = Union | kProxyEvent,
		/// <summary>
		/// The name the event grid and the reports give the same bits: a fact a relationship holds.
		/// </summary>
		Relationship = ManagedByRelationship,
		/// <summary>
		/// The types a report lists with a blank line when the person has no such fact: those
		/// with a date or a place.
		/// </summary>
		CanBeBlank = HasDate | HasPlace,

		/// <summary>
		/// kShowInEventFact marks a type whose text some report formats show with the event;
		/// kProxyEvent a person event that is kept on the person's preferred spouse relationship.
		/// </summary>
		kShowInEventFact = 0x00080000,
		kProxyEvent	= 0x00100000,

		/// <summary>
		/// Every flag except the two other owner kinds. For example, AllPerson keeps Person and
		/// every Has flag but clears Union and Place.
		/// </summary>
		AllPerson	= All & ~Union & ~Place,
		AllUnion	= All & ~Person & ~Place,
		AllPlace	= All & ~Person & ~Union,

		/// <summary>
		/// Owner kind combined with what the fact carries: T is text, D is date, P is place.
		/// </summary>
		PersonT		= Person | HasText,
		PersonDP	= Person | HasDate | HasPlace,
		PersonTDP	= Person | HasText | HasDate | HasPlace,

		UnionT		= Union | HasText,
		UnionDP		= Union | HasDate | HasPlace,
		UnionTDP	= Union | HasText | HasDate | HasPlace,

		PlaceT		= Place | HasText,
		PlaceD		= Place | HasDate,
		PlaceTD		= Place | HasText | HasDate,

		/// <summary>
		/// The names the fact type dialogs give the flags above.
		/// </summary>
		UsagePerson	= Person,
		PersonFact	= Person,
		UserDefined	= Custom,
		HasDescription = HasText,
		IsPrivateFact = Private,

		/// <summary>
		/// A shared fact is one the couple of a relationship share: a Union type. Object is every
		/// owner kind; the three fact layouts of the fact type dialog are date and place,
		/// description, and date, place and description.
		/// </summary>
		UsageShared	= Union,
		SharedFact	= Union,
		RelationshipFact = Union,
		IsUnionFact	= Union,
		Object		= Person | Union | Place,
		PlaceFact	= HasDate | HasPlace,
		DescriptionFact = HasText,
		PlaceAndDescriptionFact = HasText | HasDate | HasPlace,

		/// <summary>
		/// The chart formatters' names for a relationship's own fact (such as the marriage that
		/// joins the couple): a Union type.
		/// </summary>
		PrimaryRelationshipFact = Union,
		IsMarriage	= Union
	}

	public static class FactTypeInfoExtensions
	{
		/// <summary>
		/// Whether facts of the type are shared by both people of a relationship (a relationship
		/// holds them).
		/// </summary>
		public static bool IsShared(this FactTypeInfo info)
		{
			return (info & FactTypeInfo.Relationship) != 0;
		}
	}
}
