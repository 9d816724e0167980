/*
 * Code-behind for a settings window that does nothing beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using TaldaTor.Shared;
using System.Windows.Forms;
using System.Windows.Interop;
using FTM.Shared;
using FTM.UI.Common.TreeVaultInviteGuest;
using WindowHelper = WindowCustomizer.WindowHelper;

namespace FTM.UI.TreeSharingModule
{
	/// <summary>
	/// Settings dialog. 
	/// </summary>
	public partial class SettingsDialog : Window
	{
		/// <inheritdoc />
		public SettingsDialog()
		{
			InitializeComponent();
		}

	}
}
