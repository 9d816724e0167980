using DevExpress.XtraPrinting;
using FTM.Charting.Shared.Gadgets;


namespace FTM.UI.PublishModule.Views.Controls
{
}
