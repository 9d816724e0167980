using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Controls.WPFControls;
using FTM.Shared.Controls.WPFControls.Helpers;
using FTM.UI.Common.FamilyNode;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Application = System.Windows.Forms.Application;

namespace FTM.UI.TreeSharingModule
{
    public partial class FamilyViewer
    {
        public static readonly DependencyProperty ShowStickyNotesProperty = DependencyProperty.Register("ShowStickyNotes", typeof(bool),
        typeof(FamilyViewer), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty ZoomSliderVisibilityProperty = DependencyProperty.Register("ZoomSliderVisibility", typeof(Visibility),
            typeof(FamilyViewer), new PropertyMetadata(Visibility.Collapsed));

        private ViewerManagerWrap.ViewerManagerWrap _viewerWrapper;
        private ManagedClass.ViewerBridge _viewerBridge;
        private ObservableCollectionWithReplace<FamilyNodeViewModel> Nodes { get; }

        // Track which person IDs are shown in the current tree
        private HashSet<int> RelatedPersonIDs { get; set; }
        private readonly object _nodesLock = new object();
        private readonly AwaitableManualResetEventSlim _busyAwaiter = new AwaitableManualResetEventSlim(true);
        private CancellationTokenSource _personSelectedCts;
        private Cursor openHandCursor;
        private Cursor grabHandCursor;
        private readonly Dictionary<int, TouchPoint> _activeTouchPoints = new Dictionary<int, TouchPoint>();
        private int xLeft;
        private int xRigth;
        private int yLeft;
        private int yRigth;
        private int verticalOffset;
        private int horizontalOffset;
        private double _originalLength = 0;
        private bool _touchZooming = false;
        private SolidColorBrush LineBrush { get; set; }

        public bool ShowStickyNotes
        {
            get => (bool)GetValue(ShowStickyNotesProperty);
            set => SetValue(ShowStickyNotesProperty, value);
        }

        public Visibility ZoomSliderVisibility
        {
            get => (Visibility)GetValue(ZoomSliderVisibilityProperty);
            set => SetValue(ZoomSliderVisibilityProperty, value);
        }

        public FamilyViewer()
        {
            InitializeComponent();
            var nodeClickedBinding = new CommandBinding(EventCommands.NodeClicked);
            nodeClickedBinding.Executed += nodeClicked_Executed;
            CommandBindings.Add(nodeClickedBinding);
            if (!CursorUtils.TryLoadCustomCursor(GlobalResources.hand, out openHandCursor))
                openHandCursor = Cursors.Hand;
            if (!CursorUtils.TryLoadCustomCursor(GlobalResources.grab, out grabHandCursor))
                grabHandCursor = Cursors.ScrollAll;
            zoomPanRotateControl.Cursor = openHandCursor;
            zoomPanRotateControl.SnapToViewHandler = SnapToView;
            Loaded += FamilyViewer_Loaded;
            DataContextChanged += FamilyViewer_DataContextChanged;
            LineBrush = new SolidColorBrush(ColorCodingUtil.ToMediaColor(Settings.Default.ControlDarkDarkColor));
            Nodes = new ObservableCollectionWithReplace<FamilyNodeViewModel>();
            content.ItemsSource = Nodes;
        }

        public async Task BuildPedigree(IPerson startPerson)
        {
            if (ViewModel != null && _viewerWrapper == null)
            {
                _viewerWrapper = new ViewerManagerWrap.ViewerManagerWrap(ViewModel.DataManager);
                _viewerBridge = new ManagedClass.ViewerBridge(_viewerWrapper);
            }

            await PersonSelected(startPerson);
            if (startPerson != null)
            {
                SetFamilyInfo(startPerson);
                SnapToView();
            }
        }

        void SetFamilyInfo(IPerson person)
        {
            FamilyInfo fi = new FamilyInfo
            {
                FocusPerson = person, Union = person.GetPreferredRelationship(), Parents = person.GetPreferredParents()
            };
        }

        public async Task PersonSelected(IPerson person)
        {
            try
            {
                // Cancel any pending redraw requests
                _personSelectedCts?.Cancel();
                _personSelectedCts = new CancellationTokenSource();
                var ct = _personSelectedCts.Token;

                // Wait for any in-progress redraw to complete, then take the lock
                await _busyAwaiter;
                _busyAwaiter.Reset();

                Nodes.Clear();
                LayoutCanvas.Children.Clear();
                ct.ThrowIfCancellationRequested();

                if (person == null)
                    return;

                // Show loading spinner and disable input during redraw
                IsEnabled = false;
                CircularProgressBar.Visibility = Visibility.Visible;

                var filteredPersonLayoutInfo = string.Empty;
         
                    await Task.Run(() =>
                    {
                            filteredPersonLayoutInfo = _viewerBridge.GetValues(person.ID.ToString(), false);
                    }, ct);
                
                ct.ThrowIfCancellationRequested();
                
                var nodes = await ShowFamilyMembers(filteredPersonLayoutInfo, _viewerWrapper, person.ID, ct);
                
                // Cache related person IDs for tree-sharing invalidation
                RelatedPersonIDs = new HashSet<int>(nodes.Select(p => (int)p.Person.ID));
            }
            catch (OperationCanceledException)
            {
                // Newer redraw request came in, exit quietly
            }
            catch
            {
            }
            finally
            {
                // Hide spinner and re-enable input
                CircularProgressBar.Visibility = Visibility.Collapsed;
                IsEnabled = true;
                _busyAwaiter.Set();
            }
        }

        private void SnapToView(FamilyNodeViewModel vm)
        {
            if (vm != null)
            {
                var focusPoint = new Point(vm.X, vm.Y);
                zoomPanRotateControl.SnapTo(focusPoint);
            }
        }

        public void SnapToView()
        {
            FamilyNodeViewModel vm = Nodes.FirstOrDefault(node => node.SelectionState !=
                SelectionState.None);
            SnapToView(vm);
        }

        public void ScaleToFit()
        {

            zoomPanRotateControl.ScaleToFit();
        }

        async void FamilyViewer_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (IsLoaded)
                    await BuildPedigree(ViewModel?.SelectedPerson);

                if (e.OldValue is FamilyViewerViewModel ovm)
                {
                    PropertyChangedEventManager.RemoveHandler(ovm, OnSelectedPersonChanged, "SelectedPerson");
                    ovm.InvalidateTreeContainingPersons -= OnInvalidateTreeContainingPersons;
                    ovm.InvalidateTreeContainingPerson -= OnInvalidateTreeContainingPerson;
                }

                if (e.NewValue is FamilyViewerViewModel nvm)
                {
                    PropertyChangedEventManager.AddHandler(nvm, OnSelectedPersonChanged, "SelectedPerson");
                    nvm.InvalidateTreeContainingPerson += OnInvalidateTreeContainingPerson;
                    nvm.InvalidateTreeContainingPersons += OnInvalidateTreeContainingPersons;
                }
            }
            catch
            {
                // ignored
            }
        }

