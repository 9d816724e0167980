// Callers in FTM name the settings-change flags as ProgramSettingsInfoChanged.SettingsChanged,
// a namespace that lives under FTM.UI.Common (023).
global using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
// Callers name the message-box image enum as MessageBoxService.Image, a namespace under FTM.Shared.Services (023).
global using MessageBoxService = FTM.Shared.Services.MessageBoxService;
