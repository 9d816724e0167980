using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Containers;

namespace FTM.UI.PublishModule.Views.Controls
{
    /// <summary>
    /// Holds a Graphics object for the length of a drag and a subscription to the Scrollster timer,
    /// both of which Dispose releases.
    /// </summary>
    public class Dragster : IDisposable
    {
        #region Public Handles
        /// <summary>
        /// Called on every mouse down; the returned control is the surface that outlines are drawn
        /// on and whose client coordinates all rectangles are converted to.
        /// </summary>
        public delegate Control CreateCanvas();
        /// <summary>
        /// Receives the canvas back in ResetDragVariables at the end of each drag.
        /// </summary>
        public delegate void ReleaseCanvas(Control canvas);
        /// <summary>
        /// When true, graph nodes are pushed apart by the page gap at mouse down and the gaps
        /// crossed between the drag page and the target page are removed from the final offset;
        /// when false, page bounds are pulled together instead by AddMasterPageOffsetToChildPages.
        /// </summary>
        public bool HandlePageBreaks { get; set; }

        /// <summary>
        /// AddRectangle switches snapping off again once a second rectangle is added, so calling
        /// this before the rectangles are added does not guarantee snapping.
        /// </summary>
        public void SetSnappingMode(bool _allowSnapping)
        {
            allowSnapping = _allowSnapping;
        }

        /// <summary>
        /// While true, mouse steps grow the rectangles' width and height instead of moving them,
        /// and snap positions are not applied.
        /// </summary>
        public bool Resizing
        {
            get
            {
                return resizing;
            }
            set
            {
                resizing = value;
            }
        }
        #endregion

        #region Protected Fields
        protected Scrollster scrollsterControl;
        protected Control originalControl;
        protected Control canvas;

        /// <summary>
        /// The first entry is the reference rectangle for every snap distance, grab offset and
        /// reported position.
        /// </summary>
        protected List<Rectangle> drawRectangles = new List<Rectangle>();
        /// <summary>
        /// Graph node rectangles to snap to; OnMouseDown converts and shifts these entries in
        /// place.
        /// </summary>
        protected List<Rectangle> graphByX = new List<Rectangle>();
        protected List<Rectangle> graphByY = new List<Rectangle>();

        protected List<Point[]> centerVerticalLines = new List<Point[]>();
        protected List<Point[]> centerHorizontalLines = new List<Point[]>();

        private Point[] closestVerticalCenterLine = new Point[2];
        private Point[] closestHorizontalCenterLine = new Point[2];

        /// <summary>
        /// Filled and fully drained inside each DrawSnappingLines call.
        /// </summary>
        protected Stack<Point[]> _snapLines = new Stack<Point[]>();

        /// <summary>
        /// Searched in insertion order at mouse up; the first control whose client area contains
        /// the release point wins.
        /// </summary>
        protected List<Control> targetControls = new List<Control>();

        /// <summary>
        /// X or Y of the drag rectangle at the moment a snap first engaged on that axis; OnMouseUp
        /// compares it with the snap line to decide whether the snap really moved the rectangle.
        /// </summary>
        protected Point positionBeforeSnap = Point.Empty;
        protected Point dragMouseLocation = Point.Empty;
        /// <summary>
        /// Size of the gap between neighbouring pages on each axis: both margins plus the divider
        /// width.
        /// </summary>
        protected Point pageBreakOffset = Point.Empty;
        protected Point pageMultiplier = Point.Empty;
        /// <summary>
        /// Distance from the first rectangle's top-left corner to the point where the mouse grabbed
        /// it.
        /// </summary>
        protected Point dragSnapDelta = Point.Empty;
        protected Point conversionDelta = Point.Empty;
        protected MarginsF pageMargin = new Margins();

        /// <summary>
        /// Countdown of mouse moves during which outlines are not drawn; set to 5 after an
        /// auto-scroll step and decremented on each move.
        /// </summary>
        protected int drawOnZero;
        private SnappingHelper Snapped = new SnappingHelper();

        protected Rectangle metaBounds = Rectangle.Empty;

        /// <summary>
        /// originalClientPoint starts at the mouse-down location and is shifted by every scroll
        /// delta during the drag, so it stays on the same content point.
        /// </summary>
        protected Point originalScreenPoint;
        protected Point originalClientPoint;
        /// <summary>
        /// An X of -1 marks that no mouse move has been seen yet in this drag.
        /// </summary>
        protected Point previousPoint = new Point(-1, -1);
        protected Point lastScrollPoint;
        /// <summary>
        /// Total auto-scroll applied during the drag, from both mouse moves and timer ticks.
        /// </summary>
        protected Point scrollOffset = new Point(0, 0);
        /// <summary>
        /// Last ScrollValue seen, used to work out how far the content moved between two calls.
        /// </summary>
        protected Point previousStaticPoint = new Point(0, 0);

        /// <summary>
        /// Mouse point corrected for snapping, used to find the target page and the snap-out offset
        /// at mouse up.
        /// </summary>
        protected Point mouseMoveReleasedPoint;
        protected Point screenToClientDelta;

        protected bool resizing = false;
        protected bool somethingToErase = false;
        /// <summary>
        /// Only while true does ProcessMouseLocation do any work.
        /// </summary>
        protected bool mouseCaptured = false;
        protected bool previouslyDrawn = false;
        protected bool IsMoving = false;

