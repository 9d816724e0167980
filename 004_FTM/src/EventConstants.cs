namespace FTM
{
    /// <summary>
    /// Event topics the shell publishes under names of its own; a subscriber meets a publisher only
    /// when the strings are equal.
    /// </summary>
    internal static class EventConstants
    {
        public const string ViewFamilySearchOrdinanceRequestSelected = "ViewFamilySearchOrdinanceRequestSelected";
    }
}
