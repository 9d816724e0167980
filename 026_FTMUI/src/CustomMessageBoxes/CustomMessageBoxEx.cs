/*
 * Implements IMessageBox on the CustomMessageBox window. The window links itself to any
 * DataContext that needs a message box and shows itself modally, returning the index of the button
 * that closed it. While work runs it can disable and re-enable its buttons and title-bar close
 * button. Each IMessageBox method runs directly on the window's dispatcher thread or when there is
 * no dispatcher, and otherwise marshals synchronously through Dispatcher.Invoke. The Closing
 * handler cancels unless the can-close flag is set, and Close(int?) sets that flag before closing.
 */
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using WindowCustomizer;

namespace FTM.UI.CustomMessageBoxes
{
  public partial class CustomMessageBox : IMessageBox
  {
    /// <summary>
    /// Stays null unless the box was closed through Close(int?); ShowDialog hands this value back.
    /// </summary>
    private int? _resultButtonIndex;
    public bool IsClosed { get; private set; }
    private Cursor _lastCursor = Cursors.Arrow;

    public CustomMessageBox(nint? owner = null)
    {
      InitializeComponent();
      // A null owner is passed on as zero.
      this.SetOwner(owner.GetValueOrDefault());
      this.HideIcon();
      this.Icon = null;

      // Covers a DataContext already in place after InitializeComponent; later replacements go
      // through the DataContextChanged handler.
      if (DataContext is IMessageBoxContextRequired context)
      {
        context.MessageBox = this;
      }

      DataContextChanged += CustomMessageBoxEx_DataContextChanged;
    }

    private void CustomMessageBoxEx_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Detaching the old context first means a view model removed from this window no longer
      // refers to it.
      if (e.OldValue is IMessageBoxContextRequired oldContext)
      {
        oldContext.MessageBox = null;
      }

      if (e.NewValue is IMessageBoxContextRequired context)
      {
        context.MessageBox = this;
      }
    }

    protected override void OnClosed(EventArgs e)
    {
      IsClosed = true;

      base.OnClosed(e);
    }

    void IMessageBox.Close(int? resultButtonIndex)
    {
      if (Dispatcher?.CheckAccess() ?? true)
      {
        Close(resultButtonIndex);
        return;
      }

      Dispatcher.Invoke((Action)(() => Close(resultButtonIndex)));
    }

    int? IMessageBox.ShowDialog()
    {
      if (Dispatcher?.CheckAccess() ?? true)
      {
        ShowDialog();
        return _resultButtonIndex;
      }

      int? res = null;
      Dispatcher.Invoke((Action)(() =>
      {
        ShowDialog();
        res = _resultButtonIndex;
      }));

      return res;
    }
    
    void IMessageBox.Disable()
    {
      if (Dispatcher?.CheckAccess() ?? true)
      {
        Disable();
        return;
      }

      Dispatcher.Invoke((Action)Disable);
    }

    void IMessageBox.Enable()
    {
      if (Dispatcher?.CheckAccess() ?? true)
      {
        Enable();
        return;
      }

      Dispatcher.Invoke((Action)Enable);
    }

    private void Disable()
    {
      // Saving the cursor lets Enable restore it; Enable without an earlier Disable restores the
      // Arrow cursor.
      _lastCursor = Cursor;

      Cursor = Cursors.Wait;

      (DataContext as IMessageBoxViewModel)?.Buttons?.DisableAll();

      Win32Utils.EnableCloseButtonInTitleBar(new WindowInteropHelper(this).Handle, false);
    }

    private void Enable()
    {
      Cursor = _lastCursor;

      (DataContext as IMessageBoxViewModel)?.Buttons?.EnableAll();

      Win32Utils.EnableCloseButtonInTitleBar(new WindowInteropHelper(this).Handle, true);
    }

    private void Close(int? resultButtonIndex)
    {
      // A Close after the window has closed is ignored, so the first result index is kept.
      if (IsClosed)
        return;

      // Without this flag Window_Closing would cancel the close.
      this.SetCanClose(true);
      _resultButtonIndex = resultButtonIndex;
      base.Close();
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (!this.GetCanClose())
      {
        e.Cancel = true;
      }
    }
  }
}
