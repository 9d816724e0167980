using System;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics.CodeAnalysis;
using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.DateAuthority
{
	/// <summary>
	/// Represents a date part with a cardinal number, used to refer to days in a month.
	/// </summary>
	[Serializable]
	public class MonthDatePart : DatePart
	{
		public const string AttributeDays = "days";

		private sbyte days;

		internal MonthDatePart(XmlNode node) : base(node)
		{
			// The attribute must be present and hold a value in the sbyte range, or parsing
			// throws.
			this.days = SByte.Parse(node.Attributes[AttributeDays].Value);
		}

		public MonthDatePart(System.IO.BinaryReader reader) : base(reader)
		{
			// Reads one signed byte after the base fields, matching the order ToBinary writes
			// them.
			days = reader.ReadSByte();
		}

		/// <summary>
		/// Writes a binary representation of this object to the input writer
		/// </summary>
		/// <param name="writer">The BinaryWriter enabling you to write to any stream, including a memory stream</param>
		public void ToBinary(System.IO.BinaryWriter writer)
		{
			base.ToBinary(writer);
			// Written after the base fields; the binary reader constructor depends on this order.
			writer.Write(days);
		}

		/// <summary>
		/// Returns the cardinal number of days
		/// </summary>
		public sbyte Days
		{
			get
			{
				return days;
			}
		}
	}
}
