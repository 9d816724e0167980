/*
 * One bit per part of a fact; All ORs all five, and kText, kDate and kPlace are second names.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	[Flags]
	public enum FactMember : int
	{
		None = 0x0000,
		Text = 0x0001,
		Date = 0x0002,
		Place = 0x0004,
		Privacy = 0x0008,
		Type = 0x0010,
		All = Text | Date | Place | Privacy | Type,
		kText = Text,
		kDate = Date,
		kPlace = Place
	}
}
