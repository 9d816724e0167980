using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a publication, which is a collection of kinship data and
    /// a layout style.
    /// </summary>
    public interface IPublication : IPublicationInfo, IEquatable<IPublication>
    {
        /// <summary>
        /// Serialized layout of the publication.
        /// </summary>
        string Xml { get; set; }
    }
}
