using System.Linq;
using System.Windows.Forms;
using FTM.Shared.Controls;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// Files brought into the build beside the places workspace: 014's date box with its error
    /// dialogs.
    /// </summary>
    public class PlacesExtrasTests
    {
        // The date box (014, used by the sticky notes' add-fact): a readable date becomes its Date;
        // an unreadable one opens the date entry dialog, whose Ignore keeps the text as typed.
        [Fact]
        public void DateBoxReadsADateAndKeepsAnUnreadableOneOnIgnore()
        {
            string readable = null, kept = null, offered = null;
            bool ignoreShown = false;
            OnUiThread(() =>
            {
                var box = new DateWithIconControl();
                box.Text = "12 Mar 1850";
                readable = box.Date.ToString();

                int changed = 0;
                box.DateChanged += (s, e) => changed++;
                Modal(() => box.Text = "when the river froze", form =>
                {
                    var dialog = Assert.IsType<DateEntryErrorDialog>(form);
                    offered = dialog.DateRawText;
                    var ignore = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.Ignore);
                    ignoreShown = ignore.Visible;
                    ignore.PerformClick();
                });
                kept = box.Date?.ToString();
                Assert.Equal(1, changed);
            });
            Assert.Equal("12 Mar 1850", readable);
            Assert.Equal("when the river froze", offered);
            Assert.True(ignoreShown);
            Assert.Equal("when the river froze", kept);
        }
    }
}
