/*
 * Passes the presenter's WorkItem to watermarkControl each time the presenter changes, after the
 * base handling has run. The Presenter getter casts the base presenter, so the base presenter must
 * be a TitlePageReportViewPresenter.
 */
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.UI.PublishModule.Views.Gadgets;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Views
{
    [SmartPart]
    public partial class TitlePageReportView : TextItemReportView
    {
        public TitlePageReportView()
        {
        }

        [CreateNew]
        public TitlePageReportViewPresenter Presenter
        {
            protected get { return (TitlePageReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
            
            watermarkControl.WorkItem = Presenter.WorkItem;
        }
    }
}
