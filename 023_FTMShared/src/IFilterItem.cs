/*
 * Describes a filter by its title, group ID and saved state.
 */
namespace FTM.Shared {
    public interface IFilterItem {
        bool IsSaved { get; }
        long FilterGroupId { get; }
        string FilterTitle { get; set; }
    }
}
