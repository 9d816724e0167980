namespace FTM.Plugins.External
{
    /// <summary>
    /// What every plug-in class offers the plug-in manager: the name its configuration entry
    /// uses, and the name and description shown to the user.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }

        string DisplayName { get; }

        string DisplayDescription { get; }
    }
}
