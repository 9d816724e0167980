/*
 * A fact of some fact type, with text, date, place and status, linked to another record through
 * IDbLinkObject. It holds notes, media files and sources, and can create each of them in place. It
 * also implements the media and source counter interfaces, so it carries its own media and source
 * counts and the objects linked above it.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbFact : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject, IDbMediaCounter, IDbSourceCounter
    {
        bool IsPreferred { get; set; }
        IDbFactType FactType { get; set; }
        int FactTypeId { get; set; }
        bool Private { get; set; }

        string Text { get; set; }
        string Date { get; set; }
        IDbPlace Place { get; set; }
        int PlaceID { get; set; }
        string Status { get; set; }

        IList<IDbNote> Notes { get; }
        IList<IDbRelationship> AssociatedRelationships { get; }
        IList<IDbPerson> AssociatedPeople { get; }
        IList<IDbPlace> AssociatedPlaces { get; }

        IDbNote CreateNote();
        
        bool AddPlace(IDbPlace place);

        /// <summary>
        /// Remove is overloaded by argument type: removing a note or source reports success as a
        /// bool, while removing a media file returns nothing.
        /// </summary>
        bool Remove(IDbNote note);

        #region Media Link Methods
        
        bool AddMediaFile(IDbMediaFile mediaFile);

        void Remove(IDbMediaFile mediaFile);

        /// <summary>
        /// Takes any data object, not only a person or relationship.
        /// </summary>
        void Attach(IDbDataObject dataObject);

        IDbMediaLink GetMediaLink(int mediaId);

        IDbMediaFile CreateMediaFile();
        
        IList<IDbMediaFile> MediaFiles { get; }

        /// <summary>
        /// Media IDs come back as long, while GetMediaLink takes an int media ID.
        /// </summary>
        IList<long> MediaFilesIds(bool includePrivate);

        #endregion
        
        #region Source Methods
        IList<IDbSource> Sources { get; }

        bool AddSource(IDbSource source);

        IDbSourceLink GetSourceLink(IDbSource source);

        IDbSource CreateSource();

        bool Remove(IDbSource source);
        #endregion
    }
}
