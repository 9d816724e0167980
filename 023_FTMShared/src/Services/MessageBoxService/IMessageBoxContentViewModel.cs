namespace FTM.Shared.Services.MessageBoxService
{
    /// <summary>
    /// Marks a view model that can be shown as (part of) the content of a message box.
    /// </summary>
    public interface IMessageBoxContentViewModel
    {
    }
}