        protected ReleaseCanvas canvasDestroyer;      
        protected CreateCanvas canvasGenerator;

        /// <summary>
        /// Keyed by page number; snapping code reads key 1 directly, so page 1 must be present when
        /// snapping is enabled.
        /// </summary>
        protected Dictionary<int, Rectangle> pagesBounds = new Dictionary<int, Rectangle>();
        protected int pageDivider;

        /// <summary>
        /// Created once per drag in OnMouseDown and disposed in ResetDragVariables.
        /// </summary>
        private Graphics graphics = null;

        private Point dragPageXY = Point.Empty;
        private Point targetPageXY = Point.Empty;

        /// <summary>
        /// -1 means no page has been found for the drag start or release point yet.
        /// </summary>
        private int dragPage = -1;
        private int targetPage = -1;

        /// <summary>
        /// Converted to canvas client coordinates and moved up-left by the margins at each snapping
        /// mouse down.
        /// </summary>
        public Rectangle MasterPageOrigin = new Rectangle();
        private Pen snapPen = new Pen(Brushes.Red, 1.0f);
        private Pen dragPen = new Pen(Color.Black, 1.0f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };

        private bool allowSnapping = false;

        #endregion

        #region Constructors
        /// <summary>
        /// Dereferences scrollsterControl at once, so it must not be null here; Dispose removes the
        /// same Tick handler.
        /// </summary>
        public Dragster(Scrollster scrollsterControl, CreateCanvas canvasCreator, ReleaseCanvas canvasReleasor)
        {
            this.scrollsterControl = scrollsterControl;
            this.canvasGenerator = canvasCreator;
            this.canvasDestroyer = canvasReleasor;

            scrollsterControl.WhileMouseDownTimer.Tick += WhileMouseDown;
        }
        #endregion

        #region External Interact
        /// <summary>
        /// With no rectangles this returns Rectangle.Empty, so snap and grab calculations then work
        /// from (0,0).
        /// </summary>
        public Rectangle GetDragRectangle()
        {
            if (this.drawRectangles.Count > 0)
                return drawRectangles[0];

            return Rectangle.Empty;
        }

        /// <summary>
        /// Duplicates are kept; order decides which control FindControlTarget returns.
        /// </summary>
        public void AddTargetControl(Control targetControl)
        {
            this.targetControls.Add(targetControl);
        }

        public void AddTargetControls(List<Control> targetControls)
        {
            foreach (Control targetControl in targetControls)
            {
                this.targetControls.Add(targetControl);
            }
        }

        /// <summary>
        /// The rectangles are copied into the internal list, so later changes to the caller's list
        /// have no effect; unlike AddRectangle this does not touch the snapping mode.
        /// </summary>
        public void SetRectangles(List<Rectangle> drawRectangles, Control originalControl)
        {
            this.originalControl = originalControl;
            this.drawRectangles.Clear();

            foreach(Rectangle drawRectangle in drawRectangles)
            {
                this.drawRectangles.Add(drawRectangle);
            }
        }

        /// <summary>
        /// Snapping is turned off as soon as there are two or more rectangles, because snapping
        /// only ever measures the first.
        /// </summary>
        public void AddRectangle(Rectangle drawRectangle, Control originalControl)
        {
            this.originalControl = originalControl;

            drawRectangles.Add(drawRectangle);

            if (drawRectangles.Count > 1)
            {
                allowSnapping = false;
                return;
            }
        }

        /// <summary>
        /// The margins are read at call time, so UpdatePageMargins must come first; e.g. bounds at
        /// (100,50) with left margin 20 and top margin 30 are stored at (80,20). An existing page
        /// number is overwritten.
        /// </summary>
        public void AddPageBound(int number, Rectangle bounds)
        {
            Rectangle newBounds = new Rectangle(bounds.X - (int)pageMargin.Left, bounds.Y - (int)pageMargin.Top, bounds.Width, bounds.Height);
            if (pagesBounds.ContainsKey(number))
            {
                pagesBounds[number] = newBounds;
            }
            else
            {
                pagesBounds.Add(number, newBounds);
            }
        }

        /// <summary>
        /// Only the width is kept, and it is used as the gap on both axes.
        /// </summary>
        public void AddPageDivider(Rectangle div)
        {
            this.pageDivider = div.Width;
        }

        /// <summary>
        /// Replaces the previous nodes; since mouse down converts them in place, they need to be
        /// supplied in screen coordinates before each drag.
        /// </summary>
        public void AddAllGraphNodes(List<Rectangle> nodes)
        {
            graphByX.Clear();
            graphByX.AddRange(nodes);
        }

        public void UpdatePageMargins(MarginsF margins)
        {
            pageMargin = margins;
        }
        #endregion

        #region Drag Calculations
        /// <summary>
        /// Must run after ConvertDragRectanglesToClient. Both source points equal the mouse-down
        /// location; e.g. mouse at (120,80) and rectangle at (100,60) gives (20,20).
        /// </summary>
        private void CalculateDragSnapDelta()
        {
            Rectangle rect = GetDragRectangle();
            dragSnapDelta.X = originalClientPoint.X - rect.X;
            dragSnapDelta.Y = dragMouseLocation.Y - rect.Y;
        }

