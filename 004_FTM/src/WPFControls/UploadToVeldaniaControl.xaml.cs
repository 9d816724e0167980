/*
 * Code-behind for a WPF control that holds a tree's upload options as dependency properties. The
 * control makes itself the DataContext so its XAML binds to those properties, and it opens clicked
 * hyperlinks in the browser. Callers read the choices back through the properties and
 * GetTreeRights.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace FTM.WPFControls
{
	public partial class UploadToVeldaniaControl : UserControl
	{
		/// <summary>
		/// The defaults do not exclude search, allow public access and enable that option.
		/// </summary>
		public static readonly DependencyProperty ExcludeSearchProperty = DependencyProperty.Register("ExcludeSearch", typeof(bool), typeof(UploadToVeldaniaControl), new PropertyMetadata(false));

		public static readonly DependencyProperty AllowPublicProperty = DependencyProperty.Register("AllowPublic", typeof(bool), typeof(UploadToVeldaniaControl), new PropertyMetadata(true));

		public static readonly DependencyProperty IsAllowPublicEnableProperty = DependencyProperty.Register("IsAllowPublicEnable", typeof(bool), typeof(UploadToVeldaniaControl), new PropertyMetadata(true));

		public static readonly DependencyProperty SyncAutomaticallyProperty = DependencyProperty.Register("SyncAutomatically", typeof(bool), typeof(UploadToVeldaniaControl), new PropertyMetadata(false));

		/// <summary>
		/// The help-text defaults are read from resources once, when the type is initialized, and
		/// every instance shares them until a value is set locally.
		/// </summary>
		public static readonly DependencyProperty SyncHelpInfo1Property = DependencyProperty.Register("SyncHelpInfo1", typeof(string), typeof(UploadToVeldaniaControl), new PropertyMetadata(FTM.Properties.Resources.UploadInformation1));

		public static readonly DependencyProperty SyncHelpInfo2Property = DependencyProperty.Register("SyncHelpInfo2", typeof(string), typeof(UploadToVeldaniaControl), new PropertyMetadata(FTM.Properties.Resources.UploadInformation2));

		public static readonly DependencyProperty SyncHelpInfo3Property = DependencyProperty.Register("SyncHelpInfo3", typeof(string), typeof(UploadToVeldaniaControl), new PropertyMetadata(FTM.Properties.Resources.UploadInformation3));

		/// <summary>
		/// With no metadata, TreeName starts as null.
		/// </summary>
		public static readonly DependencyProperty TreeNameProperty = DependencyProperty.Register("TreeName", typeof(string), typeof(UploadToVeldaniaControl));

		public UploadToVeldaniaControl()
		{
			InitializeComponent();
			// XAML bindings without an explicit source resolve against this control's own
			// properties.
			DataContext = this;

			// This local value overrides the registered default of false, so a new control always
			// starts with automatic sync on.
			SyncAutomatically = true;
		}

		public bool ExcludeSearch
		{
			get => (bool)GetValue(ExcludeSearchProperty);
			set => SetValue(ExcludeSearchProperty, value); 
		}

		public bool AllowPublic
		{
			get => (bool)GetValue(AllowPublicProperty);
			set => SetValue(AllowPublicProperty, value);
		}

		public bool IsAllowPublicEnable
		{
			get => (bool)GetValue(IsAllowPublicEnableProperty);
			set => SetValue(IsAllowPublicEnableProperty, value);
		}

		/// <summary>
		/// Only AllowPublic decides the result; IsAllowPublicEnable has no effect on it.
		/// </summary>
		public int GetTreeRights()
		{
			// Reminder: 1 is allow publish, 0 dont allow to publish
			if (AllowPublic)
				return 1;
			else
				return 0;
		}

		public bool SyncAutomatically
		{
			get => (bool)GetValue(SyncAutomaticallyProperty);
			set => SetValue(SyncAutomaticallyProperty, value);
		}

		public string SyncHelpInfo1
		{
			get => (string)GetValue(SyncHelpInfo1Property);
			set => SetValue(SyncHelpInfo1Property, value);
		}

		public string SyncHelpInfo2
		{
			get => (string)GetValue(SyncHelpInfo2Property);
			set => SetValue(SyncHelpInfo2Property, value);
		}

		public string SyncHelpInfo3
		{
			get => (string)GetValue(SyncHelpInfo3Property);
			set => SetValue(SyncHelpInfo3Property, value);
		}

		public string TreeName
		{
			get => (string)GetValue(TreeNameProperty);
			set => SetValue(TreeNameProperty, value);
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// Passes the link's absolute URI to the shared browser helper.
			FTM.Shared.Utils.OpenUrlInBrowser(e.Uri.AbsoluteUri);
		}
	}
}
