
namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// TextAnywhereViewPresenter Concrete Implementation
    /// </summary>
    public class TextAnywhereViewPresenter : BasicTextAnywhereViewPresenter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TextAnywhereViewPresenter()
        {
        }

    }
}
