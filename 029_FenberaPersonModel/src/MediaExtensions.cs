using System.Collections.Generic;
using System.Linq;

namespace Fenbera.PersonModel
{
    public static class MediaExtensions
    {
        /// <summary>
        /// Get the list of MediaPointers that point to Audio.
        /// </summary>
        /// <param name="mediaPointers">The list of MediaPointers for a Person.</param>
        /// <returns>List of MediaPointers that point to Audio.</returns>
        public static IEnumerable<MediaPointer> GetAudio(this Set<MediaPointer> mediaPointers)
        {
            // Lazy filter: the result tracks later changes to the set until it is enumerated.
            return mediaPointers.Where(mp => mp.Type == MediaType.Audio);
        }

        /// <summary>
        /// Get the Media attached to a container by MediaPointer.
        /// </summary>
        /// <param name="container">The container with the media.</param>
        /// <param name="mediaPointer">The MediaPointer to the media.</param>
        /// <returns>The Media attached to a container.</returns>
        public static Media GetMedia(this Container container, MediaPointer mediaPointer)
        {
            return GetMedia(container, mediaPointer.Id);
        }

        /// <summary>
        /// Get the Media attached to a container by Id.
        /// </summary>
        /// <param name="container">The container with the media.</param>
        /// <param name="id">The Id to the media.</param>
        /// <returns>The Media attached to a container.</returns>
        public static Media GetMedia(this Container container, string id)
        {
            // Matches the pointer's Id against MediaId and returns null when none match; with
            // duplicate ids the first one wins.
            return container.Media.FirstOrDefault(m => m.MediaId == id);
        }

        /// <summary>
        /// Get the list of MediaPointers that point to Photos.
        /// </summary>
        /// <param name="mediaPointers">The list of MediaPointers for a Person.</param>
        /// <returns>List of MediaPointers that point to Photos.</returns>
        public static IEnumerable<MediaPointer> GetPhotos(this Set<MediaPointer> mediaPointers)
        {
            return mediaPointers.Where(mp => mp.Type == MediaType.Photo);
        }

        /// <summary>
        /// Get the list of MediaPointers that point to Stories.
        /// </summary>
        /// <param name="mediaPointers">The list of MediaPointers for a Person.</param>
        /// <returns>List of MediaPointers that point to Stories.</returns>
        public static IEnumerable<MediaPointer> GetStories(this Set<MediaPointer> mediaPointers)
        {
            return mediaPointers.Where(mp => mp.Type == MediaType.Story);
        }

        /// <summary>
        /// Get the list of MediaPointers that point to Videos.
        /// </summary>
        /// <param name="mediaPointers">The list of MediaPointers for a Person.</param>
        /// <returns>List of MediaPointers that point to Videos.</returns>
        public static IEnumerable<MediaPointer> GetVideos(this Set<MediaPointer> mediaPointers)
        {
            return mediaPointers.Where(mp => mp.Type == MediaType.Video);
        }
    }
}
