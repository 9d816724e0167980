/*
 * Declares the calls an invitation compose script host answers: app version, compose data in and
 * out, send readiness, media dialog and e-mail checks.
 */
using FTM.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    internal interface IComposeCallback : IInvokeScriptHost
    {
        string GetAppVersion();

        string getComposeData();

        void isReadyToSendInvitation(bool ready);

        string getChooseMediaDialog();

        void composeDataDidInit(string composeData, string ctx);

        void composeDataDidChange(string composeData, string ctx);

        bool isValidEmailForInvitation(string emailAddress);
    }
}
