/*
 * Binding model for the CSV export dialog, holding the columns/rows choice and a command that
 * opens the matching help topic.
 */
using FTM.Shared.ViewModels;
using FTM.Shared;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
	class CustomReportCSVExportDialogViewModel : ViewModelBase
	{
		private RelayCommand _helpCommand;

		public bool IsColumns
		{
			// Values are kept by the base class under the property name string, so the name must
			// match the property exactly.
			get { return Get<bool>("IsColumns"); }
			set { Set(value, "IsColumns"); }
		}

		public bool IsRows
		{
			get { return Get<bool>("IsRows"); }
			set { Set(value, "IsRows"); }
		}

		public RelayCommand HelpCommand
		{
			// Created on first access and then reused, so bindings see the same command instance.
			get { return _helpCommand ?? (_helpCommand = new RelayCommand(OnHelpCommand)); }
		}

		private void OnHelpCommand()
		{
			const string helpTopic = "z_CS_Help\\Custom_Report_CSV_Export_Options.htm";
			// The topic path is relative to the help file given by Utils.GetHelpFilePath.
			HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, (object)helpTopic);
		}
	}
}
