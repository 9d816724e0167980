/*
 * Gathers the IDs of people to index, taking a lock on each add, then gives each person a display
 * name that no earlier indexed person already holds. Names come from the person formatter, which
 * is privatized when the data service is read-only. A repeated name gets a bracketed suffix built
 * from the person's "ls" string or, when that string is empty, from a running number.
 */
using System.Collections.Generic;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Indexers
{
	public class PersonIndexStrings
	{
		public PersonIndexStrings(IDataService dataManager)
		{
			_dataManager = dataManager;
		}

		public void AddPersonWithId(PersonID personId)
		{
            lock (this)
            {
                if (_persons == null)
                    _persons = new HashSet<PersonID>();
                _persons.Add(personId);
            }
		}

		/// <summary>
		/// Returns null when no ID was added or when none of the IDs resolves to a person. Results
		/// accumulate in _personStrings across calls.
		/// </summary>
		public IReadOnlyDictionary<PersonID, string> BuildUniqueNames(string personNameFormat = "LFM")
		{
			if (_persons == null)
				return null;

			PersonManager personManager = _dataManager.People;
			PersonFormatInfo nameFmtInfo = new PersonFormatInfo();
			if (_dataManager.IsReadOnly)
				nameFmtInfo = new PrivatizedPersonFormatInfo(nameFmtInfo);

			// Maps each name to the first person who used it or, once the name has been repeated,
			// to an int counter used for numbered suffixes.
			var usedNames = new Dictionary<string, object>();
			foreach (PersonID personId in _persons)
			{
				IPerson p = personManager.Get(personId);
				if (p is null)
					continue;

				string personString = GetUniqueName(p, personNameFormat, nameFmtInfo, usedNames);
				if (personString is null)
					continue;

				if (_personStrings is null)
					_personStrings = new Dictionary<PersonID, string>();
				_personStrings[personId] = personString;
			}
			return _personStrings;
		}

		private static string GetUniqueName(IPerson p, string personNameFormat,
			PersonFormatInfo nameFmtInfo, Dictionary<string, object> usedNames)
		{
			string name = p.ToString(personNameFormat, nameFmtInfo);
			if (usedNames.TryGetValue(name, out object objVal))
			{
				int newPersonStringIdx = 1;
				if (objVal is IPerson dupePerson)
				{
					// Worked example with empty "ls" strings: the second "Smith, John" reserves
					// "Smith, John (2)" for the first holder and sets the counter to 2. It then
					// becomes "Smith, John (3)" itself, with the counter at 3, and a third person
					// with that name gets "(4)".
					string newDupeName = ExtendName(name, dupePerson, 1, out newPersonStringIdx);
					usedNames[newDupeName] = 1;
					usedNames[name] = newPersonStringIdx;
				}
				else
					newPersonStringIdx = (int)objVal;

				int newIndex = newPersonStringIdx;
				string extendedName = ExtendName(name, p, newPersonStringIdx, out newIndex);
				usedNames[extendedName] = 1;
				if (newIndex > newPersonStringIdx)
					usedNames[name] = newIndex;
				name = extendedName;
			}
			else
				usedNames[name] = p;

			return name;
		}

		private static string ExtendName(string nameBase, IPerson person, int indexIn, out int indexOut)
		{
			indexOut = indexIn;
			string idStr = person.ToString("ls");
			if (string.IsNullOrEmpty(idStr))
			{
				indexOut = indexIn + 1;
				nameBase = string.Format("{0} ({1})", nameBase, indexOut);
			}
			else
				nameBase = string.Format("{0} ({1})", nameBase, idStr);
			return nameBase;
		}

		private HashSet<PersonID> _persons;
		private Dictionary<PersonID, string> _personStrings;
		private IDataService _dataManager;
	}
}
