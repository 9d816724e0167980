namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The bits of the tree-vault diagnostic log (for testing only; see the tree-vault
        /// controller): 0, no log, as the install's run options name no such switch.
        /// </summary>
        public static int GetDebugTreeVaultLogLevel()
        {
            return 0;
        }
    }
}
