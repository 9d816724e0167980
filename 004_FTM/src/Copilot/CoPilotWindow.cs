using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using AppResources = FTM.Properties.Resources;

namespace FTM.Copilot
{
  /// <summary>
  /// The copilot prompt over a CoPilotWindowVM (its DataContext): caption, text and one button per
  /// answer; a click keeps the answer in the view model and closes the window.
  /// </summary>
  public class CoPilotWindow : Window
  {
    public CoPilotWindow()
    {
      SizeToContent = SizeToContent.WidthAndHeight;
      ResizeMode = ResizeMode.NoResize;
      WindowStartupLocation = WindowStartupLocation.CenterOwner;
      MaxWidth = 520;
      SourceInitialized += (s, e) =>
      {
        if (DataContext is CoPilotWindowVM vm && vm.OwnerHandle != System.IntPtr.Zero)
          new WindowInteropHelper(this) { Owner = vm.OwnerHandle };
      };
      DataContextChanged += (s, e) => Build(e.NewValue as CoPilotWindowVM);
    }

    private void Build(CoPilotWindowVM vm)
    {
      if (vm == null)
        return;
      Title = vm.Title;
      var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
      buttons.Children.Add(AnswerButton(vm, CoPilotWindowVM.Result.YesThanks, AppResources.CoPilotYesThanks));
      if (vm.AsksFrequency)
      {
        buttons.Children.Add(AnswerButton(vm, CoPilotWindowVM.Result.ReduceFrequency, AppResources.CoPilotReduceFrequency));
        buttons.Children.Add(AnswerButton(vm, CoPilotWindowVM.Result.NoAlerts, AppResources.CoPilotNoAlerts));
      }
      var panel = new StackPanel { Margin = new Thickness(16) };
      panel.Children.Add(new TextBlock { Text = vm.Caption, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
      panel.Children.Add(new TextBlock { Text = vm.Text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 16) });
      panel.Children.Add(buttons);
      Content = panel;
    }

    private Button AnswerButton(CoPilotWindowVM vm, CoPilotWindowVM.Result result, string text)
    {
      var button = new Button { Content = text, MinWidth = 90, Margin = new Thickness(8, 0, 0, 0), IsDefault = result == CoPilotWindowVM.Result.YesThanks };
      button.Click += (s, e) =>
      {
        vm.DialogResult = result;
        Close();
      };
      return button;
    }
  }
}
