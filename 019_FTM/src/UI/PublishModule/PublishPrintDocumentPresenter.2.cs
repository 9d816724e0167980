/*
 * Presenter for PublishPrintDocument. The view sets itself as View when the presenter is injected,
 * and OnViewReady and OnCloseView do nothing.
 */
namespace FTM.UI.PublishModule
{
	using System;
	using Microsoft.Practices.CompositeUI;
	using Microsoft.Practices.ObjectBuilder;

	public class PublishPrintDocumentPresenter : IDisposable
	{
		private PublishPrintDocument _view;
		private WorkItem _workItem;

		~PublishPrintDocumentPresenter()
		{
			Dispose(false);
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only explicit disposal removes the presenter from its WorkItem's items; the
				// finalizer path skips this step.
				if (_workItem != null)
					_workItem.Items.Remove(this);
			}
		}

		#endregion

		public PublishPrintDocument View
		{
			set { _view = value; }
		}

		[ServiceDependency]
		public WorkItem WorkItem
		{
			set { _workItem = value; }
		}

		public void OnViewReady()
		{
		}


		public void OnCloseView()
		{
		}
	}
}
