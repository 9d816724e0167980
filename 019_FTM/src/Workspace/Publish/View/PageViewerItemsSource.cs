/*
 * Read-only, change-notifying list of page rows built from a paginated report source. Pages are
 * grouped into PageViewerItem rows of ColumnsCount pages each, in page index order. When the
 * source reports a page count change, rows are extended from the last page already placed and one
 * Add notification is raised for each new row; a ColumnsCount change rebuilds all rows and raises
 * Reset. Every mutating IList member throws NotSupportedException, so the contents change only
 * through these two paths.
 */
using FTM.Reports;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FTM.Workspace.Publish.View
{
    /// <summary>
    /// Allows to create a collection of <see cref="PageViewerItem"/> items
    /// </summary>
    internal class PageViewerItemsSource : IList<PageViewerItem>, IList, INotifyCollectionChanged
    {
        #region constructors
        /// <summary>
        /// ColumnsCount is set before _items exists, so its change handler skips the rebuild; rows
        /// are first built when the source raises PagesCountChanged or ColumnsCount changes again.
        /// </summary>
        internal PageViewerItemsSource( IReportPaginatedViewSource src )
        {
            ColumnsCount = 3;
            _items = new List<PageViewerItem>();
            _source = src;
            _source.PagesCountChanged += OnPagesCountChanged;
        }
        #endregion

        /// <summary>
        /// Represents columns count which item could contain
        /// </summary>
        internal int ColumnsCount
        {
            get => _columnsCount;
            set
            {
                // Assigning the current value does nothing, so no rebuild or Reset happens.
                if( value == _columnsCount ) return;

                _columnsCount = value;
                OnColumnsCountChanged();
            }
        }

        #region event handlers

        //===========================
        //===========================
        private void OnColumnsCountChanged()
        {
            // _items is null only while the constructor runs, when the first ColumnsCount
            // assignment arrives.
            if( _items != null )
            {
                _items.Clear();

                AdjustOnPaginatorChange( true );
            }
        }
        /// <summary>
        /// The handler's arguments are not used; the count is read again from _source.
        /// </summary>
        private void OnPagesCountChanged( int cnt, IReportPaginatedSource src )
        {
            AdjustOnPaginatorChange( false );
        }
        #endregion


        //===========================
        //===========================
        void AdjustOnPaginatorChange( bool fullReset )
        {
            // A zero count, or no source, clears all rows and raises Reset even on a partial
            // update.
            int cnt = _source?.PagesCount ?? 0;
            if( cnt == 0 )
            {
                _items.Clear();
                CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );

                return;
            }
            if( fullReset ) _items.Clear();

            // Rows counted here, including a partly filled last row, are not announced again;
            // pages added to that row reach the view through the row's SourceChanged event.
            var oldIndex = _items.Count;
            PageViewerItem item = _items.LastOrDefault();
            // No rows exist after a full reset or on first use, so an empty row is started.
            if( item == null )
            {
                item = new PageViewerItem( ColumnsCount );
                _items.Add( item );
            }

            // Filling resumes after the last page already placed. With 3 columns, rows [0,1,2] [3]
            // and a new count of 8, pages 4 and 5 join the second row, 6 and 7 fill a new third
            // row, and one Add is raised for index 2. A smaller nonzero count adds nothing and
            // removes no rows.
            var startIndex = item.LastPageIndex;
            startIndex = ( startIndex < 0 ) ? 0 : startIndex + 1;

            for( ; startIndex < cnt; startIndex++ )
            {
                var info = new PageInfo( startIndex, _source.GetPageSize( startIndex ) );
                // TryAddPage fails only on a full row, and then the page goes into a new row.
                if( !item.TryAddPage( info ) )
                {
                    item = new PageViewerItem( ColumnsCount );
                    _items.Add( item );

                    item.TryAddPage( info );
                }
            }


            var newIndex = _items.Count;
            // A full rebuild raises one Reset; otherwise one Add per new row, in index order, with
            // the row and its index.
            if( fullReset ) CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
            else
                for( ; oldIndex < newIndex; oldIndex++ )
                    CollectionChanged?.Invoke( this,
                        new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, _items[oldIndex], oldIndex ) );
        }


        #region IList<PageViewerItem>
        //===========================
        //===========================
        public bool Contains( PageViewerItem item )
        {
            // A null _items reads as not contained instead of throwing.
            return _items?.Contains( item ) ?? false;
        }
        
        //===========================
        //===========================
        public bool Contains( object value )
        {
            // Values that are not PageViewerItem are never contained.
            if (!(value is PageViewerItem viewerItem) || _items == null) return false;
            return _items.Contains( viewerItem );
        }

        //===========================
        //===========================
        public void CopyTo( PageViewerItem[] array, int arrayIndex )
        {
            _items.CopyTo( array, arrayIndex );
        }

        //===========================
        //===========================
        public void CopyTo( Array array, int index )
        {
            // Copying to an untyped array is not supported; the typed overload copies directly
            // from the row list.
            throw new NotSupportedException();
        }


        //===========================
        //===========================
        public int IndexOf( PageViewerItem item )
        {
            return _items.IndexOf( item );
        }

        //===========================
        //===========================
        public int IndexOf( object value )
        {
            // Values that are not PageViewerItem give -1, as IList requires for items not found.
            if (!(value is PageViewerItem viewerItem) || _items == null) return -1;
            return _items.IndexOf( viewerItem );
        }

        //===========================
        //===========================
        public IEnumerator<PageViewerItem> GetEnumerator()
        {
            return ( (IEnumerable<PageViewerItem>)_items )?.GetEnumerator();
        }
        #endregion
        #region IEnumerable
        //===========================
        //===========================
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ( (IEnumerable)_items )?.GetEnumerator();
        }
        #endregion
        #region ICollection
        //===========================
        //===========================
        public int Count => _items.Count;

        //===========================
        //===========================
        public bool IsReadOnly => true;

        //===========================
        //===========================
        public bool IsFixedSize => false;

        //===========================
        //===========================
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        
        //===========================
        //===========================
        public object SyncRoot => _items;

        //===========================
        //===========================
        public bool IsSynchronized => true;

        #endregion
        #region IList

        //===========================
        //===========================
        public void Add( PageViewerItem item )
        {
            // Like all mutating members here, adding throws; the rows are owned and rebuilt only
            // from the page source and ColumnsCount.
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public int Add( object value )
        {
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public void Clear()
        {
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public void Insert( int index, PageViewerItem item )
        {
            throw new NotSupportedException();
        }
        
        //===========================
        //===========================
        public void Insert( int index, object value )
        {
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public bool Remove( PageViewerItem item )
        {
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public void Remove( object value )
        {
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public void RemoveAt( int index )
        {
            throw new NotSupportedException();
        }

        //===========================
        //===========================
        public PageViewerItem this[ int index ]
        {
            // Reading gives the row at that index; setting throws, like the other mutating
            // members.
            get => _items[ index ];
            set => throw new NotSupportedException();
        }
        
        //===========================
        //===========================
        object IList.this[ int index ]
        {
            get => _items[ index ];
            set => throw new NotSupportedException();
        }
        #endregion


        // Fields
        private int _columnsCount = 1;
        /// <summary>
        /// Rows in display order; each holds up to ColumnsCount consecutive pages.
        /// </summary>
        private readonly List<PageViewerItem> _items;
        /// <summary>
        /// Source of the page count and page sizes; its PagesCountChanged event drives the partial
        /// updates.
        /// </summary>
        private readonly IReportPaginatedViewSource _source;
    }
}
