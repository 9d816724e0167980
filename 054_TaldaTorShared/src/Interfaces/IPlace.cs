using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a geographical place.
    /// </summary>
    public interface IPlace : IIdentifiable<PlaceID>, IComparable<IPlace>, IFormattableEx
    {
        /// <summary>
        /// Gets or sets the name of the place.
        /// </summary>
        IPlaceName Name { get; set; }

        /// <summary>
        /// DisplayName is editable separately from the structured Name.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets the latitude of the place.
        /// </summary>
        float? Latitude { get; }

        /// <summary>
        /// Gets the longitude of the place.
        /// </summary>
        float? Longitude { get; }

        /// <summary>
        /// Latitude, Longitude and Code are nullable because a place may lack them.
        /// </summary>
        int? Code { get; }
    }
}
