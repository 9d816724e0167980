/*
 * Calls a dashboard page makes into the host: navigation, login, logout and options, plus string
 * lookups for locations, subscription info and a tree list whose maximum count is passed as a
 * string.
 */
namespace FTM.Shared.JavaScriptObjects
{
    public interface IDashboardView
    {
        void Browse(string url);
        void Login();
        void Logout();
        void Options();
        string GetLocationByID(int locationID);
        string GetSubscriptionInfo();

        string GetTreeList(string maxCount);
    }
}
