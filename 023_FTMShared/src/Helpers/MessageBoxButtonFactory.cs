/*
 * Builds MessageBoxService.ButtonInfo objects whose click handlers wrap a caller's action. The
 * message box is disabled while the action runs and enabled again afterwards, even if the action
 * throws. The closing variants then close the box with the clicked button's index, unless it is
 * already closed. CreateClosingFirstButton instead closes first, runs the action afterwards and
 * disables nothing. Every method defaults to right alignment and accepts a null action.
 */
namespace FTM.Shared.Helpers
{
    public static class MessageBoxButtonFactory
    {
        public static Services.MessageBoxService.ButtonInfo CreateButton(string title, Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return new Services.MessageBoxService.ButtonInfo(title, alignment,
                    (msgBox, btnIndex)
                        =>
                    {
                        msgBox.Disable();
                        // The finally re-enables the box even when the action throws; the
                        // exception still reaches whoever invoked the handler.
                        try
                        {
                            action?.Invoke(msgBox, btnIndex);
                        }
                        finally
                        {
                            msgBox.Enable();
                        }
                    });
        }

        public static Services.MessageBoxService.ButtonInfo CreateClosingButton(string title,
            Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return new Services.MessageBoxService.ButtonInfo(title, alignment,
                    (msgBox, btnIndex)
                        =>
                    {
                        msgBox.Disable();
                        try
                        {
                            action?.Invoke(msgBox, btnIndex);
                        }
                        finally
                        {
                            msgBox.Enable();
                        }
                        // Reached only when the action returns normally; an exception from the
                        // action skips the close. The IsClosed check lets the action close the box
                        // itself without a second Close call.
                        if (!msgBox.IsClosed)
                        {
                            msgBox.Close(btnIndex);
                        }
                    });
        }


        /// <summary>
        /// Task-based variant: the box stays disabled until the awaited task finishes. Any
        /// exception from the task is swallowed, so the box is closed whether the task succeeds or
        /// fails.
        /// </summary>
        public static Services.MessageBoxService.ButtonInfo CreateClosingButton(string title,
            System.Func<System.Threading.Tasks.Task> task,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return new Services.MessageBoxService.ButtonInfo(title, alignment,
                async (msgBox, btnIndex) =>
                {
                    msgBox.Disable();
                    try
                    {
                        await task();
                    }
                    catch { }
                    finally
                    {
                        msgBox.Enable();
                    }
                    if (!msgBox.IsClosed)
                    {
                        msgBox.Close(btnIndex);
                    }
                });
        }

        public static Services.MessageBoxService.ButtonInfo CreateClosingFirstButton(string title,
            Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return new Services.MessageBoxService.ButtonInfo(title, alignment,
                    (msgBox, btnIndex)
                        =>
                    {
                        // The box is closed before the action runs, so the action finds it already
                        // closed, and no disable/enable step happens.
                        msgBox.Close(btnIndex);
                        action?.Invoke(msgBox, btnIndex);
                    });
        }
    }
}
