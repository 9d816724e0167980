using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Определяет поведения приемной области при перемещении
    /// </summary>
    public abstract class DropBehaviorBase : Behavior<UIElement>
    {
        #region Fields - поля

        /// <summary>
        /// Counts DragOver events to throttle auto-scrolling.
        /// </summary>
        private int _canMove;

        #endregion


        #region Public dependency properties - открытые зависимые свойства

        public static readonly DependencyProperty DropVisualizerProperty = DependencyProperty.Register(
            nameof(DropVisualizer),
            typeof(IDropVisualizer),
            typeof(DropBehaviorBase),
            new PropertyMetadata(null));

        #endregion


        #region Public properties

        //Обратная связь между клиентом и визуализатором (ожет быть пуст,
        //Оттуда использоваться клиентом в контексте, переданном в метод визуализации)
        public IDropVisualizer DropVisualizer
        {
            get { return (IDropVisualizer) GetValue(DropVisualizerProperty); }
            set { SetValue(DropVisualizerProperty, value); }
        }

        #endregion


        #region Overrides - переопределения

        protected override void OnAttached()
        {
            base.OnAttached();

            // WPF raises DragEnter, DragOver and Drop only if AllowDrop is true on the element.
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Drop -= AssociatedObject_Drop;
            AssociatedObject.DragLeave -= AssociatedObject_DragLeave;
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
            AssociatedObject.DragEnter -= AssociatedObject_DragEnter;

            base.OnDetaching();
        }

        #endregion


        #region Properties

        //Если положительный то находимся в процессе "перетаскивания"
        private bool IsDragging { get; set; }

        //Описывает тип визуализации
        private IDropVisualizer CurrentDropVisualizer { get; set; }

        #endregion


        #region Initialization - инициализация

        private void TurnIsDraggingOn(IDropVisualizer dropVisualizer)
        {
            CurrentDropVisualizer = dropVisualizer;

            IsDragging = true;
        }

        private void TurnIsDraggingOff()
        {
            IsDragging = false;
            CurrentDropVisualizer = null;
        }

        #endregion


        #region Methods

        //Вызывается, когда внешние объекты перетаскиваются к объекту
        //Здесь необходимо установить свойства для визуализатора
        private void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            // The visualizer is taken at enter time, so changing DropVisualizer mid-drag affects
            // only the next drag.
            TurnIsDraggingOn(DropVisualizer);

            OnDragEnter(AssociatedObject, e);

            //Визуализировать?
            CurrentDropVisualizer?.Prepare(new DropFeedbackContext(AssociatedObject, e));

            //STOP THE PARENT ELEMENTS TO GET Preview_DragEnter FIRED!!
            e.Handled = true;
        }

        //Перемещение компонента
        protected virtual void OnDragEnter(UIElement dropElement, DragEventArgs e) { }

        //Вызывается, когда левый объект находит правильную цель и перетаскивается на объект
        void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            //Реализовать процесс перемещения объекта
            OnDragOver(AssociatedObject, e);
                // Runs after OnDragOver, and the context reads the live event args, so the
                // visualizer sees any Effects the override set.
                CurrentDropVisualizer?.UpdateLocation(new DropFeedbackContext(AssociatedObject, e));

            //STOP THE PARENT ELEMENTS TO GET DragOver FIRED!!
            //Остановить родительский элемент, чтобы объекты быть уничтоженными!!
            e.Handled = true;
        }

        //Процедура перемещения объекта
        protected virtual void OnDragOver(UIElement dropElement, DragEventArgs e)
        {
            // Only a ListBox target auto-scrolls. Other elements get no scrolling from this base.
            ListBox reciver = dropElement as ListBox;
            if (reciver == null)
                return;

            // Scrolling acts on every 11th DragOver. The counter passes 10, scrolls once, then
            // restarts at 0.
            _canMove ++;

            //Задержка, чтобы не возникало слишком частых перемещений курсора
            if (_canMove <= 10) return;

            _canMove = 0;

            //ДЕЛАЛО ЕСЛИ ИЗ другого листауда списка перетаскивают на этот
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(reciver);

            // 10-unit bands at the top and bottom edges. With ActualHeight 200, Y below 10 scrolls
            // up and Y above 190 scrolls down.
            double tolerance = 10;

            double mousePoint = e.GetPosition(reciver).Y; 
            // With item-based scrolling one step is one item. Otherwise it is one
            // device-independent unit.
            double offsetActual = 1;
            if (mousePoint < tolerance)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - offsetActual);
            }
            else if (mousePoint > reciver.ActualHeight - tolerance)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + offsetActual);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first match in child order. The start element itself
        /// is not tested, and the result is null when nothing matches.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        //Вызывается, если объект вышел из своей первоначальной позиции
        //Здесь необходимо скрыть эффекты перетаскивания + делает все остальное, чтобы привести объекты
        //после крайней чистки
        private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            OnDragLeave(AssociatedObject, e);
            // The visualizer is released before the drag state is cleared, since TurnIsDraggingOff
            // drops the reference to it.
            CurrentDropVisualizer?.Release(new DropFeedbackContext(AssociatedObject, e));

            // A later DragEnter captures a fresh visualizer.
            TurnIsDraggingOff();

            e.Handled = true;
        }

        //Процедура обработки события выхода объекта из первоначальной позиции
        protected virtual void OnDragLeave(UIElement dropElement, DragEventArgs e) { }

        //Вызывается, если перетаскивание было закончено и объект освобожден
        //Здесь необходимо, так же как во время DragLeave выполнить очистку
        void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            // Drop ends the drag over this element, so the same cleanup as in DragLeave runs here.
            OnDrop(AssociatedObject, e);
            CurrentDropVisualizer?.Release(new DropFeedbackContext(AssociatedObject, e));

            TurnIsDraggingOff();

            e.Handled = true;
        }

        //Выполняется перетаскивание
        protected abstract void OnDrop(UIElement dropElement, DragEventArgs e);

        #endregion


        #region Private Nested

        /// <summary>
        /// Wraps the live DragEventArgs. Every property reads the args at the moment it is
        /// accessed.
        /// </summary>
        private class DropFeedbackContext : IDropVisualizerContext
        {
            #region Fields
            readonly DragEventArgs _args;
            #endregion

            #region Initialization - инициализация
            public DropFeedbackContext(UIElement dropElement, DragEventArgs args)
            {
                // Both arguments are required, and a null one throws at construction.
                DropElement = dropElement ?? throw new ArgumentNullException(nameof(dropElement));
                _args = args ?? throw new ArgumentNullException(nameof(args));
            }
            #endregion


            #region Properties
            public UIElement DropElement { get; }
            /// <summary>
            /// OriginalSource is the innermost element hit, which can sit deep inside an item.
            /// </summary>
            public UIElement OriginalDropElement => (UIElement) _args.OriginalSource;
            public IDataObject Data => _args.Data;
            public DragDropKeyStates KeyStates => _args.KeyStates;
            public DragDropEffects AllowedEffects => _args.AllowedEffects;

            #endregion


            #region Methods
            public Point GetPosition(IInputElement relativeTo)
            {
                return _args.GetPosition(relativeTo);
            }
            #endregion
        }


        #endregion
    }

    /// <summary>
    /// Предоставляет информацию об элементе, который удаленно из исходной коллекции
    /// и вставлен в новую позицию того же элемента управления ItemsControl
    /// </summary>
    public class DropToSameListEventArgs : RoutedEventArgs
    {
        #region Initialization - инициализация

        /// <summary>
        /// A null source lets the routed event system set the source when the event is raised.
        /// </summary>
        public DropToSameListEventArgs(DragEventArgs dragEvent, int fromIndex, int toIndex, RoutedEvent routedEvent) :
            this(dragEvent, fromIndex, toIndex, routedEvent, null)
        {
        }

        public DropToSameListEventArgs(DragEventArgs dragEvent, int fromIndex, int toIndex, RoutedEvent routedEvent,
                                       object source) : base(routedEvent, source)
        {
            DragEvent = dragEvent;
            // Both indexes refer to the same list, before and after the move.
            FromIndex = fromIndex;
            ToIndex = toIndex;
        }

        #endregion


        #region Public properties - Свойства

        public DragEventArgs DragEvent { get; }

        //Соответствует исходной позиции
        public int FromIndex { get; }

        //Соответствует целевой позиции
        public int ToIndex { get; }

        #endregion
    }
}