        /// <summary>
        /// Treats the stored rectangles as screen coordinates and overwrites them with canvas
        /// client coordinates; a second call would shift them again.
        /// </summary>
        public void ConvertDragRectanglesToClient()
        {
            if (canvas == null) return;

            for (int i = 0; i < drawRectangles.Count; i++)
            {
                Rectangle transform = canvas.RectangleToClient(drawRectangles[i]);
                drawRectangles[i] = transform;
            }
        }

        /// <summary>
        /// Same in-place screen-to-client conversion for the graph nodes.
        /// </summary>
        public void ConvertGraphRectanglesToClient()
        {
            if (canvas == null) return;

            for (int i = 0; i < graphByX.Count; i++)
            {
                Rectangle transform = canvas.RectangleToClient(graphByX[i]);
                graphByX[i] = transform;
            }
        }

        /// <summary>
        /// Keys are copied first so the dictionary is not written while it is being enumerated; the
        /// master origin is then also moved up-left by the margins, matching AddPageBound.
        /// </summary>
        public void ConvertPagesBoundsToClient()
        {
            if (canvas == null) return;

            List<int> pageKeys = new List<int>(pagesBounds.Keys);
            foreach (int key in pageKeys)
            {
                Rectangle transform = canvas.RectangleToClient(pagesBounds[key]);
                pagesBounds[key] = transform;
            }

            MasterPageOrigin = canvas.RectangleToClient(MasterPageOrigin);
            MasterPageOrigin.X -= (int)pageMargin.Left;
            MasterPageOrigin.Y -= (int)pageMargin.Top;
        }

        /// <summary>
        /// Needs page 1. The offset is how far page 1 sits from the master origin (margins added
        /// back), and each page first loses the page gaps in front of it.
        /// </summary>
        private void AddMasterPageOffsetToChildPages()
        {            
            List<int> pageKeys = new List<int>(pagesBounds.Keys);            
            Point offset = new Point(MasterPageOrigin.X - pagesBounds[1].X + (int)pageMargin.Left, MasterPageOrigin.Y - pagesBounds[1].Y + (int)pageMargin.Top);
            bool hasOffset = offset.HasDelta();

            foreach (int key in pageKeys)
            {
                Rectangle bounds = pagesBounds[key];

                Point pageIndex = GetPageXY(key);
                // GetPageXY is 1-based, so this turns it into a 0-based column and row; e.g.
                // column 3, row 1 becomes (2,0) and the page moves left by two page gaps.
                pageIndex.Offset(-1, -1);
                bounds.Offset(-(pageIndex.X * pageBreakOffset.X), -(pageIndex.Y * pageBreakOffset.Y));


                // Skipped when HasDelta reports no delta.
                if (hasOffset)
                    bounds.Offset(offset);

                pagesBounds[key] = bounds;                
            }
        }  
        #endregion

        #region Mouse Events
        /// <summary>
        /// originalControl must already be set by SetRectangles or AddRectangle, as its
        /// PointToScreen is used here.
        /// </summary>
        public void OnMouseDown(object sender, MouseEventArgs e)
        {            
            canvas = canvasGenerator();
            mouseCaptured = true;
            previousStaticPoint = scrollsterControl.ScrollValue;
            originalClientPoint = dragMouseLocation = e.Location;     
            originalScreenPoint = originalControl.PointToScreen(e.Location);

            // The drag rectangles are converted on every mouse down, snapping or not.
            ConvertDragRectanglesToClient();

            if (allowSnapping)
            {               
                ConvertPagesBoundsToClient();
                ConvertGraphRectanglesToClient();

                // Example: left and right margins of 20 and a divider of 10 give a horizontal gap
                // of 50.
                pageBreakOffset.X = (int)(pageMargin.Left + pageMargin.Right + this.pageDivider);
                pageBreakOffset.Y = (int)(pageMargin.Top + pageMargin.Bottom + this.pageDivider);

                // Page 1's size is used for every page. Example: width 600 and a node 1300 to the
                // right of the origin gives column index 2, so it is shifted right by two gaps;
                // integer division truncates toward zero.
                if (HandlePageBreaks)
                {
                    int width = pagesBounds[1].Width;
                    int height = pagesBounds[1].Height;

                    Point origin = MasterPageOrigin.Location;

                    for (int i = 0; i < graphByX.Count; i++)
                    {
                        Rectangle bound = graphByX[i];

                        int pageIndexX = (bound.Left - origin.X) / width;
                        int pageIndexY = (bound.Top - origin.Y) / height;

                        bound.Offset(pageBreakOffset.X * pageIndexX, pageBreakOffset.Y * pageIndexY);
                        graphByX[i] = bound;
                    }
                }
                else
                {
                    AddMasterPageOffsetToChildPages();                    
                }

                // Hands the helper a snapshot list of the page bounds, while the dictionary itself
                // keeps being shifted on scroll.
                Snapped.SetSnappingObjects(graphByX, new List<Rectangle>(pagesBounds.Values));
            }

            // Needs the rectangles already in client coordinates.
            CalculateDragSnapDelta();

            somethingToErase = false;
            // Zero lets the very first move draw the outlines.
            drawOnZero = 0;

            if (this.graphics == null)
                this.graphics = canvas.CreateGraphics();
        }

