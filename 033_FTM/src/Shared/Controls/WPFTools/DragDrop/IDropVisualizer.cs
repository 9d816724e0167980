using System.Windows;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Shows drop feedback on the element a DropBehaviorBase is attached to, from DragEnter until
    /// DragLeave or Drop.
    /// </summary>
    public interface IDropVisualizer
    {
        //Вызывается при DragEnter
        void Prepare(IDropVisualizerContext context);

        //Вызывается при каждом DragOver
        void UpdateLocation(IDropVisualizerContext context);

        //Вызывается при DragLeave и Drop
        void Release(IDropVisualizerContext context);
    }

    /// <summary>
    /// What a drop visualizer reads about the drag over the drop element.
    /// </summary>
    public interface IDropVisualizerContext
    {
        UIElement DropElement { get; }
        UIElement OriginalDropElement { get; }
        IDataObject Data { get; }
        DragDropKeyStates KeyStates { get; }
        DragDropEffects AllowedEffects { get; }
        Point GetPosition(IInputElement relativeTo);
    }
}
