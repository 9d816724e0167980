/*
 * Names trigger operations and the data options Current, Old, New and Literal.
 */
namespace FTM.Data.DB
{
    public enum TriggerOperation { Update, Insert, Delete };
    public enum TriggerDataOption { Current, Old, New, Literal };
}
