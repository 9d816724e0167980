/*
 * Contract for a panel whose only member initialises its view.
 */
namespace FTM.Media.Views
{
    public interface IStoryOptionsPanel
    {
        void InitView();
    }
}
