/*
 * Hosts the download-tree user control. It exposes a HeaderMargin dependency property for its
 * header and a static, localized list of sort choices that a sort selector can bind to. The four
 * choices are the four cases that DownloadTreeVM maps to TreeItem property names.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel.ViewModel;

	/// <summary>
	/// Interaction logic for DownloadTreeControl.xaml
	/// </summary>
	public partial class DownloadTreeControl : UserControl
	{
		public DownloadTreeControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Pairs one sort option with its display text; both are fixed once constructed.
		/// </summary>
		public class SortByOptionsItem
		{
			public SortByOptionsItem(FenberaSortByOptions value, string desc)
			{
				this.Value = value;
				this.Desc = desc;
			}

			public FenberaSortByOptions Value { get; }
			public string Desc { get; }
		}

		/// <summary>
		/// Defaults to a zero Thickness on every side until a value is set.
		/// </summary>
		public static readonly DependencyProperty HeaderMarginProperty =
			DependencyProperty.Register("HeaderMargin", typeof(Thickness), typeof(DownloadTreeControl), new PropertyMetadata(default(Thickness)));

		public Thickness HeaderMargin
		{
			get
			{
				return (Thickness)GetValue(HeaderMarginProperty);
			}
			set
			{
				SetValue(HeaderMarginProperty, value);
			}
		}

		/// <summary>
		/// The array order is the order the choices appear when bound. The resource strings are
		/// read once, when the type is initialized, so later culture changes do not relabel them.
		/// </summary>
		public static IEnumerable<SortByOptionsItem> SortByOptionsItems { get; } = new SortByOptionsItem[]
		{
			new SortByOptionsItem(FenberaSortByOptions.Name, Properties.Resources.TreeNameSortByOption),
			new SortByOptionsItem(FenberaSortByOptions.CreationDate, Properties.Resources.DateCreatedSortByOption),
			new SortByOptionsItem(FenberaSortByOptions.ModificationDate, Properties.Resources.DateModifiedSortByOption),
			new SortByOptionsItem(FenberaSortByOptions.Status, Properties.Resources.StatusSortByOption)
		};
	}
}
