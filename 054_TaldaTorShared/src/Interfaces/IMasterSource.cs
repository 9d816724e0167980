/*
 * A master source: bibliographic text fields plus the repository holding it, comparable by
 * IEquatable.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// It is also a factory that builds an IRepository from RepositoryData.
    /// </summary>
    public interface IMasterSource : IIdentifiable<SourceID>, IEquatable<IMasterSource>, IFactory<IRepository, RepositoryData>
    {
        SourceID PID { get; }

        IRepository Repository { get; set; }

        string Title { get; set; }

        string Author { get; set; }

        string PublisherName { get; set; }

        string PublisherLocation { get; set; }

        string PublishDate { get; set; }

        string CallNumber { get; set; }

        string Comment { get; set; }
    }
}
