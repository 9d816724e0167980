/*
 * Represents a master source backed by TemplatizedSourceData. Most text properties read and write
 * straight through to that data, while the name, repository, media manager and formatter live on
 * the object itself. The constructors build the data from an ID alone, from master-source data, or
 * from a clone of templatized data. All ToString overloads pass this object to Formatter, which
 * starts as SourceFormatInfo.Default. Equality compares the ID, PID and text fields against
 * another Source.
 */
using System;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Source : IMasterSource, ITemplatized, ISource, IMediaContainer
    {
        TemplatizedSourceData _data;
        Repository _repository;

        public Source(SourceID id)
        {
            // Only the ID is set; the other parts of the data start as null.
            TemplatizedSourceData data = new TemplatizedSourceData(null, null, (MasterSourceData)null);
            data.ID = id;
            Initialize(data);
        }
        public Source(MasterSourceData data)
        {
            TemplatizedSourceData tData = new TemplatizedSourceData(null, null, data);
            Initialize(tData);
        }
        public Source(TemplatizedSourceData data)
        {
            // Initialize receives the result of data.Clone() rather than data itself.
            Initialize((TemplatizedSourceData)data.Clone());
        }
        void Initialize(TemplatizedSourceData data)
        {
            _data = data;
        }

        public SourceID PID { get { return _data.PID; } }
        /// <summary>
        /// A repository that is not a concrete Repository is wrapped in a new Repository built from
        /// RepositoryData(value), and null clears the field.
        /// </summary>
        public IRepository Repository { get { return _repository; } set { if (value != null) { if (!(value is Repository)) { _repository = new Repository(new RepositoryData(value)); } else { _repository = (Repository)value; } } else { _repository = null; } } }
        private string _name;
        /// <summary>
        /// Name is kept outside _data, so Equals does not compare it.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }
        public string Title { get { return _data.Title; } set { _data.Title = value; } }
        public string Author { get { return _data.Author; } set { _data.Author = value; } }
        public string PublisherName { get { return _data.PublisherName; } set { _data.PublisherName = value; } }
        public string PublisherLocation { get { return _data.PublisherLocation; } set { _data.PublisherLocation = value; } }
        public string PublishDate { get { return _data.PublishDate; } set { _data.PublishDate = value; } }
        public string CallNumber { get { return _data.CallNumber; } set { _data.CallNumber = value; } }
        public string Comment { get { return _data.Comments; } set { _data.Comments = value; } }

        private FormatInfo _formatter = SourceFormatInfo.Default;
        public override string ToString()
        {
            // A null format and provider leave the choice of layout to the formatter.
            return _formatter.Format(null, this, null);
        }

        #region ISource Members

        public SourceID ID
        {
            get { return _data.ID; }
        }

        #endregion
        #region IFactory<IRepository,RepositoryData> Members

        public IRepository Create(RepositoryData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion


        #region IEquatable<IMasterSource> Members

        public bool Equals(IMasterSource other)
        {
            // A null argument or any type other than Source gives false. Name, repository and
            // template data are not compared.
            if (!(other is Source))
            {
                return false;
            }

            return (_data.ID == other.ID
                && _data.PID == other.PID
                && _data.Author == other.Author
                && _data.CallNumber == other.CallNumber
                && _data.Comments == other.Comment
                && _data.PublishDate == other.PublishDate
                && _data.PublisherLocation == other.PublisherLocation
                && _data.PublisherName == other.PublisherName
                && _data.Title == other.Title
                );
        }

        #endregion

        #region IMediaContainer Members

        MediaManager IMediaContainer.Media
        {
            get
            {
                // The media manager is created on first access and reused after that.
                if (_media == null) { _media = new GenericMediaManager(); }
                return _media;
            }
        }
        private MediaManager _media;

        #endregion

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

        #region ISource Members

        SourceID ISource.PID
        {
            get { return _data.PID; }
        }

        IRepository ISource.Repository
        {
            get { return _repository; }
            // Through ISource the value is stored by a cast to Repository, so only Repository
            // instances or null are accepted.
            set { _repository = (Repository)value; }
        }

        string ISource.Title
        {
            get { return _data.Title; }
            set { _data.Title = value; }
        }

        string ISource.CallNumber
        {
            get { return _data.CallNumber; }
            set { _data.CallNumber = value; }
        }

        string ISource.Comments
        {
            get { return _data.Comments; }
            set { _data.Comments = value; }
        }

        bool IEquatable<ISource>.Equals(ISource other)
        {
            // Other is passed as IMasterSource, so a source that is not one becomes null and the
            // comparison returns false.
            return this.Equals(other as IMasterSource);
        }

        #endregion

        #region ITemplatized Members

        int ITemplatized.TemplateId
        {
            // The template id and the template data are both stored in _data.
            get { return _data.TemplateId; }
            set { _data.TemplateId = value; }
        }

        object[] ITemplatized.Data
        {
            get { return _data.Data; }
            set { _data.Data = value; }
        }

        #endregion
    }
}
