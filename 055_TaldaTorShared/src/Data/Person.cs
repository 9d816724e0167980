/*
 * Represents a person whose name and sex live as facts in a MyFactManager owned by the person,
 * next to notes, media, citation and relationship managers created per instance. Name, sex, birth,
 * death, marriage and the IPersonName members all read the preferred fact of their type, so
 * changing a fact changes what the person reports. Spouse is derived from one relationship chosen
 * as preferred by ID. Formatting goes through a swappable FormatInfo that receives the person
 * itself.
 */
using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class Person : IPerson, IPersonName, INoteContainer, IMediaContainer, ICitationContainer
	{
		public PersonID _id;
		private PersonID _pid;
		private NoteManager _notes;
		private MediaManager _media;
		private FactManager _facts;
		private RelationshipManager _relationships;
		/// <summary>
		/// Only the ID is stored; GetPreferredRelationship looks it up in _relationships on every
		/// call.
		/// </summary>
		private RelationshipID _preferredRelationshipID;
		private CitationManager _citations;

		protected FormatInfo _formatter = PersonNameFormatInfo.Default;

		public Person(PersonData data)
		{
			Initialize(data);
		}

		private void Initialize(PersonData data)
		{
			_id = data.ID;
			_pid = data.PID;
			_notes = new GenericNoteManager(this);
			_media = new GenericMediaManager();
			_citations = new GenericCitationManager();
			_relationships = new GenericRelationshipManager();

			// The fact manager gets this person as owner. The two Create calls below add a Name
			// fact from data.Name and a Sex fact holding the enum's numeric text, e.g. a Sex whose
			// underlying value is 2 is stored as "2". MyFactManager builds the Name fact as a
			// NameFact, which implements IPersonName.
			_facts = new MyFactManager(this);

			// Create Name
			_facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Name), data.Name, null, null));

			// Create Sex
			_facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Sex), new Text(((int)data.Sex).ToString("D")), null, null));
		}

		public PersonID ID
		{
			get { return _id; }
		}
		public PersonID PID
		{
			get { return _pid; }
		}
		public PersonID ExternalID { get; set; }

		/// <summary>
		/// Reading returns the person itself, which answers IPersonName from the preferred Name
		/// fact; writing copies only value.Text into that fact.
		/// </summary>
		public IPersonName Name
		{
			get { return this; }
			set
			{
				_facts.GetPreferred(FactTypeID.Name).Text = value.Text;
			}
		}

		public IFact Birth
		{
			get { return _facts.GetPreferred(FactTypeID.Birth); }
		}
		public IFact Death
		{
			get { return _facts.GetPreferred(FactTypeID.Death); }
		}
		public IFact Marriage
		{
			get { return _facts.GetPreferred(FactTypeID.Marriage); }
		}
		public bool IsDead { get; set; }

		public Sex Sex
		{
			get
			{
				// Enum.Parse accepts the numeric text written by the setter, so "2" maps back to
				// the member with value 2.
				Sex? sex = (Sex?) Enum.Parse(typeof(Sex), _facts.GetPreferred(FactTypeID.Sex).Text);

				return (Sex)sex;
			}
			set
			{
				_facts.GetPreferred(FactTypeID.Sex).Text = value.ToString("D");
			}
		}

		public string GetAutoReferenceNumber()
		{
			return String.Format(RINFormatInfo.AutoRINPersonFormat, this.ID);
		}

		/// <summary>
		/// Role W makes this person Primary and the other Secondary, and H does the reverse. E uses
		/// the W layout when this person is Female and the H layout otherwise. Matching is exact
		/// and case-sensitive, role must not be null, and any other role returns null without
		/// creating anything.
		/// </summary>
		public IRelationship AddRelationship(string role, IPerson person)
		{
			IPerson primary = null;
			IPerson secondary = null;

			if (role.Equals("E"))
			{
				if (Sex == Sex.Female)
				{
					primary = this;
					secondary = person;
				}
				else
				{
					primary = person;
					secondary = this;
				}
			}
			else if (role.Equals("W"))
			{
				primary = this;
				secondary = person;
			}
			else if (role.Equals("H"))
			{
				primary = person;
				secondary = this;
			}
			else
			{
				return null;
			}

			RelationshipData data = new RelationshipData();
			data.Primary = primary;
			data.Secondary = secondary;
			return _relationships.Create(data);
		}

		public void RemoveRelationship(IRelationship relationship)
		{
			_relationships.Delete(relationship);
		}


		/// <summary>
		/// Obsolete with error set to true, so any reference to this member fails to compile.
		/// </summary>
		[Obsolete("Use the KinshipManager", true)]
		public IPerson Father
		{
			get { return null; }
		}
		[Obsolete("Use the KinshipManager", true)]
		public IPerson Mother
		{
			get { return null; }
		}
		/// <summary>
		/// Picks the side of the preferred relationship that is not this person, using Equals,
		/// which matches Person instances by ID. Returns null when there is no preferred
		/// relationship or this person is on neither side.
		/// </summary>
		public IPerson Spouse
		{
			get
			{
				IPerson spouse = null;

				IRelationship prefer = GetPreferredRelationship();
				if (prefer != null)
				{
					if (Equals(prefer.Primary)) spouse = prefer.Secondary;
					else if (Equals(prefer.Secondary)) spouse = prefer.Primary;
				}

				return spouse;
			}
			set
			{
				IRelationship prefer = GetPreferredRelationship();
				PersonID primaryID = prefer == null || prefer.Primary == null ? (PersonID)0 : prefer.Primary.ID;

				if (prefer == null)
				{
					// Female gives W and Male gives H; anything else gives E, which then puts the
					// other person first through AddRelationship.
					char role = Sex == Sex.Female ? 'W' : Sex == Sex.Male ? 'H' : 'E';
					// The new relationship is made the preferred one, so a later read of
					// Spouse returns it.
					prefer = this.AddRelationship("" + role, value);
					SetPreferredRelationship(prefer);
				}
				else
				{
					// With an existing preferred relationship, this person stays in place and the
					// opposite side is replaced. If this ID equals the Primary's ID, Secondary is
					// set, otherwise Primary; a missing Primary counts as ID 0.
					if (ID == primaryID)
					{
						prefer.Secondary = value;
					}
					else
					{
						prefer.Primary = value;
					}
				}
			}
		}

		[Obsolete("Use the KinshipManager", true)]
		public IList<IRelationship> GetParents()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		[Obsolete("Use the KinshipManager", true)]
		public IRelationship GetPreferredParents()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetPreferredParents(IRelationship parents)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		public IRelationship GetRelationship(RelationshipID id)
		{
			return _relationships.Get(id);
		}
		public IList<IRelationship> GetRelationships(bool sorted)
		{
			return _relationships.GetAll();
		}
		public IRelationship GetPreferredRelationship()
		{
			return _relationships.Get(_preferredRelationshipID);
		}
		/// <summary>
		/// Passing null resets the choice to RelationshipID.None.
		/// </summary>
		public void SetPreferredRelationship(IRelationship relationship)
		{
			_preferredRelationshipID = relationship == null ? RelationshipID.None : relationship.ID;
		}

		[Obsolete("Use the KinshipManager", true)]
		public IList<IChild> GetChildren(IRelationship relationship)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		[Obsolete("Use the KinshipManager", true)]
		public IList<IChild> GetChildren()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		[Obsolete("Use the KinshipManager", true)]
		public IChild AddChild(IPerson child)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		[Obsolete("Use the KinshipManager", true)]
		public IChild AddChild(IRelationship relationship, IPerson child)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IMedia Photo
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		/// <summary>
		/// Counts only notes, media and citations; facts and relationships do not make this true.
		/// </summary>
		public bool HasAttachments
		{
			get
			{
				if (_notes.Count > 0 || _media.Count > 0 || _citations.Count > 0)
					return true;

				return false;
			}
		}

		public bool FilterMatchVital(PersonFilterParameters parameters)
		{
			return false;
		}

		public bool FilterMatch(PersonFilterParameters parameters)
		{
			return false;
		}

		#region IPerson

		FactManager IFactContainer.Facts
		{
			get { return _facts; }
		}
		#endregion
		#region IEquatable<IPerson>
		/// <summary>
		/// Only Person instances can be equal, and only by ID; other IPerson implementations with
		/// the same ID compare unequal.
		/// </summary>
		public bool Equals(IPerson other)
		{
			if (other == null)
				return false;

			if (!(other is Person))
				return false;

			return (ID == other.ID);
		}
		#endregion
		#region IFormattableEx
		/// <summary>
		/// Every ToString overload hands this person, the format and the provider to _formatter,
		/// which defaults to PersonNameFormatInfo.Default and can be replaced through Formatter.
		/// </summary>
		public override string ToString()
		{
			return _formatter.Format(null, this, null);
		}
		public string ToString(string format)
		{
			return _formatter.Format(format, this, null);
		}
		public string ToString(IFormatProvider formatProvider)
		{
			return _formatter.Format(null, this, formatProvider);
		}
		public FormatInfo Formatter
		{
			get { return _formatter; }
			set { _formatter = value; }
		}
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return _formatter.Format(format, this, formatProvider);
		}
		#endregion
		#region IRelationshipContainer
		public RelationshipManager Relationships
		{
			get { return _relationships; }
		}
		#endregion
		#region INoteContainer
		NoteManager INoteContainer.Notes
		{
			get { return _notes; }
		}
		#endregion
		#region IMediaContainer
		MediaManager IMediaContainer.Media
		{
			get { return _media; }
		}
		#endregion
		#region ICitationContainer
		CitationManager ICitationContainer.Citations
		{
			get { return _citations; }
		}
		#endregion
		#region IPersonName
		/// <summary>
		/// The explicit IPersonName members read the preferred Name fact as IPersonName. They fall
		/// back to an empty string when that lookup yields null or a fact that is not a name.
		/// </summary>
		string IPersonName.FamilyName
		{
			get
			{
				IPersonName name = _facts.GetPreferred(FactTypeID.Name) as IPersonName;

				if (name != null)
					return name.FamilyName;

				return String.Empty;
			}
		}
		string IPersonName.GivenName
		{
			get
			{
				IPersonName name = _facts.GetPreferred(FactTypeID.Name) as IPersonName;

				if (name != null)
					return name.GivenName;

				return String.Empty;
			}
		}
		string IPersonName.NameSuffix
		{
			get
			{
				IPersonName name = _facts.GetPreferred(FactTypeID.Name) as IPersonName;

				if (name != null)
					return name.NameSuffix;

				return String.Empty;
			}
		}
		public string FullNameReversed
		{
			get
			{
				IPersonName name = _facts.GetPreferred(FactTypeID.Name) as IPersonName;

				if (name != null)
					return name.FullNameReversed;

				return String.Empty;
			}
		}
		#endregion
		#region IText
		string IText.Text
		{
			get
			{
				// Returns the preferred Name fact's Text, or an empty string when that fact is
				// missing or not a name.
				IText name = _facts.GetPreferred(FactTypeID.Name) as IPersonName;

				if (name != null)
					return name.Text;

				return String.Empty;
			}
			set
			{
				throw new NotImplementedException();
			}
		}
		#endregion
		#region IIntegralIdentifiable<Int32> Members

		public Int32 IDIntegral
		{
			get { return (Int32)_id; }
		}
		#endregion
	}
}
