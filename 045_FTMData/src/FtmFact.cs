using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// Wraps one fact record (of a person, a relationship or a place). Setters save at once and
	/// leave the fact unchanged on a read-only tree; notes, media and citations are built on first
	/// use.
	/// </summary>
	internal class FtmFact : BaseManaged23<IDbFact>, IFact, INoteContainer, IMediaContainer, ICitationContainer, IOwned
	{
		protected readonly IManagersProvider _managersProvider;
		private FormatInfo _formatter = FactFormatInfo.Default;
		private NoteManager _notes;
		private MediaManager _media;
		private CitationManager _citations;

		internal FtmFact(IManagersProvider managersProvider, IDbFact dbFact)
			: base(dbFact)
		{
			_managersProvider = managersProvider;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_notes?.Dispose();
				_media?.Dispose();
				_citations?.Dispose();
			}

			base.Dispose(disposing);
		}

		#region IFact

		FactID IIdentifiable<FactID>.ID => (FactID)Record.ID;

		/// <summary>
		/// Setting the type moves the fact to another fact type.
		/// </summary>
		public IFactType Type
		{
			get { return _managersProvider.FactTypeManager.Get((FactTypeID)Record.FactTypeId); }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.FactTypeId = (int)value.ID;
				Record.Save();
			}
		}

		public virtual string Text
		{
			get { return Record.Text; }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Text = value;
				Record.Save();
			}
		}

		public virtual IDate Date
		{
			get { return Record.Date.DecodeDate(); }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Date = value == null ? null : ((Date)value).EncodeDate();
				Record.Save();
			}
		}

		/// <summary>
		/// A place id of 0 or less means no place. A place without a valid id is created by name.
		/// </summary>
		public virtual IPlace Place
		{
			get { return Record.PlaceID > 0 ? _managersProvider.PlaceManager.Get((PlaceID)Record.PlaceID) : null; }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				int placeId = 0;
				if (value != null)
				{
					var id = value.ID;
					if (!id.IsValid)
					{
						var place = _managersProvider.PlaceManager.Create(value.Name);
						if (place != null)
							id = place.ID;
					}
					placeId = (int)id;
				}
				Record.PlaceID = placeId;
				Record.Save();
			}
		}

		public bool IsPrivate
		{
			get { return Record.Private; }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Private = value;
				Record.Save();
			}
		}

		public bool IsPreferred => Record.IsPreferred;

		/// <summary>
		/// True when media, citations or notes are linked to the fact.
		/// </summary>
		public bool HasAttachments => Record.HasLinkedMedia || Record.SourceCount > 0 || Record.Notes.Count > 0;

		public bool Equals(IFact other)
		{
			return other != null && ((IIdentifiable<FactID>)this).ID == other.ID;
		}

		#endregion

		/// <summary>
		/// The person, relationship or place whose fact this is.
		/// </summary>
		object IOwned.Owner
		{
			get
			{
				var person = Record.AssociatedPeople.FirstOrDefault();
				if (person != null)
					return _managersProvider.PersonManager.Get(person.ID);
				var relationship = Record.AssociatedRelationships.FirstOrDefault();
				if (relationship != null)
					return _managersProvider.RelationshipManager.Get(relationship.ID);
				var place = Record.AssociatedPlaces.FirstOrDefault();
				return place != null ? _managersProvider.PlaceManager.Get(place.ID) : null;
			}
		}

		#region Containers

		public NoteManager Notes => _notes ?? (_notes = new FtmNoteManager<IDbFact>(this, _managersProvider.NextDB.DbNoteManager, _managersProvider));

		public MediaManager Media => _media ?? (_media = new FtmMediaManager<IDbFact>(_managersProvider, this));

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

		/// <summary>
		/// The citations of a fact are the sources linked to its record; each is read through its
		/// source link, which holds the evidence of this fact.
		/// </summary>
		private class MyCitationManager : FtmCitationManager<IDbFact>
		{
			public MyCitationManager(FtmFact fact, IManagersProvider managersProvider)
				: base(fact, managersProvider, null)
			{
			}

			private IDbFact Fact => _container.Record;

			protected override ICitation InnerInflate(SourceID id, object dbObj)
			{
				return new LinkedSourceCitation(_managersProvider, (IDbSourceLink)dbObj, _container);
			}

			private ICitation InflateSource(IDbSource source)
			{
				IDbSourceLink link = Fact.GetSourceLink(source);
				return link != null ? Inflate((SourceID)source.ID, link) : null;
			}

			protected override IList<ICitation> InnerGetAll()
			{
				return Fact.Sources.Select(InflateSource).Where(c => c != null).ToList();
			}

			protected override ICitation InnerGet(SourceID id)
			{
				IDbSource source = Fact.Sources.FirstOrDefault(s => s.ID == (int)id);
				return source != null ? InflateSource(source) : null;
			}

			/// <summary>
			/// Empty citation data creates nothing and gives null.
			/// </summary>
			protected override ICitation InnerCreate(CitationData data)
			{
				if (_managersProvider.CheckReadOnly() || FtmSourceCitation.IsEmpty(data))
					return null;

				IDbSource dbSource = Fact.CreateSource();
				if (dbSource == null)
					return null;
				_managersProvider.NextDB.DbCitationManager.InitializeDbSourceWithCitationData(dbSource, data);
				return InflateSource(dbSource);
			}

			/// <summary>
			/// Only the link to this fact is removed; the citation stays in the tree.
			/// </summary>
			protected override CitationData InnerDelete(ICitation item)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				IDbSource dbSource = ((FtmSourceCitation)item).Record;
				var data = new CitationData();
				FTM.Data.NextDB.Managers.DbCitationManager.InitializeCitationDataWithDbSource(data, dbSource);
				Fact.Remove(dbSource);
				return data;
			}

			public override ICitation Attach(ICitation item)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				IDbSource dbSource = ((FtmSourceCitation)item).Record;
				Fact.AddSource(dbSource);
				return InflateSource(dbSource);
			}

			public override ICitation Detach(ICitation item)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				Fact.Remove(((FtmSourceCitation)item).Record);
				return item;
			}

			protected override int GetCount()
			{
				return Fact.Sources.Count;
			}

			public override IEnumerable<ICitation> GetAssociatedCitations()
			{
				return GetAll();
			}
		}
	}
}
