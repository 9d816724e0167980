using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// Shows message box view models as WinForms dialogs: the title, the texts of the content
    /// (header, message, details) and one button per ButtonInfo, left to right. A click calls the
    /// button's Clicked with the button's index; a button without Clicked closes the box with
    /// its index.
    /// </summary>
    public class FTMMessageBoxService : IFTMMessageBoxService
    {
        public IMessageBox CreateMessageBox(IMessageBoxViewModel viewModel)
        {
            return CreateMessageBox(viewModel, IntPtr.Zero);
        }

        public IMessageBox CreateMessageBox(IMessageBoxViewModel viewModel, IntPtr ownerHandle)
        {
            List<string> texts = new List<string>();
            MessageBoxIcon icon = MessageBoxIcon.None;
            CollectTexts(viewModel.Content, texts, ref icon);
            var box = new FormMessageBox(viewModel.Title, texts, icon, viewModel.Buttons.Buttons.ToList(),
                viewModel.Buttons.DefaultButton, viewModel.Buttons.CancelButton, viewModel.CanClose, ownerHandle);
            viewModel.MessageBox = box;
            viewModel.Buttons.MessageBox = box;
            return box;
        }

        public IMessageBox CreateStandardDialog(string title, string messageText, string detailedText, FTM.Shared.Services.MessageBoxService.Image image,
            IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, IntPtr ownerHandle)
        {
            return new FormMessageBox(title, new List<string> { messageText, detailedText }, ToIcon(image),
                leftToRightButtons.ToList(), defaultButton, null, true, ownerHandle);
        }

        public IMessageBox CreateStandardDialogFormatedDetails(string title, string messageText, string formatDetailedText, string[] formatDetailedValues,
            FTM.Shared.Services.MessageBoxService.Image image, IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, ButtonInfo cancelButton, IntPtr ownerHandle)
        {
            string details = formatDetailedValues == null ? formatDetailedText : string.Format(formatDetailedText, formatDetailedValues);
            return new FormMessageBox(title, new List<string> { messageText, details }, ToIcon(image),
                leftToRightButtons.ToList(), defaultButton, cancelButton, true, ownerHandle);
        }

        private static void CollectTexts(IMessageBoxContentViewModel content, List<string> texts, ref MessageBoxIcon icon)
        {
            if (content is IMessageBoxHeaderedContentViewModel headered)
            {
                texts.Add(headered.HeaderText);
                texts.Add(headered.MessageText?.Text);
            }
            if (content is IMessageBoxImageContentViewModel imageContent)
            {
                if (icon == MessageBoxIcon.None)
                    icon = ToIcon(imageContent.Image);
                if (content is IMessageBoxSimpleContentViewModel simple)
                {
                    texts.Add(simple.MessageText);
                    texts.Add(simple.DetailedText);
                    CollectTexts(simple.Footer, texts, ref icon);
                }
                CollectTexts(imageContent.Content, texts, ref icon);
            }
        }

        private static MessageBoxIcon ToIcon(FTM.Shared.Services.MessageBoxService.Image image)
        {
            switch (image)
            {
                case FTM.Shared.Services.MessageBoxService.Image.Hand:
                case FTM.Shared.Services.MessageBoxService.Image.Stop:
                case FTM.Shared.Services.MessageBoxService.Image.Error:
                    return MessageBoxIcon.Error;
                case FTM.Shared.Services.MessageBoxService.Image.Question:
                    return MessageBoxIcon.Question;
                case FTM.Shared.Services.MessageBoxService.Image.Exclamation:
                case FTM.Shared.Services.MessageBoxService.Image.Warning:
                case FTM.Shared.Services.MessageBoxService.Image.TreeVaultAlert:
                case FTM.Shared.Services.MessageBoxService.Image.FenberaSyncWarning:
                    return MessageBoxIcon.Warning;
                case FTM.Shared.Services.MessageBoxService.Image.None:
                    return MessageBoxIcon.None;
                default:
                    return MessageBoxIcon.Information;
            }
        }

        private class FormMessageBox : Form, IMessageBox
        {
            private readonly IntPtr _ownerHandle;
            private readonly List<Button> _buttons = new List<Button>();
            private int? _result;
            private bool _closed;

            public FormMessageBox(string title, List<string> texts, MessageBoxIcon icon, List<ButtonInfo> buttons,
                ButtonInfo defaultButton, ButtonInfo cancelButton, bool canClose, IntPtr ownerHandle)
            {
                _ownerHandle = ownerHandle;
                Text = title ?? string.Empty;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = ShowInTaskbar = false;
                ControlBox = canClose;
                StartPosition = FormStartPosition.CenterParent;
                var label = new Label
                {
                    Name = "lblMessage",
                    Location = new Point(icon == MessageBoxIcon.None ? 12 : 56, 12),
                    MaximumSize = new Size(400, 0),
                    AutoSize = true,
                    Text = string.Join(Environment.NewLine + Environment.NewLine, texts.Where(t => !string.IsNullOrEmpty(t)))
                };
                Controls.Add(label);
                if (icon != MessageBoxIcon.None)
                    Controls.Add(new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), Image = IconFor(icon).ToBitmap() });
                int top = Math.Max(label.PreferredSize.Height, 32) + 24;
                int left = 12;
                for (int i = 0; i < buttons.Count; i++)
                {
                    ButtonInfo info = buttons[i];
                    int index = i;
                    var button = new Button { Text = info.Title, Location = new Point(left, top), AutoSize = true, MinimumSize = new Size(75, 23) };
                    button.Click += (s, e) =>
                    {
                        if (info.Clicked != null)
                            info.Clicked(this, index);
                        else
                            Close(index);
                    };
                    Controls.Add(button);
                    _buttons.Add(button);
                    left += button.PreferredSize.Width + 6;
                    if (info == defaultButton)
                        AcceptButton = button;
                    if (info == cancelButton)
                        CancelButton = button;
                }
                ClientSize = new Size(Math.Max(label.Right, left) + 12, top + 35);
                FormClosed += (s, e) =>
                {
                    _closed = true;
                    Closed?.Invoke(this, EventArgs.Empty);
                };
            }

            private static Icon IconFor(MessageBoxIcon icon)
            {
                switch (icon)
                {
                    case MessageBoxIcon.Error: return SystemIcons.Error;
                    case MessageBoxIcon.Question: return SystemIcons.Question;
                    case MessageBoxIcon.Warning: return SystemIcons.Warning;
                    default: return SystemIcons.Information;
                }
            }

            public new event EventHandler Closed;

            public bool IsClosed
            {
                get { return _closed; }
            }

            public new int? ShowDialog()
            {
                if (_ownerHandle != IntPtr.Zero)
                    base.ShowDialog(new OwnerWindow(_ownerHandle));
                else
                    base.ShowDialog(Form.ActiveForm);
                return _result;
            }

            public new void Show()
            {
                base.Show();
            }

            public void Close(int? resultButtonIndex)
            {
                _result = resultButtonIndex;
                Close();
            }

            public new bool Activate()
            {
                if (_closed)
                    return false;
                base.Activate();
                return true;
            }

            public void Disable()
            {
                _buttons.ForEach(b => b.Enabled = false);
            }

            public void Enable()
            {
                _buttons.ForEach(b => b.Enabled = true);
            }

            private class OwnerWindow : IWin32Window
            {
                public OwnerWindow(IntPtr handle)
                {
                    Handle = handle;
                }

                public IntPtr Handle { get; }
            }
        }
    }
}
