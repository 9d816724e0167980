/*
 * Shows progress tuples on a ProgressDialog. Each Report call copies the tuple's text, bar style
 * and position onto the dialog passed to the constructor.
 */
using System;
using Microsoft.Practices.SmartClient.Library;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.WinForms;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.Commands;
using FTM.Shared;
using FTM.Data.DF.Utils;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared.Enums;
using FTM.UI.Common;
using TaldaTor.Shared.DataChecker;
using ProgressDialog = FTM.Shared.Controls.ProgressDialog;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Sync.Shared;
using Microsoft.Practices.CompositeUI.UIElements;
using FTM.Shared.Services;
using FTM.UI.Extra;
using EventArgs = FTM.Shared.EventArgs;
using FTM.Shared.Controls;

namespace FTM.UI.PlanModule
{
	public class DownloadProgress : IProgress<Tuple<System.Windows.Forms.ProgressBarStyle, int, string>>
	{
		ProgressDialog _progress;

		public DownloadProgress(ProgressDialog dialog)
		{
			_progress = dialog;
		}

		/// <summary>
		/// Text goes to slot 0, then the style and then the position are set. For example,
		/// (Continuous, 40, "Reading") shows "Reading" over a continuous bar at 40.
		/// </summary>
		public void Report(Tuple<System.Windows.Forms.ProgressBarStyle, int, string> value)
		{
			_progress.SetText(0, value.Item3);
			_progress.SetProgressBarStyle(value.Item1);
			_progress.SetPosition(value.Item2);
		}
	}
}
