/*
 * Holds one row of the Tasks report as display-ready values. The full constructor reads the task
 * and the context's Include options once, turning them into text, a priority image and Visibility
 * values; the private constructor leaves everything unset for the designer's placeholder item.
 * TableId then chooses between the two table headers that the source registers, depending on
 * whether the due date was included.
 */
using System;
using System.Windows;
using System.Windows.Media;
using TaldaTor.Shared.Interfaces;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.Themes;
using FTM.UI.PublishModule.Utilities;

namespace FTM.Workspace.Publish.Reports.Tasks
{
	/// <summary>
	/// The item class for a Tasks Report that represents the currently shown task.
	/// </summary>
	public class TasksItem : ReportDataItemGeneric<TasksContext>
	{
		#region Properties

		/// <summary>
		/// Copied from IncludeDueDate at construction; it selects both the header and the width of
		/// the last column.
		/// </summary>
		private bool _withDueDate;

		internal const string HEADER1 = "TasksHeader";
		internal const string HEADER2 = "TasksHeaderDue";

		/// <summary>
		/// What to draw up differently in the XAML, compared to other reports.
		/// </summary>
		public override string DataTemplateKey
		{
			get { return "TasksItem"; }
		}

		/// <summary>
		/// Same as DataTemplate but without the 'Item' suffix.
		/// </summary>
		public override string TableId
		{
			get { return !_withDueDate ? HEADER1 : HEADER2; }
		}

		public string CheckboxStr { get; }

		public ImageSource ImagePriority { get { return ImageInfo?.Image; } }

		public GenericImageInfo ImageInfo { get; }

		public string OwnerStr { get; }

		public object OwnerExtras { get; }

		public string Categories { get; }

		public string CreateDateStr { get; }

		public string DueDateStr { get; }

		public string DescriptionStr { get; }

		public Visibility OwnerVis { get; }

		public Visibility CategoriesVis { get; }

		public Visibility CreateDateVis { get; }

		public Visibility DueDateVis { get; }

		public GridLength LastColWidth { get; }

		#endregion Properties

		#region CreateItem methods
		
		/// <summary>
		/// Creates a <see cref="TasksItem"/> without any underlying data for display in report designer.
		/// </summary>
		/// <param name="idx">Index of the item in the data source.</param>
		/// <param name="ctx">Report context.</param>
		public static ReportDataItem CreateItemWithoutData(int idx, TasksContext ctx)
		{
			return new TasksItem(idx, ctx);
		}

		private TasksItem(int idx, TasksContext ctx)
			: base(idx, ctx)
		{
		}

		internal TasksItem(ITask task, IncludedItemOptions nameOptions, int idx, TasksContext ctx)
			: base(idx, ctx)
		{
			_withDueDate = ctx.IncludeDueDate;

			// The last column is 60 pixels wide when the due date is shown and collapses to 0
			// otherwise.
			LastColWidth = new GridLength(_withDueDate ? 60 : 0, GridUnitType.Pixel);
			DueDateVis = _withDueDate ? Visibility.Visible : Visibility.Collapsed;
			OwnerVis = ctx.IncludeOwner ? Visibility.Visible : Visibility.Collapsed;
			CategoriesVis = ctx.IncludeCategory ? Visibility.Visible : Visibility.Collapsed;
			CreateDateVis = ctx.IncludeCreateDate ? Visibility.Visible : Visibility.Collapsed;

			// Completed and open tasks get different glyphs, drawn with the symbols style when the
			// row is rendered.
			CheckboxStr = task.IsComplete ? "\uE73A" : "\uE739";
			// Priority 0 maps to the high image and 1 to medium; 2 and every other value, negative
			// ones included, fall through to low.
			switch(task.Priority)
			{
				case 0:
				ImageInfo = Context.GetImageInfo(GlobalResources.priority_high, task.Priority.ToString());
				break;
				
				case 1:
				ImageInfo = Context.GetImageInfo(GlobalResources.priority_medium, task.Priority.ToString());
				break;

				default:
				case 2:
				ImageInfo = Context.GetImageInfo(GlobalResources.priority_low, task.Priority.ToString());
				break;
			}
			
			// Tasks with no owner, or an owner that is neither a person nor a place, show the
			// general task label; only a person owner sets OwnerExtras.
			var ownerStr = GlobalStrings.TaskGeneral;
			if(task is IOwned)
				if((task as IOwned).Owner is IPerson pOwner)
				{
					ownerStr = ReportUtils.FormatPersonName(pOwner, nameOptions);
					OwnerExtras = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(pOwner);
				}
				else if((task as IOwned).Owner is IPlace pPlace)
				{
					ownerStr = pPlace.Name.ToString();
				}
			OwnerStr = ownerStr;

			// Categories are joined with ", ", so ["Family", "Census"] yields "Family, Census";
			// the separator is added only after non-empty text.
			var categories = String.Empty;
			if (task.Categories != null)
				foreach (var category in task.Categories)
				{
					if (!String.IsNullOrEmpty(categories))
						categories += ", ";
					categories += category;
				}
			Categories = categories;

			CreateDateStr = task.CreateDate.ToShortDateString();

			// DueDateStr stays null when the task has no due date.
			if(task.DueDate != null)
				DueDateStr = task.DueDate.Value.ToShortDateString();
			DescriptionStr = task.Text;
		}
		#endregion
	}
}
