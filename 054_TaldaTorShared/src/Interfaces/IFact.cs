using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a fact, a specific piece of biographical or historical information about a person or
    /// place, in a specific point in time.
    /// </summary>
    public interface IFact : IIdentifiable<FactID>, IText, IEquatable<IFact>
    {
        /// <summary>
        /// Gets the type of the fact.
        /// </summary>
        IFactType Type { get; }

        /// <summary>
        /// Gets or sets the date of the fact.
        /// </summary>
        IDate Date { get; set; }

        /// <summary>
        /// Gets or sets the place of the fact.
        /// </summary>
        IPlace Place { get; set; }

        /// <summary>
        /// Gets or sets whether the fact is private.
        /// </summary>
        bool IsPrivate { get; set; }

        /// <summary>
        /// Read-only here, so it is set through the owning manager.
        /// </summary>
        bool IsPreferred { get; }

        /// <summary>
        /// Gets a value indicating whether this fact has attached media (images).
        /// </summary>
        bool HasAttachments { get; }
    }
}
