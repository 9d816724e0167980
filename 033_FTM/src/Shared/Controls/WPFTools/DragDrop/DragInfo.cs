using System.Windows;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Предоставляет информацию о перетаскиваемом объекте
    /// </summary>
    public class DragInfo
    {
        /// <summary>
        /// Carries what DoDragDrop needs. The base behaviour rejects it with an exception when the
        /// element or the data is null.
        /// </summary>
        public DragInfo(UIElement actualDragElement, IDataObject dataObject, DragDropEffects allowedEffects)
        {
            ActualDragElement = actualDragElement;
            DataObject = dataObject;
            AllowedEffects = allowedEffects;
        }

        public UIElement ActualDragElement { get; }

        public IDataObject DataObject { get; }

        //Поддерживаемые эффекты переноса (удаление, копирование и т.д.)
        public DragDropEffects AllowedEffects { get; }
    }
}
