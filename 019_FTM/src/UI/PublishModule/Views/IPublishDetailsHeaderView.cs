/*
 * Header view contract whose single member sets the zoom as a float percentage.
 */
using System.Windows;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views
{
    internal interface IPublishDetailsHeaderView
    {
        void SetZoom(float percent);
    }
}