        /// <summary>
        /// Events from senders that are not controls only set IsMoving.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            IsMoving = true;

            if (sender is Control)            
            {
                ProcessMouseLocation(sender,e.Location);
                return;
            }            
        }

        /// <summary>
        /// Does nothing when there is only one page. The drag page is fixed by the first page found
        /// containing the pointer, while the target page is updated on every call to the last page
        /// containing mouseMoveReleasedPoint; points exactly on an edge count for neither.
        /// </summary>
        private void FindDragAndTargetPages(Point location= new Point())
        {
            if (pagesBounds.Count == 1) return;

            // The incoming location is in screen coordinates, while mouseMoveReleasedPoint is
            // already client-relative.
            location = canvas.PointToClient(location);

            foreach (KeyValuePair<int, Rectangle> pair in pagesBounds)
            {
                Rectangle pageBounds = pair.Value;

                if (dragPage == -1 && ((location.X > pageBounds.X && location.X < pageBounds.Right) && (location.Y > pageBounds.Y && location.Y < pageBounds.Bottom)))
                {
                    dragPage = pair.Key;
                    dragPageXY = GetPageXY(pair.Key);
                }
                if ((this.mouseMoveReleasedPoint.X > pageBounds.X && mouseMoveReleasedPoint.X < pageBounds.Right) && (mouseMoveReleasedPoint.Y > pageBounds.Y && mouseMoveReleasedPoint.Y < pageBounds.Bottom))
                {
                    targetPage = pair.Key;
                    targetPageXY = GetPageXY(pair.Key);
                }
            }
        }

        /// <summary>
        /// Assumes scrollsterControl is a PageScrollster. Returns the 1-based column and row of a
        /// 1-based page number; e.g. with 3 columns, page 5 gives X = 4 % 3 + 1 = 2 and Y = (5 - 2)
        /// / 3 + 1 = 2.
        /// </summary>
        private Point GetPageXY(int number)
        {
            Tome tome = (this.scrollsterControl as PageScrollster).MetaChart.Tome;
            Point point = new Point();

            point.X = ((number) - 1) % tome.Columns + 1;
            point.Y = ((number) - point.X) / tome.Columns + 1;

            return point;
        }        

        /// <summary>
        /// Returns how far the scroll position moved since the previous call, including moves made
        /// by timer ticks, as previous minus current; e.g. scrolling X from 10 to 11 yields -1.
        /// </summary>
        private Point GetScrollableParentOffsetOrNullOffset(Point location)
        {            
            if (this.scrollsterControl == null)
                return Point.Empty;           

            //Calc offset found from moving the mouse inside the scrollable container
            Point mouseMouseScrollOffset = ProcessScrolling(location);
            // Only the step made here by ProcessScrolling is added to the running total.
            scrollOffset.Offset(mouseMouseScrollOffset);
           
            //Calc offset between mouse location at the time of the function call and when the mouse button was pressed down
            Point dragScrollOffset = new Point(
                                    previousStaticPoint.X - scrollsterControl.ScrollValue.X,
                                    previousStaticPoint.Y - scrollsterControl.ScrollValue.Y);

            // The snapshot is refreshed so the next call reports only new movement.
            previousStaticPoint = scrollsterControl.ScrollValue;

            return dragScrollOffset;
        }

        /// <summary>
        /// How far the mouse has drifted from where the grab point of the first rectangle would be;
        /// e.g. rectangle X 100, grab offset 20 and mouse X 135 give 15, which is enough to release
        /// a horizontal snap.
        /// </summary>
        private Point CalculateSnapOutDelta(Point originalMouseMoveLocation)
        {
            Rectangle rect = GetDragRectangle();
            return new Point(originalMouseMoveLocation.X - rect.X - dragSnapDelta.X, originalMouseMoveLocation.Y - rect.Y - dragSnapDelta.Y);
        }

        private void ProcessDragRectanglesMoveOrResize(Point originalMouseMoveLocation, Point offset)
        {
            for (int i = 0; i < drawRectangles.Count; i++)
            {
                // The snap-out delta is always measured from the first rectangle, so every
                // rectangle shares it.
                drawRectangles[i] = ProcessRectangleMoveOrResize(drawRectangles[i], ref originalMouseMoveLocation, ref offset);
            }          
        }

        /// <summary>
        /// A snapped axis is pinned to the helper's line: left and top win over right and bottom,
        /// and a centre snap puts the middle on the line. An unsnapped axis adds the mouse step
        /// plus the snap-out drift, so after a release the rectangle catches up with the grab
        /// point.
        /// </summary>
        private Rectangle ProcessRectangleMoveOrResize(Rectangle rect, ref Point mouseMoveLocation, ref Point offset)
        {
            Point snapOutDelta = CalculateSnapOutDelta(mouseMoveLocation);

            TriggerDisableSnapMode(snapOutDelta);

            if (!resizing)
            {
                if (allowSnapping)
                {
                    if (Snapped.Left)
                        rect.X = Snapped["left"][0].X;
                    else if (Snapped.Right && !Snapped.Left)
                        rect.X = Snapped["right"][0].X - rect.Width;
                    else if (Snapped.CenterV)
                        rect.X = Snapped["centerv"][0].X - rect.Width / 2;
                    else
                        rect.X = rect.X + offset.X + snapOutDelta.X;

                    if (Snapped.Top)
                        rect.Y = Snapped["top"][0].Y;
                    else if (Snapped.Bottom && !Snapped.Top)
                        rect.Y = Snapped["bottom"][0].Y - rect.Height;
                    else if (Snapped.CenterH)
                        rect.Y = Snapped["centerh"][0].Y - rect.Height / 2;
                    else
                        rect.Y = rect.Y + offset.Y + snapOutDelta.Y;
                }
                else rect.Offset(offset);
            }
            else
            {
                rect.Width += offset.X;
                rect.Height += offset.Y;
            }           

            return rect;
        }