        private async void OnInvalidateTreeContainingPerson(int personID)
        {
            try
            {
                if (RelatedPersonIDs == null || !RelatedPersonIDs.Contains(personID))
                    return;

                await BuildPedigree(ViewModel?.SelectedPerson);
            }
            catch
            {
                // ignored
            }
        }

        private async void OnInvalidateTreeContainingPersons(IEnumerable<int> personIDs)
        {
            try
            {
                if (RelatedPersonIDs == null)
                    return;

                // If personIDs is null, it's a global invalidation - always redraw;
                // otherwise check if any of the changed persons are in our related set
                if (personIDs != null && !personIDs.Any(RelatedPersonIDs.Contains))
                    return;

                await BuildPedigree(ViewModel?.SelectedPerson);
            }
            catch
            {
                // ignored
            }
        }

        private async void OnSelectedPersonChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                await BuildPedigree(ViewModel?.SelectedPerson);
            }
            catch
            {
                // ignored
            }
        }

        private async void FamilyViewer_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await BuildPedigree(ViewModel?.SelectedPerson);
            }
            catch
            {
                // ignored
            }
        }

        private FamilyViewerViewModel ViewModel => (FamilyViewerViewModel)DataContext;

        private async Task<List<FamilyNodeViewModel>> ShowFamilyMembers(string layoutValues, ViewerManagerWrap.ViewerManagerWrap vmWrapper, PersonID selectedPersonId, CancellationToken token)
        {
            SetXYOffset(layoutValues);

            LayoutGrid.Width = (horizontalOffset + 100) * 2;
            LayoutGrid.Height = (verticalOffset + 100) * 2;

            var values = layoutValues.Split(';');
            var nodes = new FamilyNodeViewModel[values.Length];
            var lines = new ConcurrentBag<string>();
            await Task.Run(() =>
                Utils.FtmParallelFor(0, values.Length,
                    (i, state) =>
                                        {
                        var nodeValues = values[i].Split(':');
                        
                        if (nodeValues.Length > 2)
                        {
                            IPerson person = null;
                            PersonID childId = (PersonID)(string)null;
                            if (int.Parse(nodeValues[0]) > 0)
                            {
                                person = vmWrapper.GetPerson(nodeValues[0]);
                            }
                            else
                            {
                                //define a placeholder for father/mother
                                if (nodeValues.Length > 5)
                                {
                                   var isFather = nodeValues[5] == "M";
                                   person = new Person(new PersonData
                                    {
                                        ID = (PersonID)int.Parse(nodeValues[0]),
                                        Name = new PersonName(Environment.NewLine, isFather
                                            ? GlobalStrings.AddFather
                                            : GlobalStrings.AddMother, string.Empty),
                                        Sex = isFather ? Sex.Male : Sex.Female
                                    });
                                    if (nodeValues.Length > 6)
                                        childId = (PersonID)nodeValues[6];
                                }
                            }

                            if (person != null)
                            {
                                // Lock to prevent race condition - we need to set all properties atomically
                                // before the node enters VisualTree and binding evaluates
                                lock (_nodesLock)
                                {
                                    var node = nodes[i] ?? new FamilyNodeViewModel(person, childId); // Reuse cached node if exists
                                    node.Index = i;
                                    node.X = int.Parse(nodeValues[1]) + Math.Abs(xLeft) + 50;
                                    node.Y = int.Parse(nodeValues[2]) + Math.Abs(yLeft) + 50;
                                    node.SelectionState = person.ID == selectedPersonId
                                        ? SelectionState.Selected
                                        : SelectionState.None;
                                    nodes[i] = node;
                                }
                            }
                        }
                        //is line info
                        if (nodeValues.Length > 4)
                            lines.Add(nodeValues[4]);
                    }, new ParallelOptions { CancellationToken = token }));

            // Copy nodes from temporary container to observable collection (in serial manner)
            var createdNodes = nodes.Where(a => a != null).ToList();
            foreach(var v  in nodes.Where(a => a != null).ToList())
            {
                token.ThrowIfCancellationRequested();
                Nodes.Add(v);
                content.UpdateLayout();
                Application.DoEvents();
            }
            DrawLines(CreateLines(lines.ToList()), LayoutCanvas, true);
            
            // Return the nodes list for caching related person IDs
            return createdNodes;
        }

        private List<Line> CreateLines(List<string> lines)
        {
            var horizontalLines = new List<Line>();
            var verticalLines = new List<Line>();
            foreach (var line in lines)
            {
                var parsedValues = line.Split('|');
                foreach (var parsedValue in parsedValues)
                {
                    var lineValue = parsedValue.Split(',');

                    if (lineValue.Count() == 4)
                    {
                        var x1 = int.Parse(lineValue[0]);
                        var y1 = int.Parse(lineValue[1]);
                        var x2 = int.Parse(lineValue[2]);
                        var y2 = int.Parse(lineValue[3]);
                                            
                        if (x1 == x2 && y1 == y2)//skip
                            continue;
                        
                        if (x1 > x2)
                        {
                            var tmp = x1;
                            x1 = x2; x2 = tmp;
                        }

                        if (y1 > y2)
                        {
                            var tmp = y1;
                            y1 = y2;
                            y2 = tmp;
                        }

                        var newLine = new Line
                        {
                            X1 = x1 + Math.Abs(xLeft) + 62.5,
                            Y1 = y1 + Math.Abs(yLeft) + 58,
                            X2 = x2 + Math.Abs(xLeft) + 62.5,
                            Y2 = y2 + Math.Abs(yLeft) + 58,
                            Stroke = LineBrush
                        };

                        if (x1 == x2)
                            horizontalLines.Add(newLine);
                        else
                            verticalLines.Add(newLine);
                    }
                }
            }
            verticalLines = verticalLines.OrderBy(l => l.X1).ThenBy(l => l.X2).ToList();
            verticalLines.AddRange(horizontalLines.OrderBy(l => l.Y1).ThenBy(l => l.Y2));
            return verticalLines;
        }

        private static bool IsDoubleEqual(double a, double b)
        {
            if (Math.Abs(a - b) < 0.01)
                return true;
            return false;
        }

        public void DrawLines(List<Line> lines, Canvas layoutCanvas, bool deDupeLines)
        {
            var createdLinesCount = 0;

            if (deDupeLines)
            {
                //group lines
                Dictionary<string, List<Line>> groupedLines = new Dictionary<string, List<Line>>();
                foreach (var line in lines)
                {
                    var lineKey = IsDoubleEqual(line.X1, line.X2) ? $"x{line.X1}" : $"y{line.Y1}";
                    if (groupedLines.ContainsKey(lineKey))
                    {
                        var linesInGroup = groupedLines[lineKey];
                        //combine lines
                        bool addLineToGroup = false;
                        if (lineKey.StartsWith("x"))
                            foreach (var oldLine in linesInGroup)
                            {
                                var overlapLine = default(Line);
                                if (CanCombineLines(line, oldLine, false, out overlapLine))
                                {
                                    oldLine.Y1 = overlapLine.Y1;
                                    oldLine.Y2 = overlapLine.Y2;
                                    addLineToGroup = false;
                                    break;
                                } else if( (line.Y2 <= oldLine.Y1 && line.Y1 <= oldLine.Y2) || 
                                            (line.Y2 >=oldLine.Y1 && line.Y1>= oldLine.Y2) )
                                {
                                    addLineToGroup = true;
                                }
                            }
                        else foreach (var oldLine in linesInGroup)
                            {
                                var overlapLine = default(Line);
                                if (CanCombineLines(line, oldLine, true, out overlapLine))
                                {
                                    oldLine.X1 = overlapLine.X1;
                                    oldLine.X2 = overlapLine.X2;
                                    addLineToGroup = false;
                                    break;
                                }
                                else if ((line.X2 <= oldLine.X1 && line.X1 <= oldLine.X2) ||
                                            (line.X2 >= oldLine.X1 && line.X1 >= oldLine.X2))
                                {
                                    addLineToGroup = true;
                                }
                            }
                        if (addLineToGroup)
                        {
                            linesInGroup.Add(line);
                            groupedLines[lineKey] = linesInGroup;
                        }
                    }
                    else
                    {
                        var linesInGroup = new List<Line>();
                        linesInGroup.Add(line);
                        groupedLines.Add(lineKey, linesInGroup);
                    }
                }

                foreach (var value in groupedLines.Values)
                    foreach (var line in value)
                        if (!layoutCanvas.Children.Contains(line))
                        {
                            layoutCanvas.Children.Add(line);
                            createdLinesCount++;
                        }
            }
            else
            {
                foreach (var line in lines)
                {
                    layoutCanvas.Children.Add(line);
                    createdLinesCount++;
                }
            }
            Console.WriteLine("Lines drawn:{0}", createdLinesCount);
        }


        private bool CanCombineLines(Line a, Line b, bool isHorizontal, out Line c)
        {
            bool canCombineLines = false;
            c = null;
            if (isHorizontal)
            {
                if (((a.X1 <= b.X1) && (a.X2 > b.X1)) || ((b.X1 <= a.X1 )&& 
                                                          (b.X2 > a.X1)))
                {
                    canCombineLines = true;
                }
            }
            else
            {
                if (((a.Y1 <= b.Y1) && (a.Y2 > b.Y1)) ||
                    ((b.Y1 <= a.Y1) && (b.Y2 > a.Y1)))
                {
                    canCombineLines = true;
                }
            }
            if (canCombineLines)
            {
                b.X1 = Math.Min(a.X1, b.X1);
                b.X2 = Math.Max(a.X2, b.X2);

                b.Y1 = Math.Min(a.Y1, b.Y1);
                b.Y2 = Math.Max(a.Y2, b.Y2);
                c = b;
            }
            return canCombineLines;
        }

        void nodeClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {

            content.Focus();
            Keyboard.Focus(content);
#if DEBUG
            if (_touchZooming)
                Console.WriteLine("TOUCH");
#endif
        }

        TaldaTor.Shared.FamilyInfo SetupFamilyInfo(IPerson person)
        {
            var fi = new TaldaTor.Shared.FamilyInfo
            {
                FocusPerson = person
            };
            if (person != null)
                fi.Union = person.GetPreferredRelationship();


            return fi;
        }

        void SetXYOffset(string layoutValues)
        {
            var nodes = layoutValues.Split(';');
            var xValues = new List<int>();
            var yValues = new List<int>();
            foreach (var node in nodes)
            {
                var nodeValues = node.Split(':');
                if (nodeValues.Count() > 2)
                {
                    xValues.Add(int.Parse(nodeValues[1]));
                    yValues.Add(int.Parse(nodeValues[2]));
                }
            }
            xLeft = xValues.Min(x => x);
            xRigth = xValues.Max(x => x);
            yLeft = yValues.Min(y => y);
            yRigth = yValues.Max(y => y);

            horizontalOffset = (Math.Abs(xLeft) + Math.Abs(xRigth)) / 2;
            verticalOffset = (Math.Abs(yLeft) + Math.Abs(yRigth)) / 2;
        }

        protected void UIElement_OnTouchDown(object sender, TouchEventArgs e)
        {

            if (_activeTouchPoints.TryGetValue(e.TouchDevice.Id, out TouchPoint tp))
                FinishTouch(e.TouchDevice.Id);
            else
            {
                if (_activeTouchPoints.Count <= 1)
                {
                    _activeTouchPoints.Add(e.TouchDevice.Id, e.GetTouchPoint(this));
                    Console.WriteLine("TouchPointCount: {0}", _activeTouchPoints.Count);
                    if (_activeTouchPoints.Count == 2)
                    {
                        var t1 = _activeTouchPoints.First().Value;
                        var t2 = _activeTouchPoints.Last().Value;

                        _originalLength = CalculateDistance(t1.Position, t2.Position);
                        _touchZooming = true;
                    }

                }
            }
        }

        private double CalculateDistance(Point point1, Point point2)
        {
            var a = point2.X - point1.X;
            var b = point2.Y - point1.Y;
            var dist = Math.Sqrt(a * a + b * b);

            return dist;
        }

        protected void FinishTouch(int id)
        {
            _activeTouchPoints.Remove(id);
        }

        protected void UIElement_OnTouchMove(object sender, TouchEventArgs e)
        {
            if (_activeTouchPoints.Count == 2 && _activeTouchPoints.TryGetValue(e.TouchDevice.Id, out TouchPoint tp))
            {
                var originalMax = SliderZoom.Maximum;
                var originalMin = SliderZoom.Minimum;
                var t1 = _activeTouchPoints.First().Value;
                var t2 = _activeTouchPoints.Last().Value;
                _originalLength = CalculateDistance(t1.Position, t2.Position);
                if (e.TouchDevice.Id == t1.TouchDevice.Id)
                {
                    t1 = _activeTouchPoints[e.TouchDevice.Id] = e.GetTouchPoint(this);
                }
                else
                {
                    t2 = _activeTouchPoints[e.TouchDevice.Id] = e.GetTouchPoint(this);
                }
                double newRatio = CalculateDistance(t1.Position, t2.Position) / _originalLength;
                if (newRatio > 1)
                    newRatio = Math.Min(SliderZoom.Value * newRatio, originalMax);
                else
                    newRatio = Math.Max(SliderZoom.Value * newRatio, originalMin);
                SliderZoom.Value = newRatio;
            }
        }

        protected void UIElement_OnTouchUp(object sender, TouchEventArgs e)
        {
            if (_activeTouchPoints.TryGetValue(e.TouchDevice.Id, out TouchPoint tp))
            {
                FinishTouch(e.TouchDevice.Id);
                _originalLength = 0;
            }
            if (0 == _activeTouchPoints.Count)
                _touchZooming = false;
        }

        private void ZoomInButton_Click(object sender, RoutedEventArgs e)
        {
            this.zoomPanRotateControl.ActualContentScale = this.zoomPanRotateControl.ActualContentScale + 0.1;
        }

        private void ZoomOutButton_Click(object sender, RoutedEventArgs e)
        {
            this.zoomPanRotateControl.ActualContentScale = this.zoomPanRotateControl.ActualContentScale - 0.1;

        }

    }
}
