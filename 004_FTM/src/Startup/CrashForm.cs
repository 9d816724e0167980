using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM
{
	/// <summary>
	/// Shown at start after the previous run did not shut down normally: start as usual, start once
	/// on temporary default settings, or reset the settings.
	/// </summary>
	public class CrashForm : Form
	{
		private readonly StartupOptionsViewModel _viewModel;
		private readonly RadioButton _startNormally;
		private readonly RadioButton _temporaryDefaults;
		private readonly RadioButton _resetSettings;

		public CrashForm(StartupOptionsViewModel viewModel)
			: this(viewModel, "PreviousShutdownNotNormal")
		{
		}

		protected CrashForm(StartupOptionsViewModel viewModel, string messageKey)
		{
			_viewModel = viewModel;
			var resources = new ComponentResourceManager(typeof(CrashForm));
			Text = resources.GetString("WindowTitle");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
			panel.Controls.Add(new Label { Text = resources.GetString(messageKey), AutoSize = true, MaximumSize = new Size(420, 0) });
			_startNormally = new RadioButton { Text = resources.GetString("StartNormally"), AutoSize = true, Checked = true };
			_temporaryDefaults = new RadioButton { Text = resources.GetString("StartWithTemporaryDefaultSettings"), AutoSize = true };
			_resetSettings = new RadioButton { Text = resources.GetString("ResetSettingsToDefaults"), AutoSize = true };
			panel.Controls.Add(_startNormally);
			panel.Controls.Add(_temporaryDefaults);
			panel.Controls.Add(_resetSettings);
			var ok = new Button { Text = resources.GetString("ButtonContinue"), DialogResult = DialogResult.OK, AutoSize = true };
			ok.Click += (s, e) =>
			{
				_viewModel.UseStartupOptions = !_startNormally.Checked;
				_viewModel.UseTemporaryDefaultSettings = _temporaryDefaults.Checked;
			};
			panel.Controls.Add(ok);
			Controls.Add(panel);
			AcceptButton = ok;
		}
	}
}
