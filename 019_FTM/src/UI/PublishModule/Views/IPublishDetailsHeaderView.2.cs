/*
 * Header view contract with one member, which sets the zoom as a float percent.
 */
namespace FTM.UI.PublishModule.Views
{
    internal interface IPublishDetailsHeaderView
    {
        void SetZoom(float percent);
    }
}
