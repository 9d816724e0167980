/*
 * A WinForms user control that hosts a WPF widget inside a caption panel. The presenter is
 * injected through [CreateNew]. Its setter registers the control as the presenter's view and sets
 * the widget's DataContext to the presenter's model. Panel colours come from the settings at
 * construction and again whenever a settings change includes DisplayColors. The presenter's shared
 * and not-shared calls pass through to the widget. Every WPF child placed in the element host is
 * switched to software rendering once it has loaded.
 */
using FTM.Shared;
using FTM.Shared.Controls.WPFUtils;
using FTM.UI.Common;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera;
using Microsoft.Practices.ObjectBuilder;
using System.Windows;
using System.Windows.Forms.Integration;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
  public partial class PlanProjectFenberaPanel : System.Windows.Forms.UserControl, IPlanProjectFenberaPanel
  {
    public PlanProjectFenberaPanel()
    {
      InitializeComponent();
      SetDisplayColors();
      // These assignments replace the literal caption set in InitializeComponent with the string
      // resource.
      panelSummary.CaptionText = GlobalStrings.FenberaWidgetCaptionWithR;
      panelSummary.Text = GlobalStrings.FenberaWidgetCaptionWithR;
    }

    void IPlanProjectFenberaPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
    {
      // Settings changes without the DisplayColors flag leave the panel unchanged.
      if ((info & ProgramSettingsInfoChanged.SettingsChanged.DisplayColors) != 0)
        SetDisplayColors();
    }

    private void SetDisplayColors()
    {
      panelSummary.BackColor = Settings.Default.ControlColor;
      panelSummary.BorderColor = Settings.Default.GrayTextColor;
      panelSummary.CaptionForeColor = Settings.Default.ControlTextColor;
      panelSummary.CaptionGradientBegin = Settings.Default.ControlDarkColor;
      panelSummary.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
    }

    private PlanProjectFenberaPresenter _presenter;
    [CreateNew]
    public PlanProjectFenberaPresenter Presenter
    {
      get
      {
        return _presenter;
      }
      set
      {
        // The value must be non-null, because it is used immediately. The view has to be set
        // before the widget gets its model.
        _presenter = value;
        _presenter.View = this;
        // The model is a shared instance looked up in the parent work item, so the DataContext is
        // null if that instance is missing.
        _fenberaWidget.DataContext = _presenter.GetModel();
      }
    }

    public void ShowShared()
    {
      _fenberaWidget.SetSharedState();
    }

    public void ShowNotShared()
    {
      _fenberaWidget.SetNotSharedState();
    }

    #region WPF Rendering issue mitigation

    /// <summary>
    /// InitializeComponent attaches this handler before it assigns Child, so it also runs for the
    /// first widget.
    /// </summary>
    private void ElementHost_ChildChanged(object sender, ChildChangedEventArgs e)
    {
      // Detaching from the replaced child stops a late Loaded event from setting up a widget that
      // is no longer shown.
      var previousChild = e.PreviousChild as FrameworkElement;
      if (previousChild != null)
        previousChild.Loaded -= Child_Loaded;

      var child = ((ElementHost)sender).Child as FrameworkElement;
      if (child != null)
      {
        // A child that has already loaded will not raise Loaded again, so it is set up at once.
        if (child.IsLoaded)
          SetupChild(child);
        else
          child.Loaded += Child_Loaded;
      }
    }

    /// <summary>
    /// A static handler means the child's event holds no reference to the panel.
    /// </summary>
    private static void Child_Loaded(object sender, RoutedEventArgs e)
    {
      SetupChild((FrameworkElement)sender);
    }

    private static void SetupChild(FrameworkElement child)
    {
      child.SetSoftwareRenderMode();
    }

    #endregion
  }
}
