// Callers in FTM.UI.PublishModule name the settings-change flags as ProgramSettingsInfoChanged.SettingsChanged,
// a namespace that lives under FTM.UI.Common (023).
global using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
// Callers name the message-box button and image types as MessageBoxService.ButtonInfo / .Image, a namespace
// under FTM.Shared.Services (023), as 004 does.
global using MessageBoxService = FTM.Shared.Services.MessageBoxService;