        /// <summary>
        /// Releasing takes 15 px of drift while engaging takes 10 px, which stops a rectangle
        /// flickering between snapped and free; all three flags of an axis are cleared together.
        /// </summary>
        private void TriggerDisableSnapMode(Point snapOutDelta)
        {
            Point delta = new Point(Math.Abs(snapOutDelta.X), Math.Abs(snapOutDelta.Y));

            if (delta.X >= 15)
            {
                if (Snapped.Left)
                    Snapped.Left = false;

                if (Snapped.Right)
                    Snapped.Right = false;

                if (Snapped.CenterV)
                    Snapped.CenterV = false;
            }

            if (delta.Y >= 15)
            {
                if (Snapped.Top)
                    Snapped.Top = false;

                if (Snapped.Bottom)
                    Snapped.Bottom = false;

                if (Snapped.CenterH)
                    Snapped.CenterH = false;
            }
        }

        /// <summary>
        /// When snapped, the two screen terms cancel, leaving the rectangle's corner plus the grab
        /// offset; e.g. rectangle X 200 with a grab offset of 20 gives 220. Otherwise it is simply
        /// the mouse location.
        /// </summary>
        private void ProcessMouseMoveFinalLocation(Point screenLocation, Point originalMouseMoveLocation)
        {
            Rectangle rect = GetDragRectangle();
            if (Snapped.Any)
            {
                screenToClientDelta = new Point( screenLocation.X - originalMouseMoveLocation.X, screenLocation.Y - originalMouseMoveLocation.Y);
                this.mouseMoveReleasedPoint.X = originalMouseMoveLocation.X - (screenLocation.X - (rect.X + dragSnapDelta.X)) + screenToClientDelta.X;
                this.mouseMoveReleasedPoint.Y = originalMouseMoveLocation.Y - (screenLocation.Y - (rect.Y + dragSnapDelta.Y)) + screenToClientDelta.Y;
            }
            else
                this.mouseMoveReleasedPoint = originalMouseMoveLocation;
        }

        /// <summary>
        /// Every move wipes the canvas first, then redraws snap lines and outlines on top, so
        /// nothing older than one move stays visible.
        /// </summary>
        private void ProcessMouseLocation(object sender, Point originalMouseMoveLocation)
        {           
            // Computed before the capture check and used as the screen-space position for
            // scrolling, step size and page lookup.
            Point screenLocation = (sender as Control).PointToScreen(originalMouseMoveLocation);            

            if (!mouseCaptured) return;

            canvas.Invalidate(true);
            canvas.Update();

            if (drawOnZero > 0) drawOnZero--;

            Point mouseMoveScrollOffset = GetScrollableParentOffsetOrNullOffset(screenLocation);

            if (allowSnapping)
            {
                // Page bounds, centre lines and the helper's targets are moved by the scroll delta
                // so they stay on the content that just scrolled under them.
                if (mouseMoveScrollOffset.HasDelta())
                {
                    List<int> pageKeys = new List<int>(pagesBounds.Keys);
                    foreach (int key in pageKeys)
                    {
                        Rectangle rect = pagesBounds[key];
                        rect.Offset(mouseMoveScrollOffset);
                        pagesBounds[key] = rect;
                    }

                    for (int i = 0; i < centerHorizontalLines.Count; i++)
                    {
                        centerHorizontalLines[i][0].Offset(mouseMoveScrollOffset);
                        centerHorizontalLines[i][1].Offset(mouseMoveScrollOffset);
                        centerVerticalLines[i][0].Offset(mouseMoveScrollOffset);
                        centerVerticalLines[i][1].Offset(mouseMoveScrollOffset);
                    }

                    Snapped.AddScrollOffset(mouseMoveScrollOffset);
                }

                // Snap state is updated before the rectangles move, using the rectangle's position
                // from the previous step.
                TriggerSnapMode();
                DrawSnappingLines();
            }

            // The first move after mouse down only records the point, because there is no previous
            // point to measure a step from.
            if (previousPoint.X != -1)
            {
                Point offset = new Point(screenLocation.X - previousPoint.X, screenLocation.Y - previousPoint.Y);
                if (!offset.IsEmpty)
                {                    
                    ProcessDragRectanglesMoveOrResize(originalMouseMoveLocation, offset);
                    ProcessMouseMoveFinalLocation(screenLocation, originalMouseMoveLocation);
                    FindDragAndTargetPages(screenLocation);

                    // Outlines are held back for a few moves after an auto-scroll step.
                    if (drawOnZero == 0)
                    {
                        DrawReversibleRectangles();
                        somethingToErase = true;
                    }
                }
                // Keeps the mouse-down reference on the same content point so the final offset is
                // measured in content terms.
                originalClientPoint.Offset(mouseMoveScrollOffset);
            }

            previousPoint = screenLocation;
            canvas.Update();
        }

