using System;
using System.Collections.Generic;
using TaldaTor.Shared;

namespace FTM.Data.DB
{
    /// <summary>
    /// Person contract; the vital-event properties are read-only and come from the preferred facts.
    /// </summary>
    public interface IDbPerson : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbMediaCounter, IDbSourceCounter
    {
        System.Guid Guid { get; }
        bool Private { get; set; }

        /// <summary>
        /// Returns the preferred of -> FullName -> GivenName+FamilyName -> Gedcom Format
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Returns the ID of the preferred Name fact, or 0 if there isn't one
        /// </summary>
        int NameFactId { get; }

        string FamilyName { get; set; }

        string GivenName { get; set; }

        string NameSuffix { get; set; }

        string FullName { get; set; }

        /// <summary>
        /// To support Japan
        /// </summary>
        string FullNameReversed { get; set; }

        /// <summary>
        /// To support Japan title
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Returns the gender of this person or an empty string
        /// </summary>
        string Sex { get; }

        /// <summary>
        /// Returns the ID of the preferred Sex fact, or 0 if there isn't one
        /// </summary>
        int SexFactId { get; }

        string BirthDate { get; }
        string BirthPlace { get; }
        /// <summary>
        /// Like the other place IDs here, it is read-only.
        /// </summary>
        int BirthPlaceID { get; }

        /// <summary>
        /// Returns the ID of the preferred Birth fact, or 0 if there isn't one
        /// </summary>
        int BirthFactId { get; }

        string DeathDate { get; }
        string DeathPlace { get; }
        int DeathPlaceID { get; }

        /// <summary>
        /// Returns the ID of the preferred Death fact, or 0 if there isn't one
        /// </summary>
        int DeathFactId { get; }

        string MarriageDate { get; }
        string MarriagePlace { get; }
        int MarriagePlaceID { get; }

        /// <summary>
        /// Returns the ID of the preferred Marriage fact, or 0 if there isn't one
        /// </summary>
        int MarriageFactId { get; }


        IList<IDbFact> Facts { get; }
        int FactCount { get; }
        IList<IDbFact> PreferredFacts { get; }

        IList<IDbRelationship> Relationships { get; }
        IList<IDbChildRelationship> ChildRelationships { get; }
        IList<IDbTask> Tasks { get; }
        IList<IDbNote> Notes { get; }

        IDbRelationship PreferredRelationship { get; set; }

        /// <summary>
        /// Sets the preferred relationship and also the marriage fact that goes with it.
        /// </summary>
        void SetPreferredRelationship(IDbRelationship relationship, IDbFact marriageFact);

        /// <summary>
        /// Get or set a preferred relationshipId
        /// </summary>
        int PreferredRelationshipId { get; set; }

        IDbChildRelationship PreferredChildRelationship { get; set; }


        int PreferredChildRelationshipId { get; set; }

        /// <summary>
        /// Marks this fact as the preferred one of its fact type.
        /// </summary>
        bool SetFactPreferred(IDbFact fact);

        /// <summary>
        /// Clears the preferred mark for this fact type only.
        /// </summary>
        bool ClearFactPreferred(int factTypeId);


        /// <summary>
        /// Returns the preferred fact of the given type.
        /// </summary>
        IDbFact GetFactPreferred(int factTypeId);

        IList<IDbFact> GetFacts(int factTypeId);

        /// <summary>
        /// Creates a fact with the given ID and fact type.
        /// </summary>
        IDbFact CreateFact(int id, int factTypeId);

        #region Media Link methods
        /// <summary>
        /// The order argument sets the new media item's position in the person's list.
        /// </summary>
        bool AddMediaFile(IDbMediaFile mediaFile, int order);

        void Remove(IDbMediaFile mediaFile);

        IDbMediaFile CreateMediaFile();

        IList<IDbMediaFile> MediaFiles { get; }

        IList<long> MediaFilesIds(bool includePrivate);
        #endregion

        IDbMediaFile PreferredMediaFile { get; set; }

        int PreferredMediaFileId { get; set; }

        TaldaTor.Shared.Interfaces.ICropShape PreferredMediaFileCrop { get; set; }

        IDbMediaLink GetMediaLink(int mediaId);

        bool AddFact(IDbFact fact);


        IDbChildRelationship CreateChildRelationship(IDbRelationship relationship);

        IDbTask CreateTask();

        IDbNote CreateNote();


        bool Remove(IDbFact fact);

        bool Remove(IDbRelationship relationship);

        bool Remove(IDbTask task);

        bool Remove(IDbNote note);

        bool Remove(IDbChildRelationship child);


        IList<IDbSourceLink> AssociatedSourceLinks { get; }


        /// <summary>
        /// checkSpouse widens the living test to include the person's spouse.
        /// </summary>
        bool IsLiving(bool checkSpouse);

        /// <summary>
        /// FilterMatchVital and FilterMatch are two separate tests against the same filter
        /// parameters.
        /// </summary>
        bool FilterMatchVital(PersonFilterParameters parameters);
        bool FilterMatch(PersonFilterParameters parameters);

        /// <summary>
        /// Web Links
        /// </summary>
        IList<IDbWebLink> WebLinks { get; }
        /// <summary>
        /// Nullable: null when no birth year is available.
        /// </summary>
        int? BirthDateYear { get; }

        IDbWebLink CreateWebLink();
        bool Remove(IDbWebLink webLink);
        bool HasPlaces();
    }
}
