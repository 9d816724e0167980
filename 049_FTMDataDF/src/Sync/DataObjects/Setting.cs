/*
 * A named setting whose value is held as a string.
 */
namespace FTM.Data.DF.Sync.DataObjects
{
    public class Setting
    {
        public string Name;
        public string StringValue;
    }
}
