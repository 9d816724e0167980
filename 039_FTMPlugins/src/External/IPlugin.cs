namespace FTM.Plugins.External
{
    /// <summary>
    /// What every plug-in class offers the plug-in manager: the name its configuration entry
    /// uses, the name and description shown to the user, and its own settings dialog (Configure).
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }

        string DisplayName { get; }

        string DisplayDescription { get; }

        void Configure();
    }
}
