namespace FTM.Shared.ViewModels
{
    /// <summary>
    /// Base of the views' view models, which raise PropertyChanged by name or by a property lambda
    /// (the same class as FTM.UI.Extra's BaseVM, for the parts below it).
    /// </summary>
    public abstract class BaseVM : ViewModelBase
    {
    }
}
