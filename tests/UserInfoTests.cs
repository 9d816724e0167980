using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Tools > User Information: the submitter typed in the dialog is kept in the tree file.
    /// </summary>
    public class UserInfoTests : TreeFileTestBase
    {
        public UserInfoTests() : base("UserInfo") { }

        // ShowUserInfoDialog's path: the dialog saves its boxes on OK, the controller puts
        // them in the tree's settings, and the tree opened again gives them back to the dialog.
        [Fact]
        public void UserInformationIsKeptInTheTreeFile()
        {
            var dm = Open(true);
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            using (var dialog = new UserSubmitterInfo())
            {
                dialog.UserInfoInit(dm.Settings.SubmitterInfo);
                var boxes = dialog.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().ToList();
                boxes[0].Text = "Ann";
                boxes[2].Text = "Lee";
                boxes[10].Text = "ann@example.org";
                dialog.UserInfoSave();
                dm.Settings.SubmitterInfo = dialog.Info;
            }

            dm = Open(false);
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            SubmitterInfo stored = dm.Settings.SubmitterInfo;
            ProjectSettingsProvider.DataProvider = null;
            Assert.Equal("Ann Lee", stored?.FullName);
            Assert.Equal("ann@example.org", stored.Email);
        }
    }
}
