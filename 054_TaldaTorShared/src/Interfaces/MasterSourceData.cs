/*
 * A field-only snapshot of a master source, either built from an IMasterSource or filled in by
 * hand, and duplicated with Clone.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public class MasterSourceData : ICloneable
	{
		public SourceID ID;
        public SourceID PID;
		public RepositoryID? RepositoryID;
		public string Title;
		public string Author;
		public string PublisherName;
		public string PublisherLocation;
		public string PublishDate;
		public string CallNumber;
		public string Comment;

		public MasterSourceData() { }

        /// <summary>
        /// With a null source, every field keeps its default. With a source that has no repository,
        /// RepositoryID stays null rather than taking an id.
        /// </summary>
        public MasterSourceData (IMasterSource masterSource)
        {
            if (masterSource != null)
            {
                if (masterSource.Repository != null)
                    RepositoryID = masterSource.Repository.ID;

                ID                = masterSource.ID;
                Title             = masterSource.Title;
                Author            = masterSource.Author;
                PublisherName     = masterSource.PublisherName;
                PublisherLocation = masterSource.PublisherLocation;
                PublishDate       = masterSource.PublishDate;
                CallNumber        = masterSource.CallNumber;
                Comment           = masterSource.Comment;
                PID               = masterSource.PID;
            }
        }

		/// <summary>
		/// A shallow copy through MemberwiseClone: each field is copied as it is, so reassigning a
		/// field on the copy leaves the original unchanged.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
