namespace FTM.UI.Extra.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FTM.UI.Extra.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AboutTreeVault {
            get {
                return ResourceManager.GetString("AboutTreeVault", resourceCulture);
            }
        }
        
        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        public static string ActivateLaterDescriptionTV {
            get {
                return ResourceManager.GetString("ActivateLaterDescriptionTV", resourceCulture);
            }
        }
        
        public static string ActivateLaterTitle {
            get {
                return ResourceManager.GetString("ActivateLaterTitle", resourceCulture);
            }
        }
        
        public static string ActivateTreeVaultNow {
            get {
                return ResourceManager.GetString("ActivateTreeVaultNow", resourceCulture);
            }
        }
        
        public static string AllowUsername {
            get {
                return ResourceManager.GetString("AllowUsername", resourceCulture);
            }
        }
        
        public static string AllowUsernameNotWraped {
            get {
                return ResourceManager.GetString("AllowUsernameNotWraped", resourceCulture);
            }
        }
        
        public static string AlreadyHaveAccTV {
            get {
                return ResourceManager.GetString("AlreadyHaveAccTV", resourceCulture);
            }
        }
        
        public static string RallaNixText {
            get {
                return ResourceManager.GetString("RallaNixText", resourceCulture);
            }
        }
        
        public static string FenberaTMText {
            get {
                return ResourceManager.GetString("FenberaTMText", resourceCulture);
            }
        }
        
        public static string Australia {
            get {
                return ResourceManager.GetString("Australia", resourceCulture);
            }
        }
        
        public static string BasicSubscriptionMessage1 {
            get {
                return ResourceManager.GetString("BasicSubscriptionMessage1", resourceCulture);
            }
        }
        
        public static string BasicSubscriptionMessage3 {
            get {
                return ResourceManager.GetString("BasicSubscriptionMessage3", resourceCulture);
            }
        }
        
        public static string BasicSubscriptionSubscribeLaterMessage {
            get {
                return ResourceManager.GetString("BasicSubscriptionSubscribeLaterMessage", resourceCulture);
            }
        }
        
        public static string BasicSubscriptionTitle {
            get {
                return ResourceManager.GetString("BasicSubscriptionTitle", resourceCulture);
            }
        }
        
        public static string buttonCloseNoInternetConnTV {
            get {
                return ResourceManager.GetString("buttonCloseNoInternetConnTV", resourceCulture);
            }
        }
        
        public static string buttonRetryNoInternetConnTV {
            get {
                return ResourceManager.GetString("buttonRetryNoInternetConnTV", resourceCulture);
            }
        }
        
        public static string Canada {
            get {
                return ResourceManager.GetString("Canada", resourceCulture);
            }
        }
        
        public static string CheckBoxFreeLicenses {
            get {
                return ResourceManager.GetString("CheckBoxFreeLicenses", resourceCulture);
            }
        }
        
        public static string CheckBoxFreeNews {
            get {
                return ResourceManager.GetString("CheckBoxFreeNews", resourceCulture);
            }
        }
        
        public static string CheckBoxFreeUpdate {
            get {
                return ResourceManager.GetString("CheckBoxFreeUpdate", resourceCulture);
            }
        }
        
        public static string CheckBoxGarriVikNews {
            get {
                return ResourceManager.GetString("CheckBoxGarriVikNews", resourceCulture);
            }
        }
        
        public static string CheckBoxNewProduct {
            get {
                return ResourceManager.GetString("CheckBoxNewProduct", resourceCulture);
            }
        }
        
        public static string ComparePlans {
            get {
                return ResourceManager.GetString("ComparePlans", resourceCulture);
            }
        }
        
        public static string ConfdStatCaption {
            get {
                return ResourceManager.GetString("ConfdStatCaption", resourceCulture);
            }
        }
        
        public static string ConfdStatLine1 {
            get {
                return ResourceManager.GetString("ConfdStatLine1", resourceCulture);
            }
        }
        
        public static string ConfdStatLine2 {
            get {
                return ResourceManager.GetString("ConfdStatLine2", resourceCulture);
            }
        }
        
        public static string ConfdStatLine3 {
            get {
                return ResourceManager.GetString("ConfdStatLine3", resourceCulture);
            }
        }
        
        public static string ConfdStatLine4 {
            get {
                return ResourceManager.GetString("ConfdStatLine4", resourceCulture);
            }
        }
        
        public static string ConfidentialityStatement {
            get {
                return ResourceManager.GetString("ConfidentialityStatement", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string ConnectLaterDescriptionFenbera {
            get {
                return ResourceManager.GetString("ConnectLaterDescriptionFenbera", resourceCulture);
            }
        }
        
        public static string ConnectLaterDescriptionFS {
            get {
                return ResourceManager.GetString("ConnectLaterDescriptionFS", resourceCulture);
            }
        }
        
        public static string ConnectLaterTitle {
            get {
                return ResourceManager.GetString("ConnectLaterTitle", resourceCulture);
            }
        }
        
        public static string ConnectThisCopy {
            get {
                return ResourceManager.GetString("ConnectThisCopy", resourceCulture);
            }
        }
        
        public static string ConnectThisCopyAsTitle {
            get {
                return ResourceManager.GetString("ConnectThisCopyAsTitle", resourceCulture);
            }
        }
        
        public static string ConnectThisCopyFS {
            get {
                return ResourceManager.GetString("ConnectThisCopyFS", resourceCulture);
            }
        }
        
        public static string ConnectThisCopyTV {
            get {
                return ResourceManager.GetString("ConnectThisCopyTV", resourceCulture);
            }
        }
        
        public static string ConnectToTreeVaultStepHeaderText {
            get {
                return ResourceManager.GetString("ConnectToTreeVaultStepHeaderText", resourceCulture);
            }
        }
        
        public static string ConnectYourAccount {
            get {
                return ResourceManager.GetString("ConnectYourAccount", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string CoPilot48hCaption {
            get {
                return ResourceManager.GetString("CoPilot48hCaption", resourceCulture);
            }
        }
        
        public static string CoPilot48hText {
            get {
                return ResourceManager.GetString("CoPilot48hText", resourceCulture);
            }
        }
        
        public static string CoPilot48hText1 {
            get {
                return ResourceManager.GetString("CoPilot48hText1", resourceCulture);
            }
        }
        
        public static string CoPilot48hText2 {
            get {
                return ResourceManager.GetString("CoPilot48hText2", resourceCulture);
            }
        }
        
        public static string CoPilotDialogTitle {
            get {
                return ResourceManager.GetString("CoPilotDialogTitle", resourceCulture);
            }
        }
        
        public static string CoPilotDoneNavigationButtonText {
            get {
                return ResourceManager.GetString("CoPilotDoneNavigationButtonText", resourceCulture);
            }
        }
        
        public static string CoPilotDoneOkButtonText {
            get {
                return ResourceManager.GetString("CoPilotDoneOkButtonText", resourceCulture);
            }
        }
        
        public static string CoPilotFirstFlightCaption {
            get {
                return ResourceManager.GetString("CoPilotFirstFlightCaption", resourceCulture);
            }
        }
        
        public static string CoPilotFirstFlightText {
            get {
                return ResourceManager.GetString("CoPilotFirstFlightText", resourceCulture);
            }
        }
        
        public static string CoPilotFirstLaunchNavigationButtonText {
            get {
                return ResourceManager.GetString("CoPilotFirstLaunchNavigationButtonText", resourceCulture);
            }
        }
        
        public static string CoPilotFirstLaunchOkButtonText {
            get {
                return ResourceManager.GetString("CoPilotFirstLaunchOkButtonText", resourceCulture);
            }
        }
        
        public static string CoPilotTechAssistCaption {
            get {
                return ResourceManager.GetString("CoPilotTechAssistCaption", resourceCulture);
            }
        }
        
        public static string CoPilotTechAssistText {
            get {
                return ResourceManager.GetString("CoPilotTechAssistText", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string CountryState {
            get {
                return ResourceManager.GetString("CountryState", resourceCulture);
            }
        }
        
        public static string CreateAccount {
            get {
                return ResourceManager.GetString("CreateAccount", resourceCulture);
            }
        }
        
        public static string CreateAnAccount {
            get {
                return ResourceManager.GetString("CreateAnAccount", resourceCulture);
            }
        }
        
        public static string CreateFreeAccount {
            get {
                return ResourceManager.GetString("CreateFreeAccount", resourceCulture);
            }
        }
        
        public static string CreateFreeAccountButton {
            get {
                return ResourceManager.GetString("CreateFreeAccountButton", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string DontRegister {
            get {
                return ResourceManager.GetString("DontRegister", resourceCulture);
            }
        }
        
        public static string DontShowAgain {
            get {
                return ResourceManager.GetString("DontShowAgain", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EnterFirstNameMessage {
            get {
                return ResourceManager.GetString("EnterFirstNameMessage", resourceCulture);
            }
        }
        
        public static string EnterLastNameMessage {
            get {
                return ResourceManager.GetString("EnterLastNameMessage", resourceCulture);
            }
        }
        
        public static string ExploreTreeVaultCloudSrvs_Header {
            get {
                return ResourceManager.GetString("ExploreTreeVaultCloudSrvs_Header", resourceCulture);
            }
        }
        
        public static string ExploreTreeVaultCloudSrvs_Text {
            get {
                return ResourceManager.GetString("ExploreTreeVaultCloudSrvs_Text", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string Forgot {
            get {
                return ResourceManager.GetString("Forgot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FS_icon {
            get {
                object obj = ResourceManager.GetObject("FS_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FS_LoginTitle {
            get {
                return ResourceManager.GetString("FS_LoginTitle", resourceCulture);
            }
        }
        
        public static string FSAccountRemindLater {
            get {
                return ResourceManager.GetString("FSAccountRemindLater", resourceCulture);
            }
        }
        
        public static string FSAgreeWithText {
            get {
                return ResourceManager.GetString("FSAgreeWithText", resourceCulture);
            }
        }
        
        public static string FSCancelText {
            get {
                return ResourceManager.GetString("FSCancelText", resourceCulture);
            }
        }
        
        public static string FSConfStatementText {
            get {
                return ResourceManager.GetString("FSConfStatementText", resourceCulture);
            }
        }
        
        public static string FSConfStatementTitle {
            get {
                return ResourceManager.GetString("FSConfStatementTitle", resourceCulture);
            }
        }
        
        public static string FSCreateAccountTitle {
            get {
                return ResourceManager.GetString("FSCreateAccountTitle", resourceCulture);
            }
        }
        
        public static string FSForgotText {
            get {
                return ResourceManager.GetString("FSForgotText", resourceCulture);
            }
        }
        
        public static string FSLoginCreateAccount {
            get {
                return ResourceManager.GetString("FSLoginCreateAccount", resourceCulture);
            }
        }
        
        public static string FSLoginDontHaveAcc {
            get {
                return ResourceManager.GetString("FSLoginDontHaveAcc", resourceCulture);
            }
        }
        
        public static string FSLoginForgotPassword {
            get {
                return ResourceManager.GetString("FSLoginForgotPassword", resourceCulture);
            }
        }
        
        public static string FSLoginForgotUsername {
            get {
                return ResourceManager.GetString("FSLoginForgotUsername", resourceCulture);
            }
        }
        
        public static string FSLoginForgotYour {
            get {
                return ResourceManager.GetString("FSLoginForgotYour", resourceCulture);
            }
        }
        
        public static string FSLoginOr {
            get {
                return ResourceManager.GetString("FSLoginOr", resourceCulture);
            }
        }
        
        public static string FSLoginText {
            get {
                return ResourceManager.GetString("FSLoginText", resourceCulture);
            }
        }
        
        public static string FSLoginWindowTitle {
            get {
                return ResourceManager.GetString("FSLoginWindowTitle", resourceCulture);
            }
        }
        
        public static string FSRememberMe {
            get {
                return ResourceManager.GetString("FSRememberMe", resourceCulture);
            }
        }
        
        public static string FSStepHeaderText {
            get {
                return ResourceManager.GetString("FSStepHeaderText", resourceCulture);
            }
        }
        
        public static string FSTermsURL {
            get {
                return ResourceManager.GetString("FSTermsURL", resourceCulture);
            }
        }
        
        public static string FSTermsURLText {
            get {
                return ResourceManager.GetString("FSTermsURLText", resourceCulture);
            }
        }
        
        public static string FSUsername {
            get {
                return ResourceManager.GetString("FSUsername", resourceCulture);
            }
        }
        
        public static string FTM_Registration {
            get {
                return ResourceManager.GetString("FTM_Registration", resourceCulture);
            }
        }
        
        public static string FTMConnect_LinkText {
            get {
                return ResourceManager.GetString("FTMConnect_LinkText", resourceCulture);
            }
        }
        
        public static string FTMnotAssociated {
            get {
                return ResourceManager.GetString("FTMnotAssociated", resourceCulture);
            }
        }
        
        public static string Get14Days {
            get {
                return ResourceManager.GetString("Get14Days", resourceCulture);
            }
        }
        
        public static string GetAccount {
            get {
                return ResourceManager.GetString("GetAccount", resourceCulture);
            }
        }
        
        public static string GetMediaSubscriptionMessage {
            get {
                return ResourceManager.GetString("GetMediaSubscriptionMessage", resourceCulture);
            }
        }
        
        public static string GetMediaSubscriptionTitle {
            get {
                return ResourceManager.GetString("GetMediaSubscriptionTitle", resourceCulture);
            }
        }
        
        public static string GetMediaUpgradeMessage {
            get {
                return ResourceManager.GetString("GetMediaUpgradeMessage", resourceCulture);
            }
        }
        
        public static string GetStartedTV {
            get {
                return ResourceManager.GetString("GetStartedTV", resourceCulture);
            }
        }
        
        public static string GetStartedTVHeaderText {
            get {
                return ResourceManager.GetString("GetStartedTVHeaderText", resourceCulture);
            }
        }
        
        public static string GetStartedTVText {
            get {
                return ResourceManager.GetString("GetStartedTVText", resourceCulture);
            }
        }
        
        public static string GetTreeVaultAccount {
            get {
                return ResourceManager.GetString("GetTreeVaultAccount", resourceCulture);
            }
        }
        
        public static string GetTVAccountText {
            get {
                return ResourceManager.GetString("GetTVAccountText", resourceCulture);
            }
        }
        
        public static string IncorrectCountryMessage {
            get {
                return ResourceManager.GetString("IncorrectCountryMessage", resourceCulture);
            }
        }
        
        public static string IncorrectEmailMessage {
            get {
                return ResourceManager.GetString("IncorrectEmailMessage", resourceCulture);
            }
        }
        
        public static string IncorrectFirstNameMessage {
            get {
                return ResourceManager.GetString("IncorrectFirstNameMessage", resourceCulture);
            }
        }
        
        public static string IncorrectLastNameMessage {
            get {
                return ResourceManager.GetString("IncorrectLastNameMessage", resourceCulture);
            }
        }
        
        public static string IncorrectStateMessage {
            get {
                return ResourceManager.GetString("IncorrectStateMessage", resourceCulture);
            }
        }
        
        public static string Interested {
            get {
                return ResourceManager.GetString("Interested", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string LearnMoreButton {
            get {
                return ResourceManager.GetString("LearnMoreButton", resourceCulture);
            }
        }
        
        public static string LearnMoreEllipsis {
            get {
                return ResourceManager.GetString("LearnMoreEllipsis", resourceCulture);
            }
        }
        
        public static string LearnMoreText {
            get {
                return ResourceManager.GetString("LearnMoreText", resourceCulture);
            }
        }
        
        public static string LinkFreeTrial {
            get {
                return ResourceManager.GetString("LinkFreeTrial", resourceCulture);
            }
        }
        
        public static string LinkToDNACaption {
            get {
                return ResourceManager.GetString("LinkToDNACaption", resourceCulture);
            }
        }
        
        public static string LinkToDNAStep {
            get {
                return ResourceManager.GetString("LinkToDNAStep", resourceCulture);
            }
        }
        
        public static string LinkToDNAText1 {
            get {
                return ResourceManager.GetString("LinkToDNAText1", resourceCulture);
            }
        }
        
        public static string LinkToDNAText2 {
            get {
                return ResourceManager.GetString("LinkToDNAText2", resourceCulture);
            }
        }
        
        public static string LogInNow {
            get {
                return ResourceManager.GetString("LogInNow", resourceCulture);
            }
        }
        
        public static string LoginSmallGet14Days {
            get {
                return ResourceManager.GetString("LoginSmallGet14Days", resourceCulture);
            }
        }
        
        public static string LoginSmallTrialTitleNotWrapped {
            get {
                return ResourceManager.GetString("LoginSmallTrialTitleNotWrapped", resourceCulture);
            }
        }
        
        public static string LoginText {
            get {
                return ResourceManager.GetString("LoginText", resourceCulture);
            }
        }
        
        public static string LoginText_1 {
            get {
                return ResourceManager.GetString("LoginText_1", resourceCulture);
            }
        }
        
        public static string LoginText_2 {
            get {
                return ResourceManager.GetString("LoginText_2", resourceCulture);
            }
        }
        
        public static string LoginTitle {
            get {
                return ResourceManager.GetString("LoginTitle", resourceCulture);
            }
        }
        
        public static string NewZealand {
            get {
                return ResourceManager.GetString("NewZealand", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string NotConnectedCaption {
            get {
                return ResourceManager.GetString("NotConnectedCaption", resourceCulture);
            }
        }
        
        public static string NotConnectedMessage {
            get {
                return ResourceManager.GetString("NotConnectedMessage", resourceCulture);
            }
        }
        
        public static string NoThanksText {
            get {
                return ResourceManager.GetString("NoThanksText", resourceCulture);
            }
        }
        
        public static string NotIntrestedButtonTitle {
            get {
                return ResourceManager.GetString("NotIntrestedButtonTitle", resourceCulture);
            }
        }
        
        public static string NotNowButtonTitle {
            get {
                return ResourceManager.GetString("NotNowButtonTitle", resourceCulture);
            }
        }
        
        public static string OlderVersion {
            get {
                return ResourceManager.GetString("OlderVersion", resourceCulture);
            }
        }
        
        public static string OtherCountry {
            get {
                return ResourceManager.GetString("OtherCountry", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PlaceHolderOtherCountry {
            get {
                return ResourceManager.GetString("PlaceHolderOtherCountry", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string PrivacyStatement {
            get {
                return ResourceManager.GetString("PrivacyStatement", resourceCulture);
            }
        }
        
        public static string PrivacyStatementToolTip {
            get {
                return ResourceManager.GetString("PrivacyStatementToolTip", resourceCulture);
            }
        }
        
        public static string PrivacyStatementToolTipHeader {
            get {
                return ResourceManager.GetString("PrivacyStatementToolTipHeader", resourceCulture);
            }
        }
        
        public static string Province {
            get {
                return ResourceManager.GetString("Province", resourceCulture);
            }
        }
        
        public static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
        
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        public static string RegisterLater {
            get {
                return ResourceManager.GetString("RegisterLater", resourceCulture);
            }
        }
        
        public static string RegisterNow {
            get {
                return ResourceManager.GetString("RegisterNow", resourceCulture);
            }
        }
        
        public static string RegisterYourCopy {
            get {
                return ResourceManager.GetString("RegisterYourCopy", resourceCulture);
            }
        }
        
        public static string RegistrationAgreement {
            get {
                return ResourceManager.GetString("RegistrationAgreement", resourceCulture);
            }
        }
        
        public static string RegistrationText {
            get {
                return ResourceManager.GetString("RegistrationText", resourceCulture);
            }
        }
        
        public static string RememberPassword {
            get {
                return ResourceManager.GetString("RememberPassword", resourceCulture);
            }
        }
        
        public static string RemindMeLater {
            get {
                return ResourceManager.GetString("RemindMeLater", resourceCulture);
            }
        }
        
        public static string RemindMeLaterButtonTitle {
            get {
                return ResourceManager.GetString("RemindMeLaterButtonTitle", resourceCulture);
            }
        }
        
        public static string RemindMeLaterTitle {
            get {
                return ResourceManager.GetString("RemindMeLaterTitle", resourceCulture);
            }
        }
        
        public static string RemindMeLaterTV {
            get {
                return ResourceManager.GetString("RemindMeLaterTV", resourceCulture);
            }
        }
        
        public static string RequiredFields {
            get {
                return ResourceManager.GetString("RequiredFields", resourceCulture);
            }
        }
        
        public static string SelectCountryCbxCaption {
            get {
                return ResourceManager.GetString("SelectCountryCbxCaption", resourceCulture);
            }
        }
        
        public static string SelectPrivacyPolicy {
            get {
                return ResourceManager.GetString("SelectPrivacyPolicy", resourceCulture);
            }
        }
        
        public static string SelectStateCbxCaption {
            get {
                return ResourceManager.GetString("SelectStateCbxCaption", resourceCulture);
            }
        }
        
        public static string SelectVersionCbxCaption {
            get {
                return ResourceManager.GetString("SelectVersionCbxCaption", resourceCulture);
            }
        }
        
        public static string SelectVersionMessage {
            get {
                return ResourceManager.GetString("SelectVersionMessage", resourceCulture);
            }
        }
        
        public static string SignInTV {
            get {
                return ResourceManager.GetString("SignInTV", resourceCulture);
            }
        }
        
        public static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        
        public static string JALTALOR_PrivacyStatement_Header {
            get {
                return ResourceManager.GetString("JALTALOR_PrivacyStatement_Header", resourceCulture);
            }
        }
        
        public static string JALTALOR_PrivacyStatement_Text {
            get {
                return ResourceManager.GetString("JALTALOR_PrivacyStatement_Text", resourceCulture);
            }
        }
        
        public static string JALTALOR_PrivacyStatement_Text2 {
            get {
                return ResourceManager.GetString("JALTALOR_PrivacyStatement_Text2", resourceCulture);
            }
        }
        
        public static string JALTALOR_PrivacyStatement_Text3 {
            get {
                return ResourceManager.GetString("JALTALOR_PrivacyStatement_Text3", resourceCulture);
            }
        }
        
        public static string SoftwareGarriVik {
            get {
                return ResourceManager.GetString("SoftwareGarriVik", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string StayWithTreeVaultMessage {
            get {
                return ResourceManager.GetString("StayWithTreeVaultMessage", resourceCulture);
            }
        }
        
        public static string StayWithTreeVaultTitle {
            get {
                return ResourceManager.GetString("StayWithTreeVaultTitle", resourceCulture);
            }
        }
        
        public static string Step1 {
            get {
                return ResourceManager.GetString("Step1", resourceCulture);
            }
        }
        
        public static string Step3 {
            get {
                return ResourceManager.GetString("Step3", resourceCulture);
            }
        }
        
        public static string Step3Text {
            get {
                return ResourceManager.GetString("Step3Text", resourceCulture);
            }
        }
        
        public static string Step4 {
            get {
                return ResourceManager.GetString("Step4", resourceCulture);
            }
        }
        
        public static string Step4Text {
            get {
                return ResourceManager.GetString("Step4Text", resourceCulture);
            }
        }
        
        public static string Step5Text {
            get {
                return ResourceManager.GetString("Step5Text", resourceCulture);
            }
        }
        
        public static string StepFS {
            get {
                return ResourceManager.GetString("StepFS", resourceCulture);
            }
        }
        
        public static string StepFSLoginText {
            get {
                return ResourceManager.GetString("StepFSLoginText", resourceCulture);
            }
        }
        
        public static string StoreMyLoginInfo {
            get {
                return ResourceManager.GetString("StoreMyLoginInfo", resourceCulture);
            }
        }
        
        public static string Subscribe {
            get {
                return ResourceManager.GetString("Subscribe", resourceCulture);
            }
        }
        
        public static string SubscribeLaterMessage {
            get {
                return ResourceManager.GetString("SubscribeLaterMessage", resourceCulture);
            }
        }
        
        public static string SubscribeLaterTitle {
            get {
                return ResourceManager.GetString("SubscribeLaterTitle", resourceCulture);
            }
        }
        
        public static string SubscribeNow {
            get {
                return ResourceManager.GetString("SubscribeNow", resourceCulture);
            }
        }
        
        public static string SubscriptionsStartAt {
            get {
                return ResourceManager.GetString("SubscriptionsStartAt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SyncWarning {
            get {
                object obj = ResourceManager.GetObject("SyncWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string TrialExpiredMessage1 {
            get {
                return ResourceManager.GetString("TrialExpiredMessage1", resourceCulture);
            }
        }
        
        public static string TrialExpiredTitle {
            get {
                return ResourceManager.GetString("TrialExpiredTitle", resourceCulture);
            }
        }
        
        public static string TrialExpiresSoonMessage1 {
            get {
                return ResourceManager.GetString("TrialExpiresSoonMessage1", resourceCulture);
            }
        }
        
        public static string TrialExpiresSoonMessage3 {
            get {
                return ResourceManager.GetString("TrialExpiresSoonMessage3", resourceCulture);
            }
        }
        
        public static string TrialExpiresSoonTitle {
            get {
                return ResourceManager.GetString("TrialExpiresSoonTitle", resourceCulture);
            }
        }
        
        public static string TrialNoMediaMessage3 {
            get {
                return ResourceManager.GetString("TrialNoMediaMessage3", resourceCulture);
            }
        }
        
        public static string TrialNoMediaTitle {
            get {
                return ResourceManager.GetString("TrialNoMediaTitle", resourceCulture);
            }
        }
        
        public static string TrialNoMediaTitlePart1 {
            get {
                return ResourceManager.GetString("TrialNoMediaTitlePart1", resourceCulture);
            }
        }
        
        public static string TrialNoMediaTitlePart2 {
            get {
                return ResourceManager.GetString("TrialNoMediaTitlePart2", resourceCulture);
            }
        }
        
        public static string TrialTitle {
            get {
                return ResourceManager.GetString("TrialTitle", resourceCulture);
            }
        }
        
        public static string TryFenberaFree {
            get {
                return ResourceManager.GetString("TryFenberaFree", resourceCulture);
            }
        }
        
        public static string TVAccountRemindLater {
            get {
                return ResourceManager.GetString("TVAccountRemindLater", resourceCulture);
            }
        }
        
        public static string TVAfterCreateAccount_WhatNext1 {
            get {
                return ResourceManager.GetString("TVAfterCreateAccount_WhatNext1", resourceCulture);
            }
        }
        
        public static string TVAfterCreateAccount_WhatNext2 {
            get {
                return ResourceManager.GetString("TVAfterCreateAccount_WhatNext2", resourceCulture);
            }
        }
        
        public static string TVAfterCreateAccountHeaderPart1 {
            get {
                return ResourceManager.GetString("TVAfterCreateAccountHeaderPart1", resourceCulture);
            }
        }
        
        public static string TVAfterCreateAccountHeaderPart2 {
            get {
                return ResourceManager.GetString("TVAfterCreateAccountHeaderPart2", resourceCulture);
            }
        }
        
        public static string TVCreateYourAntenaTree_Header {
            get {
                return ResourceManager.GetString("TVCreateYourAntenaTree_Header", resourceCulture);
            }
        }
        
        public static string TVCreateYourAntenaTree_TextAfterLink {
            get {
                return ResourceManager.GetString("TVCreateYourAntenaTree_TextAfterLink", resourceCulture);
            }
        }
        
        public static string TVCreateYourAntenaTree_TextBeforeLink {
            get {
                return ResourceManager.GetString("TVCreateYourAntenaTree_TextBeforeLink", resourceCulture);
            }
        }
        
        public static string TVLoginStep {
            get {
                return ResourceManager.GetString("TVLoginStep", resourceCulture);
            }
        }
        
        public static string TVLoginStepHeaderText {
            get {
                return ResourceManager.GetString("TVLoginStepHeaderText", resourceCulture);
            }
        }
        
        public static string TVLoginStepTextPart1 {
            get {
                return ResourceManager.GetString("TVLoginStepTextPart1", resourceCulture);
            }
        }
        
        public static string TVLoginStepTextPart2 {
            get {
                return ResourceManager.GetString("TVLoginStepTextPart2", resourceCulture);
            }
        }
        
        public static string TVLoginStepTroubles {
            get {
                return ResourceManager.GetString("TVLoginStepTroubles", resourceCulture);
            }
        }
        
        public static string TVRegistration_title {
            get {
                return ResourceManager.GetString("TVRegistration_title", resourceCulture);
            }
        }
        
        public static string TVRegistrationTitle {
            get {
                return ResourceManager.GetString("TVRegistrationTitle", resourceCulture);
            }
        }
        
        public static string TVStep {
            get {
                return ResourceManager.GetString("TVStep", resourceCulture);
            }
        }
        
        public static string TVStepText {
            get {
                return ResourceManager.GetString("TVStepText", resourceCulture);
            }
        }
        
        public static string TypeOtherCountry {
            get {
                return ResourceManager.GetString("TypeOtherCountry", resourceCulture);
            }
        }
        
        public static string UKpart {
            get {
                return ResourceManager.GetString("UKpart", resourceCulture);
            }
        }
        
        public static string UnitedKingdom {
            get {
                return ResourceManager.GetString("UnitedKingdom", resourceCulture);
            }
        }
        
        public static string UnitedStates {
            get {
                return ResourceManager.GetString("UnitedStates", resourceCulture);
            }
        }
        
        public static string Upgrade {
            get {
                return ResourceManager.GetString("Upgrade", resourceCulture);
            }
        }
        
        public static string UpgradeLaterTitle {
            get {
                return ResourceManager.GetString("UpgradeLaterTitle", resourceCulture);
            }
        }
        
        public static string UpgradingFromOldVersion {
            get {
                return ResourceManager.GetString("UpgradingFromOldVersion", resourceCulture);
            }
        }
        
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string WantAssociate {
            get {
                return ResourceManager.GetString("WantAssociate", resourceCulture);
            }
        }
        
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string WelcomeTV2StepFourHeader {
            get {
                return ResourceManager.GetString("WelcomeTV2StepFourHeader", resourceCulture);
            }
        }
        
        public static string WelcomeTV2StepFourText {
            get {
                return ResourceManager.GetString("WelcomeTV2StepFourText", resourceCulture);
            }
        }
        
        public static string WelcomeTV2StepThreeHeader {
            get {
                return ResourceManager.GetString("WelcomeTV2StepThreeHeader", resourceCulture);
            }
        }
        
        public static string WelcomeTV2StepThreeText {
            get {
                return ResourceManager.GetString("WelcomeTV2StepThreeText", resourceCulture);
            }
        }
        
        public static string WelcomeTV2StepTwoHeader {
            get {
                return ResourceManager.GetString("WelcomeTV2StepTwoHeader", resourceCulture);
            }
        }
        
        public static string WelcomeTV2StepTwoText {
            get {
                return ResourceManager.GetString("WelcomeTV2StepTwoText", resourceCulture);
            }
        }
        
        public static string WelcomeTV2Title {
            get {
                return ResourceManager.GetString("WelcomeTV2Title", resourceCulture);
            }
        }
    }
}
