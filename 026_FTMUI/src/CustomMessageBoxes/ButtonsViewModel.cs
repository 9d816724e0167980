/*
 * Builds and holds the button view models for one message box, split into left and right groups,
 * and decides which button acts as cancel and which as default. Nothing is built at construction.
 * Assigning the MessageBox property creates one ButtonViewModel per ButtonInfo, in input order,
 * then marks the cancel and default buttons. The chosen ButtonInfo objects replace the
 * constructor's choices and are exposed through IMessageBoxButtonsViewModel together with
 * DisableAll and EnableAll.
 */
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace FTM.UI.CustomMessageBoxes
{
  public class ButtonsViewModel : ViewModelBase, IMessageBoxButtonsViewModel, IMessageBoxContextRequired
  {
    private readonly IEnumerable<ButtonInfo> _buttons;
    /// <summary>
    /// Starts as the caller's choice, which may be null, and is overwritten with the chosen button
    /// each time MessageBox is set.
    /// </summary>
    private ButtonInfo _cancelButton;
    private ButtonInfo _defaultButton;
    private IMessageBox _messageBox;
    private IEnumerable<ButtonViewModel> _leftButtons;
    private IEnumerable<ButtonViewModel> _rightButtons;

    public ButtonsViewModel(IEnumerable<ButtonInfo> buttons, ButtonInfo cancelButton = null, ButtonInfo defaultButton = null)
    {
      _buttons = buttons ?? throw new ArgumentNullException(nameof(buttons));
      _cancelButton = cancelButton;
      _defaultButton = defaultButton;
    }

    public IMessageBox MessageBox
    {
      get { return _messageBox; }
      set
      {
        _messageBox = value;

        var lefts = new List<ButtonViewModel>();
        var rights = new List<ButtonViewModel>();

        // Setting MessageBox to null leaves both groups empty, so cancel and default both end up
        // null.
        if (_messageBox != null)
        {
          int index = 0;
          foreach (var button in _buttons)
          {
            // The index counts across both groups, so buttons A (Left), B (Right), C (Right) get
            // indexes 0, 1, 2 whatever their side.
            var viewModel = new ButtonViewModel(_messageBox, index++, button);

            switch (button.Alignment)
            {
              case ButtonInfo.HorizontalAlignment.Left:
                lefts.Add(viewModel);
                break;
              case ButtonInfo.HorizontalAlignment.Right:
                rights.Add(viewModel);
                break;
              // Only Left and Right are placed; any other alignment throws
              // ArgumentOutOfRangeException.
              default:
                throw new ArgumentOutOfRangeException();
            }
          }
        }

        LeftButtons = lefts;
        RightButtons = rights;

        // Left buttons come first in this list, so "last" below means the last right-hand button
        // whenever any exist.
        var allModels = LeftButtons.Concat(RightButtons).ToList();
        // A lone button gets no cancel role unless a cancel button was named; with two or more
        // buttons, one is always marked.
        if (allModels.Count > 1 || _cancelButton != null)
        {
          _cancelButton = InitCancelButton(allModels, _cancelButton);
        }

        _defaultButton = InitDefaultButton(allModels, _defaultButton);
      }
    }

    /// <summary>
    /// Marks the view model whose Info equals (==) the requested button, or the last button when
    /// none was requested or it is not in the list; returns the marked ButtonInfo, or null for an
    /// empty list.
    /// </summary>
    private static ButtonInfo InitCancelButton(IList<ButtonViewModel> allButtons, ButtonInfo cancelButton)
    {
      ButtonViewModel cancelViewModel = null;

      if (cancelButton != null)
      {
        cancelViewModel = allButtons.FirstOrDefault(x => x.Info == cancelButton);
      }

      if (cancelViewModel == null)
      {
        cancelViewModel = allButtons.LastOrDefault();
      }

      if (cancelViewModel != null)
      {
        cancelViewModel.IsCancel = true;
      }

      return cancelViewModel?.Info;
    }

    private static ButtonInfo InitDefaultButton(IList<ButtonViewModel> allButtons, ButtonInfo defaultButton)
    {
      ButtonViewModel defaultViewModel = null;

      if (defaultButton != null)
      {
        defaultViewModel = allButtons.FirstOrDefault(x => x.Info == defaultButton);
      }

      if (defaultViewModel == null)
      {
        // Fallback is the second-to-last button, or the only one: for A, B, C the reversed order
        // is C, B, A and skipping one gives B. LINQ Reverse leaves the list itself in its order.
        int skips = allButtons.Count > 1 ? 1 : 0;
        defaultViewModel = allButtons.Reverse().Skip(skips).FirstOrDefault();
      }

      if (defaultViewModel != null)
      {
        defaultViewModel.IsDefault = true;
      }

      return defaultViewModel?.Info;
    }

    public IEnumerable<ButtonViewModel> LeftButtons
    {
      get { return _leftButtons; }
      private set
      {
        _leftButtons = value;
        RaisePropertyChanged(nameof(LeftButtons));
      }
    }

    public IEnumerable<ButtonViewModel> RightButtons
    {
      get { return _rightButtons; }
      private set
      {
        _rightButtons = value;
        RaisePropertyChanged(nameof(RightButtons));
      }
    }

    /// <summary>
    /// Call only after MessageBox has been set; until then LeftButtons and RightButtons are null.
    /// </summary>
    void IMessageBoxButtonsViewModel.DisableAll()
    {
      foreach (var button in LeftButtons.Concat(RightButtons))
      {
        button.IsEnabled = false;
      }
    }

    void IMessageBoxButtonsViewModel.EnableAll()
    {
      foreach (var button in LeftButtons.Concat(RightButtons))
      {
        button.IsEnabled = true;
      }
    }

    IEnumerable<ButtonInfo> IMessageBoxButtonsViewModel.Buttons => _buttons;

    ButtonInfo IMessageBoxButtonsViewModel.DefaultButton => _defaultButton;

    ButtonInfo IMessageBoxButtonsViewModel.CancelButton => _cancelButton;
  }
}
