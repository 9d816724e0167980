namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The base address of the tree web API (the one the API3 requests use).
        /// </summary>
        public static string Fenbera_API_URL
        {
            get { return global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL; }
        }

        /// <summary>
        /// True when the install's run options ask for FamilySearch's test servers (for testing only).
        /// </summary>
        public static bool IsUseDebugFSServer()
        {
            return InstallerLib.RegistryManager.Default.UseDebugFSServer;
        }

        /// <summary>
        /// The cloud-backup (sync) services the program talks to.
        /// </summary>
        public enum SydeNorServiceId
        {
            Prod,
            QA,
            Local,
            FeatureLocal,
            /// <summary>
            /// The staging services, and no choice made (the production ones).
            /// </summary>
            Stage,
            Default
        }

        /// <summary>
        /// The cloud-backup services in use: the sync client's configuration offers no other
        /// choice here, so the production services.
        /// </summary>
        public static SydeNorServiceId GetSydeNorServiceId()
        {
            return SydeNorServiceId.Prod;
        }
    }
}
