using System;
using FTM.Shared.ViewModels;
using ExtraResources = FTM.UI.Extra.Properties.Resources;

namespace FTM.Copilot
{
  /// <summary>
  /// View model of the copilot prompt: the launch picks the caption and text, and the button the
  /// user clicks is kept in DialogResult (YesThanks when the window is closed without one).
  /// </summary>
  public class CoPilotWindowVM : ViewModelBase
  {
    public enum Launch
    {
      SplashScreenClosed,
      FirstCheckPeriodPassed,
      PeriodicCheck
    }

    public enum Result
    {
      YesThanks,
      ReduceFrequency,
      NoAlerts
    }

    public CoPilotWindowVM(Launch launch)
    {
      switch (launch)
      {
        case Launch.SplashScreenClosed:
          Caption = ExtraResources.CoPilotFirstFlightCaption;
          Text = ExtraResources.CoPilotFirstFlightText;
          break;
        case Launch.FirstCheckPeriodPassed:
          Caption = ExtraResources.CoPilot48hCaption;
          Text = ExtraResources.CoPilot48hText;
          break;
        case Launch.PeriodicCheck:
          Caption = ExtraResources.CoPilotTechAssistCaption;
          Text = ExtraResources.CoPilotTechAssistText;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(launch), launch, null);
      }
      // Only the periodic alerts ask how often to come back.
      AsksFrequency = launch != Launch.SplashScreenClosed;
    }

    public string Title => ExtraResources.CoPilotDialogTitle;

    public string Caption { get; }

    public string Text { get; }

    public bool AsksFrequency { get; }

    /// <summary>
    /// The window the prompt is modal to; zero for none.
    /// </summary>
    public IntPtr OwnerHandle
    {
      get => Get<IntPtr>();
      set => Set(value);
    }

    public Result DialogResult
    {
      get => Get<Result>();
      set => Set(value);
    }
  }
}
