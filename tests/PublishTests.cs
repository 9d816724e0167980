using FTM.UI.PublishModule.Views.Dialogs;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The publish workspace (019) through its own dialogs.
    /// </summary>
    public class PublishTests
    {
        // P80: chart options reset. The dialog offers saved and factory settings from its resources
        // and starts on saved; only the second entry asks for the factory settings.
        [Fact]
        public void ResetChartOptionsOffersSavedThenFactorySettings()
        {
            using (var dialog = new ResetChartOptionsDialog())
            {
                var combo = (System.Windows.Forms.ComboBox)dialog.Controls.Find("comboBoxSettingsSelector", false)[0];
                Assert.Equal(2, combo.Items.Count);
                Assert.Equal(ResetChartOptionsDialog.SettingsSelection.SAVED_SETTINGS, dialog.SettingsSelected());
                combo.SelectedIndex = 1;
                Assert.Equal(ResetChartOptionsDialog.SettingsSelection.FACTORY_SETTINGS, dialog.SettingsSelected());
            }
        }
    }
}
