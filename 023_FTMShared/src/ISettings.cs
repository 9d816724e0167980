using System.Drawing;
using static TaldaTor.Shared.DateAuthority;

namespace FTM.Shared
{
    /// <summary>
    /// TrySave reports the outcome through its bool result, while Save returns nothing. Callers
    /// that must react to a failed save should use TrySave.
    /// </summary>
    internal interface ISettings
    {
        /// <summary>
        /// preference of attempting to save all user settings and MRU
        /// </summary>
        bool TrySave();

        /// <summary>
        /// unconditional saving all user settings and MRU
        /// </summary>
        void Save();

        /// <summary>
        /// returns current ftm file extension (used in "Save As ..." dialog)
        /// </summary>
        string ProjectExtension { get; }

        /// <summary>
        /// returns ftm files location
        /// </summary>
        string ProjectFolder { get; set; }

    // user settings
        bool UseSystemColors { get; set; }

        bool LDSSupport { get; set; }

        /// <summary>
        /// The MRU list has a getter only, so callers change the returned list instead of replacing
        /// it.
        /// </summary>
        IMRUList MRU { get; }

        // Dates
        DoubleDate DateDoubleDateDecision { get; set; }
        Century OneTwoDigitYear { get; set; }

        // WARNINGS
        TitleInNameFactWarning TitleInNameFact { get; set; }
        TextInQuotesWarning TextInQuotes { get; set; }

        // Windows bounds
        bool WindowMaximized { get; set; }
        /// <summary>
        /// The bounds are kept as a string, separate from the maximized flag, so the code that
        /// writes it and the code that reads it must agree on one format.
        /// </summary>
        string WindowBounds { get; set; }

    // system colors settings
        Color ActiveBorderColor { get; }
        /// <summary>
        /// Every colour has a getter only, so colours cannot be changed through this interface.
        /// UseSystemColors is the settable switch above them.
        /// </summary>
        Color AppWorkspaceColor { get; }
        Color ButtonFaceColor { get; }
        Color ButtonHighlightColor { get; }
        Color ButtonShadowColor { get; }
        Color ControlColor { get; }
        Color ControlDarkColor { get; }
        Color ControlDarkDarkColor { get; }
        Color ControlLightColor { get; }
        Color ControlTextColor { get; }
        Color ControlTextAlert { get; }
        Color ControlTextSoft { get; }
        Color HighlightColor { get; }
        Color HighlightTextColor { get; }
        Color ControlLightLightColor { get; }
        Color MenuColor { get; }
        Color MenuBarColor { get; }
        Color MenuHighlightColor { get; }
        Color MenuTextColor { get; }
        Color GrayTextColor { get; }
        Color ScrollBarColor { get; }
        Color WindowColor { get; }
        Color WindowTextColor { get; }
        Color TextControlBorder { get; }

        // TV add-ins settings
        bool ShowSyncWeatherBadge { get; }
    }
}
