/*
 * Grid row that carries the fact it displays.
 */
using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common {
	internal class FactDataGridViewRow : DataGridViewRow {
		public IFact Fact;

		public FactDataGridViewRow( IFact f ) {
			Fact = f;
		}
	}
}
