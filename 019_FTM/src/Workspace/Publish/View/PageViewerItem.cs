/*
 * One row of pages, holding at most the column count given at construction; rows are filled in
 * page order and read through the UIItemsRow.IItemsSource members.
 */
using System.Collections.Generic;
using System.Linq;

namespace FTM.Workspace.Publish.View
{
    /// <summary>
    /// Represents a element of JustifyWrapPanel
    /// </summary>
    internal class PageViewerItem : UIItemsRow.IItemsSource
    {
        #region constructors

        internal PageViewerItem( int columnsCount )
        {
            _columnsCount = columnsCount;
            _pages = new List<PageInfo>(columnsCount);
        }
        #endregion

        internal int LastPageIndex
        {
            get
            {
                // An empty row gives -1, which callers treat as start at page 0.
                if( _pages == null || _pages.Count <= 0) return -1;

                return _pages.LastOrDefault()?.PageIndex ?? -1;
            }
        }

        internal bool TryAddPage( PageInfo info )
        {
            // A full row refuses the page without raising SourceChanged; the caller then starts a
            // new row.
            if( _pages.Count >= _columnsCount ) return false;

            _pages.Add( info );
            // The list object is replaced by a copy after every add, so a reference to an earlier
            // list does not see later pages.
            _pages = new List<PageInfo>( _pages ); //for clear

            SourceChanged?.Invoke( this );

            return true;
        }

        #region IItemsSource
        public int Count => _pages.Count;
        
        public PageInfo this[ int index ] => _pages[index];

        public event System.Action< UIItemsRow.IItemsSource > SourceChanged;
        #endregion

        // Fields
        private int _columnsCount;
        private List<PageInfo> _pages;
    }
}
