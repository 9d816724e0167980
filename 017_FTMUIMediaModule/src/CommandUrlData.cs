/*
 * UrlData that carries an ICommand and a parameter for ButtonLink to copy onto a button.
 * DeferredLoader does that copy on the button's first Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FTM.UI.MediaModule;

public class CommandUrlData : UrlData{

    public ICommand Command { get; set; }

    public object CommandParameter { get; set; }

    public CommandUrlData() { }

    internal class DeferredLoader
    {
        private readonly Button _button;
        private readonly CommandUrlData _data;

        public DeferredLoader(Button button, CommandUrlData cmdData) {
            this._button = button;
            this._data = cmdData;
            button.Loaded += OnLoaded;
            }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            // Unsubscribing makes the copy happen once, so later reloads keep whatever command the
            // button then has.
            _button.Loaded -= OnLoaded;
            _button.Command = _data.Command;
            _button.CommandParameter = _data.CommandParameter;
            }
        }
    }
