/*
 * Panel showing an object, switched active or inactive by its host, with a settable format
 * provider and format string.
 */
using System;
namespace FTM.Media.Views
{
    public interface IFactDisplayPanel
    {
        object PanelObject { get; set; }
        void SetActive();
        void SetInactive();
        bool Focus();
        IFormatProvider FormatProvider { get; set; }
        string FormatString { get; set; }
        bool UseHistoricalWeather { get; }
    }
}
