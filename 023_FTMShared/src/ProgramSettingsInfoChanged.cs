using System;

namespace FTM.UI.Common.ProgramSettingsInfoChanged
{
    /// <summary>
    /// Which program settings a ProgramSettingsChanged event reports as changed; one event may
    /// carry several. Names that the views give the same group share its bit.
    /// </summary>
    [Flags]
    public enum SettingsChanged
    {
        None = 0,

        /// <summary>
        /// The colour scheme (theme) of the program.
        /// </summary>
        ColorScheme = 0x1,
        FontsChanged = 0x2,
        /// <summary>
        /// What the views show (the display options).
        /// </summary>
        DisplayOptions = 0x4,
        General = 0x8,
        /// <summary>
        /// How dates are written.
        /// </summary>
        Dates = 0x10,
        /// <summary>
        /// LDS support switched on or off.
        /// </summary>
        LDS = 0x20,
        /// <summary>
        /// Whether places are checked against the place authority.
        /// </summary>
        PlaceNameAuthority = 0x40,
        DisplayUnrecognizedPlaceNameWarningSetting = 0x80,
        MediaSize = 0x100,
        ChangeMediaPath = 0x200,
        MediaPrivateFiles = 0x400,
        WriteIptcTags = 0x800,
        /// <summary>
        /// The tree was privatized or made public again.
        /// </summary>
        Privatized = 0x1000,
        PublishedPrivacyOption = 0x2000,
        /// <summary>
        /// The tree was opened read-only or made writable.
        /// </summary>
        SetAsReadOnly = 0x4000,
        TreeSettings = 0x8000,
        /// <summary>
        /// Automatic reference numbers of people.
        /// </summary>
        AutoRin = 0x10000,
        PersonSearchOption = 0x20000,
        MyTreesPage = 0x40000,
        MapSettingsGroup = 0x80000,
        WalkAlbumChanged = 0x100000,
        EnergyChanged = 0x200000,
        TimeChanged = 0x400000,
        UserControl = 0x800000,
        LdsPlaceAuthorityChanged = 0x1000000,
        GeneralClrModule = 0x2000000,

        // Other names of the groups above.
        Color = ColorScheme,
        Colors = ColorScheme,
        ColorChanged = ColorScheme,
        ColorSchemeChanged = ColorScheme,
        DisplayColors = ColorScheme,
        ThemeColors = ColorScheme,
        Theme = ColorScheme,
        OutlookUiColors = ColorScheme,
        TaskHeaderColors = ColorScheme,
        ColorsAndFont = ColorScheme | FontsChanged,
        ApplyColorsAndFonts = ColorsAndFont,
        Appearance = ColorsAndFont,
        LookAndFeel = ColorsAndFont,
        Display = DisplayOptions,
        DisplayChanged = DisplayOptions,
        GeneralDisplayCustom = DisplayOptions,
        USER_INTERFACE = DisplayOptions,
        TabVisibility = DisplayOptions,
        DimmedControlLevel = DisplayOptions,
        PeopleShowDateOfDeath = DisplayOptions,
        GeneralChanged = General,
        GeneralOptions = General,
        DateFormatOptionsChanged = Dates,
        LDSSupport = LDS,
        UsePlaceAuthoritySetting = PlaceNameAuthority,
        MediaSizeInTabPanel = MediaSize,
        DataSourceReadonly = SetAsReadOnly,
    }
}
