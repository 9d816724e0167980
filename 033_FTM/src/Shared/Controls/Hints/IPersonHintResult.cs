using System.Drawing;
using FTM.Services.Research;
using FTM.Shared.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.Shared.Controls.Hints
{
	/// <summary>
	/// Interface that represents a given person hint result.
	/// </summary>
	public interface IPersonHintResult
	{
		/// <summary>
		/// The hint that the result represents.
		/// </summary>
		Hint Hint { get; set; }

		/// <summary>
		/// The hint provider where the hint belongs.
		/// </summary>
		HintProvider HintProvider { get; set; }

		/// <summary>
		/// The icon used to represent the hint.
		/// </summary>
		Bitmap Icon { get; set; }

		/// <summary>
		/// The string to display as tooltip information for the hint icon;
		/// indicates why the icon might be from a record special characteristics or from research notes performing the hint search.
		/// </summary>
		string ToolTip { get; set; }

		/// <summary>
		/// Command to run on an event.
		/// </summary>
		ICommand ViewCommand { get; set; }

		/// <summary>
		/// Indicates whether there are hints for the person or not.
		/// </summary>
		bool HasHints { get; }
	}
}
