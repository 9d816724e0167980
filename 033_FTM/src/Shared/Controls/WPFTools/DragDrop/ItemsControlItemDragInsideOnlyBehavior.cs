/*
 * A drag source for items of an ItemsControl that forces the effect to Move. The static
 * constructor overrides AllowedEffects metadata with a Move default and a coerce callback that
 * ignores the requested value. The dragged data is a DataObject wrapping DragData, which carries
 * the source control and the item container, so a drop handler can recognise an item from a given
 * control. After the drop, the link and move hooks and the data release do nothing on the drag
 * side.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Представляет перетаскивание в пределах того же элемента управления ItemsControl
    /// </summary>
    public class ItemsControlItemDragInsideOnlyBehavior : ItemsControlItemDragBehaviorBase
    {
        #region Fields

        private const DragDropEffects AllowedDragDropEffect = DragDropEffects.Move;

        #endregion

        #region Initialization - инициализация

        static ItemsControlItemDragInsideOnlyBehavior()
        {
            // Because coercion always returns Move, setting AllowedEffects to Copy in XAML still
            // reads back as Move.
            AllowedEffectsProperty.OverrideMetadata(typeof (ItemsControlItemDragInsideOnlyBehavior),
                                                    new PropertyMetadata(DragDropEffects.Move, null,
                                                                         CoerceAllowedEffectsValue));
        }

        //Метод задает действие приемной области
        private static object CoerceAllowedEffectsValue(DependencyObject d, object baseValue)
        {
            return DragDropEffects.Move;
        }

        #endregion

        #region Methods

        //Регистрировать информацию о данных
        protected override IDataObject GetActualDragDataObject(ItemsControl itemsControl, UIElement itemContainer)
        {
            // The DataObject stores DragData under its type as the format, so a drop target
            // retrieves it with GetData(typeof(DragData)).
            return new DataObject(new DragData(itemsControl, itemContainer));
        }

        //Освободить информацию о данных
        protected override void ReleaseActualDragDataObject(IDataObject dataObject)
        {
        }

        //Если выполняется перемещение ссылкой – нет действий
        protected override void OnDropLink(DragInfo dragInfo)
        {
        }

        //Вызывается при перетаскивании объекта в пределах оболочки
        protected override void OnDropMove(DragInfo dragInfo)
        {
        }

        #endregion

        #region Public Nested

        public class DragData
        {
            public DragData(ItemsControl source, UIElement itemContainer)
            {
                Source = source;
                ItemContainer = itemContainer;
            }

            public ItemsControl Source { get; }
            public UIElement ItemContainer { get; }
        }

        #endregion
    }
}
