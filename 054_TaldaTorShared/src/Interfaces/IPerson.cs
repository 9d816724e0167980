using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a person.
    /// </summary>
    public interface IPerson : IIdentifiable<PersonID>, IFactContainer, IEquatable<IPerson>, IFormattableEx, IIntegralIdentifiable<Int32>
    {
        /// <summary>
        /// PID is kept alongside ID (from IIdentifiable) and IDIntegral (an Int32).
        /// </summary>
        PersonID PID { get; }

        /// <summary>
        /// Gets the name of this instance.
        /// </summary>
        IPersonName Name { get; set; }

        /// <summary>
        /// Gets the birth fact, if it exists.
        /// </summary>
        IFact Birth { get; }

        /// <summary>
        /// Gets the death fact, if it exists.
        /// </summary>
        IFact Death { get; }

        /// <summary>
        /// Gets the marriage fact, if it exists.
        /// </summary>
        IFact Marriage { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is dead.
        /// </summary>
        bool IsDead { get; }

        Sex Sex { get; set; }

        /// <summary>
        /// Provides the Reference Number Automatically
        /// from the relationship with parents
        /// </summary>
        /// <returns>Reference Number</returns>
        string GetAutoReferenceNumber();

        /// <summary>
        /// Creates a relationship in which this person fills the given role and the other person
        /// fills its counterpart.
        /// </summary>
        IRelationship AddRelationship(string role, IPerson person);

        void RemoveRelationship(IRelationship relationship);

        IPerson Father { get; }

        IPerson Mother { get; }

        /// <summary>
        /// Spouse is settable, while Father and Mother are derived from the parent relationships.
        /// </summary>
        IPerson Spouse { get; set; }

        IList<IRelationship> GetParents();

        /// <summary>
        /// A person may have several parent relationships, and one of them is marked preferred.
        /// </summary>
        IRelationship GetPreferredParents();

        void SetPreferredParents(IRelationship parents);

        IRelationship GetRelationship(RelationshipID id);

        /// <summary>
        /// sort defaults to false here, but IRelationship.GetChildren sorts by default.
        /// </summary>
        IList<IRelationship> GetRelationships(bool sort = false);

        IRelationship GetPreferredRelationship();

        void SetPreferredRelationship(IRelationship relationship);

        IList<IChild> GetChildren(IRelationship relationship);

        IList<IChild> GetChildren();

        /// <summary>
        /// This overload names no relationship. The other one puts the child into the given
        /// relationship.
        /// </summary>
        IChild AddChild(IPerson child);

        IChild AddChild(IRelationship relationship, IPerson child);

        IMedia Photo { get; set; }

        bool HasAttachments { get; }

        bool FilterMatchVital(PersonFilterParameters parameters);

        bool FilterMatch(PersonFilterParameters parameters);

        /// <summary>
        /// ID in an external source, separate from PID.
        /// </summary>
        PersonID ExternalID { get; set; }
    }

    /// <summary>
    /// Separate interface, so callers must test for it on an IPerson.
    /// </summary>
    public interface IPerson2
    {
        bool HasPlaces { get; }

        /// <summary>
        /// The person's photo with its crop; null when the person has no photo.
        /// </summary>
        FTM.Shared.Controls.IFtmCroppedMedia GetCroppedMedia();

        /// <summary>
        /// Makes the media the person's photo, cut to the crop (null: the whole picture).
        /// </summary>
        void UpdateCroppedMedia(IMedia media, ICropShape cropShape);

        /// <summary>
        /// Writes the person's profile picture (the photo cut to its crop) again. The picture
        /// already loaded may be passed; keepExisting leaves a profile picture on disk as it is.
        /// </summary>
        void RefreshPersonPhoto(object sourceImage = null, bool keepExisting = false);
    }
}
