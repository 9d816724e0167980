using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines information about a publication.
    /// </summary>
    public interface IPublicationInfo : IIdentifiable<PublicationID>
    {
        PublicationCategory Category { get; set; }

        string Type { get; set; }

        string Name { get; set; }

        /// <summary>
        /// A PublicationAttributes flags value, so several attributes can be set at once.
        /// </summary>
        PublicationAttributes Attributes { get; set; }

        /// <summary>
        /// Gets or sets the kinship context.
        /// </summary>
        Int32 Context { get; set; }

        /// <summary>
        /// Size, CreateDate and ModifyDate are read-only and maintained by the store.
        /// </summary>
        int Size { get; }

        DateTime CreateDate { get; }

        DateTime ModifyDate { get; }
    }
}
