/*
 * Contract for a dialog that initialises its view and updates a person name.
 */
namespace FTM.Media.Views
{
    public interface IStoryDialog
    {
        void InitView();
        void UpdatePersonName(string name);
    }
}
