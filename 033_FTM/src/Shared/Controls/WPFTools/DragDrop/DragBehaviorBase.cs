/*
 * A WPF behavior that turns a press-and-move on the attached element into a system drag-and-drop.
 * MouseDown records the screen point, captures the mouse and subscribes the preview move and up
 * handlers. Once a left-button move passes the system drag distance, capture is released and
 * StartDrag asks the subclass for a DragInfo. It then runs the blocking DoDragDrop and passes the
 * result to the copy, link or move hook. The dragging flag, current visualizer and start point are
 * set just before DoDragDrop and reset in a finally block. ReleaseDragInfo always runs, even when
 * validation throws.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using FTM.Shared.Controls.WPFUtils;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Представляет поведение, позволяющее перетаскивать любые объекты are dragging on any UIElement
    /// </summary>
    public abstract class DragBehaviorBase : Behavior<UIElement>
    {
        #region Fields - инициализация статических полей

        /// <summary>
        /// NaN marks "no point recorded": any arithmetic or comparison with it is false, so it can
        /// never pass the drag-distance test.
        /// </summary>
        private static readonly Point _invalidPoint = new Point(double.NaN, double.NaN);

        #endregion


        #region Public dependency properties - открытые зависимые свойства

        //Разрешенные приемником перемещения операции
        public static readonly DependencyProperty AllowedEffectsProperty = DependencyProperty.Register(
            nameof(AllowedEffects),
            typeof(DragDropEffects),
            typeof(DragBehaviorBase),
            new PropertyMetadata(DragDropEffects.All));

        //Свойство для визуализации DragVisualizer
        public static readonly DependencyProperty DragVisualizerProperty =
            DependencyProperty.Register(nameof(DragVisualizer), typeof(IDragVisualizer), typeof(DragBehaviorBase));

        #endregion

        #region Fields

        private bool _isDragging;
        private IDragVisualizer _currentDragVisualizer;

        //Точка нажатия мыши на экране

        Point _mousePressedScreenPoint = _invalidPoint;
        //Точка начала перетаскивания объекта на экране
        Point _startDragScreenPoint = _invalidPoint;
        #endregion


        #region Public properties

        /// <summary>
        /// DoDragDrop uses dragInfo.AllowedEffects, so this value reaches it only if GetDragInfo
        /// copies it in.
        /// </summary>
        public DragDropEffects AllowedEffects
        {
            get { return (DragDropEffects) GetValue(AllowedEffectsProperty); }
            set { SetValue(AllowedEffectsProperty, value); }
        }

        /// <summary>
        /// Read once at drag start into _currentDragVisualizer, so the visualizer that is prepared
        /// is the same one that is later released, even if this property changes mid-drag.
        /// </summary>
        public IDragVisualizer DragVisualizer
        {
            get { return (IDragVisualizer) GetValue(DragVisualizerProperty); }
            set { SetValue(DragVisualizerProperty, value); }
        }
        public bool IsDragging => _isDragging;

        public Point StartDragScreenPoint => _startDragScreenPoint;
        private IDragVisualizer CurrentDragVisualizer => _currentDragVisualizer;

        #endregion


        #region Initialization - инициализация

        private void TurnIsDraggingOn(Point startDragPositionScreen, DragInfo dragInfo, IDragVisualizer dragVisualizer)
        {
            _startDragScreenPoint = startDragPositionScreen;
            _currentDragVisualizer = dragVisualizer;

            _isDragging = true;
        }

        /// <summary>
        /// Resetting the start point to NaN makes StartDragScreenPoint read as invalid outside a
        /// drag.
        /// </summary>
        private void TurnIsDraggingOff()
        {
            _isDragging = false;
            _currentDragVisualizer = null;
            _startDragScreenPoint = _invalidPoint;
        }

        #endregion


        #region Overrides - переопределяет

        protected override void OnAttached()
        {
            base.OnAttached();

            // Only MouseDown stays subscribed. The move and up handlers are added per press, so
            // plain mouse moves over the element do no work.
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;

            base.OnDetaching();
        }

        private void SubscribeCapturedElement()
        {
            AssociatedObject.PreviewMouseMove += AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewMouseUp += AssociatedObject_PreviewMouseUp;
        }

        private void UnsubscribeCapturedElement()
        {
            AssociatedObject.PreviewMouseUp -= AssociatedObject_PreviewMouseUp;
            AssociatedObject.PreviewMouseMove -= AssociatedObject_PreviewMouseMove;
        }

        protected abstract DragInfo GetDragInfo(UIElement dragElement, Point mouseScreenPos);
        protected abstract void ReleaseDragInfo(DragInfo dragInfo);

        #endregion


        #region EventHandlers - созданиеобработчиков события

        /// <summary>
        /// Any button starts this. Capture keeps moves and the release reaching the element even
        /// when the pointer leaves it, and Handled stops parent elements from also reacting to the
        /// press.
        /// </summary>
        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _mousePressedScreenPoint = AssociatedObject.PointToScreen(e.GetPosition(AssociatedObject));

            SubscribeCapturedElement();
            AssociatedObject.CaptureMouse();

            e.Handled = true;
        }

        private void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse up without a drag ends the press, and the next MouseDown subscribes again.
            AssociatedObject.ReleaseMouseCapture();
            UnsubscribeCapturedElement();
        }

        private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsDragging)
                {
                    var currentMousePositionScreen =
                        AssociatedObject.PointToScreen(Mouse.GetPosition(AssociatedObject));

                    // Either axis is enough. For example, with a horizontal threshold of 4 and a
                    // press at X=100, a move to 104 is ignored and a move to 105 starts the drag.
                    if (Math.Abs(currentMousePositionScreen.X - _mousePressedScreenPoint.X) >
                        SystemParameters.MinimumHorizontalDragDistance
                        || Math.Abs(currentMousePositionScreen.Y - _mousePressedScreenPoint.Y) >
                        SystemParameters.MinimumVerticalDragDistance)
                    {
                        // The move handler is removed before DoDragDrop so that moves during the
                        // drag loop don't re-enter this code.
                        AssociatedObject.ReleaseMouseCapture();
                        UnsubscribeCapturedElement();

                        //Выполняется пвремещение (Source – отсылается объект заставившего двигаться компонента)
                        StartDrag((UIElement) e.Source, currentMousePositionScreen);
                    }
                }
            }
        }

        #endregion


        #region Methods

        //Выполняется перемещение компонента
        //dragElement – компонент ответственный за перемещение
        //screenPoint – точка экрана для перетаскивания
        private void StartDrag(UIElement dragElement, Point screenPoint)
        {
            //Получить информацию о перетаскивании
            var dragInfo = GetDragInfo(dragElement, screenPoint);
            // A null DragInfo cancels silently. The press handlers are already gone, so nothing
            // else remains to undo.
            if (dragInfo == null)
            {
                return;
            }

            // The outer finally guarantees ReleaseDragInfo even if Verify throws. The inner
            // finally covers only what TurnIsDraggingOn and the subscriptions set up.
            try
            {
                Verify(dragInfo);

                // The start point is the original press location, not the current cursor, so the
                // visualizer places its image where the user grabbed it.
                TurnIsDraggingOn(_mousePressedScreenPoint, dragInfo, DragVisualizer);
                try
                {
                    CurrentDragVisualizer?.Prepare(dragElement, dragInfo, StartDragScreenPoint);

                    //Подписаться на события
                    dragInfo.ActualDragElement.GiveFeedback += ActualDragElement_GiveFeedback;
                    dragInfo.ActualDragElement.QueryContinueDrag += ActualDragElement_QueryContinueDrag;

                    // DoDragDrop blocks until drop or cancel, while GiveFeedback and
                    // QueryContinueDrag fire repeatedly on the drag element.
                    DragDropEffects dropResult = System.Windows.DragDrop.DoDragDrop(
                        dragInfo.ActualDragElement,
                        dragInfo.DataObject, dragInfo.AllowedEffects);

                    // ------------------- Взаимодействие с приемной областью -------------
                    switch (dropResult)
                        {
                            // The cases match exact values, so combined flags such as Copy|Move,
                            // or Scroll, fall through like None.
                            case DragDropEffects.Copy:
                                OnDropCopy(dragInfo);
                                break;
                            case DragDropEffects.Link:
                                OnDropLink(dragInfo);
                                break;
                            case DragDropEffects.Move:
                                OnDropMove(dragInfo);
                                break;
                            case DragDropEffects.None:
                                //Not Dropped!
                                break;
                        }
                    // ------------------- Взаимодействие с приемной областью -------------
                }
                finally
                {
                    dragInfo.ActualDragElement.QueryContinueDrag -= ActualDragElement_QueryContinueDrag;
                    dragInfo.ActualDragElement.GiveFeedback -= ActualDragElement_GiveFeedback;

                    // Release must come before TurnIsDraggingOff, which nulls the visualizer
                    // reference.
                    CurrentDragVisualizer?.Release();
                    TurnIsDraggingOff();
                }
            }
            finally
            {
                ReleaseDragInfo(dragInfo);
            }
        }

        /// <summary>
        /// The exception leaves StartDrag after ReleaseDragInfo has run, and propagates out of the
        /// mouse-move handler.
        /// </summary>
        private static void Verify(DragInfo dragInfo)
        {
            if (dragInfo.ActualDragElement == null)
                throw new Exception("ActualDragElement is null!");
            if (dragInfo.DataObject == null)
                throw new Exception("DataObject is null!");
        }

        //Вызывается во время операции перетаскивания
        private void ActualDragElement_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // The subclass hook runs first, then the visualizer follows the cursor on each
            // repeated query.
            DoQueryContinueDrag((UIElement) sender, e);
            CurrentDragVisualizer?.UpdateLocation();
        }

        //Метод можно переопределить
        protected virtual void DoQueryContinueDrag(UIElement actualDragElement, QueryContinueDragEventArgs e)
        {
        }

        //Перемещение копированием
        protected virtual void OnDropCopy(DragInfo dragInfo) { }

        //Перемещение ссылкой
        protected abstract void OnDropLink(DragInfo dragInfo);

        //Перемещение с удалением
        protected abstract void OnDropMove(DragInfo dragInfo);

        //Создана операция перетаскивания
        private void ActualDragElement_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            DoGiveFeedback((UIElement) sender, e);
            // Default cursors are used unless a visualizer returns true. With no visualizer, null
            // != true yields true.
            e.UseDefaultCursors = CurrentDragVisualizer?.SetCursor(e.Effects) != true;
            e.Handled = true;
        }

        //Можно переопределить
        protected virtual void DoGiveFeedback(UIElement actualDragElement, GiveFeedbackEventArgs e)
        {
        }

        #endregion
    }
}
