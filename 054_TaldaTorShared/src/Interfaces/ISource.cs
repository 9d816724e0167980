/*
 * A source: bibliographic text fields plus its repository, and it can be formatted to text.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    public interface ISource : IIdentifiable<SourceID>, IEquatable<ISource>, IFormattableEx
    {
        SourceID PID { get; }

        IRepository Repository { get; set; }

        string Title { get; set; }

        string Author { get; set; }

        string PublisherName { get; set; }

        string PublisherLocation { get; set; }

        string PublishDate { get; set; }

        string CallNumber { get; set; }

        /// <summary>
        /// Named Comments here, while the master source names the same kind of field Comment.
        /// </summary>
        string Comments { get; set; }
    }
}
