/*
 * Exposes the citation manager of an item; the data store implements this.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface IGeneralCitationContainer
    {
        GeneralCitationManager Citations { get; }
    }
}
