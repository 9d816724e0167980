/*
 * Supplies the sync-report provider with a log archive name, an assistance URL format and a
 * user-info store. It also persists the contact details typed into the report dialog. Loading
 * reads the saved sync-report values and falls back to the general registration info.
 */
using System.Collections.Generic;

namespace FTM.UI.Extra.Sync
{
    public class SyncReportSettings : ISyncReportSettings
    {
        private string _logZipFilename;
        private string _assistanceFormater;
        private IUserInfoDataManager _userInfoDataManager;

        public SyncReportSettings(string fileName, string assistanceFormater)
        {
            _logZipFilename = fileName;
            _assistanceFormater = assistanceFormater;
            _userInfoDataManager = new SyncReportUserInfoDataManager();
        }

        public string AssistanceFormater { get { return _assistanceFormater; }}

        public bool IsValid
        {
            get
            {
                // Valid only when a non-blank log file name was given; otherwise the provider
                // shows the cannot-create message.
                return !string.IsNullOrWhiteSpace(_logZipFilename);
            }
        }

        public string LogZipFilename
        {
            get
            {
                return _logZipFilename;
            }
        }

        public IUserInfoDataManager UserInfoDataManager
        {
            get
            {
                return _userInfoDataManager;
            }
        }
    }

    public class SyncReportUserInfoDataManager : IUserInfoDataManager
    {
        private const string kKeyEmail = "t_email";
        private const string kKeyFirstName = "t_firstname";
        private const string kKeyLastName = "t_lastname";

        public IUserInfo LoadUserInfo()
        {
            IUserInfo result = null;
            // Registration info is used only when nothing was loaded from the sync-report path. If
            // both are null, null is returned and the presenter keeps empty fields.
            var infoDictionary = InstallerLib.Registration.RegistrationTools.LoadUserInfo(InstallerLib.Registration.RegistrationTools.SyncReporInfoPath) ?? InstallerLib.Registration.RegistrationTools.GetRegistrationInfo();
            if (infoDictionary != null)
            {
                result = new UserInfo();
                // Missing keys leave the matching property null rather than failing.
                if (infoDictionary.ContainsKey(kKeyEmail))
                {
                    result.Email = infoDictionary[kKeyEmail];
                }
                if (infoDictionary.ContainsKey(kKeyFirstName))
                {
                    result.FirstName = infoDictionary[kKeyFirstName];
                }
                if (infoDictionary.ContainsKey(kKeyLastName))
                {
                    result.LastName = infoDictionary[kKeyLastName];
                }
            }
            return result;
        }

        public void SaveUserInfo(IUserInfo userInfo)
        {
            var infodictionary = new Dictionary<string, string>()
            {
                [kKeyEmail] = userInfo.Email,
                [kKeyFirstName] = userInfo.FirstName,
                [kKeyLastName] = userInfo.LastName
            };

            // Always writes all three keys to the sync-report path, so later loads prefer these
            // values over the registration info.
            InstallerLib.Registration.RegistrationTools.SaveUserInfo(infodictionary, InstallerLib.Registration.RegistrationTools.SyncReporInfoPath);
        }
    }
}
