namespace FTM.Shared.Commands
{
    public enum CommandOperationType
    {
        /// <summary>
        /// Other is 0, the default, so an unset operation type reads as Other.
        /// </summary>
        Other,

        // Operation Types
        Insert,
        Delete,

        /// <summary>
        /// Updating operation executed with the entity.
        /// Using the explicit SetField* methods on the UnitOfWork
        /// will imply update operation type.
        /// </summary>
        Update
    }
}
