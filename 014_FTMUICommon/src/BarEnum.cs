using System.Windows.Forms;
using FTM.Config;
using FTM.Support;
using Logging;
using TaldaTor;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using StatusBarEvent = FTM.Support.StatusBarEvent;
using FTM.Controls;

namespace FTM.UI.Common
{
	/// <summary>
	/// The underlying values are 0 and 1. Reordering the members changes them.
	/// </summary>
	public enum BarEnum
	{
		BAR_TOP,
		BAR_BOTTOM
	}
}
