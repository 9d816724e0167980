using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// Wraps one person record. Facts are shared through the fact manager's cache under "Fact:" plus
	/// the id; relationships and children are read from the record each time, so they follow the
	/// tree file. Setters save at once and do nothing on a read-only tree.
	/// </summary>
	public partial class FtmPerson : BaseManaged23<IDbPerson>, IPerson, IPerson2, INoteContainer, IMediaContainer, ICitationContainer
	{
		private readonly IManagersProvider _managersProvider;
		private readonly MyCache<IFact> _factCache;
		private FormatInfo _formatter = PersonFormatInfo.Default;
		private FtmFactManager _facts;
		private NoteManager _notes;
		private MediaManager _media;
		private CitationManager _citations;

		internal FtmPerson(IManagersProvider managersProvider, IDbPerson dbPerson)
			: base(dbPerson)
		{
			_managersProvider = managersProvider;
			_factCache = ((FtmFactManager)managersProvider.FactManager).FactCache;
		}

		/// <summary>
		/// The formatter a name fact's text is shown with when it is read apart from its person
		/// (FORMAT_FACT_NAME): the default person-name formatter.
		/// </summary>
		public static FormatInfo GetDefaultFormatInfoForNameFact()
		{
			return PersonNameFormatInfo.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_facts != null)
				{
					// Cached facts of this person are dropped so a later inflate does not hand out
					// a disposed fact.
					foreach (var fact in _facts.GetAll())
					{
						_factCache.Remove(GetFactCacheKey((int)fact.ID));
						(fact as IDisposable)?.Dispose();
					}
				}

				_notes?.Dispose();
				_media?.Dispose();
				_citations?.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Identity

		PersonID IIdentifiable<PersonID>.ID => (PersonID)Record.ID;

		public int IDIntegral => Record.ID;

		public PersonID PID => (PersonID)Record.Guid;

		/// <summary>
		/// The id of the person in an outside source; the tree file keeps no column for it, so it
		/// lives as long as this object.
		/// </summary>
		public PersonID ExternalID { get; set; }

		public bool Equals(IPerson other)
		{
			return other != null && ((IIdentifiable<PersonID>)this).ID == other.ID;
		}

		public string GetAutoReferenceNumber()
		{
			return string.Format(RINFormatInfo.AutoRINPersonFormat, Record.ID);
		}

		#endregion

		#region Vital facts

		public IPersonName Name
		{
			get { return Facts.GetPreferred(FactTypeID.Name) as IPersonName; }
			set { SetPreferredText(FactTypeID.Name, value?.Text); }
		}

		/// <summary>
		/// The sex fact holds the numeric value of the Sex as text ("1", "2").
		/// </summary>
		public Sex Sex
		{
			get
			{
				int value;
				return int.TryParse(Record.Sex, out value) ? (Sex)value : Sex.Unknown;
			}
			set { SetPreferredText(FactTypeID.Sex, value.ToString("D")); }
		}

		public IFact Birth => Facts.GetPreferred(FactTypeID.Birth);

		public IFact Death => Facts.GetPreferred(FactTypeID.Death);

		/// <summary>
		/// The marriage fact of the preferred relationship.
		/// </summary>
		public IFact Marriage => GetPreferredRelationship()?.Facts.GetPreferred(FactTypeID.Marriage);

		public bool IsDead => !Record.IsLiving(false);

		public bool HasAttachments => Record.HasLinkedMedia || Record.SourceCount > 0 || Record.Notes.Count > 0;

		public bool HasPlaces => Record.HasPlaces();

		public bool FilterMatchVital(PersonFilterParameters parameters)
		{
			return Record.FilterMatchVital(parameters);
		}

		public bool FilterMatch(PersonFilterParameters parameters)
		{
			return Record.FilterMatch(parameters);
		}

		/// <summary>
		/// Edits the preferred fact of the type, or creates it when the person has none.
		/// </summary>
		private void SetPreferredText(FactTypeID type, string text)
		{
			if (_managersProvider.CheckReadOnly())
				return;

			IFact fact = Facts.GetPreferred(type);
			if (fact != null)
			{
				fact.Text = text;
			}
			else
			{
				Facts.Create(new FactData(new FactTypeData(_managersProvider.FactTypeManager.Get(type)), new Text(text), null, null));
			}
		}

		#endregion

		#region Relationships

		private IRelationship GetRelationshipById(int id)
		{
			return id > 0 ? _managersProvider.RelationshipManager.Get((RelationshipID)id) : null;
		}

		public IList<IRelationship> GetRelationships(bool sort = false)
		{
			if (sort)
				return GetSortedRelationships();

			return Record.Relationships.Select(r => GetRelationshipById(r.ID)).Where(r => r != null).ToList();
		}

		/// <summary>
		/// The relationships in the spouse order this person gave them (the order of the slot the
		/// person fills); relationships of equal order keep the order of the record.
		/// </summary>
		public List<IRelationship> GetSortedRelationships()
		{
			return Record.Relationships
				.Select((r, index) => new { r, index, order = r.Person1ID == Record.ID ? r.Order1 : r.Order2 })
				.OrderBy(x => x.order).ThenBy(x => x.index)
				.Select(x => GetRelationshipById(x.r.ID))
				.Where(r => r != null)
				.ToList();
		}

		public IRelationship GetRelationship(RelationshipID id)
		{
			return GetRelationships().FirstOrDefault(r => r.ID == id);
		}

		public IRelationship GetPreferredRelationship()
		{
			return GetRelationshipById(Record.PreferredRelationshipId);
		}

		public void SetPreferredRelationship(IRelationship relationship)
		{
			if (_managersProvider.CheckReadOnly())
				return;

			Record.PreferredRelationship = relationship == null ? null : ((FtmRelationship)relationship).Record;
			Record.Save();
		}

		/// <summary>
		/// Creates a relationship in which this person fills the role (H: primary, W: secondary,
		/// otherwise by sex) and person, which may be null, the other slot.
		/// </summary>
		public IRelationship AddRelationship(string role, IPerson person)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			bool primary = role == KinshipRole.Husband
				|| (role != KinshipRole.Wife && Sex != Sex.Female);

			var data = new RelationshipData();
			data.Primary = primary ? this : person;
			data.Secondary = primary ? person : this;
			return _managersProvider.RelationshipManager.Create(data);
		}

		/// <summary>
		/// Told by a relationship that now names this person; the first relationship becomes the
		/// preferred one.
		/// </summary>
		internal void AddRelationship(FtmRelationship relationship)
		{
			if (Record.PreferredRelationshipId <= 0)
			{
				Record.PreferredRelationship = relationship.Record;
				Record.Save();
			}
		}

		/// <summary>
		/// Told by a relationship that is about to drop this person: when it is the preferred
		/// relationship, another one (or none) becomes preferred.
		/// </summary>
		public void RemoveRelationship(IRelationship relationship)
		{
			if (relationship == null || Record.PreferredRelationshipId != (int)relationship.ID)
				return;

			IDbRelationship other = Record.Relationships.FirstOrDefault(r => r.ID != (int)relationship.ID);
			Record.PreferredRelationship = other;
			Record.Save();
		}

		/// <summary>
		/// The other person of the preferred relationship. Setting makes the relationship with that
		/// person preferred.
		/// </summary>
		public IPerson Spouse
		{
			get { return OtherPerson(GetPreferredRelationship()); }
			set
			{
				IRelationship relationship = GetRelationships().FirstOrDefault(r => Equals(OtherPerson(r), value));
				if (relationship != null)
					SetPreferredRelationship(relationship);
			}
		}

		private IPerson OtherPerson(IRelationship relationship)
		{
			if (relationship == null)
				return null;

			return Equals(relationship.Primary) ? relationship.Secondary : relationship.Primary;
		}

		#endregion

		#region Parents and children

		public IList<IRelationship> GetParents()
		{
			return Record.ChildRelationships.Select(c => GetRelationshipById(c.RelationshipId)).Where(r => r != null).ToList();
		}

		public IRelationship GetPreferredParents()
		{
			IDbChildRelationship preferred = Record.PreferredChildRelationship;
			return preferred != null ? GetRelationshipById(preferred.RelationshipId) : null;
		}

		public void SetPreferredParents(IRelationship parents)
		{
			if (_managersProvider.CheckReadOnly())
				return;

			Record.PreferredChildRelationship = parents == null ? null
				: Record.ChildRelationships.FirstOrDefault(c => c.RelationshipId == (int)parents.ID);
			Record.Save();
		}

		/// <summary>
		/// The parents are those of the preferred parent relationship, else of the first one; the
		/// father is the male partner, else the primary one when not female.
		/// </summary>
		private IRelationship Parents => GetPreferredParents() ?? GetParents().FirstOrDefault();

		public IPerson Father => PartnerOfSex(Parents, Sex.Male);

		public IPerson Mother => PartnerOfSex(Parents, Sex.Female);

		private static IPerson PartnerOfSex(IRelationship relationship, Sex sex)
		{
			if (relationship == null)
				return null;

			if (relationship.Primary != null && relationship.Primary.Sex == sex)
				return relationship.Primary;
			if (relationship.Secondary != null && relationship.Secondary.Sex == sex)
				return relationship.Secondary;

			// Unknown sex: the husband slot (primary) is the father, the wife slot the mother.
			IPerson bySlot = sex == Sex.Male ? relationship.Primary : relationship.Secondary;
			return bySlot != null && bySlot.Sex == Sex.Unknown ? bySlot : null;
		}

		public IList<IChild> GetChildren(IRelationship relationship)
		{
			return relationship.GetChildren(false);
		}

		public IList<IChild> GetChildren()
		{
			return GetRelationships().SelectMany(r => r.GetChildren(false)).ToList();
		}

		/// <summary>
		/// The child goes into the preferred relationship, which is made (with no partner) when
		/// the person has none.
		/// </summary>
		public IChild AddChild(IPerson child)
		{
			IRelationship relationship = GetPreferredRelationship() ?? GetRelationships().FirstOrDefault()
				?? AddRelationship(KinshipRole.PreferredSpouse, null);
			return relationship != null ? AddChild(relationship, child) : null;
		}

		public IChild AddChild(IRelationship relationship, IPerson child)
		{
			return relationship.AddChild(child);
		}

		#endregion

		#region Photo

		public IMedia Photo
		{
			get
			{
				int id = Record.PreferredMediaFileId;
				return id > 0 ? _managersProvider.MediaManager.Get((MediaID)id) : null;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.PreferredMediaFile = value == null ? null : ((FtmMedia)value).Record;
				Record.Save();
			}
		}

		public FTM.Shared.Controls.IFtmCroppedMedia GetCroppedMedia()
		{
			IMedia photo = Photo;
			return photo == null ? null : new FtmCroppedMedia(photo, Record.PreferredMediaFileCrop, PersonProfilesUtil.ConstructMediaPath(Record.ID));
		}

		public void UpdateCroppedMedia(IMedia media, ICropShape cropShape)
		{
			if (_managersProvider.CheckReadOnly())
				return;
			Record.PreferredMediaFile = media == null ? null : ((FtmMedia)media).Record;
			Record.PreferredMediaFileCrop = cropShape;
			Record.Save();
		}

		/// <summary>
		/// Cuts the photo to the crop and writes it as the person's profile picture (PNG); with no
		/// photo file, the profile picture is removed.
		/// </summary>
		public void RefreshPersonPhoto(object sourceImage = null, bool keepExisting = false)
		{
			string profilePath = PersonProfilesUtil.ConstructMediaPath(Record.ID);
			if (keepExisting && System.IO.File.Exists(profilePath))
				return;
			IMedia photo = Photo;
			System.Drawing.Image image = sourceImage as System.Drawing.Image;
			if (image == null && (photo == null || !System.IO.File.Exists(photo.Filename)))
			{
				if (System.IO.File.Exists(profilePath))
					System.IO.File.Delete(profilePath);
				return;
			}
			System.Drawing.Image loaded = image == null ? System.Drawing.Image.FromFile(photo.Filename) : null;
			try
			{
				image = image ?? loaded;
				var bounds = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
				ICropShape crop = Record.PreferredMediaFileCrop;
				var rect = crop == null ? bounds : System.Drawing.Rectangle.Intersect(bounds,
					new System.Drawing.Rectangle((int)crop.X, (int)crop.Y, (int)crop.Width, (int)crop.Height));
				if (rect.Width <= 0 || rect.Height <= 0)
					rect = bounds;
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(profilePath));
				using (var bitmap = new System.Drawing.Bitmap(rect.Width, rect.Height))
				{
					using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
						graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0, rect.Width, rect.Height), rect, System.Drawing.GraphicsUnit.Pixel);
					bitmap.Save(profilePath, System.Drawing.Imaging.ImageFormat.Png);
				}
			}
			finally
			{
				loaded?.Dispose();
			}
		}

		#endregion

		#region Facts

		public FactManager Facts
		{
			get
			{
				if (_facts == null)
				{
					_facts = new FtmFactManager(_managersProvider.NextDB.DbFactManager, _managersProvider,
						_FactCreate, _FactDelete, _FactList, _FactGet, _FactAttach, _FactDetach,
						_FactGetPreferred, _FactSetPreferred, _FactCount);
				}

				return _facts;
			}
		}

		/// <summary>
		/// A saved fact that now belongs to someone else, or changed its type, is dropped from the
		/// cache so the next read inflates it again.
		/// </summary>
		internal void DB_FactSaved(object sender, DataEventArgs e)
		{
			if (e.NewValues == null || e.OldValues == null
				|| (int)e.NewValues[1] != Record.ID || (int)e.OldValues[3] != (int)e.NewValues[3])
			{
				_factCache.Remove(GetFactCacheKey(e.Data.ID));
			}
		}

		private static string GetFactCacheKey(int id)
		{
			return "Fact:" + id.ToString();
		}

		private IFact _Inflate(IDbFact dbObj)
		{
			IFact fact = _factCache[GetFactCacheKey(dbObj.ID)];
			if (fact == null)
			{
				fact = FtmFactInflator.InflateDbFact(_managersProvider, dbObj, Record);
				_factCache.Add(GetFactCacheKey(dbObj.ID), fact);
			}

			return fact;
		}

		private IList<IFact> _FactList()
		{
			List<IFact> result = Record.Facts.Select(_Inflate).ToList();
			result.Sort(new FactTypeComparer());
			return result;
		}

		private IFact _FactGet(FactID id)
		{
			IDbFact fact = _managersProvider.NextDB.DbFactManager.Get((int)id);
			return fact != null && Record.Facts.Any(f => f.ID == fact.ID) ? _Inflate(fact) : null;
		}

		private IFact _FactCreate(FactData data)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			IDbFact dbFact = Record.CreateFact((int)data.ID, (int)data.Type.ID);
			((FtmFactManager)_managersProvider.FactManager).InitializeDbFactByFactData(dbFact, data);
			dbFact.Save();
			return _Inflate(dbFact);
		}

		private FactData _FactDelete(IFact fact)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			FactData result = new FactData();
			((FtmFactManager)_managersProvider.FactManager).InitializeFactDataByDbFact(result, ((FtmFact)fact).Record);
			_factCache.Remove(GetFactCacheKey((int)fact.ID));
			_managersProvider.NextDB.DbFactManager.RemoveObject(((FtmFact)fact).Record);
			return result;
		}

		private IFact _FactAttach(IFact fact)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			Record.AddFact(((FtmFact)fact).Record);
			return fact;
		}

		private IFact _FactDetach(IFact fact)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			Record.Remove(((FtmFact)fact).Record);
			return fact;
		}

		private IFact _FactGetPreferred(FactTypeID factTypeID)
		{
			IDbFact preferred = Record.GetFactPreferred((int)factTypeID);
			return preferred != null ? _Inflate(preferred) : null;
		}

		private bool _FactSetPreferred(FactTypeID factTypeID, IFact fact)
		{
			if (_managersProvider.CheckReadOnly())
				return false;

			if (fact != null)
				Record.SetFactPreferred(((FtmFact)fact).Record);
			else
				Record.ClearFactPreferred((int)factTypeID);
			return true;
		}

		private int _FactCount()
		{
			return Record.FactCount;
		}

		#endregion

		#region Containers

		public NoteManager Notes => _notes ?? (_notes = new FtmNoteManager<IDbPerson>(this, _managersProvider.NextDB.DbNoteManager, _managersProvider));

		public MediaManager Media => _media ?? (_media = new FtmMediaManager<IDbPerson>(_managersProvider, this));

		public CitationManager Citations => _citations ?? (_citations = new MyCitationManager(this, _managersProvider));

		#endregion

		#region IFormattableEx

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

		public string ToString(string format, IFormatProvider formatProvider)
		{
			return _formatter.Format(format, this, formatProvider);
		}

		public FormatInfo Formatter
		{
			get { return _formatter; }
			set { _formatter = value; }
		}

		#endregion

		#region Vital fact classes

		/// <summary>
		/// The preferred name fact; its name parts are read from the person record, which keeps
		/// them split.
		/// </summary>
		internal class NameFact : FtmFact, IPersonName
		{
			private readonly IDbPerson _person;

			public NameFact(IManagersProvider managersProvider, IDbPerson person, IDbFact dbFact)
				: base(managersProvider, dbFact)
			{
				_person = person;
				Formatter = PersonNameFactFormatInfo.Default;
			}

			// The person as the program holds it now: the fact cache may keep this fact longer than
			// the person object that made it, whose record then no longer takes the saved row.
			private IDbPerson Person => (_managersProvider.PersonManager.Get(_person.ID) as FtmPerson)?.Record ?? _person;

			public string FamilyName => IsPreferred ? Person.FamilyName : null;
			public string GivenName => IsPreferred ? Person.GivenName : null;
			public string NameSuffix => IsPreferred ? Person.NameSuffix : null;
			public string FullNameReversed => IsPreferred ? Person.FullNameReversed : null;
		}

		internal class SexFact : FtmFact
		{
			public SexFact(IManagersProvider managersProvider, IDbPerson person, IDbFact dbFact)
				: base(managersProvider, dbFact)
			{
				Formatter = SexFactFormatInfo.Default;
			}
		}

		internal class BirthFact : FtmFact
		{
			public BirthFact(IManagersProvider managersProvider, IDbPerson person, IDbFact dbFact)
				: base(managersProvider, dbFact)
			{
			}
		}

		internal class DeathFact : FtmFact
		{
			public DeathFact(IManagersProvider managersProvider, IDbPerson person, IDbFact dbFact)
				: base(managersProvider, dbFact)
			{
			}
		}

		internal class MarriageFact : FtmFact
		{
			public MarriageFact(IManagersProvider managersProvider, IDbPerson person, IDbFact dbFact)
				: base(managersProvider, dbFact)
			{
			}
		}

		#endregion

		/// <summary>
		/// The citations of a person are the source links recorded against the person. New
		/// citations go on the person's preferred name fact.
		/// </summary>
		private class MyCitationManager : FtmCitationManager<IDbPerson>
		{
			public MyCitationManager(FtmPerson person, IManagersProvider managersProvider)
				: base(person, managersProvider, null)
			{
			}

			private CitationManager NameCitations
			{
				get
				{
					var name = ((IPerson)_container).Facts.GetPreferred(FactTypeID.Name) as ICitationContainer;
					if (name == null)
						throw new InvalidOperationException();
					return name.Citations;
				}
			}

			protected override ICitation InnerCreate(CitationData data)
			{
				return _managersProvider.CheckReadOnly() ? null : NameCitations.Create(data);
			}

			protected override CitationData InnerDelete(ICitation item)
			{
				return _managersProvider.CheckReadOnly() ? null : NameCitations.Delete(item);
			}

			public override ICitation Attach(ICitation item)
			{
				return _managersProvider.CheckReadOnly() ? null : NameCitations.Attach(item);
			}

			public override ICitation Detach(ICitation item)
			{
				return _managersProvider.CheckReadOnly() ? null : NameCitations.Detach(item);
			}

			protected override IList<ICitation> InnerGetAll()
			{
				return _container.Record.AssociatedSourceLinks.Select(link => Inflate(link.SourceID, link)).ToList();
			}

			protected override ICitation InnerGet(SourceID id)
			{
				return Find(c => c.ID == id);
			}

			protected override ICitation InnerInflate(SourceID id, object dbObj)
			{
				IDbSourceLink link = (IDbSourceLink)dbObj;
				IFact fact = ((IPerson)_container).Facts.Get((FactID)link.AssociatedFactID);
				return new LinkedSourceCitation(_managersProvider, link, fact);
			}

			protected override int GetCount()
			{
				return _container.Record.AssociatedSourceLinks?.Count ?? 0;
			}

			public override IEnumerable<ICitation> GetAssociatedCitations()
			{
				return GetAll();
			}
		}
	}
}
