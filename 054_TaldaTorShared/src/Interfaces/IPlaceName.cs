using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a geographical place.
    /// </summary>
    public interface IPlaceName : IEquatable<IPlaceName>, IFormattableEx
    {
        /// <summary>
        /// Gets the unparsed text of the place name, if it has one, or
        /// a compiled display name.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets the country.
        /// </summary>
        string Country { get; }

        /// <summary>
        /// Gets the Geo1.
        /// </summary>
        string Geo1 { get; }

        /// <summary>
        /// Gets the Geo2.
        /// </summary>
        string Geo2 { get; }

        /// <summary>
        /// Gets the Geo3.
        /// </summary>
        string Geo3 { get; }

        /// <summary>
        /// Gets the Geo4.
        /// </summary>
        string Geo4 { get; }

        /// <summary>
        /// Gets the code.
        /// </summary>
        int? Code { get; }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        float? Latitude { get; }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        float? Longitude { get; }
    }
}
