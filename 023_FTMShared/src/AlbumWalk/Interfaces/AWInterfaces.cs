/*
 * Read-only shapes for album walk data, every one marked Obsolete so each use draws a build
 * warning. IAWAlbums is the root, with albums, persons and one creator; an IAWAlbum holds IAWStory
 * items, and each story holds IAWSpot items beside a separate sequence of IAWSpotMetadata. Media
 * are tied in by string ids in the MediaIdList members and by the SyncableMediaPrefix strings, not
 * by object references. Only IAWSpotMetadata.CitationText and IAWStory.MediaIdList have setters.
 */
using System;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk.Interfaces
{
    [Obsolete]
    public interface IAWAlbums
    {
        IEnumerable<IAWAlbum> Albums { get; }
        IEnumerable<IAWPerson> Persons { get; }
        IAWCreator Creator { get; }
    }

    [Obsolete]
    public interface IAWAlbum
    {
        string Id { get; }
        /// <summary>
        /// Nullable, so a missing date reads as null rather than as the default DateTime.MinValue.
        /// </summary>
        DateTime? CreationDate { get; }
        DateTime? ModificationDate { get; }
        string Name { get; }
        /// <summary>
        /// Story ids and the Stories list are separate members, and the interface does not promise
        /// that they match in count or order.
        /// </summary>
        IEnumerable<string> StoryIdentifiers { get; }
        string Transition { get; }
        IAWBackgroundSoundMetadata BackgroundSound { get; }
        bool LoopOption { get; }
        /// <summary>
        /// The property has no setter, but as an IList the list itself can still be changed in
        /// place unless the implementation is read-only.
        /// </summary>
        IList<string> MediaIdList { get; }
        IList<IAWStory> Stories { get; }
        string SyncableMediaPrefixPrimaryMedia { get; }
        string SyncableMediaPrefixOriginalMedia { get; }
        string SyncableMediaPrefixAdditionalMedia { get; }
        string SyncableMediaPrefixFtmUnique { get; }

        int CoverPhotoIndex { get; }
        int CoverTemplateID { get; }

        /// AlbumWalk server-side identifier
        string ServerId { get; }
    }

    [Obsolete]
    public interface IAWAlbumMetadata
    {
        string Id { get; }
        string EventName { get; }
        IAWGeoLocation EventLocation { get; }
        DateTime? EventDate { get; }
        string EventDescription { get; }
        /// <summary>
        /// Narrators and interviewers are plain strings here, whereas IAWTapMetadata holds them as
        /// IAWTapMetaPerson items.
        /// </summary>
        IEnumerable<string> Narrators { get; }
        IEnumerable<string> Interviewers { get; }
        IAWGeoLocation RecordingLocation { get; }
        DateTime? RecordingDate { get; }
    }

    [Obsolete]
    public interface IAWBackgroundSoundMetadata
    {
        string Name { get; }
        string Artist { get; }
        string Extension { get; }
        double Volume { get; }
    }

    [Obsolete]
    public interface IAWCreator
    {
        string CreatorName { get; }
        string CreatorIdentifier { get; }
        string CreatorVersion { get; }
        string Device { get; }
        string Platform { get; }
        string PlatformVersion { get; }
    }

    [Obsolete]
    public interface IAWGeoLocation
    {
        string Name { get; }
        string Description { get; }
        /// <summary>
        /// These are non-nullable doubles, so the type cannot tell an unset position from 0,0;
        /// IAWTapLocationPoint makes both nullable instead.
        /// </summary>
        double Latitude { get; }
        double Longitude { get; }
    }

    [Obsolete]
    public interface IAWMetadata
    {
        string Version { get; }
        string Author { get; }
        string Copyright { get; }
        string FileCreator { get; }
    }

    [Obsolete]
    public interface IAWPerson
    {
        string Id { get; }
        string FirstName { get; }
        string LastName { get; }
        string NickName { get; }
        string Relation { get; }
        string Thumbnail { get; }
        string AdditionalDescription { get; }
        string Type { get; }
        string TreeVaultTreeIndentifier { get; }
        string TreeVaultPersonIdentifier { get; }
        string TreeVaultBirthDateIdentifier { get; }
        string TreeVaultDeathDateIdentifier { get; }
        string TreeVaultMarriageDateIdentifier { get; }
        string TreeVaultFirstName { get; }
        string TreeVaultLastName { get; }
    }

    [Obsolete]
    public interface IAWSpot
    {
        string Id { get; }
        string FirstName { get; }
        string LastName { get; }
        string NickName { get; }
        string Relation { get; }
        string Center { get; }
        int PlayIdx { get; }
        double Radius { get; }
        DateTime? CreationDate { get; }
        DateTime? ModificationDate { get; }
        string PersonIdentifier { get; }
        string AdditionalDescription { get; }
        string Type { get; }
        IList<string> MediaIdList { get; }
        string SyncableMediaPrefixPrimaryMedia { get; }
        /// <summary>
        /// A spot has one original-media prefix, named with a _0 suffix, and no additional or
        /// FtmUnique prefix, unlike stories and albums.
        /// </summary>
        string SyncableMediaPrefixOriginalMedia_0 { get; }
    }

    /// <summary>
    /// Inherits every event and recording member of IAWAlbumMetadata and adds a photo title, a
    /// citation and a related person.
    /// </summary>
    [Obsolete]
    public interface IAWSpotMetadata : IAWAlbumMetadata
    {
        string PhotoTitle { get; }
        string CitationText { get; set; }
        string RelatedPerson { get; }
    }

    [Obsolete]
    public interface IAWStory
    {
        string Id { get; }
        IAWCreator Creator { get; }
        DateTime? CreationDate { get; }
        DateTime? ModificationDate { get; }
        string Name { get; }
        string Thumbnail { get; }
        IEnumerable<IAWSpot> Spots { get; }
        /// <summary>
        /// Spots and SpotMetadatas are separate sequences, and nothing in the interface pairs them
        /// by index or id.
        /// </summary>
        IEnumerable<IAWSpotMetadata> SpotMetadatas { get; }
        string PhotoDetails { get; }
        string AlbumTitle { get; }
        IAWBackgroundSoundMetadata BackgroundSound { get; }
        bool LoopOption { get; }
        IEnumerable<IAWPerson> Persons { get; }
        string ImageFileName { get; }
        string OriginalImageFileName { get; }
        int PlaybackIndex { get; }
        IEnumerable<string> StoryMetadata { get; }
        /// <summary>
        /// Unlike the album's and the spot's lists, this one has a setter, so the whole list can be
        /// replaced.
        /// </summary>
        IList<string> MediaIdList { get; set; }
        string SyncableMediaPrefixPrimaryMedia { get; }
        string SyncableMediaPrefixOriginalMedia { get; }
        string SyncableMediaPrefixAdditionalMedia { get; }
        string SyncableMediaPrefixFtmUnique { get; }

        /// AlbumWalk server-side identifier
        string ServerId { get; }
    }
}
