using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FTM.Shared.Interfaces;
using WpfImage = System.Windows.Controls.Image;

namespace FTM.UI.Common.DoubleProgressDialog
{
    /// <summary>
    /// Where a button of the progress dialog sits.
    /// </summary>
    public enum CustomButtonAlignment
    {
        Left,
        Right
    }

    /// <summary>
    /// The buttons of a double progress dialog.
    /// </summary>
    public interface ICustomDoubleProgressDialogVM
    {
        void AddButton(string text, Action action, CustomButtonAlignment alignment);
    }

    /// <summary>
    /// A modal dialog with an overall and a step progress bar, open while a task runs.
    /// </summary>
    public interface ICustomDoubleProgressDialog
    {
        ICustomDoubleProgress Progress { get; }

        /// <summary>
        /// Shows the dialog until the task ends and returns the task.
        /// </summary>
        Task<bool> ShowDialogAndWaitTask(Task<bool> task);
    }

    /// <summary>
    /// The double progress dialog: a header, two captioned lines, the overall progress and the
    /// current step's progress, and buttons left and right. Progress may be reported from any
    /// thread.
    /// </summary>
    public class CustomDoubleProgressDialog : Window, ICustomDoubleProgressDialog, ICustomDoubleProgressDialogVM, ICustomDoubleProgress
    {
        private readonly WpfImage _image = new WpfImage { Width = 48, Height = 48, Margin = new Thickness(0, 0, 12, 0) };
        private readonly TextBlock _header = new TextBlock { FontWeight = FontWeights.Bold, FontSize = 14 };
        private readonly TextBlock _line1 = new TextBlock();
        private readonly TextBlock _line2 = new TextBlock();
        private readonly TextBlock _totalText = new TextBlock { Margin = new Thickness(0, 8, 0, 0) };
        private readonly ProgressBar _totalBar = new ProgressBar { Height = 16 };
        private readonly TextBlock _progressText = new TextBlock { Margin = new Thickness(0, 8, 0, 0) };
        private readonly ProgressBar _progressBar = new ProgressBar { Height = 16 };
        private readonly StackPanel _leftButtons = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly StackPanel _rightButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

        private string _boldText1, _regularText1, _boldText2, _regularText2;

        public CustomDoubleProgressDialog(string title)
        {
            Title = title;
            Width = 480;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            var texts = new StackPanel();
            texts.Children.Add(_header);
            texts.Children.Add(_line1);
            texts.Children.Add(_line2);
            var top = new DockPanel();
            DockPanel.SetDock(_image, Dock.Left);
            top.Children.Add(_image);
            top.Children.Add(texts);

            var buttons = new Grid { Margin = new Thickness(0, 12, 0, 0) };
            buttons.Children.Add(_leftButtons);
            buttons.Children.Add(_rightButtons);

            var content = new StackPanel { Margin = new Thickness(12) };
            content.Children.Add(top);
            content.Children.Add(_totalText);
            content.Children.Add(_totalBar);
            content.Children.Add(_progressText);
            content.Children.Add(_progressBar);
            content.Children.Add(buttons);
            Content = content;
        }

        public ImageSource Image
        {
            get { return _image.Source; }
            set { _image.Source = value; }
        }

        public ICustomDoubleProgress Progress
        {
            get { return this; }
        }

        public string HeaderText
        {
            get { return OnUi(() => _header.Text); }
            set { OnUi(() => _header.Text = value); }
        }

        public string BoldText1
        {
            get { return _boldText1; }
            set { _boldText1 = value; OnUi(() => _line1.Text = Line(_boldText1, _regularText1)); }
        }

        public string RegularText1
        {
            get { return _regularText1; }
            set { _regularText1 = value; OnUi(() => _line1.Text = Line(_boldText1, _regularText1)); }
        }

        public string BoldText2
        {
            get { return _boldText2; }
            set { _boldText2 = value; OnUi(() => _line2.Text = Line(_boldText2, _regularText2)); }
        }

        public string RegularText2
        {
            get { return _regularText2; }
            set { _regularText2 = value; OnUi(() => _line2.Text = Line(_boldText2, _regularText2)); }
        }

        public string TotalProgressText
        {
            get { return OnUi(() => _totalText.Text); }
            set { OnUi(() => _totalText.Text = value); }
        }

        public double TotalProgressValue
        {
            get { return OnUi(() => _totalBar.Value); }
            set { OnUi(() => _totalBar.Value = value); }
        }

        public double TotalProgressMax
        {
            get { return OnUi(() => _totalBar.Maximum); }
            set { OnUi(() => _totalBar.Maximum = value); }
        }

        public bool IsTotalProgressIndeterminate
        {
            get { return OnUi(() => _totalBar.IsIndeterminate); }
            set { OnUi(() => _totalBar.IsIndeterminate = value); }
        }

        public string ProgressText
        {
            get { return OnUi(() => _progressText.Text); }
            set { OnUi(() => _progressText.Text = value); }
        }

        public double ProgressValue
        {
            get { return OnUi(() => _progressBar.Value); }
            set { OnUi(() => _progressBar.Value = value); }
        }

        public double ProgressMax
        {
            get { return OnUi(() => _progressBar.Maximum); }
            set { OnUi(() => _progressBar.Maximum = value); }
        }

        public bool IsProgressIndeterminate
        {
            get { return OnUi(() => _progressBar.IsIndeterminate); }
            set { OnUi(() => _progressBar.IsIndeterminate = value); }
        }

        public void AddButton(string text, Action action, CustomButtonAlignment alignment)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(4, 0, 4, 0) };
            button.Click += (sender, e) => action?.Invoke();
            (alignment == CustomButtonAlignment.Left ? _leftButtons : _rightButtons).Children.Add(button);
        }

        /// <summary>
        /// The dialog closes itself when the task ends (at once if it already has).
        /// </summary>
        public Task<bool> ShowDialogAndWaitTask(Task<bool> task)
        {
            if (task == null || task.IsCompleted)
            {
                return task;
            }

            ContentRendered += (sender, e) =>
            {
                if (task.IsCompleted)
                {
                    Close();
                }
            };
            task.ContinueWith(t => Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsLoaded)
                {
                    Close();
                }
            })));
            ShowDialog();
            return task;
        }

        private static string Line(string bold, string regular)
        {
            return string.IsNullOrEmpty(bold) ? regular : bold + " " + regular;
        }

        private void OnUi(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        private T OnUi<T>(Func<T> func)
        {
            return Dispatcher.CheckAccess() ? func() : Dispatcher.Invoke(func);
        }
    }
}
