/*
 * Exposed to COM as an IDispatch interface, so late-bound callers can invoke these members by
 * name, passing only strings and ints.
 */
using System.Runtime.InteropServices;

namespace FTM.UI.PlanModule.Views
{
    [ComVisibleAttribute(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDashboardView
    {
        void Browse(string url);
        void Login();
        void Logout();
        void Options();
        string GetLocationByID(int locationID);
        string GetSubscriptionInfo();
        string GetTreeList(int maxCount);
    }
}
