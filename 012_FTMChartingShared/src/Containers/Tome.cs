using System.Collections.Generic;
using FTM.Charting.Shared.Gadgets;

namespace FTM.Charting.Shared.Containers
{
    /// <summary>
    /// The pages of a chart, in print order: Rows rows of Columns pages each, left to right and top
    /// to bottom. The master page is the page every page is laid out from (its size and margins).
    /// </summary>
    public class Tome : List<Page>
    {
        public Page MasterPage { get; set; }

        public int Columns { get; set; }

        public int Rows { get; set; }

        /// <summary>
        /// The page at the row and column.
        /// </summary>
        public Page this[int row, int column]
        {
            get { return this[row * Columns + column]; }
        }
    }
}
