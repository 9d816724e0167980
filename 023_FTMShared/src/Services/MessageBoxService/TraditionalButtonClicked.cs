/*
 * Handler for a button click; it receives the message box and the index of the clicked button.
 */
namespace FTM.Shared.Services.MessageBoxService {
    public delegate void ButtonInfoClicked(IMessageBox msgBox, int buttonIndex);
}
