namespace FTM.UI.Common
{
    public interface IMediaLinkToPersonPlaceDialog
    {
    }
}
