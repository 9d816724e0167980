/*
 * Supplies the Tasks report's rows. LoadItemsSource copies the task list, drops completed tasks
 * unless the context includes them, sorts the rest and computes the name options;
 * CreateItemAtIndexImpl then builds a TasksItem for each index from that list. RenderItem writes
 * each task as a main row, plus one extra row each for owner, categories and creation date when
 * those options are on.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Shared;
using FTM.Themes;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Tasks
{
	public class TasksSource : BaseReportSource<TasksContext>
	{
		private List<ITask> _tasks;
		private IncludedItemOptions _nameOptions;
		
		public TasksSource(TasksContext ctx) : base(ctx)
		{
			// Both headers are registered because TasksItem.TableId picks one of these keys
			// depending on whether the due date is included.
			AddTableHeader(TasksItem.HEADER1, "TasksHeader");
			AddTableHeader(TasksItem.HEADER2, "TasksHeaderDue");
		}

		protected override int ItemsCountImpl
		{
			get { return _tasks?.Count ?? 0; }
		}

		protected override ReportDataItem CreateItemAtIndexImpl(int idx)
		{
			return new TasksItem(_tasks[idx], _nameOptions, idx, Context);
		}

		protected override bool IsNoDataReportSupported
		{
			get { return true; }
		}

		/// <summary>
		/// Because a no-data report is supported, the designer shows a single placeholder item with
		/// no task behind it and all its strings null.
		/// </summary>
		protected override ReportDataItem CreateNoDataReportItemImpl()
		{
			return TasksItem.CreateItemWithoutData(0, Context);
		}

		protected override void LoadItemsSource(object src, CancellationToken token)
		{
			base.LoadItemsSource(src, token);
			// Anything that is not a List<ITask>, null included, becomes an empty list. Otherwise
			// the removal and sort below act on a copy of src.
			_tasks = src is List<ITask> ? new List<ITask>((List<ITask>)src) : new List<ITask>();
			// Removal runs backwards so that removing an item does not shift the indices still to
			// be visited.
			if (!Context.IncludeCompletedTasks)
				for (int i = _tasks.Count-1 ; i >= 0; i--)
				{
					if (_tasks[i].IsComplete)
						_tasks.RemoveAt(i);
				}
			// Open tasks come before completed ones because false sorts below true; ties go to
			// lower priority numbers first, then to the task text.
			_tasks.Sort((x, y) =>
			{
				int ret = x.IsComplete.CompareTo(y.IsComplete);
				if (ret == 0)
					ret = x.Priority.CompareTo(y.Priority);
				if (ret == 0)
					ret = x.Text.CompareTo(y.Text);
				return ret;
			}
			);

			// Without item options, default IncludedItemOptions are used to format owner names.
			_nameOptions = Context.ItemsOptions != null ? ReportUtils.GetNameOptions(Context.ItemsOptions.IncludedItemsList) : new IncludedItemOptions();
		}

		protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider)
		{
			// The third column has no title and takes the remaining width; the 60-point due date
			// column is appended only when IncludeDueDate is set, which RenderItem checks again
			// before writing cell 3.
			var colData = new List<HeaderInfo> {//0
				new HeaderInfo(
				Localized.Get("Status"),
				TableColumnWidth.FromPoints(60)),//1
			new HeaderInfo(
				Localized.Get("Task Information"),
				TableColumnWidth.FromPoints(70), 2),
			new HeaderInfo(
					TableColumnWidth.FromStar(1)),
			};
			if (Context.IncludeDueDate)
				colData.Add(new HeaderInfo(Localized.Get("Date Due"),
			   TableColumnWidth.FromPoints(60)));
			return colData.ToArray();
		}

		protected override void RenderItem(ReportDataItem inItem, TableRowProvider rowProvider, IDocumentRenderContext renderContext)
		{
			var item = (TasksItem)inItem;

			var row = rowProvider.GetNewRow();

			//start row
			using (var p = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddStyledText(item.CheckboxStr, STYLE_ID_SYMBOLS);
				p.Format?.SetTextAlignment(HorizontalAlignment.Center);
				p.AddImage(item.ImageInfo, 16, 16);
			}

			// The description cell spans two columns, covering the untitled third column on the
			// main row.
			row.CellAtIndex(1).SetSpans(2, 1);
			using (var p = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddText(item.DescriptionStr);
			}

			if (Context.IncludeDueDate)
				//date end
				using (var p = row.CellAtIndex(3).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					p.AddStyledText(item.DueDateStr, STYLE_ID_DATE);
				}
			//end row

			if(Context.IncludeOwner)
			{
				// Each optional detail gets its own row below the description, with the label in
				// column 1 and the value in column 2.
				row = rowProvider.GetNewRow();
				using (var p = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					// Labels follow the BodyLabelsInfo alignment: Right and Left map directly, and
					// any other value centres the label.
					p.Format?.SetTextAlignment(Context.BodyLabelsInfo.Alignment == System.Windows.TextAlignment.Right ? HorizontalAlignment.Right : Context.BodyLabelsInfo.Alignment == System.Windows.TextAlignment.Left ? HorizontalAlignment.Left : HorizontalAlignment.Center);
					p.AddText(Localized.Get("Task for:"));
				}

				using (var p = row.CellAtIndex(2).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					p.AddStyledText(item.OwnerStr, STYLE_ID_PERSON_NAME_BASE);
				}
			}

			if(Context.IncludeCategory)
			{
				row = rowProvider.GetNewRow();
				using (var p = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					p.Format?.SetTextAlignment(Context.BodyLabelsInfo.Alignment == System.Windows.TextAlignment.Right ? HorizontalAlignment.Right : Context.BodyLabelsInfo.Alignment == System.Windows.TextAlignment.Left ? HorizontalAlignment.Left : HorizontalAlignment.Center);
					p.AddText(Localized.Get("Categories:"));
				}

				using (var p = row.CellAtIndex(2).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					p.AddText(item.Categories);
				}
			}

			if(Context.IncludeCreateDate)
			{
				row = rowProvider.GetNewRow();
				using (var p = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					p.Format?.SetTextAlignment(Context.BodyLabelsInfo.Alignment == System.Windows.TextAlignment.Right ? HorizontalAlignment.Right : Context.BodyLabelsInfo.Alignment == System.Windows.TextAlignment.Left ? HorizontalAlignment.Left : HorizontalAlignment.Center);
					p.AddText(Localized.Get("Created:"));
				}

				using (var p = row.CellAtIndex(2).AddParagraph(STYLE_ID_DEFAULT_PAR))
				{
					p.AddStyledText(item.CreateDateStr, STYLE_ID_DATE);
				}
			}
		}
	}
}
