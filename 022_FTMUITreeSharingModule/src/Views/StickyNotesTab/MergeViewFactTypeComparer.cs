using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab
{
    /// <summary>
    /// The order of fact types in the merge view: name and sex first, then birth, christening and
    /// baptism, death and burial, marriage; every other type after them by its number.
    /// </summary>
    public static class MergeViewFactTypeComparer
    {
        private static readonly int[] _order =
        {
            FactTypeID.Name, FactTypeID.Sex, FactTypeID.Birth, FactTypeID.Christening, FactTypeID.Baptism,
            FactTypeID.Death, FactTypeID.Burial, FactTypeID.Marriage
        };

        public static int FactTypeIDToInt(FactTypeID factTypeID)
        {
            int index = System.Array.IndexOf(_order, (int)factTypeID);
            return index >= 0 ? index - _order.Length : (int)factTypeID;
        }
    }
}
