/*
 * Maps person IDs to persons. TryAdd stores a new Person built from PersonData of the given value,
 * not the value itself, and ToString lists the keys as integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class PersonLookupTable : Dictionary<PersonID, IPerson>
	{
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(2 * this.Count);
			int i = 0;
			foreach (var entry in this)
			{
				sb.Append((int)entry.Key);
				// The comma goes only between entries, so keys 3 and 7 print as "3,7".
				if (i + 1 < this.Count)
					sb.Append(",");
				i++;
			}
			return sb.ToString();
		}

		public bool TryAdd(PersonID key, IPerson value)
		{
			if (!ContainsKey(key))
			{
				Add(key, new Person(new PersonData(value)));
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
