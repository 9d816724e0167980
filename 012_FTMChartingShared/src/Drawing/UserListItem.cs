/*
 * Declares the ActionListener callback that ActionEventArgs.Notify invokes.
 */
using System;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers.EventArgs;

namespace FTM.Charting.Shared.Drawing
{
	public delegate void ActionListener( object sender, EventArgs ea );
}
