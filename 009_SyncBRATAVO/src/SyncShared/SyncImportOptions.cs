namespace FTM.Shared
{
    /// <summary>
    /// What the user chose for the online tree when the tree file was first uploaded (the request
    /// writer reads it, so it sits below FTM.Shared's part).
    /// </summary>
    public class SyncImportOptions {
        public string TreeName { get; set; }
        public string FtmFullFilename { get; set; }
        public string FtmFilename { get; set; }
        public int TreeRights { get; set; }
        public bool ExcludeInSearch { get; set; }
        public bool SyncAutomatically { get; set; }
    }
}
