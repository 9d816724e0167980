namespace TaldaTor.Shared.Interfaces
{
    public enum NoteType 
    { 
        /// <summary>
        /// General is 0, so it is the default note type. Unknown is last, so adding values before
        /// it changes its number.
        /// </summary>
        General, 
        Research,
        Unknown
    }
}
