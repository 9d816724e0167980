/*
 * Hosts the guest-matching dialog as a WPF window. Given a guest, it builds the view model from
 * the work item, binds it as DataContext, and sets the window's owner to the first open WinForms
 * form.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Practices.CompositeUI;
using WindowCustomizer;
using System.Windows.Forms;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
	/// <summary>
	/// Interaction logic for MatchGuestPersonDialog.xaml
	/// </summary>
	public partial class MatchGuestPersonDialog : Window
	{
		private readonly WorkItem _workItem;
		private MatchGuestPersonDialogViewModel _vm = null!;

		public GuestGroupViewModel<long> Guest { get; }

		public MatchGuestPersonDialog(WorkItem workItem, GuestGroupViewModel<long> guest)
		{
			this._workItem = workItem;
			this.Guest = guest;
			InitializeComponent();

			// With no guest the window is left without a view model or owner.
			if (this.Guest is null)
				return;

			_vm = new MatchGuestPersonDialogViewModel(this._workItem, Guest);
			this.DataContext = _vm;
			new WindowInteropHelper(this).Owner = System.Windows.Forms.Application.OpenForms?[0].Handle ?? IntPtr.Zero;
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			// Runs here because the window handle first exists once the source is initialized.
			WindowHelper.HideIcon(this);
			WindowHelper.DisableMinimize(this);
		}
	}
}
