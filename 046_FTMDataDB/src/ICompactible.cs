/*
 * Lets a storage object offer compaction, reporting success as a bool.
 */
namespace FTM.Data.DB
{
    public interface ICompactible
    {
        bool Compact();
    }
}
