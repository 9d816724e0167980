using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    /// <summary>
    /// One use of a media item: the person, relationship, citation or source it is linked to,
    /// and the fact it hangs on when linked through a fact. Owner and Fact are handed on as the
    /// media container to unlink from, whichever of those kinds they are.
    /// </summary>
    public class MediaLink
    {
        public dynamic Owner { get; set; }

        public dynamic Fact { get; set; }

        public IMedia Media { get; set; }
    }

    /// <summary>
    /// The links of a media item, as listed in the media usage view and handed to the unlink
    /// commands.
    /// </summary>
    public class MediaLinkCollection : List<MediaLink>
    {
        public MediaLinkCollection()
        {
        }

        public MediaLinkCollection(int capacity)
            : base(capacity)
        {
        }

        public void AddPerson(IPerson person, IFact fact, IMedia media)
        {
            Add(new MediaLink { Owner = person, Fact = fact, Media = media });
        }

        public void AddRelationship(IRelationship relationship, IFact fact, IMedia media)
        {
            Add(new MediaLink { Owner = relationship, Fact = fact, Media = media });
        }

        public void AddCitation(ICitation citation, IMedia media)
        {
            Add(new MediaLink { Owner = citation, Media = media });
        }

        public void AddSource(IMasterSource source, IMedia media)
        {
            Add(new MediaLink { Owner = source, Media = media });
        }
    }
}