        /// <summary>
        /// Scrolls by one unit for each axis whose edge is within 5 px of the pointer, e.g. 3 px
        /// from the right edge adds 1 to X. The X change is applied before the Y change, and the
        /// returned delta is the requested change, not a value read back from the scroller.
        /// </summary>
        private Point ProcessScrolling(Point location)
        {
            Point initialValue = scrollsterControl.ScrollValue;
            Point newValue = initialValue;
            Rectangle bounds = scrollsterControl.Canvas;

            Point pointInControl = scrollsterControl.PointToClient(location);

            if (bounds.Right - pointInControl.X <= 5) newValue.X += 1;
            if (pointInControl.X - bounds.Left <= 5) newValue.X -= 1;

            scrollsterControl.ScrollValue = newValue;

            if (bounds.Bottom - pointInControl.Y <= 5) newValue.Y += 1;
            if (pointInControl.Y - bounds.Top <= 5) newValue.Y -= 1;

            scrollsterControl.ScrollValue = newValue;

            // After a scroll step it pauses 10 ms and suppresses outline drawing for the next five
            // moves.
            if (newValue != initialValue)
            {
                Thread.Sleep(10);
                drawOnZero = 5;
            }

            return new Point(newValue.X - initialValue.X, newValue.Y - initialValue.Y);
        }

        /// <summary>
        /// Returns the released point's movement from the mouse-down point on the chosen axis, or 0
        /// when the condition is false, meaning the snap put the rectangle back where it was.
        /// </summary>
        private int GetOffsetIfSnapOut(bool condition, Coords dir = Coords.X)
        {
            int changed = mouseMoveReleasedPoint.X - originalClientPoint.X;
            if (dir == Coords.Y) changed = mouseMoveReleasedPoint.Y - originalClientPoint.Y;

            if (!condition) return 0;

            return changed;
        }

        /// <summary>
        /// Returns null when the sender is not a control; drag state is reset in either case.
        /// </summary>
        public DragResults OnMouseUp(object sender, MouseEventArgs e)
        {
            IsMoving = false;
            mouseCaptured = false;
            DragResults dragResults = null;

            Control endControl = sender as Control;

            if (endControl != null)
            {
                Point offset = new Point();
                Rectangle rect = GetDragRectangle();

                if (previousPoint.X != -1)
                {
                    // Without any mouse move previousPoint is still -1 and the offset stays (0,0).
                    offset = new Point(e.Location.X - originalClientPoint.X, e.Location.Y - originalClientPoint.Y);

                    // Within each axis later checks overwrite earlier ones, so a centre snap beats
                    // left or right, and top or bottom beats a horizontal centre snap.
                    if (Snapped.Any)
                    {
                        if (Snapped.Left)
                        {
                            bool condition = (Math.Abs(Snapped["left"][0].X - positionBeforeSnap.X) > 0);
                            offset.X = GetOffsetIfSnapOut(condition);
                        }
                        if (Snapped.Right && !Snapped.Left)
                        {
                            bool condition = (Math.Abs(Snapped["right"][0].X - rect.Width - positionBeforeSnap.X) > 0);
                            offset.X = GetOffsetIfSnapOut(condition);
                        }
                        if (Snapped.CenterV)
                        {
                            bool condition = (Math.Abs(Snapped["centerv"][0].X - rect.Width / 2 - positionBeforeSnap.X) > 0);
                            offset.X = GetOffsetIfSnapOut(condition);
                        }

                        if (Snapped.CenterH)
                        {
                            bool condition = (Math.Abs(Snapped["centerh"][0].Y - rect.Height / 2 - positionBeforeSnap.Y) > 0);
                            offset.Y = GetOffsetIfSnapOut(condition, Coords.Y);
                        }
                        if (Snapped.Top)
                        {
                            bool condition = (Math.Abs(Snapped["top"][0].Y - positionBeforeSnap.Y) > 0);
                            offset.Y = GetOffsetIfSnapOut(condition, Coords.Y);
                        }
                        if (Snapped.Bottom && !Snapped.Top)
                        {
                            bool condition = (Math.Abs(Snapped["bottom"][0].Y - rect.Height - positionBeforeSnap.Y) > 0);
                            offset.Y = GetOffsetIfSnapOut(condition, Coords.Y);
                        }
                    }

                    // Removes the auto-scroll total, so scrolling during the drag is not counted
                    // as movement.
                    offset.X -= scrollOffset.X;
                    offset.Y -= scrollOffset.Y;

                    if (HandlePageBreaks)
                    {
                        // Example: dragging from page column 1 to column 3 subtracts two
                        // horizontal page gaps.
                        offset.X -= (targetPageXY.X - dragPageXY.X) * pageBreakOffset.X;
                        offset.Y -= (targetPageXY.Y - dragPageXY.Y) * pageBreakOffset.Y;
                    }
                }

                Point screenPoint = endControl.PointToScreen(e.Location);

                // endControl becomes null when no target control contains the release point.
                endControl = FindControlTarget(endControl, screenPoint);

                dragResults = new DragResults(originalControl, endControl, drawRectangles.ToArray(), offset);
            }

            ResetDragVariables();

            return dragResults;
        }

