using System;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Interfaces;
using FTM.Reports;

namespace FTM.Workspace.Publish.Reports.SourceBiblio
{
    internal partial class SourceBiblioItemPrototype  : IComparable
    {
        readonly IMasterSource _src;
        bool _useAnnotated;

        string _sortString;
        ParagraphWithInlines _source;

        internal SourceBiblioItemPrototype(IMasterSource src, bool useAnnotated)
        {
            _src = src;
            _useAnnotated = useAnnotated;
        }

        #region IComparable

        public int CompareTo(object obj)
        {
            var other = obj as SourceBiblioItemPrototype;
            // A null argument, or one of another type, compares as smaller, so this instance sorts
            // after it.
            if (other == null)
                return 1;

            // The order comes from the culture-sensitive string comparison of the two sort
            // strings.
            return this.SortString.CompareTo(other.SortString);
        }
        #endregion

        #region Export

        protected internal ReportDataItem CreateItem(int idx, SourceBiblioContext ctx)
        {
            String.IsNullOrEmpty(this.SortString);

            return new SourceBiblioItem(_source, idx, ctx);
        }
        #endregion

    }
}
