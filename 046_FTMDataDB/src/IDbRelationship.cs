/*
 * A relationship between two people held by ID, with status, nature, two order values, privacy,
 * facts, notes, child links, media and source links. Facts are grouped by fact type: one per type
 * can be marked preferred or cleared by type ID, and callers fetch either the preferred fact or
 * all facts of a type.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbRelationship : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {

        int Person1ID { get; set; }
        int Person2ID { get; set; }
        bool IsLivingPersonInRelationship { get; }

        /// <summary>
        /// Married, Divorced, etc.
        /// </summary>
        int Status { get; set; }

        /// <summary>
        /// Natural, Step, Adopted
        /// </summary>
        int Nature { get; set; }
        
        int Order1 { get; set; }
        int Order2 { get; set; }

        bool Private { get; set; }


        #region XML format support
        bool SetFactPreferred(IDbFact fact);
        bool ClearFactPreferred(int factTypeId);


        IDbFact GetFactPreferred(int factTypeId);
        IList<IDbFact> GetFacts(int factTypeId);

        IDbFact CreateFact(int id, int factType);

        bool AddFact(IDbFact fact);

        IDbNote CreateNote();

        IList<IDbFact> Facts { get; }
        int FactCount { get; }
        IList<IDbFact> PreferredFacts { get; }
        IList<IDbNote> Notes { get; }

        IList<IDbChildRelationship> ChildRelationships { get; }

        IDbChildRelationship CreateChildRelationship(IDbPerson person);
        /// <summary>
        /// Sets privacy and order at creation; both nature values are nullable, so a caller may
        /// leave either one out.
        /// </summary>
        IDbChildRelationship CreateChildRelationship(IDbPerson person, bool isPrivate, int order, int? nature1, int? nature2);

        bool Remove(IDbChildRelationship child);

        bool Remove(IDbFact fact);
        bool Remove(IDbNote note);
        #endregion

        #region Media
        /// <summary>
        /// Media adds here take an explicit order, as on a person but not on a fact or source.
        /// </summary>
        bool AddMediaFile(IDbMediaFile mediaFile, int order);

        void Remove(IDbMediaFile mediaFile);

        IDbMediaFile CreateMediaFile();

        IList<IDbMediaFile> MediaFiles { get; }

        /// <summary>
        /// Returns long IDs, while GetMediaLink takes an int media ID.
        /// </summary>
        IList<long> MediaFilesIds(bool includePrivate);
        #endregion


        IList<IDbSourceLink> AssociatedSourceLinks { get; }


        IDbMediaLink GetMediaLink(int mediaId);
    }
}
