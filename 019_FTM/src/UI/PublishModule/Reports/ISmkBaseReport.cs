/*
 * Report contract exposing grouping state, an end-of-data check, an after-print hook and its
 * DevExpress data controller.
 */
using System;
using DevExpress.Data;

namespace FTM.UI.PublishModule.Reports
{
	public interface ISmkBaseReport
	{
		bool HasGroups { get; }

		void OnAfterPrint(EventArgs e);
		bool EndOfData();

		DataController DataController { get; }
	}
}
