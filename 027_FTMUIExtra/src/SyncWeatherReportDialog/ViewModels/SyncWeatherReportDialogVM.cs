/*
 * Holds what the weather report dialog binds to: the window title, the address, optional inline
 * document text and the list of buttons. The constructor turns each template of caption, action
 * and close flag into a DialogButtonVM, marking the default and cancel buttons by their position
 * in the sequence. Setters raise change notifications only when the value differs, and the view
 * later writes Url back when a page is loaded.
 */
using FTM.Shared.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FTM.UI.Extra.SyncWeatherReportDialog.ViewModels
{
    internal class SyncWeatherReportDialogVM : ViewModelBase
    {
        private string _windowTitle;
        private Uri _url;
        private ObservableCollection<DialogButtonVM> _buttons;
        private string _documentContent;
        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
            set
            {
                if (_windowTitle == value)
                {
                    return;
                }
                _windowTitle = value;
                RaisePropertyChanged(nameof(WindowTitle));
            }
        }
        public Uri Url
        {
            get
            {
                return _url;
            }
            set
            {
                // Uri overloads ==, so two Uri objects with the same address count as equal and
                // raise no notification.
                if (_url == value)
                {
                    return;
                }
                _url = value;
                RaisePropertyChanged(nameof(Url));
            }
        }
        public string DocumentContent
        {
            get
            {
                return _documentContent;
            }
            set
            {
                if (_documentContent == value)
                {
                    return;
                }
                _documentContent = value;
                RaisePropertyChanged(nameof(DocumentContent));
            }
        }
        public ObservableCollection<DialogButtonVM> Buttons
        {
            get
            {
                return _buttons;
            }
            set
            {
                if (_buttons == value)
                {
                    return;
                }
                _buttons = value;
                RaisePropertyChanged(nameof(Buttons));
            }
        }


        internal SyncWeatherReportDialogVM(string windowTitle, Uri url, string documentContent, IEnumerable<Tuple<string, Action, bool>> buttonTemplates, int defaultButtonIndex, int cancelButtonIndex)
        {
            WindowTitle = windowTitle;
            Url = url;
            // The collection must exist before the loop adds to it; assigning through the setter
            // also notifies bindings of the new list.
            Buttons = new ObservableCollection<DialogButtonVM>();
            DocumentContent = documentContent;
            // Position counter matched against both indices. Example: three templates with
            // defaultButtonIndex 0 and cancelButtonIndex 2 make the first button default and the
            // third cancel; an index such as -1 or one past the end marks no button, and equal
            // indices make one button both.
            int i = 0;
            foreach (var buttonTemplate in buttonTemplates)
            {
                var button = new DialogButtonVM(buttonTemplate.Item1, buttonTemplate.Item2,
                    buttonTemplate.Item3, i == defaultButtonIndex, i == cancelButtonIndex);

                Buttons.Add(button);
                i++;
            }
        }
    }
}
