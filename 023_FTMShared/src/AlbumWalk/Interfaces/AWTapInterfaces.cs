using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk.Interfaces
{
    /// <summary>
    /// AWItems is a parent class set for the container of Tap items.
    /// The container is expected to contain zero or more AWTaps.
    /// The container is expected to contain zero or more Persons.
    /// </summary>
    public interface IAWTapAlbum
    {
        String Id { get; }
        String Name { get; }
        Boolean LoopOption { get; }
        /// <summary>
        /// AlbumTitle is the only settable member of the album, so everything else is fixed once
        /// read.
        /// </summary>
        String AlbumTitle { get; set; }
        /// <summary>
        /// DateToDelete and Removed are independent members. A null DateToDelete says nothing by
        /// itself about Removed.
        /// </summary>
        DateTime? DateToDelete { get; }
        bool Removed { get; }

        String ThumbnailServerMediaId { get; }

        IList<String> MediaIdList { get; }

        /// <summary>
        /// Taps is read-only, so taps cannot be added or removed through it. MediaIdList is typed
        /// as an editable IList.
        /// </summary>
        IReadOnlyList<IAWTapDataJSON> Taps { get; }

        string SyncableMediaPrefixExternalCover { get; }

        /// <summary>
        /// The AlbumWalk server-side mediaID
        /// </summary>
        String ServerId { get; }
    }

    /// <summary>
    /// The content of a single .tap file: the tap itself, its persons and objects.
    /// </summary>
    public interface IAWTapDataJSON
    {
        String Version { get; }
        IAWTap TapFile { get; }
        /// <summary>
        /// Persons is an IList with indexed access, while Objects is only a sequence and may be
        /// walked once per enumeration.
        /// </summary>
        IList<IAWTapPerson> Persons { get; }
        IEnumerable<IAWTapObject> Objects { get; }
    }

    /// <summary>
    /// AWTap is a parent class for a set Fenbera Tap items.
    /// An AWTap class is expected to contain zero or more AWTapSpots.
    /// </summary>
    public interface IAWTap
    {
        /// <summary>
        /// Both dates are nullable, so a missing date is null.
        /// </summary>
        DateTime? CreationDate { get; }
        DateTime? ModificationDate { get; }
        String Name { get; }
        IEnumerable<IAWTapSpot> Spots { get; }
        IAWTapBackgroundMusic BackgroundMusic { get; }
        IAWTapMetadata Metadata { get; }
        /// <summary>
        /// SpotReferencedPersons is a sequence of its own, separate from the Persons list of
        /// IAWTapDataJSON.
        /// </summary>
        IEnumerable<IAWTapPerson> SpotReferencedPersons { get; }
        DateTime? DateToDelete { get; }
        bool Removed { get; }
        /// <summary>
        /// FTM-only property (not saved into the .tap file). Contains the file name of the cached file for "Thumbnail" entry (if any).
        /// </summary>
        string CachedThumbnailFilePath { get; set; }
        /// <summary>
        /// The server media ids are plain strings, so no format is enforced here.
        /// </summary>
        String ThumbnailServerMediaId { get; }
        String BackGroundSoundServerMediaId { get; }
        String ImageServerMediaId { get; }
        IList<String> MediaIdList { get; }

        string SyncableMediaPrefixPrimaryMedia { get; }
        string SyncableMediaPrefixOriginalMedia { get; }
        string SyncableMediaPrefixAdditionalMedia { get; }
        string SyncableMediaPrefixFtmUnique { get; }


        /// AlbumWalk server-side identifier
        String ServerId { get; }

        /// AlbumWalk server-side 'client identifier'
        String ClientId { get; }
    }

    public interface IAWTapObject
    {
        String Id { get; }
        // Optional
        String ShortName { get; }
        // Optional
        String ObjectDescription { get; }
    }

    public interface IAWTapAudioFragment
    {
        String Id { get; }
        String FileName { get; }
        Double Offset { get; }
        Double Duration { get; }

        /// <summary>
        /// The associated FTM audio-media-identifier.
        /// </summary>
        String MediaId { get; }

        /// The AlbumWalk server-side identifier
        String ServerId { get; }
    }

    public interface IAWTapBackgroundMusic
    {
        String Name { get; }
        String Artist { get; }
        String Filename { get; }
        Double Volume { get; }
    }

    public interface IAWTapExternalLinkage
    {
        IList<String> References { get; }
    }

    public interface IAWTapGeoLocation
    {
        String Name { get; }
        String Description { get; }
        IAWTapLocationPoint Position { get; }
    }

    public interface IAWTapLocalSpotName
    {
        String First { get; }
        String Last { get; }
        String Nick { get; }
        String AdditionalDescription { get; }

        /// <summary>
        /// The manually created name. FTM only property!
        /// Not saved into .tap file.
        /// </summary>
        string ShortName { get; }
    }

    public interface IAWTapLocationPoint
    {
        /// <summary>
        /// Either coordinate may be null on its own, so check HasValue on each before use.
        /// </summary>
        Double? Longitude { get; }
        Double? Latitude { get; }
    }

    public interface IAWTapMetaPerson
    {
        String PersonID { get; }
        String ManuallyEnteredName { get; }
    }

    public interface IAWTapMetadata
    {
        IEnumerable<String> LinkedPersons { get; }
        /// <summary>
        /// OriginalIndex is a plain Int32, so it always has a value.
        /// </summary>
        Int32 OriginalIndex { get; }
        String EventName { get; }
        String EventDescription { get; }
        DateTime? EventDate { get; }
        IAWTapGeoLocation EventLocation { get; }
        /// <summary>
        /// Interviewers and Narrators are editable lists here, while IAWTapSpotMetadata exposes
        /// them only as sequences.
        /// </summary>
        IList<IAWTapMetaPerson> Interviewers { get; }
        IList<IAWTapMetaPerson> Narrators { get; }
        DateTime? RecordingDate { get; }
        IAWTapGeoLocation RecordingLocation { get; }
    }

    /// <summary>
    /// FTMPerson is not saved in the .tap file, so it carries no value read from the file.
    /// </summary>
    public interface IAWTapPerson
    {
        String Id { get; }
        String FirstName { get; }
        String LastName { get; }
        String NickName { get; }
        IAWTapExternalLinkage ExternalLinkage { get; }

        String Title { get; }

        /// <summary>
        /// The associated FTM person, referenced by FTM person identifier.
        /// Not saved in .tap file.
        /// </summary>
        IPerson FTMPerson { get; }
    }

    /// <summary>
    /// Spot narrators use this type and carry a relation, while spot interviewers use the plain
    /// IAWTapMetaPerson.
    /// </summary>
    public interface IAWTapRelatedMetaPerson : IAWTapMetaPerson
    {
        String Relation { get; }
        Boolean ManualRelation { get; }
    }

    /// <summary>
    /// The settable members TranscriptionFilename, LocalName and MediaIdList are all documented as
    /// not saved as separate properties. Everything read from the .tap file is read-only.
    /// </summary>
    public interface IAWTapSpot
    {
        String Type { get; }
        String Center { get; }
        /// <summary>
        /// Radius is nullable, so null means no radius is stored, which differs from a radius of 0.
        /// </summary>
        Double? Radius { get; }
        Boolean Skipped { get; }
        String ReferencedID { get; }
        IAWTapSpotMetadata Metadata { get; }
        IEnumerable<IAWTapAudioFragment> MediaFragments { get; }

        /// <summary>
        /// The transcription file name.
        /// Not saved in .tap file as separate property.
        /// </summary>
        String TranscriptionFilename { get; set; }

        /// <summary>
        /// The manually entered name.
        /// Not saved in .tap file as separate property.
        /// </summary>
        IAWTapLocalSpotName LocalName { get; set; }

        String Id { get; }
        String Title { get; }
        String NickName { get; }
        String RelationText { get; }
        String CitationText { get; }
        /// <summary>
        /// PlayIndex is a plain Int32, so it always has a value.
        /// </summary>
        Int32 PlayIndex { get; }

        /// <summary>
        /// The set of all media identifiers associated with this spot.
        /// This set keeps only the ids of the media that exist in the FTM database.
        /// Not saved in .tap file as separate property.
        /// </summary>
        IList<String> MediaIdList { get; set; }

        /// <summary>Do all FTM media files created from spot defined media reference "PhotoFile" have names that start with this prefix?
        /// Not saved in .tap file as separate property.</summary>
        string SyncableMediaPrefixPrimaryMedia { get; }
        /// <summary>Do all FTM media files created from spot defined media reference "UploadFilenames/0" have names that start with this prefix?
        /// Not saved in .tap file as separate property.</summary>
        string SyncableMediaPrefixOriginalMedia { get; }
        string SyncableMediaPrefixAdditionalMedia { get; }
        /// <summary>Does a media with FTM-only created unique name (e.g. when creating thumbnail in FTM) in property SyncableMediaPrefixFtmUnique exist?
        /// Not saved in .tap file as separate property.</summary>
        string SyncableMediaPrefixFtmUnique { get; }


        /// AlbumWalk server-side identifier
        String ServerId { get; }

        /// <summary>
        /// Access the referenced person
        /// For non-person associated spots this property has no value (null).
        /// Can be transformed between IAWTapPerson and IFtmAWPerson with
        /// properties of AlbumWalkTapFile.
        /// Not saved in .tap file.
        /// </summary>
        IAWTapPerson ReferencedPerson { get; }

        /// <summary>
        /// Access the referenced object
        /// For non-sub-thing associated spots this property has no value (null).
        /// Not saved in .tap file.
        /// </summary>
        IAWTapObject ReferencedObject { get; }

        /// <summary>
        /// The description of the associated object.
        /// </summary>
        String ObjectDescription { get; }
    }

    public interface IAWTapSpotMetadata
    {
        DateTime? RecordingDate { get; }
        IAWTapGeoLocation RecordingLocation { get; }
        IEnumerable<IAWTapMetaPerson> Interviewers { get; }
        IEnumerable<IAWTapRelatedMetaPerson> Narrators { get; }
        /// <summary>
        /// Removed interviewers and narrators come as their own sequences, apart from the current
        /// ones. Removed narrators keep their relation data.
        /// </summary>
        IEnumerable<IAWTapMetaPerson> RemovedInterviewers { get; }
        IEnumerable<IAWTapRelatedMetaPerson> RemovedNarrators { get; }
    }
}
