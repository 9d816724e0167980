/*
 * Combinable 64-bit flags, one bit per entity property or related record kind.
 */
using System;

namespace FTM.Data.PersonModel
{
	[Flags]
	public enum EntityProperties : ulong
	{
		None = 0,
		Confidence = 1,
		Coordinates = 2,
		Date = 4,
		Evidence = 8,
		Media = 16,
		MediaDefault = 32,
		Notes = 64,
		Place = 128,
		Priority = 256,
		Quality = 512,
		Title = 1024,
		Description = 65536,
		Details = 131072,
		/// <summary>
		/// EventMask sets Confidence, Date, Evidence, Media, Place, Priority, Quality, Description,
		/// Details and two unnamed bits (262144, 524288); it leaves out Coordinates, MediaDefault,
		/// Notes and Title.
		/// </summary>
		EventMask = 983965,
		Events = 1048576,
		Genders = 2097152,
		Identifiers = 4194304,
		IsLiving = 8388608,
		Names = 16777216,
		Relationships = 33554432,
		Transcription = 4294967296,
		WebAddress = 8589934592,
		Author = 68719476736,
		CallNumber = 137438953472,
		PublishDate = 274877906944,
		Publisher = 549755813888,
		PublishLocation = 1099511627776,
		ReferenceNumber = 2199023255552,
		Address = 17592186044416,
		Email = 35184372088832,
		Name = 70368744177664,
		Phone = 140737488355328,
		Citations = 281474976710656,
		Persons = 562949953421312,
		Repositories = 1125899906842624,
		Sources = 2251799813685248,
		/// <summary>
		/// All is ulong.MaxValue: every bit, named or not.
		/// </summary>
		All = 18446744073709551615
	}
}
