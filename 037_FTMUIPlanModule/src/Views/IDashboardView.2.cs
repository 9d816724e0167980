/*
 * Dashboard operations exposed to COM for late binding through IDispatch. They cover browse,
 * login, logout and options, plus string lookups for a location, subscription info and the tree
 * list.
 */
using System.Runtime.InteropServices;

namespace FTM.UI.PlanModule.Views
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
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
