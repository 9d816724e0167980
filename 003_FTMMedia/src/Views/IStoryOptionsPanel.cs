/*
 * Story options panel with a single view-initialization call.
 */
namespace FTM.Media.Views
{
    public interface IStoryOptionsPanel
    {
        void InitView();
    }
}
