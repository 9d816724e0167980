using System;
using Microsoft.Win32;

namespace InstallerLib.Registration
{
	/// <summary>
	/// Options for registration dialog at startup
	/// Default is for Registration to startup.
	/// </summary>
	public class RegistrationDialogOptions
	{
		public const string kStartupRegistrationDialogValueName = "StartupRegistrationDialog";

		static readonly Lazy<RegistrationDialogOptions> _instance = new Lazy<RegistrationDialogOptions>(() => {
			return new RegistrationDialogOptions();
		});

		public static RegistrationDialogOptions Instance => _instance.Value;

		// Call to reset default startup dialog registry settings
		public void CreateStartupDefaultOptions()
		{
			OnStartup = RegistrationSteps.Registration;
		}

		// Call to set the options to start registration
		public void SetStartupOptions(RegistrationSteps value)
		{
			OnStartup = value;
		}

		public bool IsDefaultOptions => this.OnStartup == RegistrationSteps.Registration;

		/// <summary>
		/// Kept in memory only; unlike OnStartup, it is never stored in the registry.
		/// </summary>
		public RegistrationSteps StartAtStep { get; set; }

		public RegistrationSteps OnStartup
		{
			get
			{
				try {
					// Uses the same 32-bit view the setter writes to; a missing key means nothing
					// was saved, so the normal dialog is shown.
					if (!RegistryAccess.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey())) {
						return RegistrationSteps.Registration;
					}

					var value = (RegistrationSteps)RegistryAccess.GetKeyValue(kStartupRegistrationDialogValueName, 0);
					return value;
				} catch(Exception) {
					// Just return registration steps
				}

				return RegistrationSteps.Registration;
			}

			private set
			{
				// If the key cannot be created, the write is skipped without error and later reads
				// return the earlier value.
				if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey())) {
					RegistryAccess.SetKeyValue(kStartupRegistrationDialogValueName, (int)value, RegistryValueKind.DWord);
				}
			}
		}

		IRegistryAccess RegistryAccess => RegistryManager.Default.RegistryAccess;
	}
}
