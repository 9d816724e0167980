/*
 * Kinds of index list, from a plain index to birthday, anniversary and contact lists.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    
    public enum IndexListType
    {
        Index,
        IndexWithIDs,
        Anniversary,
        Birthday,
        Contacts
    }
}
