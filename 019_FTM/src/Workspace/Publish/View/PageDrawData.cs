/*
 * Draws one report page into a DrawingVisualHost and keeps the hyperlink areas found while
 * drawing, so the host can highlight the link under the mouse and look up its URI. PageDrawData
 * holds the paginated source, the page info and one PagePrimitivesRenderer. Each Render attaches
 * the renderer to the new DrawingContext, fills the host area, lets the source draw the page
 * through the renderer, and detaches in a finally block. While drawing, the renderer passes
 * primitives on to a DrawingContextRenderer and records hyperlink text frames, grouped by
 * consecutive equal URI and mapped through the transforms pushed so far. The mouse methods read
 * that recorded state, so they find links only after a render has run.
 */
using FTM.Reports;
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;
using FTM.Themes.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FTM.Workspace.Publish.View
{

    /// <summary>
    /// Pass message between <see cref="PageItemConverter"/> and draw itself
    /// </summary>
    internal class PageDrawData : DrawingVisualHost.DrawData
    {
        /// <summary>
        /// The renderer is created once here and reused by every Render, so the mouse methods
        /// always see the hyperlink map of the most recent render.
        /// </summary>
        internal PageDrawData( IReportPaginatedViewSource paginator, PageInfo pageInfo )
        {
            _paginator = paginator;
            _pageInfo = pageInfo;

            _renderer = new PagePrimitivesRenderer();
        }
        protected override void Render( DrawingVisualHost parent, DrawingContext dc )
        {
            try
            {
                // Attaching resets the hyperlink groups, the transform mirror and the state stack,
                // so each render rebuilds the link map from scratch.
                _renderer.AttachToContext( dc );

                var rcBk = new Rect( 0, 0, parent.ActualWidth, parent.ActualHeight );
                // A transparent fill, unlike no fill, still takes part in WPF hit testing, so the
                // whole host area can receive mouse input even where the page draws nothing.
                dc.DrawRectangle( Brushes.Transparent, null, rcBk );
                _paginator.Render( _renderer, _pageInfo.PageIndex );
            }
            finally
            {
                // Detaching drops the renderer and the state stack but keeps the hyperlink groups,
                // which FindUri and the mouse handlers use between renders.
                _renderer.DetachFromContext();
            }
        }

        /// <summary>
        /// These delegate to the renderer, whose hit data comes from the last Render call.
        /// </summary>
        internal string FindUri( Point pt ) => _renderer.FindUri( pt );
        internal void OnMouseMove( Point pt, FrameworkElement host ) => _renderer.OnMouseMove( pt, host );
        internal void OnMouseLeave( FrameworkElement host ) => _renderer.OnMouseLeave( host );

        private IReportPaginatedViewSource _paginator;
        private PagePrimitivesRenderer _renderer;
        private PageInfo _pageInfo;

    }

    /// <summary>
    /// Small wrapper that implements interface to be able to draw <see cref="PageInfo"/>
    /// </summary>
    internal class PagePrimitivesRenderer : IPrimitivesRenderer
    {
        /// <summary>
        /// Returns a URI only when the point lies in the group that OnMouseMove last marked as
        /// hovered; a point over another group gives null. Group numbers start at 1, so the group
        /// key 0 never holds links and stands for no link.
        /// </summary>
        internal string FindUri( Point pt )
        {

            if( _hyperlinkGroups == null ) return null;
            if( FindHyperlinkGroup( pt ) != _overedLinkGroup ) return null;
            if( _hyperlinkGroups.TryGetValue( _overedLinkGroup, out var l ) )
                return l.FirstOrDefault()?.Uri;
            return null;
        }

        /// <summary>
        /// One drawn run of hyperlink text: its URI, the brush it was painted with and its hit
        /// rectangle. SetHighlighted changes that brush's color in place, so text already drawn
        /// changes color without a new render.
        /// </summary>
        private class HyperLinkInfo
        {
            internal string Uri { get; }
            internal HyperLinkInfo( string uri, SolidColorBrush foreground, Rect rect )
            {
                Uri = uri;
                _foreground = foreground;
                _rect = rect;
            }
            internal bool HitTest( Point pt )
            {
                return _rect.Contains( pt );
            }
            internal void SetHighlighted( bool flag )
            {
                _foreground.Color = flag ? HyperlinkActiveColor : HyperlinkInactiveColor;
            }

            private SolidColorBrush _foreground;
            private Rect _rect;
        }


        /// <summary>
        /// Checks every run of every group in dictionary order and returns the key of the first run
        /// whose rectangle contains the point, or 0 when none does; where rectangles overlap, the
        /// group enumerated first wins.
        /// </summary>
        private int FindHyperlinkGroup( Point pt )
        {
            if( _hyperlinkGroups == null )
                return 0;
            foreach( var hl in _hyperlinkGroups )
                foreach( var i in hl.Value )
                    if( i.HitTest( pt ) ) return hl.Key;
            return 0;
        }

        /// <summary>
        /// Nothing changes while the pointer stays in the same group, or stays off all links. On a
        /// change, every run of the old group goes back to the inactive color, then every run of
        /// the new group is highlighted and the cursor becomes a hand; moving onto no link sets the
        /// arrow cursor.
        /// </summary>
        internal void OnMouseMove( Point pt, FrameworkElement host )
        {
            var overed = FindHyperlinkGroup( pt );
            if( overed == _overedLinkGroup ) return;

            if( _hyperlinkGroups.TryGetValue( _overedLinkGroup, out var hl ) )
                foreach( var i in hl )
                    if( i != null ) i.SetHighlighted( false );

            _overedLinkGroup = overed;
            if( _hyperlinkGroups.TryGetValue( _overedLinkGroup, out hl ) )
            {
                foreach( var i in hl )
                    if( i != null ) i.SetHighlighted( true );
                host.Cursor = Cursors.Hand;
            }
            else host.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Clears the highlight of the hovered group and resets hover to 0, so the next move
        /// detects the group afresh.
        /// </summary>
        internal void OnMouseLeave( FrameworkElement host )
        {
            if( _hyperlinkGroups != null && _hyperlinkGroups.TryGetValue( _overedLinkGroup, out var hl ) )
                foreach( var i in hl )
                    if( i != null ) i.SetHighlighted( false );
            _overedLinkGroup = 0;
            host.Cursor = Cursors.Arrow;
        }

        /*************************************/
        private static readonly System.Windows.Media.Color HyperlinkInactiveColor = Colors.DarkOliveGreen;
        private static readonly System.Windows.Media.Color HyperlinkActiveColor = Colors.CornflowerBlue;
        /// <summary>
        /// Maps a group number, counted from 1, to all runs of one link; it stays null until the
        /// first hyperlink text of a render.
        /// </summary>
        private Dictionary<int, List<HyperLinkInfo>> _hyperlinkGroups = null;
        /// <summary>
        /// Group currently under the mouse, 0 for none.
        /// </summary>
        private int _overedLinkGroup = 0;
        /// <summary>
        /// Last group number handed out during the current render; DrawText increments it when a
        /// new URI starts.
        /// </summary>
        private int _currentLinkGroup = 0;
        /// <summary>
        /// URI of the link run just drawn. Non-link text sets it to null, so the same URI after
        /// other text starts a new group.
        /// </summary>
        private string _currentLinkUri = null;
        private DrawingContextRenderer _renderer;
        /// <summary>
        /// Mirror of the transforms pushed so far, used to map text frames into the coordinate
        /// space in which hit rectangles are stored.
        /// </summary>
        private TransformGroup _transform;
        /// <summary>
        /// Stack of pushed transform and clip states; Pop disposes the top one, which undoes both
        /// the mirror and the renderer push.
        /// </summary>
        private Stack<StateItem> _states;

        /// <summary>
        /// Must run before any drawing call, because the renderer and the state stack are created
        /// here.
        /// </summary>
        internal void AttachToContext( DrawingContext dc )
        {
            _hyperlinkGroups = null;
            _overedLinkGroup = 0;
            _currentLinkGroup = 0;
            _currentLinkUri = null;

            _transform = new TransformGroup();
            _states = new Stack<StateItem>();
            _renderer = new DrawingContextRenderer( dc );
        }
        /// <summary>
        /// After this, Pop does nothing because of its null check, while the other drawing calls
        /// have no renderer to forward to.
        /// </summary>
        internal void DetachFromContext()
        {
            _states.Clear();
            _states = null;
            _renderer = null;
        }

        /// <summary>
        /// Text whose extras carry a non-empty hyperlink value is drawn with its own brush and
        /// recorded for hit testing. Consecutive runs with the same URI share one group, so a link
        /// wrapped over lines highlights as a whole; for example, runs with URIs A, A, B, A get
        /// groups 1, 1, 2, 3.
        /// </summary>
        public void DrawText( string text, TextAttributes attrs, FormatExtras extras, Rect frame )
        {
            if( extras != null && extras.TryGetValue( FormatExtras.kKeyHyperlink, out var s ) )
            {
                var uri = s as string;
                if( !string.IsNullOrEmpty( uri ) )
                {
                    // A fresh brush for each run; the HyperLinkInfo keeps it so hover can recolor
                    // exactly this run.
                    var brush = new SolidColorBrush { Color = HyperlinkInactiveColor };
                    attrs = attrs.Clone( brush );

                    if( !uri.Equals( _currentLinkUri ) )
                    {
                        _currentLinkUri = uri;
                        _currentLinkGroup++;
                    }
                    if( _hyperlinkGroups == null )
                    {
                        _hyperlinkGroups = new Dictionary<int, List<HyperLinkInfo>>();
                    }
                    if( !_hyperlinkGroups.TryGetValue( _currentLinkGroup, out var arr ) )
                    {
                        arr = new List<HyperLinkInfo>();
                        _hyperlinkGroups[_currentLinkGroup] = arr;
                    }

                    // The hit rectangle is taller than the text frame, 2 above and 2 below; a
                    // frame at Y 100 with height 12 becomes Y 98 with height 16.
                    var rc = frame;
                    rc.Y -= 2;
                    rc.Height += 4;

                    // TransformBounds maps the enlarged frame through every pushed transform,
                    // giving the rectangle's bounds outside all of them.
                    arr.Add( new HyperLinkInfo( uri, brush, _transform.TransformBounds( rc ) ) );
                }
            }
            else
            {
                _currentLinkUri = null;
            }
            // Drawing uses the original frame; only the recorded hit rectangle is enlarged.
            _renderer.DrawText( text, attrs, extras, frame );
        }

        /// <summary>
        /// The outline color is not used; the text goes through DrawText, hyperlink handling
        /// included.
        /// </summary>
        public void DrawTextOutlined( string text, TextAttributes attrs, Color color, FormatExtras extras, Rect frame )
        {
            DrawText( text, attrs, extras, frame );
        }

        public void DrawImage( ImageSource src, Rect frame, bool isMainObject )
        {
            _renderer.DrawImage( src, frame, isMainObject );
        }

        public void DrawLine( Pen pen, Point x, Point y ) => _renderer.DrawLine( pen, x, y );

        public void DrawRectangle( Brush brush, Pen pen, Rect rect, double cornerR ) =>
            _renderer.DrawRectangle( brush, pen, rect, cornerR );

        public void DrawChartRectangle( Charting.Shared.Drawing.ChartBrush brush, Pen pen, Rect rect, double cornerR ) =>
            _renderer.DrawChartRectangle( brush, pen, rect, cornerR );

        public void DrawPath( Brush brush, Pen pen, IPathInfo path ) => _renderer.DrawPath( brush, pen, path );

        /// <summary>
        /// Each push must be matched by one Pop, which removes this transform from both the mirror
        /// and the renderer.
        /// </summary>
        public void PushTransform( Transform tr )
        {
            _states.Push( new TransformState( _transform, tr, _renderer ) );
        }

        public void PushClip( Rect clip )
        {
            _states.Push( new ClipState( clip, _renderer ) );
        }

        /// <summary>
        /// Stack.Pop on an empty stack throws InvalidOperationException, so pops must not outnumber
        /// pushes.
        /// </summary>
        public void Pop() => _states?.Pop()?.Dispose();

        public void StartPage( Size pageSize )
        {
            _renderer.StartPage( pageSize );
        }

        public void ClosePage() => _renderer.ClosePage();

        /// <summary>
        /// Base of the pushed states; it keeps the renderer whose push is undone on Dispose.
        /// </summary>
        private abstract class StateItem : IDisposable
        {
            protected StateItem( IPrimitivesRenderer renderer )
            {
                Renderer = renderer;
            }
            public abstract void Dispose();
            protected IPrimitivesRenderer Renderer { get; }
        }
        private class TransformState : StateItem
        {
            private TransformGroup _group;
            public TransformState( TransformGroup group, Transform tr, IPrimitivesRenderer renderer )
                : base( renderer )
            {
                _group = group;
                Renderer.PushTransform( tr );
                // Inserting at index 0 puts the newest transform first, and a TransformGroup
                // applies its children in order, so an inner transform is applied before the outer
                // ones, as nested drawing does.
                _group.Children.Insert( 0, tr );
            }
            public override void Dispose()
            {
                // This assumes the first child is the one this state added, which holds only while
                // states are popped in LIFO order.
                _group.Children.RemoveAt( 0 );
                Renderer.Pop();
            }
        }
        private class ClipState : StateItem
        {
            /// <summary>
            /// Undoes only the renderer's clip; clips are not mirrored into the hit rectangles.
            /// </summary>
            public override void Dispose() => Renderer.Pop();
            public ClipState( Rect clip, IPrimitivesRenderer renderer ) : base( renderer )
            {
                Renderer.PushClip( clip );
            }
        }
    }
}
