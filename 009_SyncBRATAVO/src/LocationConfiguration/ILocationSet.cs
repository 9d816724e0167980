using System;

namespace TaldaTor.Shared.LocationConfiguration
{
	/// <summary>
	/// The program's web addresses for one culture: each property or Get method returns the
	/// configured address for its key, with the method's arguments filled into its placeholders.
	/// </summary>
	public interface ILocationSet
	{
		Uri FamilyChartMastersWebPageURL { get; }
		Uri FenberaTreesURL { get; }
		Uri TreeVaultTreeSharingURL { get; }
		Uri TreeVaultTreeSharingStageURL { get; }
		Uri MissingTreeTroubleshootingURL { get; }
		Uri RegistrationFamilySearchWebPageURL { get; }
		Uri ReportABugURL { get; }
		Uri CopilotFeedbackURL { get; }
		Uri FenberaForgetPasswordURL { get; }
		Uri NoInternetConnectionTroubleshootingURL { get; }
		Uri OnlineMapTermsURL { get; }
		Uri FenberaRecentActivityURL { get; }
		Uri TreeVaultSignUpPath { get; }
		Uri TreeVaultRegistrationPath { get; }
		Uri FenberaCommunityURL { get; }
		Uri FenberaURL { get; }
		Uri OnlineMapPrivacyURL { get; }
		Uri FenberaConnectActivityURL { get; }
		Uri JewishGenSearchProviderURL { get; }
		Uri FenberaAccountURL { get; }
		Uri RegistrationFSLearnMoreWebPageURL { get; }
		Uri MyHeritageSearchProviderURL { get; }
		Uri TreeVaultAssistanceURL { get; }
		Uri FindAGraveSearchProviderURL { get; }
		Uri TreeVaultTermsURL { get; }
		Uri FenberaMessageBoardsURL { get; }
		Uri RegistrationFSForgetUsernameWebPageURL { get; }
		Uri FenberaMessagesURL { get; }
		Uri TreeVaultWelcomePath { get; }
		Uri TreeVaultWelcomeTreeVaultURL { get; }
		Uri RegistrationFSForgetPasswordWebPageURL { get; }
		Uri TreeVaultLearnMorePath { get; }
		Uri GarrivikURL { get; }
		Uri GarrivikPrivacyPolicyURL { get; }
		Uri BingMapsURL { get; }
		Uri RallaNixURL { get; }
		Uri RallaNixOrderURL { get; }
		Uri RallaNixSecureTestsURL { get; }
		Uri GoogleHostnameURL { get; }
		Uri GoogleSearchPath { get; }
		Uri YahooSearchURL { get; }
		Uri TVCompanionGuideWinURL { get; }
		Uri CompanionGuideWinURL { get; }
		Uri CompanionGuideGoToStoreURL { get; }
		Uri OnlineTrainingTutorialsURL { get; }
		Uri TreeVaultHistoricalWeatherURL { get; }
		Uri FenberaOffers { get; }
		Uri TreeVaultConnectURL { get; }
		Uri FamilySearchPrivacyURL { get; }
		Uri FamilyTreeMakerPrivacyStatementURL { get; }
		Uri FamilyTreeMakerTrialLinkURL { get; }
		Uri FamilyTreeMakerDiagnosticTestURL { get; }
		Uri TreeVaultLearnMoreAboutSubscripton { get; }
		Uri TreeVaultNOKCannotLoginLiveChat { get; }
		Uri TreeVaultNOKCannotLoginGetAssistance { get; }
		Uri TreeVaultDownloadFamousTreesURL { get; }
		Uri TreeVaultComposeEmailWebApp { get; }
		Uri CopilotURL { get; }
		Uri CopilotStageURL { get; }
		Uri CopilotQAURL { get; }
		Uri LearnMoreConnectWSURL { get; }
		Uri TreeVaultVerify { get; }
		Uri LearnMoreConnectNoContactsURL { get; }
		Uri GetTreeVaultTipsConnectWSDevURL(string page);
		Uri GetTreeVaultTipsConnectWSStageURL(string page);
		Uri GetTreeVaultTipsConnectWSQaURL(string page);
		Uri GetTreeVaultTipsConnectWSProdURL(string page);
		Uri GetGetMediaURL(string collection, string media);
		Uri GetFenberaURLForTree(string tree);
		Uri GetApplicationAutoUpdatePatchInfoURL(string majorVersion, string minorVersion);
		Uri GetApplicationPatchInfoURL(string majorVersion, string minorVersion);
		Uri GetOnlineTechSupportURL(string build, string product, string version);
		Uri GetTestDriveBugReportURL(string build, string product, string version);
		Uri GetRallaNixSecureTestsTreeLinkDetailsURL(string dnaKitGuid);
		Uri GetFamilyTreeMakerSyncInfoURL(string majorVersion, string minorVersion);
		Uri GetFamilySearchHintsURLWithPersonID(string person);
		Uri GetOnlineFeedbackWinURL(string version, string product, string osVersion);
	}
}
