/*
 * Sorts source fact items for a source report by person, and marks where each person's table ends.
 * The person name is formatted once and cached.
 */
using System;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	internal class SourceBasePrototype : SourceFactItem
	{
		public IPerson Person { get; private set; }
		protected IFact Fact { get; private set; }

		private readonly PersonFormatInfo _nameFormat;
		private string _personName;
		private readonly String _headerId;

		internal string HeaderID {
			get { return _headerId; }
		}

		internal bool IsLastInTable { get; private set; }

		internal SourceBasePrototype(IFact fact, IPerson person, PersonFormatInfo nameFormat)
			: base(fact, person)
		{
			this.Person = person;
			this.Fact = fact;
			_nameFormat = nameFormat;
			// The header ID groups rows by person. Rows with no person share the ID of person 0.
			_headerId = "person_" + (person != null ? person.ID : (PersonID)0);
		}

		internal String PersonName
		{
			get
			{
				// first: fast check without locking the instance
				if (_personName != null)
				{
					return _personName;
				}

				// Double-checked locking ensures the name is formatted only once even with
				// concurrent readers. Items with no person show the no-associated-person label.
				lock (this)
				{
					if (_personName != null)
					{
						return _personName;
					}

					_personName = this.Person?.ToString("R", _nameFormat) ?? GlobalStrings.NoAssociatedPerson;

					return _personName;
				}
			}
		}

		public override int CompareTo(object obj)
		{
			var that = obj as SourceBasePrototype;
			if (that == null)
			{
				return 1;
			}

			// Rows with no person sort before rows with one.
			if (this.Person == null && that.Person != null)
			{
				return -1;
			}

			if (this.Person != null && that.Person == null)
			{
				return 1;
			}

			int comp = this.PersonName.CompareTo(that.PersonName);
			if (comp == 0)
			{
				// People with the same name are ordered by ID, then by the fact order in the base
				// class.
				comp = this.Person == null ? 0 : (int)this.Person.ID - (int)that.Person.ID;
				if (comp == 0)
				{
					comp = base.CompareTo(that);
				}
			}

			// The result is clamped to -1, 0 or 1.
			return comp < 0 ? -1 : comp > 0 ? 1 : 0;
		}

		internal virtual void AdjustWithPrevious(SourceBasePrototype prev)
		{
			// When the header changes between neighbouring rows, the previous row is flagged as
			// the last one of its person's table.
			if (prev != null && !prev.HeaderID.Equals(HeaderID))
			{
				prev.IsLastInTable = true;
			}
		}
	}
}
