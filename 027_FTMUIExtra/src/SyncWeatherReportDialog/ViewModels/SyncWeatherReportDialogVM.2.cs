/*
 * Backs the weather report dialog with its title, address, optional HTML content and an ordered
 * list of button view models. Each property raises a change notification only on a real change.
 * The constructor turns each template tuple (caption, action, close-after-action flag) into a
 * DialogButtonVM. The button at position defaultButtonIndex is marked as default, and the one at
 * cancelButtonIndex as cancel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FTM.UI.Extra.SyncWeatherReportDialog.ViewModels
{
    class SyncWeatherReportDialogVM : BaseVM
    {
        private string _windowTitle;
        private Uri _url;
        private ObservableCollection<DialogButtonVM> _buttons;
        private string _documentContent;

        public string WindowTitle
        {
            get => _windowTitle;
            set
            {
                if (_windowTitle == value) return;
                _windowTitle = value;
                RaisePropertyChanged(nameof(WindowTitle));
            }
        }

        public Uri Url
        {
            get => _url;
            set
            {
                if (_url == value) return;
                _url = value;
                RaisePropertyChanged(nameof(Url));
            }
        }

        public string DocumentContent
        {
            get => _documentContent;
            set
            {
                if (_documentContent == value) return;
                _documentContent = value;
                RaisePropertyChanged(nameof(DocumentContent));
            }
        }

        public ObservableCollection<DialogButtonVM> Buttons
        {
            get => _buttons;
            set
            {
                if (_buttons == value) return;
                _buttons = value;
                RaisePropertyChanged(nameof(Buttons));
            }
        }

        /// <summary>
        /// An index outside the template range, such as -1, leaves no button with that role. Equal
        /// indices make one button both default and cancel.
        /// </summary>
        internal SyncWeatherReportDialogVM(string windowTitle, Uri url, string documentContent, IEnumerable<Tuple<string, Action, bool>> buttonTemplates, int defaultButtonIndex, int cancelButtonIndex)
        {
            WindowTitle = windowTitle;
            Url = url;
            // The collection must exist before the loop below adds to it.
            Buttons = new ObservableCollection<DialogButtonVM>();
            DocumentContent = documentContent;

            var buttonIndex = 0;
            foreach (var button in buttonTemplates)
            {
                // With three templates, defaultButtonIndex 0 and cancelButtonIndex 2, the first
                // button is default, the last is cancel and the middle one is neither.
                var buttonVM = new DialogButtonVM(button.Item1, button.Item2, button.Item3, buttonIndex == defaultButtonIndex, buttonIndex == cancelButtonIndex);
                Buttons.Add(buttonVM);
                buttonIndex++;
            }
        }
    }
}
