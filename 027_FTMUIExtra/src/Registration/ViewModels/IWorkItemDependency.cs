namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// A registration step that needs the shell's work item; the dialog hands its work item to
    /// every such step.
    /// </summary>
    public interface IWorkItemDependency
    {
        Microsoft.Practices.CompositeUI.WorkItem WorkItem { get; set; }
    }
}
