using FTM.Services;
using System;

namespace FTM.UI.PlanModule.SearchManager.Interfaces
{
    public interface IFenberaTreeInfoModel : ITreeInfoModelBase
    {
        /// <summary>
        /// TreeId is a long, unlike ILocalTreeInfoModel.FenberaTreeId, which is an int.
        /// </summary>
        long TreeId { get; }
        Uri IconUri { get; }
        int SharedCount { get; set; }
        bool Private { get; set; }
        bool Linked { get; set; }
        string LinkedTree { get; set; }
    }
}
