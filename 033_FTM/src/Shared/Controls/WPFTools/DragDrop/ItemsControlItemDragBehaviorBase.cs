using System.Windows;
using System.Windows.Controls;
using FTM.Shared.Controls.WPFUtils;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Представляет объект «Перетаскивать» на любой элемент, содержащихся в элемент управления коллекции,
    /// например, ListBox или TreeView и т.д.
    /// </summary>
    public abstract class ItemsControlItemDragBehaviorBase : DragBehaviorBase
    {
        #region Public dependency properties - открытые зависимые свойства

        public static readonly DependencyProperty ItemsControlElementProperty =
            DependencyProperty.Register(nameof(ItemsControlElement), typeof(ItemsControl),
                                        typeof(ItemsControlItemDragBehaviorBase));

        #endregion


        #region Public properties

        // Элемент управления, ДОЛЖЕН БЫТЬ ItemsControl!
        public ItemsControl ItemsControlElement
        {
            get { return (ItemsControl) GetValue(ItemsControlElementProperty); }
            set { SetValue(ItemsControlElementProperty, value); }
        }

        #endregion


        #region Methods - методы

        //Рассчитывается DragInfo
        protected sealed override DragInfo GetDragInfo(UIElement dragElement, Point screenPoint)
        {
            // An explicitly set ItemsControlElement wins. Otherwise the nearest ItemsControl
            // ancestor is used, and with neither the drag does not start.
            var itemsControl = ItemsControlElement ??
                               dragElement.FindVisualParent<ItemsControl>();
            if (itemsControl == null)
                return null;

            //Элементы управления ItemsControl состоят из контейнеров элементов
            //Получить контейнер элемента, прежде чем удалить его
            var itemContainer = (UIElement) itemsControl.ContainerFromElement(dragElement);

            // ContainerFromElement gives null when dragElement is not inside an item container.
            // The base class then throws on the null ActualDragElement.
            return new DragInfo(itemContainer, GetActualDragDataObject(itemsControl, itemContainer),
                                AllowedEffects);
        }

        //Освободить DragInfo
        protected sealed override void ReleaseDragInfo(DragInfo dragInfo)
        {
            // Called from the base class's finally for every non-null DragInfo, including when the
            // drag failed.
            ReleaseActualDragDataObject(dragInfo.DataObject);
        }

        protected abstract IDataObject GetActualDragDataObject(ItemsControl itemsControl, UIElement itemContainer);
        protected abstract void ReleaseActualDragDataObject(IDataObject dataObject);

        #endregion
    }
}
