using FTM.Services;
using System;
using System.Windows.Media;

namespace FTM.UI.PlanModule.SearchManager.Interfaces
{
    /// <summary>
    /// Common shape of the local, Fenbera and TreeVault tree models; Icon and IsIconLoaded are its
    /// only settable members.
    /// </summary>
    public interface ITreeInfoModelBase
    {
        DateTime DateModification { get; }
        DateTime DateCreation { get; }
        uint MediaCount { get; }
        uint PeopleCount { get; }
        string PersonHome { get; }
        SexType HomePersonSex { get; }
        string TreeName { get; }
        TreeLocation TreeLocation { get; }
        bool IsIconLoaded { get; set; }

        ImageSource Icon { get; set; }
    }
}
