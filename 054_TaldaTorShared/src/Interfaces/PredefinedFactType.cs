namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Fact type ids of the built-in types; ids from Custom upward are the user's own types.
    /// </summary>
    public static class PredefinedFactType
    {
        public const int Marriage = FactTypeID.Marriage;
        public const int Custom = FactTypeID.UserDefined;
    }
}
