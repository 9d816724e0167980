// Callers in FTM.UI.PublishModule name the settings-change flags as ProgramSettingsInfoChanged.SettingsChanged,
// a namespace that lives under FTM.UI.Common (023).
global using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
