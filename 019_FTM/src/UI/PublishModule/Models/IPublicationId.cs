using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models
{
    /// <summary>
    /// Something saved as a publication: its id in the tree's publications, or Invalid when it
    /// has not been saved.
    /// </summary>
    public interface IPublicationId
    {
        PublicationID PublicationID { get; set; }
    }
}