        #region Draw Functions

        /// <summary>
        /// Outlines are drawn straight onto the canvas and disappear with the invalidate at the
        /// start of the next move, not by drawing them a second time.
        /// </summary>
        private void DrawReversibleRectangles()
        {
            if (canvas == null) return;

            foreach (Rectangle rectangle in this.drawRectangles)
            {
                graphics.DrawRectangle(dragPen, rectangle);
            }
        }

        #endregion

        #region Snapping
        /// <summary>
        /// Only ever turns a flag on, never off; clearing is left to TriggerDisableSnapMode. On
        /// engagement it stores the rectangle's current coordinate unless preventPositionSet is
        /// true.
        /// </summary>
        private bool TriggerSnapValue(bool condition, bool prevValue, Coords dir = Coords.X, bool preventPositionSet = false)
        {
            if (condition && !prevValue)
            {
                if (!preventPositionSet)
                {
                    if (dir == Coords.X) positionBeforeSnap.X = GetDragRectangle().X;
                    else positionBeforeSnap.Y = GetDragRectangle().Y;
                }
                prevValue = true;
            }
            return prevValue;
        }

        /// <summary>
        /// Index 0 is the left edge, 1 the centre and 2 the right edge, each engaging within 10 px.
        /// Centre and right keep the stored position when Snapped.AnyX is already true; left always
        /// overwrites it.
        /// </summary>
        private void TriggerVerticalSnap(int[] diff, int target)
        {
            switch (target)
            {
                default:
                    break;
                case 0:
                    Snapped.Left = TriggerSnapValue((diff[target] <= 10), Snapped.Left);
                    break;
                case 1:
                    Snapped.CenterV = TriggerSnapValue((diff[target] <= 10), Snapped.CenterV, Coords.X, Snapped.AnyX);
                    break;
                case 2:
                    Snapped.Right = TriggerSnapValue((diff[target] <= 10), Snapped.Right, Coords.X, Snapped.AnyX);
                    break;
            }
        }

        /// <summary>
        /// Same as the vertical case for top (0), centre (1) and bottom (2), guarded by
        /// Snapped.AnyY.
        /// </summary>
        private void TriggerHorizontalSnap(int[] diff, int target)
        {

            switch (target)
            {
                default:
                    break;
                case 0:
                    Snapped.Top = TriggerSnapValue((diff[target] <= 10), Snapped.Top, Coords.Y);
                    break;
                case 1:
                    Snapped.CenterH = TriggerSnapValue((diff[target] <= 10), Snapped.CenterH, Coords.Y, Snapped.AnyY);
                    break;
                case 2:
                    Snapped.Bottom = TriggerSnapValue((diff[target] <= 10), Snapped.Bottom, Coords.Y, Snapped.AnyY);
                    break;
            }
        }

        /// <summary>
        /// With several candidates within 10 px, all within 2 px are triggered, or otherwise only
        /// the closest (first wins a tie); e.g. {8,4,12} triggers only index 1 and {1,2,30}
        /// triggers 1 then 0. With zero or one candidate each index is offered and only one within
        /// 10 px engages.
        /// </summary>
        private void HandleConditionalSnap(int[] diff, Action<int[], int> method)
        {
            int positive = 0;
            foreach (int delta in diff)
            {
                if (delta <= 10)
                {
                    positive++;
                }
            }

            if (positive > 1)
            {
                int minIndex = 0;
                Stack<int> minimumStack = new Stack<int>();
                for (int i = 0; i < diff.Length; i++)
                {
                    if (diff[i] < diff[minIndex])
                    {
                        minIndex = i;
                    }
                    if (Math.Abs(diff[i]) <= 2)
                    {
                        minimumStack.Push(i);
                    }
                }
                if (minimumStack.Count == 0)
                {
                    method(diff, minIndex);
                }
                else
                    while (minimumStack.Count > 0)
                    {
                        method(diff, minimumStack.Pop());
                    }
            }
            else
            {
                for (int i = 0; i < diff.Length; i++)
                {
                    method(diff, i);
                }
            }
        }

