using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Start-path and Tools dialogs of FTM.UI.Common over a tree file made in the test.
    /// </summary>
    public class UICommonTests : TreeFileTestBase
    {
        public UICommonTests() : base("UICommon") { }

        // ShowFileStatisticsDialog's dialog, added to the work item as the controller adds it:
        // its presenter counts the tree in the background and the dialog shows the counts.
        [Fact]
        public void FileStatisticsShowTheTreesCounts()
        {
            var dm = Open(true);
            Func<string, IPerson> person = name => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Male });
            dm.Relationships.Create(new RelationshipData { Primary = person("John /Lee/"), Secondary = person("Mary /Hall/") });
            person("Tom /Lee/");
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            using (var dialog = new FileStatisticsDialog())
            {
                root.Items.Add(dialog);
                dialog.FileStatInit(_file);
                dialog.Show();
                var labels = dialog.Controls[0].Controls.Cast<Control>().ToList();
                Func<string, string> value = caption => labels[labels.FindIndex(c => c.Text == caption) + 1].Text;
                var watch = Stopwatch.StartNew();
                while ((value("People") == "..." || value("Marriages") == "...") && watch.Elapsed < TimeSpan.FromSeconds(30))
                    Application.DoEvents();
                Assert.Equal("3", value("People"));
                Assert.Equal("1", value("Marriages"));
                Assert.Equal(_file, value("File"));
                dialog.Close();
            }
        }

        // Status messages raised while the main window starts wait in FTMForm's banner until
        // the start ends (RunMessageQueue), then show.
        [Fact]
        public void StatusMessagesRaisedDuringStartShowOnceTheStartEnds()
        {
            using (var form = new Form())
            {
                var banner = new StatusMessagePanel { Visible = false };
                form.Controls.Add(banner);
                form.Show();
                var text = banner.Controls.Find("lblMessage", true).Single();
                banner.ShowMessage(new FtmStatusMessage(FtmStatusType.Error, string.Empty, "The tree could not be backed up"));
                Assert.NotEqual("The tree could not be backed up", text.Text);
                banner.RunMessageQueue();
                Assert.Equal("The tree could not be backed up", text.Text);
                Assert.True(banner.Visible);
            }
        }

        // Merging a person's duplicate facts: the proposal takes the one date and the longer
        // text, and the merge keeps one fact with them.
        [Fact]
        public void DuplicateFactsMergeIntoOneWithTheProposedValues()
        {
            var dm = Open(true);
            var person = (IFactContainer)dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var occupation = FactTypeData.GetDefault(FactTypeID.Occupation);
            person.Facts.Create(new FactData(occupation, new Text("farmer"), new DateAuthority().ParseDate("1850"), null));
            person.Facts.Create(new FactData(occupation, new Text("farmer and miller"), null, null));

            var merger = new FactMergeManager();
            Assert.True(merger.AddMergeFacts(person.Facts.FindAll(FactTypeID.Occupation)));
            merger.ResultFact = merger.ProposeResultFact();
            merger.MergeFacts(false);

            var left = person.Facts.FindAll(FactTypeID.Occupation).Single();
            Assert.Equal("farmer and miller", left.Text);
            Assert.Equal(1850, left.Date.Year);
        }

        // ChangePlaceName's dialog: a new name typed for a place used twice is handed back
        // for all its uses, and OK takes the typed place as the one to change to.
        [Fact]
        public void ChangePlaceNameDialogHandsBackTheTypedName()
        {
            var dm = Open(true);
            using (var dialog = new ChangePlaceNameDialog(dm, new PlaceName("Salem, Essex, Massachusetts, USA"), null, null, 2))
            {
                dialog.Show();
                var box = (PlaceAuthorityTextBox)dialog.Controls.Find("textBoxNewPlaceName", true).Single();
                box.PlaceTextBox.Focus();
                box.PlaceTextBox.Text = "Salem, Essex, Massachusetts";
                ((Button)dialog.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.True(dialog.ChangeAllInstances);
                Assert.Equal("Salem, Essex, Massachusetts", dialog.NewPlaceName.ToString());
            }
        }

        // The publish screens take the share button off the button panel: the four buttons left
        // keep four different places, and showing the share button again puts every button back.
        [Fact]
        public void ButtonPanelKeepsItsButtonsApartWithoutTheShareButton()
        {
            using (var panel = new ButtonPanel())
            {
                var buttons = new[] { panel.buttonShare, panel.buttonPrint, panel.buttonAdd, panel.buttonDelete, panel.buttonColors };
                var places = buttons.Select(b => b.Location).ToArray();
                panel.RemoveShareButton(true);
                Assert.Equal(4, buttons.Skip(1).Select(b => b.Location).Distinct().Count());
                panel.RemoveShareButton(false);
                Assert.Equal(places, buttons.Select(b => b.Location));
            }
        }

        // Pointing at a button brings it to the front of the panel; taking the share button off
        // after that places each button as without the pointing, and showing it again puts all back.
        [Fact]
        public void ButtonPanelPlacesItsButtonsAlikeAfterOneIsPointedAt()
        {
            using (var still = new ButtonPanel())
            using (var panel = new ButtonPanel())
            {
                Func<ButtonPanel, Point[]> places = p => new[] { p.buttonShare, p.buttonPrint, p.buttonAdd, p.buttonDelete, p.buttonColors }.Select(b => b.Location).ToArray();
                var first = places(panel);
                typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(panel.buttonPrint, new object[] { EventArgs.Empty });
                still.RemoveShareButton(true);
                panel.RemoveShareButton(true);
                Assert.Equal(places(still), places(panel));
                panel.RemoveShareButton(false);
                Assert.Equal(first, places(panel));
            }
        }

        // A page in the browser view hands its scripting object's Browse a file name, not a web
        // address: the view opens only http and https addresses, so that name is passed over
        // (no program is asked to open a file that isn't there).
        [Fact]
        public void BrowserViewOpensOnlyWebAddressesThePageHandsIt()
        {
            using (var view = new BrowserView())
                ((IBrowserView)view).Browse("notes-" + Guid.NewGuid().ToString("N") + ".txt");
        }
    }
}
