/*
 * Displays one fact as a label and a text for a source report row, and orders these rows. The text
 * is built lazily under a lock and cached. Its content depends on the fact type, privacy, and
 * whether the fact is shared with a spouse.
 */
using System;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	public class SourceFactItem : IComparable
	{
		private IFact _fact;
		private IPerson _person;
		private uint _date;
		/// <summary>
		/// Sort group: 0 for name, 1 for sex, 2 for all other facts.
		/// </summary>
		private int _compareVal;

		private string _text;
		public string Label { get; }
		public string Text
		{
			get
			{
				// first: fast check without locking the instance
				if (_text != null)
				{
					return _text;
				}

				lock (this)
				{
					if (_text != null)
					{
						return _text;
					}

					// The preferred name shows the full name. A non-preferred name of a living
					// person, when privatised or marked private, shows only the family name plus
					// the private first-name text, or nothing when the family name is empty.
					// Otherwise the fact text is parsed as a name.
					if (_fact.Type.ID == FactTypeID.Name)
					{
						var isPreferredNameFact = ReportUtils.FactIsPreferredNameFact(_person, _fact);
						if (isPreferredNameFact)
						{
							_text = _person?.ToString("FML");
						}
						else if ((!isPreferredNameFact &&
								  (ReportUtils.Privatize || _fact.IsPrivate) &&
								  !_person.IsDead))
						{
							_text = _person.Name.FamilyName;
							if (!string.IsNullOrEmpty(_text))
							{
								_text += string.Concat(", ", Properties.Resources.PrivateFirstName);
							}
						}
						else
						{
							IPersonName name = new PersonName(_fact.Text);
							_text = name.ToString("FML");
						}
					}
					else if (_fact.Type.ID == FactTypeID.Sex &&
							  !ReportUtils.PreferredFactIsPrivate(_person, FactTypeID.Sex))
					{
						// Sex shows the person's sex, unless the preferred sex fact is private.
						_text = SexFormatInfo.Format(_person.Sex);
					}
					else
					{
						_text = _fact.ToString();
					}

					// Shared facts are prefixed with the other partner's name, for example
					// "(Partner Name) text". Unknown partners use the unknown-spouse label.
					if ((_fact.Type.Info & FactTypeInfo.SharedFact) != 0)
					{
						var relationship = ((IOwned) _fact).Owner as IRelationship;
						string spouseName = null;
						if (relationship.Primary != null && relationship.Primary.ID == _person.ID)
						{
							spouseName = relationship.Secondary?.Name?.ToString() ?? GlobalStrings.UnknownSpouseLabel;
						}
						else if (relationship.Secondary != null && relationship.Secondary.ID == _person.ID)
						{
							spouseName = relationship.Primary?.Name?.ToString() ?? GlobalStrings.UnknownSpouseLabel;
						}

						if (spouseName != null)
						{
							_text = String.Format("({0}) {1}", spouseName, _text);
						}
					}

					return _text;
				}
			}
		}

		internal SourceFactItem(IFact fact, IPerson person)
		{
			_fact = fact;
			_person = person;
			Label = String.IsNullOrEmpty(fact.Type.ShortLabel) ?
				fact.Type.Label : fact.Type.ShortLabel;
			// Dates that are not serial-day dates count as 0, so they sort before dated facts.
			_date = (fact.Date as SDNDate)?.SerialDayNumber ?? 0;
			if (_fact.Type.ID == FactTypeID.Name)
			{
				_compareVal = 0;
			}
			else if (_fact.Type.ID == FactTypeID.Sex)
			{
				_compareVal = 1;
			}
			else
			{
				_compareVal = 2;
			}
		}

		internal SourceFactItem(IFactType factType, string factText, IPerson person)
		{
		}

		public virtual int CompareTo(object obj)
		{
			var that = obj as SourceFactItem;
			if (that == null)
			{
				return 1;
			}

			// Rows are ordered by sort group, then date, then label, then fact ID.
			if (_compareVal < that._compareVal)
			{
				return -1;
			}

			if (_compareVal > that._compareVal)
			{
				return 1;
			}

			if (_date < that._date)
			{
				return -1;
			}

			if (_date > that._date)
			{
				return 1;
			}

			int comp = Label.CompareTo(that.Label);
			if (comp == 0)
			{
				comp = (int)this._fact.ID - (int)that._fact.ID;
			}
			return comp;
		}
	}
}
