using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RestorePhotoLibrary.ViewModel;

namespace RestorePhotoLibrary
{
    /// <summary>
    /// The darkroom panel the media viewer shows beside the photo: the photo being edited with the
    /// enhance, revert, help, cancel and done buttons. Its DataContext is the PhotoEffectManager.
    /// </summary>
    public class DarkroomPanelControl : UserControl
    {
        public DarkroomPanelControl()
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(MakeButton("\u2728", "DarkRoom.RepairCommand", Properties.Resources.EnhanceButtonTooltip, DarkEffect.Middle));
            buttons.Children.Add(MakeButton("\u21BA", "DarkRoom.RevertToOriginalCommand", FTM.Shared.GlobalStrings.DarkroomRevertToOriginalToolTip, null));
            buttons.Children.Add(MakeButton(Properties.Resources.Help, "DarkRoom.HelpCommand", FTM.Shared.GlobalStrings.DarkroomHelpButtonToolTip, null));
            buttons.Children.Add(MakeButton(Properties.Resources.Cancel, "DarkRoom.CloseCommand", null, null));
            buttons.Children.Add(MakeButton(Properties.Resources.Done, "DarkRoom.DoneCommand", null, null));

            var image = new Image { Stretch = System.Windows.Media.Stretch.Uniform };
            image.SetBinding(Image.SourceProperty, new Binding("DarkRoom.Bitmap"));
            image.SetBinding(UIElement.EffectProperty, new Binding("DarkRoom.EffectProperties.PhotoEffect"));

            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(image);
            Content = panel;
        }

        /// <summary>
        /// Back to the single (not split before/after) view.
        /// </summary>
        public void ResetPreviewMode()
        {
            var manager = DataContext as PhotoEffectManager;
            if (manager != null)
            {
                manager.DarkRoom.SplitView = false;
            }
        }

        private static Button MakeButton(string text, string commandPath, string toolTip, object parameter)
        {
            var button = new Button { Content = text, ToolTip = toolTip, Margin = new Thickness(4), MinWidth = 60, CommandParameter = parameter };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }
    }
}
