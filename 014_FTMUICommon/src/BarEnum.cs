/*
 * Names the two bar positions, top and bottom, as enum values.
 */
using System.Windows.Forms;
using TaldaTor;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	public enum BarEnum
	{
		BAR_TOP,
		BAR_BOTTOM
	}
}
