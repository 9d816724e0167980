using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a repository containing sources.
    /// </summary>
    public interface IRepository : IIdentifiable<RepositoryID>, IEquatable<IRepository>
    {
        /// <summary>
        /// Gets or sets the name of the repository.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the address of the repository.
        /// </summary>
        string Address
        {
            get;
            set;
        }

        /// <summary>
        /// Free-text contact details of the repository.
        /// </summary>
        string Phone { get; set; }

        string Email { get; set; }
    }
}
