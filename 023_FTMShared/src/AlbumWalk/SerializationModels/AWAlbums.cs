/*
 * Top-level Json.NET model holding the albums, the persons and the creator.
 */
using System;
using System.Collections.Generic;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWAlbums : IAWAlbums
    {
        [JsonProperty(PropertyName = "albums")]
        public IEnumerable<IAWAlbum> Albums { get; set; }
        [JsonProperty(PropertyName = "persons")]
        public IEnumerable<IAWPerson> Persons { get; set; }
        [JsonProperty(PropertyName = "creator")]
        public IAWCreator Creator { get; set; }

        /// <summary>
        /// Json.NET binds the "albums", "persons" and "creator" keys to these concrete-typed
        /// parameters. IEnumerable covariance lets the AWAlbum and AWPerson sequences be stored in
        /// the interface-typed properties.
        /// </summary>
        [JsonConstructor]
        public AWAlbums(IEnumerable<AWAlbum> albums, IEnumerable<AWPerson> persons, AWCreator creator)
        {
            Albums = albums;
            Persons = persons;
            Creator = creator;
        }

        public AWAlbums()
        {
        }
    }
}
