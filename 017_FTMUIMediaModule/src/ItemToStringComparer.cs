/*
 * Sorts (owner, fact, media) tuples by the owner alone, using string.CompareTo on a text key. A
 * person's key is built from their name, and any other owner's key is its ToString text.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
	public class ItemToStringComparer : IComparer<Tuple<object, IFact, IMedia>>
	{
		public int Compare(Tuple<object, IFact, IMedia> x, Tuple<object, IFact, IMedia> y)
		{
			string text = x.Item1.ToString();
			string text2 = y.Item1.ToString();
			if (x.Item1 is IPerson)
			{
				text = GetPersonName(x.Item1 as IPerson);
			}
			if (y.Item1 is IPerson)
			{
				text2 = GetPersonName(y.Item1 as IPerson);
			}
			return text.CompareTo(text2);
		}

		private string GetPersonName(IPerson person)
		{
			// Uses the full name text when the family name is empty. Otherwise the key is family
			// name then given name, so family Smith with given Ann sorts as "Smith Ann".
			string text = person.Name.ToString();
			if (!string.IsNullOrEmpty(person.Name.FamilyName))
			{
				text = person.Name.FamilyName;
				if (!string.IsNullOrEmpty(person.Name.GivenName))
				{
					text = text + " " + person.Name.GivenName;
				}
			}
			return text;
		}
	}
}
