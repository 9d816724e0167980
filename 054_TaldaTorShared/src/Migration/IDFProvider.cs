/*
 * Reports a count as a long for migration code.
 */
namespace TaldaTor.Shared.Migration
{
    public interface IDFProvider
    {
        long GetCount();
    }
}
