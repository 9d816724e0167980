/*
 * A WinForms user control that hosts the TreeVault WPF widget inside a caption panel. Assigning
 * the presenter, which is injected through [CreateNew], makes this control the presenter's view
 * and binds the widget to the presenter's model. Panel colours are read from the settings at
 * construction and again when a settings change carries DisplayColors. The WPF child of the
 * element host is put into software rendering at once if it has already loaded, or otherwise when
 * its Loaded event fires.
 */
using FTM.Shared;
using FTM.Shared.Controls.WPFUtils;
using FTM.UI.Common;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault;
using Microsoft.Practices.ObjectBuilder;
using System.Windows;
using System.Windows.Forms.Integration;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
  public partial class PlanProjectTreeVaultPanel : System.Windows.Forms.UserControl, IPlanProjectTreeVaultPanel
  {
    public PlanProjectTreeVaultPanel()
    {
      InitializeComponent();
      SetDisplayColors();
      // These lines replace the designer's literal caption with the string resource.
      panelSummary.CaptionText = GlobalStrings.TreeVaultWidgetCaptionWithR;
      panelSummary.Text = GlobalStrings.TreeVaultWidgetCaptionWithR;
    }

    void IPlanProjectTreeVaultPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
    {
      // Only the DisplayColors flag triggers a repaint of the colours.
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

    private PlanProjectTreeVaultPresenter _presenter;
    [CreateNew]
    public PlanProjectTreeVaultPresenter Presenter
    {
      get
      {
        return _presenter;
      }
      set
      {
        _presenter = value;
        // The value must be non-null. The view is set first, then the widget receives the model.
        _presenter.View = this;
        _treeVaultWidget.DataContext = _presenter.GetModel();
      }
    }

    #region WPF Rendering issue mitigation    

    /// <summary>
    /// This handler is attached before Child is assigned in InitializeComponent, so it runs for the
    /// initial widget too.
    /// </summary>
    private void ElementHost_ChildChanged(object sender, ChildChangedEventArgs e)
    {
      var previousChild = e.PreviousChild as FrameworkElement;
      // Unhooking the old child keeps its Loaded event from reaching SetupChild after it has been
      // replaced.
      if (previousChild != null)
        previousChild.Loaded -= Child_Loaded;

      var child = ((ElementHost)sender).Child as FrameworkElement;
      if (child != null)
      {
        // Loaded does not fire again for an element that has already loaded.
        if (child.IsLoaded)
          SetupChild(child);
        else
          child.Loaded += Child_Loaded;
      }
    }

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
