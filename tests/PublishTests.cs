using System.IO;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Views.Dialogs;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The publish workspace (019) through its own dialogs.
    /// </summary>
    public class PublishTests
    {
        // Chart options reset. The dialog offers saved and factory settings from its resources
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

        // Book properties. The dialog edits a copy; a new title and header choice are
        // handed back on OK, with the header choice mapped from the list's order.
        [Fact]
        public void BookPropertiesDialogReturnsEditedTitleAndHeader()
        {
            var original = new BookProperties { BookTitle = "Old", Author = "Ann" };
            using (var dialog = new BookPropertiesDialog(original))
            {
                dialog.Show();
                ((TextBox)dialog.Controls.Find("textBoxBookTitle", true)[0]).Text = "Smith Family";
                ((ComboBox)dialog.Controls.Find("comboBoxHeader", true)[0]).SelectedIndex = 2;
                ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Smith Family", dialog.BookProperties.BookTitle);
                Assert.Equal(BookHeaderFooterFormat.AuthorAndPubName, dialog.BookProperties.HeaderFormat);
                Assert.Equal("Old", original.BookTitle);
            }
        }

        // A book saved to disk by the publish item persister reopens with its properties and
        // its items in order.
        [Fact]
        public void SavedBookReopensFromDisk()
        {
            var book = new PersistableBook(new BookProperties { BookTitle = "Smith & Sons", StartingPageNumber = 3 });
            book.SavedItems.Add(7, new BookItemProperties { ItemName = "Ancestors" });
            book.SavedItems.Add(2, new BookItemProperties { ItemName = "Index", ItemBeginsChapter = false });
            string file = Path.GetTempFileName();
            try
            {
                PublishItemPersister.SavePublishItemToDisk(book, file);
                var reopened = new PersistableBook(new BookProperties());
                reopened.Restore(PublishItemPersister.RestoreFromDisk(file));
                Assert.Equal("Smith & Sons", reopened.BookProperties.BookTitle);
                Assert.Equal(3, reopened.BookProperties.StartingPageNumber);
                Assert.Equal(new[] { 7, 2 }, reopened.SavedItems.Keys);
                Assert.False(reopened.SavedItems[2].ItemBeginsChapter);
                Assert.Equal("Ancestors", reopened.SavedItems[7].ItemName);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The publish collection lists each built-in report under its group with its
        // caption, and a caption leads back to the report type.
        [Fact]
        public void ReportTypeListedWithCaptionAndGroup()
        {
            var type = FTM.Charting.Shared.Models.ChartReportType.RelationshipReport_B_Kinship;
            var info = new FTM.UI.PublishModule.Models.ChartReportTypeInfo(type, FTM.UI.PublishModule.Models.ChartReportTypeInfo.MapChartReportGroup(type), null);
            Assert.Equal(ChartReportGroup.Relationship, info.Group);
            Assert.False(string.IsNullOrEmpty(info.DisplayableText));
            Assert.Equal(type, FTM.UI.PublishModule.Models.ChartReportTypeInfo.MapDisplayableType(info.DisplayableText));
        }

        // A report's page setup is saved with its settings and read back: margins,
        // orientation and paper.
        [Fact]
        public void ReportPageSetupSurvivesSaveAndLoad()
        {
            var options = new FTM.UI.PublishModule.Models.ReportPrintOptions();
            options.Margins = new System.Drawing.Printing.Margins(80, 70, 60, 40);
            options.Landscape = true;
            options.PaperSize = new System.Drawing.Printing.PaperSize("Legal", 850, 1400);
            var loaded = new FTM.UI.PublishModule.Models.ReportPrintOptions();
            loaded.Set("<ReportOptions>" + options.GetXml() + "</ReportOptions>");
            Assert.Equal(new System.Drawing.Printing.Margins(80, 70, 60, 40), loaded.Margins);
            Assert.True(loaded.Landscape);
            Assert.Equal(1400, loaded.PaperSize.Height);
            Assert.Equal("Legal", loaded.PaperSize.PaperName);
        }

        // A book item's properties. The new name is stored trimmed and the chapter choice
        // kept; the item given to the dialog is left as it was.
        [Fact]
        public void BookItemPropertiesDialogReturnsEditedItem()
        {
            var item = new BookItemProperties { ItemName = "Ancestors" };
            using (var dialog = new BookItemPropertiesDialog(item, true, "Report"))
            {
                dialog.Show();
                ((TextBox)dialog.Controls.Find("textBoxBookTitle", true)[0]).Text = "  Family Tree ";
                ((CheckBox)dialog.Controls.Find("checkBoxBeginsChapter", true)[0]).Checked = false;
                ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Family Tree", dialog.Bip.ItemName);
                Assert.False(dialog.Bip.ItemBeginsChapter);
                Assert.True(item.ItemBeginsChapter);
            }
        }
    }
}
