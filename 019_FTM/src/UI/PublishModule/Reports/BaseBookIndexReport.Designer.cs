namespace FTM.UI.PublishModule.Reports
{
    partial class BaseBookIndexReport
    {
    }
}
