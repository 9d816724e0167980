using System.Windows;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Shows what is being dragged for the length of one drag started by DragBehaviorBase.
    /// </summary>
    public interface IDragVisualizer
    {
        //Вызывается при начале перетаскивания, до DoDragDrop
        void Prepare(UIElement dragElement, DragInfo dragInfo, Point startDragScreenPoint);

        //Вызывается после окончания перетаскивания
        void Release();

        //True, если визуализатор сам задал курсор; иначе используются курсоры по умолчанию
        bool SetCursor(DragDropEffects effects);

        //Вызывается при каждом QueryContinueDrag
        void UpdateLocation();
    }
}
