namespace FTM.UI.Common
{
    /// <summary>
    /// Which way a list item moves when reordered: Up towards the top of the list, Down towards the end.
    /// </summary>
    public enum OrderDirection
    {
        Up,
        Down
    }
}
