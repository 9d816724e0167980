namespace FTM.UI.PublishModule.Views.Controls
{
    /// <summary>
    /// Defines a delegate that represents a handler for a ScrollInfoChanged event.
    /// </summary>
    public delegate void ScrollsterScrollEventHandler(object sender, ScrollsterEventArgs args);
}
