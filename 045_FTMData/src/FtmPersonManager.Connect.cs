using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// The living people the Connect workspace offers as guests.
	/// </summary>
	public partial class FtmPersonManager
	{
		private const int AdultAge = 18;

		/// <summary>
		/// The living people who are adults or have an e-mail address, and all the living people, by id.
		/// </summary>
		public (IEnumerable<int> LivingPeopleWithEmails, IEnumerable<int> LivingPersons) GetAdultLivingOrHasEmailAndIsLiving()
		{
			var living = GetAll().Where(p => !p.IsDead).ToList();
			return (living.Where(p => HasEmail(p) || IsAdult(p)).Select(p => (int)p.ID).ToList(), living.Select(p => (int)p.ID).ToList());
		}

		/// <summary>
		/// The people with e-mail facts whose text passes the filter, by id, with those addresses.
		/// </summary>
		public IDictionary<long, IList<string>> GetPersonsEmailFacts(Func<string, bool> filter)
		{
			var result = new Dictionary<long, IList<string>>();
			foreach (var person in GetAll())
			{
				var emails = person.Facts.FindAll(FactTypeID.Email).Select(f => f.Text?.Trim()).Where(filter).Distinct().ToList();
				if (emails.Count > 0)
					result[(int)person.ID] = emails;
			}
			return result;
		}

		private static bool HasEmail(IPerson person) =>
			person.Facts.FindAll(FactTypeID.Email).Any(f => !string.IsNullOrWhiteSpace(f.Text));

		/// <summary>
		/// Only a person whose birth year is known can count as an adult.
		/// </summary>
		private static bool IsAdult(IPerson person)
		{
			IDate born = person.Birth?.Date;
			if (born?.Year == null)
				return false;
			var birth = new SDNDate(SDNDate.Encode(born.Year, born.Month, born.Day, born.Modifier), born.Modifier);
			return new Age(birth).Years >= AdultAge;
		}
	}
}
