/*
 * Hosts a family view inside a user control, and BuildPedigree hands the starting person to that
 * view's own pedigree build and completes when that build completes.
 */
using FTM.Shared.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for GuestTreeImage.xaml
    /// </summary>
    public partial class GuestTreeImage : UserControl
    {
        public GuestTreeImage()
        {
            InitializeComponent();
        }

        public async Task BuildPedigree(TaldaTor.Shared.Interfaces.IPerson startPerson)
        {
            await FamilyView.BuildPedigree(startPerson);
        }
    }

    
}
