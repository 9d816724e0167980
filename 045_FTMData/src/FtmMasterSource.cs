using System;
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// Wraps one master source record. Setters save at once and do nothing on a read-only tree; the
	/// template of a templated source is its source type and template data.
	/// </summary>
	internal class FtmMasterSource : BaseManaged23<IDbMasterSource>, IMasterSource, ISource, ITemplatized, IMediaContainer, IFormattableEx
	{
		/// <summary>
		/// The format master sources are shown and matched in.
		/// </summary>
		internal static FormatInfo DefaultFormatter => TemplatizedSourceFormatInfo.Default;

		private readonly IManagersProvider _managersProvider;
		private FormatInfo _formatter = DefaultFormatter;
		private MediaManager _media;

		internal FtmMasterSource(IManagersProvider managersProvider, IDbMasterSource dbMasterSource)
			: base(dbMasterSource)
		{
			_managersProvider = managersProvider;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_media?.Dispose();
			base.Dispose(disposing);
		}

		SourceID IIdentifiable<SourceID>.ID => (SourceID)Record.ID;

		public SourceID PID => (SourceID)Record.PID;

		public IRepository Repository
		{
			get { return Record.RepositoryID > 0 ? _managersProvider.RepositoryManager.Get((RepositoryID)Record.RepositoryID) : null; }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.RepositoryID = value == null ? 0 : (int)value.ID;
				Record.Save();
			}
		}

		public string Title { get { return Record.Title; } set { Set(() => Record.Title = value); } }
		public string Author { get { return Record.Author; } set { Set(() => Record.Author = value); } }
		public string PublisherName { get { return Record.PublisherName; } set { Set(() => Record.PublisherName = value); } }
		public string PublisherLocation { get { return Record.PublisherLocation; } set { Set(() => Record.PublisherLocation = value); } }
		public string PublishDate { get { return Record.PublishDate; } set { Set(() => Record.PublishDate = value); } }
		public string CallNumber { get { return Record.CallNumber; } set { Set(() => Record.CallNumber = value); } }
		public string Comment { get { return Record.Comments; } set { Set(() => Record.Comments = value); } }

		public int TemplateId { get { return Record.SourceType; } set { Set(() => Record.SourceType = value); } }
		public object[] Data { get { return Record.TemplateData; } set { Set(() => Record.TemplateData = value); } }

		private void Set(Action assign)
		{
			if (_managersProvider.CheckReadOnly())
				return;
			assign();
			Record.Save();
		}

		/// <summary>
		/// Makes a repository and makes it the repository of this source.
		/// </summary>
		IRepository IFactory<IRepository, RepositoryData>.Create(RepositoryData data)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			IRepository repository = _managersProvider.RepositoryManager.Create(data);
			if (repository != null)
				Repository = repository;
			return repository;
		}

		public MediaManager Media => _media ?? (_media = new FtmMediaManager<IDbMasterSource>(_managersProvider, this));

		public bool Equals(IMasterSource other)
		{
			return other != null && ((IIdentifiable<SourceID>)this).ID == other.ID;
		}

		// A master source is formatted as a source (the source formatter reads ISource).
		string ISource.Comments { get { return Comment; } set { Comment = value; } }

		bool IEquatable<ISource>.Equals(ISource other)
		{
			return Equals(other as IMasterSource);
		}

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
	}
}
