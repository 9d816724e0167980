
namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// TextViewPresenter Concrete Implementation
    /// </summary>
    public class TextViewPresenter : BasicTextViewPresenter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TextViewPresenter()
        {
        }
    }
}
