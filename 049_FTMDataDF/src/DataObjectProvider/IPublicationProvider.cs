/*
 * Publication provider whose name lookup returns a nullable id.
 */
namespace FTM.Data.DF.DataObjectProvider
{
    public interface IPublicationProvider : IDataObjectProvider
    {
        long? FindByName(string name);
    }
}
