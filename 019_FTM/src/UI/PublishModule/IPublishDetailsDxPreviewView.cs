/*
 * Reports whether it is active and refreshes its preview from a DevExpress printing system,
 * optionally resetting zoom.
 */
using DevExpress.XtraPrinting;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsDxPreviewView
    {
        bool IsActive();
        void UpdatePreview(PrintingSystemBase ps, bool bResetZoom);
    }
}
