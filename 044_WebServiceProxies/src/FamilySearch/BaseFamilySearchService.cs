/*
 * Base for FamilySearch services that holds the API provider passed in and offers a
 * login-on-demand helper.
 */
using FTM.Shared.Controls.ResearchService;

namespace WebServiceProxies.FamilySearch
{
	abstract public class  BaseFamilySearchService
	{
		protected IFamilySearchAPIProvider FamilySearchAPIProvider;

		protected BaseFamilySearchService(IFamilySearchAPIProvider familySearchAPIProvider)
		{
			FamilySearchAPIProvider = familySearchAPIProvider;
		}

		protected bool LogInIfNotLoggedIn()
		{
			// Login runs only when not already logged in. Its result is returned; otherwise the
			// result is true.
			return FamilySearchSecurity.IsLoggedIn ? FamilySearchSecurity.IsLoggedIn : FamilySearchSecurity.Login();
		}
	}
}
