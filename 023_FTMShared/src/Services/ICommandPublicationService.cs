/*
 * Raises application-wide notices about person, fact, citation and media changes. Every call takes
 * the sender first and then the affected data. Person deletion has two notices: a preview notice
 * and a deleted notice.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Services
{
    public interface ICommandPublicationService
    {
        /// <summary>
        /// Deletion notices carry data values (PersonData, FactData, CitationData), while selection
        /// notices carry the IPerson, IFact or ICitation interface objects.
        /// </summary>
        void RaisePreviewPersonDeleted(object sender, PersonData personData);
        void RaisePersonDeleted(object sender, PersonData personData);
        /// <summary>
        /// forceUpdates is passed along with the selected person.
        /// </summary>
        void RaisePersonSelected(object sender, IPerson selectedPerson, bool forceUpdates);
        void RaisePersonFactSelected(object sender, IFact fact);
        /// <summary>
        /// The container the fact belonged to and whether the fact was preferred are passed along
        /// with its data.
        /// </summary>
        void RaisePersonFactDeleted(object sender, FactData factData, IFactContainer factContainer, bool isPreferred);
        void RaiseSourceCitationSelected(object sender, ICitation citation);
        void RaiseSourceCitationDeleted(object sender, CitationData citationData);
        /// <summary>
        /// The three media notices share one shape: the media container and the list of media
        /// concerned.
        /// </summary>
        void RaiseContainerMediaChanged(object sender, IMediaContainer mediaContainer, IList<IMedia> mediaList);
        void RaiseMediaLinkDeleted(object sender, IMediaContainer mediaContainer, IList<IMedia> mediaList);
        void RaiseMediaLinkAdded(object sender, IMediaContainer mediaContainer, IList<IMedia> mediaList);
    }
}
