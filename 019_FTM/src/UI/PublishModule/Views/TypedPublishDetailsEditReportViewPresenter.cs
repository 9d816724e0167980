using Microsoft.Practices.CompositeUI;

using FTM.UI.PublishModule.Models.ReportOptions;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
	/// <summary>
	/// A report view presenter that exposes its report options as a specific options type.
	/// </summary>
	public abstract class TypedPublishDetailsEditReportViewPresenter<OptionsT> : BasePublishDetailsEditReportViewPresenter
		where OptionsT : BaseReportOptions
	{
		/// <summary>
		/// Hides the base property so that subclasses get the specific options type. The getter
		/// throws InvalidCastException if _options holds a different options type.
		/// </summary>
		public new OptionsT ReportOptions
		{
			get { return (OptionsT)_options; }
			set { _options = value; }
		}

		public TypedPublishDetailsEditReportViewPresenter([ServiceDependency] IDataService dbManager)
			: base(dbManager)
		{
		}
	}
}
