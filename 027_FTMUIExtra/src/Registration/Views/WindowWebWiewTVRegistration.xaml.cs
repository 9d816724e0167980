/*
 * Code-behind for a registration window that only loads its XAML, so its content and behavior come
 * from there.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using FTM.Shared;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Registration.Views
{
    public partial class WindowWebWiewTVRegistration
    {
        public WindowWebWiewTVRegistration()
        {
            InitializeComponent();


        }

    }
}
