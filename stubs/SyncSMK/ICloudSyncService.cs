// Stands in for the cloud-sync client's service interface (the online tree backup), a web service
// that can't be had.
using System;

namespace Sync.SMK
{
    public interface ICloudSyncService
    {
        bool IsLoggedIn { get; }

        event EventHandler<LoginStateChangedArgs> LoginStateChanged;
    }

    public class LoginStateChangedArgs : EventArgs
    {
        public LoginStateChangedArgs(bool isLoggedIn)
        {
            IsLoggedIn = isLoggedIn;
        }

        public bool IsLoggedIn { get; private set; }
    }
}
