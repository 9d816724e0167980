using System;
using System.Windows;
using System.Windows.Media;
using FTM.Shared.Controls.WPFControls;
using FTM.Shared.Controls.WPFUtils;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Shows a picture of the dragged element in a transparent window that follows the cursor for
    /// the length of a drag.
    /// </summary>
    public class VisualDragVisualizer : DependencyObject, IDragVisualizer
    {
        #region Public dependency properties - открытые зависимые свойства

        public static readonly DependencyProperty VisualElementNameProperty =
            DependencyProperty.Register(nameof(VisualElementName), typeof(string),
                                        typeof(VisualDragVisualizer), new PropertyMetadata(null));

        #endregion


        #region Fields

        //Если перемещается элемент, то получить его положение на экране
        //Это необходимо, чтобы поместить курсор мыши туда,
        //где был оригинальный элемент
        Point _visualElementDragPoint;

        //Прозрачное окно "как прозрачный adorner" для объекта перемещения,
        //потому что adorner сам не может быть прозрачным
        TransparentWindow _dragWnd;

        #endregion


        #region Public properties

        //Компонент, который будет использоваться в качестве визуального объекта для
        //"виртуальный" перетаскивающего объекта (т.е. сам объект будет удален из визуального дерева)
        public string VisualElementName
        {
            get { return (string) GetValue(VisualElementNameProperty); }
            set { SetValue(VisualElementNameProperty, value); }
        }

        #endregion


        #region IDragVisualizer Members - Члены

        //Нужно ли отображение данных?
        //Вызывается в SO нажата клавиша мыши и начинается перетаскивание
        //dragElement       – Rектор компонента перетаскивания
        //dragInfo          – Информация о перетаскиваемом элементе
        //startDragPosition – Абсолютная точка на экране, 
        //                    где было обнаружено перетаскивание (необходимо для создания корректного прозрачного изображения,
        //                    он должен быть добавлен точно в это местоположение на экране, чтобы было только изображения).
        public void Prepare(UIElement dragElement, DragInfo dragInfo, Point startDragScreenPoint)
        {
            //"Визуальное" перетаскивание?
            UIElement visualDragElement = (VisualElementName != null
                                               ? dragElement.FindVisualParent<FrameworkElement>(VisualElementName)
                                               : dragInfo.ActualDragElement);
            // Without an element no window is created, so Release and UpdateLocation do nothing
            // for this drag.
            if (visualDragElement == null)
                return;

            //Получить относительную точку относительно элемента, инициирующего перетаскивание
            //причем фактический объект, который материализуется, должен быть в точке,
            //что был донный объект на экране
            _visualElementDragPoint = visualDragElement.PointFromScreen(startDragScreenPoint);

            //Создать ImageBrush, чтобы отразить объект, который будет перетаскиваться
            //на прозрачном окне
            ImageSource visualDragElementImage = ImageUtils.RenderToImage(visualDragElement);
            // Places the window so the grab point stays under the cursor. A press at screen
            // (500,300) with grab point (40,12) puts the window at (460,288).
            _dragWnd = new TransparentWindow
                               {
                                   Width = visualDragElementImage.Width,
                                   Height = visualDragElementImage.Height,
                                   Left = startDragScreenPoint.X - _visualElementDragPoint.X,
                                   Top = startDragScreenPoint.Y - _visualElementDragPoint.Y,
                                   Background = new ImageBrush(visualDragElementImage)
                                                    {
                                                        Stretch = Stretch.None,
                                                        AlignmentX = AlignmentX.Center,
                                                        AlignmentY = AlignmentY.Center
                                                    }
                               };
            _dragWnd.Show();
        }

        //Освободим ресурсы
        public void Release()
        {
            // Safe to call after a Prepare that created no window.
            _dragWnd?.Close();
            _dragWnd = null;
        }

        //Тип используемого курсора
        public bool SetCursor(DragDropEffects effects)
        {
            // False keeps the default drag cursors.
            return false;
        }

        //Уляем перетаскивание визуального объекта
        //Вызывается здесь: OnContinueDrag
        public void UpdateLocation()
        {
            // No window means Prepare found no element to show.
            if (_dragWnd != null)
            {
                // GetCursorPos reports device pixels, while window Left and Top are in DIPs. The
                // position is converted with the current DPI first.
                if (Win32API.GetCursorPos(out var cursorPos))
                {
                    (double devicePixelX, double devicePixelY) = TransformUtils.GetDPI();

                    (double dipX, double dipY) cursorPosInDIPs = (x: TransformUtils.PixelToDip(cursorPos.X, devicePixelX),
                                                               y: TransformUtils.PixelToDip(cursorPos.Y, devicePixelY));

                    UpdateAdornerLocation(new Point(cursorPosInDIPs.dipX, cursorPosInDIPs.dipY));
                }
            }
        }

        #endregion

        //Обновление местоположения визуального элемента объекта
        protected virtual void UpdateAdornerLocation(Point screenPoint)
        {
            // Uses the same grab-point offset as Prepare, so the image does not jump on the first
            // update.
            _dragWnd.Left = screenPoint.X - _visualElementDragPoint.X;
            _dragWnd.Top = screenPoint.Y - _visualElementDragPoint.Y;
        }
    }
}
