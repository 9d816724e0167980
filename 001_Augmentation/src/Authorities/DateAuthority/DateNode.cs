/*
 * Holds up to three optional date parts and round-trips them through a binary stream: a flag byte
 * with bit 1, 2 or 4 set for each present part, followed by those parts in that order. AddPart and
 * Merge only fill empty slots, so the first value set for each slot is kept.
 */
using System;
using System.IO;

namespace Augmentation.Authorities.DateAuthority
{
	[Serializable]
	public class DateNode
	{
		public DateNode() { }
		/// <summary>
		/// A flag byte of 5 reads a day-of-month part and then a month part, so the read order must
		/// match the order ToBinary writes them in.
		/// </summary>
		public DateNode(BinaryReader reader)
		{
			byte b = reader.ReadByte();
			if ((b & 1) != 0)
				dayOfMonth = new DatePart(reader);
			if ((b & 2) != 0)
				dayOfWeek = new DatePart(reader);
			if ((b & 4) != 0)
				monthOfYear = new MonthDatePart(reader);
		}

		public void ToBinary(BinaryWriter writer)
		{
			byte b = 0;
			if (dayOfMonth != null)
				b |= 1;
			if (dayOfWeek != null)
				b |= 2;
			if (monthOfYear != null)
				b |= 4;

			writer.Write(b);

			if (dayOfMonth != null)
				dayOfMonth.ToBinary(writer);

			if (dayOfWeek != null)
				dayOfWeek.ToBinary(writer);

			if (monthOfYear != null)
				monthOfYear.ToBinary(writer);
		}

		private DatePart dayOfMonth;
		private DatePart dayOfWeek;
        private MonthDatePart monthOfYear;

		public DatePart DayOfMonth { get { return dayOfMonth; } }
		public DatePart DayOfWeek { get { return dayOfWeek; } }
		public MonthDatePart MonthOfYear { get { return monthOfYear; } }

		public void AddPart(DatePart part, DateType type)
		{
			switch (type)
			{
				case DateType.DayOfMonth:
					if (dayOfMonth == null) dayOfMonth = part;
					break;

				case DateType.DayOfWeek:
					if (dayOfWeek == null) dayOfWeek = part;
					break;

                case DateType.MonthOfYear:
                    // The cast runs only when the slot is empty, and a part that is not a
                    // MonthDatePart then throws InvalidCastException.
                    if (monthOfYear == null) monthOfYear = (MonthDatePart)part;
                    break;
			}
		}

		public void Merge(DateNode node)
		{
			if (node == null) return;

			if (dayOfMonth == null && node.dayOfMonth != null)
				dayOfMonth = node.dayOfMonth;

			if (monthOfYear == null && node.monthOfYear != null)
				monthOfYear = node.monthOfYear;

			if (dayOfWeek == null && node.dayOfWeek != null)
				dayOfWeek = node.dayOfWeek;
		}
	}
}
