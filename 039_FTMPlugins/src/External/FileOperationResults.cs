namespace FTM.Plugins.External
{
    /// <summary>
    /// A plug-in's answer: on failure the host shows Messsage.
    /// </summary>
    public class FileOperationResults
    {
        public bool Success { get; set; }

        public string Messsage { get; set; }
    }
}