        /// <summary>
        /// Does nothing while the helper has no search points. FindBounds runs first so the left,
        /// centre and right lines (and top, centre and bottom) measured afterwards belong to the
        /// current rectangle.
        /// </summary>
        private void TriggerSnapMode()
        {
            Rectangle rect = GetDragRectangle();

            #region Vertical

            if (Snapped.searchPoints.Length != 0)
            {
                Snapped.FindBounds(rect);

                int[] vDiff = new int[] {
                                rect.Left.AbsDiff(Snapped["left"][0].X),
                                rect.CenterX().AbsDiff(Snapped["centerv"][0].X),
                                rect.Right.AbsDiff(Snapped["right"][0].X)
                            };

                HandleConditionalSnap(vDiff, TriggerVerticalSnap);

                int[] hDiff = new int[] {
                                rect.Top.AbsDiff(Snapped["top"][0].Y),
                                rect.CenterY().AbsDiff(Snapped["centerh"][0].Y),
                                rect.Bottom.AbsDiff(Snapped["bottom"][0].Y)
                            };

                HandleConditionalSnap(hDiff, TriggerHorizontalSnap);
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Each active flag pushes its two-point line, which is drawn in red and popped at once, so
        /// the stack is empty between calls.
        /// </summary>
        private void DrawSnappingLines()
        {

            if (Snapped.Left)
                _snapLines.Push(Snapped["left"]);

            if (Snapped.Right)
                _snapLines.Push(Snapped["right"]);

            if (Snapped.Top)
                _snapLines.Push(Snapped["top"]);

            if (Snapped.Bottom)
                _snapLines.Push(Snapped["bottom"]);

            if (Snapped.CenterH)
                _snapLines.Push(Snapped["centerh"]);

            if (Snapped.CenterV)
                _snapLines.Push(Snapped["centerv"]);

            while (_snapLines.Count > 0)
            {
                Point[] points = _snapLines.Pop();
                graphics.DrawLine(snapPen, points[0], points[1]);
            }
        }
        #endregion

        #region Internal Functions

        /// <summary>
        /// Returns the first registered control whose client rectangle contains the screen point,
        /// or null.
        /// </summary>
        private Control FindControlTarget(Control masterControl, Point point)
        {
            return targetControls.Find(control => {
                Point pointLocalToControl = control.PointToClient(point);

                return control.ClientRectangle.Contains(pointLocalToControl);
            });
        }

        /// <summary>
        /// Disposes the Graphics only if a drag is still in progress, since ResetDragVariables
        /// already disposes it otherwise.
        /// </summary>
        public void Dispose()
        {
            if(scrollsterControl != null)
                scrollsterControl.WhileMouseDownTimer.Tick -= WhileMouseDown;

            if (graphics != null)
                graphics.Dispose();

            this.targetControls.Clear();
            this.drawRectangles.Clear();
            this.graphByX.Clear();
        }

        /// <summary>
        /// Page bounds are cleared, so they have to be added again before the next snapping drag.
        /// Drag rectangles and graph nodes are left in client coordinates.
        /// </summary>
        private void ResetDragVariables()
        {
            originalScreenPoint.X = originalScreenPoint.Y = -1;
            previousPoint.X = previousPoint.Y = -1;

            dragPageXY = targetPageXY = Point.Empty;
            dragPage = targetPage = -1;

            positionBeforeSnap = Point.Empty;
            closestHorizontalCenterLine[0] = closestHorizontalCenterLine[1] = Point.Empty;
            closestVerticalCenterLine[0] = closestVerticalCenterLine[1] = Point.Empty;
            previousStaticPoint = Point.Empty;
            dragSnapDelta = Point.Empty;
            scrollOffset = Point.Empty;
            pagesBounds.Clear();
            this.centerHorizontalLines.Clear();
            this.centerVerticalLines.Clear();
            this.canvasDestroyer.Invoke(canvas);

            graphics.Dispose();
            this.canvas = null;
            this.graphics = null;

            this.somethingToErase = false;
            Snapped.ResetAll();
        }

        /// <summary>
        /// Forgets target controls and rectangles and ends capture and resizing; page bounds, the
        /// canvas and the Graphics are not touched.
        /// </summary>
        public void Reset()
        {
            targetControls.Clear();
            drawRectangles.Clear();

            mouseCaptured = resizing = false;
        }

        /// <summary>
        /// Timer tick handler: stops the timer once no mouse button is pressed. Scrolling happens
        /// only when the cursor has not moved since the previous tick, so edge scrolling continues
        /// while the pointer rests; its steps go into the same total that OnMouseUp subtracts.
        /// </summary>
        public void WhileMouseDown(object sender, EventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.None)
            {
                scrollsterControl.WhileMouseDownTimer.Stop();
                return;
            }

            Point currentScreenPoint = Cursor.Position;
            if (lastScrollPoint == currentScreenPoint)
            {
                Point mouseMoveScrollOffset = ProcessScrolling(currentScreenPoint);
                scrollOffset.Offset(mouseMoveScrollOffset);
            }
            lastScrollPoint = currentScreenPoint;
        }
        #endregion
    }

    /// <summary>
    /// Contains results of a drag operation
    /// </summary>
    public class DragResults
    {
        /// <summary>
        ///     Coordinate locations in relation to the Metachart
        /// </summary>
        public Rectangle[] screenRectangles;
        /// <summary>
        /// null when the drag did not begin from a control set through SetRectangles or
        /// AddRectangle.
        /// </summary>
        public Control originalControl;
        /// <summary>
        /// The first target control containing the release point, or null when there was none.
        /// </summary>
        public Control hitControl;
        /// <summary>
        /// Net movement measured from mouse down, corrected for snapping, auto-scroll and, if
        /// enabled, page gaps.
        /// </summary>
        public Point offset;
        /// <summary>
        /// Stores the given references without copying; Dragster passes a fresh array built from
        /// its rectangle list.
        /// </summary>
        public DragResults(Control originalControl, Control hitControl, Rectangle[] screenRectangles, Point offset)
        {
            this.originalControl = originalControl;
            this.hitControl = hitControl;
            this.screenRectangles = screenRectangles;
            this.offset = offset;
        }
    }
}
