using DevExpress.XtraPrinting;
using FTM.Shared.Events;
using FTM.Charting.Shared.Gadgets;


namespace FTM.UI.PublishModule.Views.Controls
{
}
