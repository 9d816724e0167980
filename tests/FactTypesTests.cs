using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Edit menu: fact types and historical events through FTM.UI.Common's dialogs, over a tree file
    /// made in the test and the historical facts file (restored afterwards).
    /// </summary>
    public class FactTypesTests : TreeFileTestBase
    {
        public FactTypesTests() : base("FactTypes") { }

        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // Runs action while a timer answers the first modal form that matches and opens (closing
        // every modal form after 20 seconds instead); returns that form's caption.
        private static string Answering(Func<Form, bool> match, Action<Form> answer, Action action)
        {
            string caption = null;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var modal = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
                var form = modal.FirstOrDefault(match);
                if (form == null && watch.Elapsed.TotalSeconds > 20)
                    modal.ForEach(f => f.Close());
                if (form == null)
                    return;
                timer.Stop();
                caption = form.Text;
                answer(form);
            };
            timer.Start();
            action();
            timer.Stop();
            return caption;
        }

        private static bool IsMessageBox(Form form) => form.GetType().Name.Contains("MessageBox");

        // Manage facts > Add: the custom fact dialog's OK creates the type in the tree file, with its
        // labels, layout and sentence.
        [Fact]
        public void CustomFactDialogAddsAFactTypeToTheTreeFile()
        {
            using (var dialog = new CustomFactDialog(Open(true), null))
            {
                dialog.Show();
                Find<TextBox>(dialog, "txtLabel").Text = "Apprenticeship";
                Find<RadioButton>(dialog, "rbtnDatePlaceDesc").Checked = true;
                Find<Control>(dialog, "textBoxInput").Text = "{person} was apprenticed {onDate} {inPlace}";
                Find<Button>(dialog, "btnOK").PerformClick();
            }

            var type = Open(false).FactTypes.GetAll().Single(t => t.Label == "Apprenticeship");
            Assert.Equal(FactTypeInfo.Person | FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.Custom, type.Info);
            Assert.Equal("{person} was apprenticed {onDate} {inPlace}", type.SentenceFormat);
        }

        // Manage facts > Add confirmed with Enter while the label field still has the focus (so it
        // is never left): the label's trailing spaces are dropped from the type saved.
        [Fact]
        public void CustomFactDialogTrimsTheLabelWhenOkIsPressedInTheLabelField()
        {
            using (var dialog = new CustomFactDialog(Open(true), null))
            {
                dialog.Show();
                var label = Find<TextBox>(dialog, "txtLabel");
                label.Focus();
                label.Text = "Apprenticeship  ";
                Find<Control>(dialog, "textBoxInput").Text = "{person} was apprenticed";
                ((Button)dialog.AcceptButton).PerformClick();
            }

            Assert.Contains("Apprenticeship", Open(false).FactTypes.GetAll().Select(t => t.Label));
        }

        // A label another person or shared fact type already has (in any case) is refused with a
        // message, and the dialog stays open without creating a type.
        [Fact]
        public void CustomFactDialogRefusesALabelAnotherTypeHas()
        {
            var dm = Open(true);
            dm.FactTypes.Create(FactTypeInfo.SharedFact | FactTypeInfo.HasText | FactTypeInfo.Custom, "Handfasting");
            int count = dm.FactTypes.GetAll().Count;
            using (var dialog = new CustomFactDialog(dm, null))
            {
                dialog.Show();
                Find<TextBox>(dialog, "txtLabel").Text = "HANDFASTING";
                Find<Control>(dialog, "textBoxInput").Text = "{couple} were handfasted";
                var caption = Answering(IsMessageBox, box => box.Close(), () => Find<Button>(dialog, "btnOK").PerformClick());
                Assert.Equal(FTM.Shared.GlobalStrings.CustomFacts, caption);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
            Assert.Equal(count, Open(false).FactTypes.GetAll().Count);
        }

        // Manage historical events > Add: the event entered is listed and saved to the historical facts
        // file, where a new agent reads it back.
        [Fact]
        public void ManageHistoricalEventsAddsAnEventToTheHistoricalFactsFile()
        {
            WithAHistoricalFactsFile(() =>
            {
                using (var dialog = new ManageHistoricalFactsDialog())
                {
                    new WorkItem().Items.Add(dialog);
                    dialog.Show();
                    Answering(form => form is AddEditHistoricalFact, form =>
                    {
                        Find<TextBox>(form, "txtTitle").Text = "Great Flood";
                        Find<TextBox>(form, "txtDate").Text = "12 Mar 1889";
                        Find<TextBox>(form, "txtPlace").Text = "Johnstown, Cambria, Pennsylvania, USA";
                        Find<Button>(form, "btnOK").PerformClick();
                    }, () => Find<Button>(dialog, "btnAdd").PerformClick());
                    var row = Find<ListView>(dialog, "lstEvents").Items.Cast<ListViewItem>().Single();
                    Assert.Equal(new[] { "Great Flood", "Disasters" }, new[] { row.Text, row.SubItems[1].Text });
                }

                var fact = new FactServiceAgent().GetHistoricalFacts().Cast<HistoricalFact>().Single();
                Assert.Equal("Great Flood", fact.Title);
                Assert.Equal("Disasters", fact.Category);
                Assert.Equal(new DateAuthority().ParseDate("12 Mar 1889"), fact.Date);
                Assert.StartsWith("Johnstown", fact.Place.Name.ToString());
            });
        }

        // Manage historical events > Edit: after an edit moves an event in the title order, the
        // next edit changes the event picked in the list, not the one the reload puts at its row.
        [Fact]
        public void ManageHistoricalEventsEditsThePickedEventAfterAnEditReordersThem()
        {
            WithAHistoricalFactsFile(() =>
            {
                var agent = new FactServiceAgent();
                agent.GetHistoricalFacts();
                foreach (string title in new[] { "Blizzard", "Cyclone", "Drought" })
                    agent.AddEvent((HistoricalFact)agent.SvcHistoricalFactToClientFact(new tHistoricalFact
                        { title = title, category = new[] { "Disasters" }, date = new tDate { text = new tDateText { Value = "1888" } } }));
                agent.SaveDocument();
                using (var dialog = new ManageHistoricalFactsDialog())
                {
                    new WorkItem().Items.Add(dialog);
                    dialog.Show();
                    var list = Find<ListView>(dialog, "lstEvents");
                    foreach (var edit in new[] { Tuple.Create("Blizzard", "Zephyr"), Tuple.Create("Cyclone", "Cyclone of 1900") })
                    {
                        list.Items.Cast<ListViewItem>().Single(i => i.Text == edit.Item1).Selected = true;
                        Answering(form => form is AddEditHistoricalFact, form =>
                        {
                            Find<TextBox>(form, "txtTitle").Text = edit.Item2;
                            Find<Button>(form, "btnOK").PerformClick();
                        }, () => Find<Button>(dialog, "btnEdit").PerformClick());
                    }
                }

                Assert.Equal(new[] { "Cyclone of 1900", "Drought", "Zephyr" },
                    new FactServiceAgent().GetHistoricalFacts().Cast<HistoricalFact>().Select(f => f.Title).OrderBy(t => t, StringComparer.Ordinal));
            });
        }

        // Runs the body on a historical facts file that holds one category (Disasters) and no
        // events, and puts the user's own file back afterwards.
        static void WithAHistoricalFactsFile(Action body)
        {
            string path = FactServiceAgent._historicalFactsPath;
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            var folder = new DirectoryInfo(Path.GetDirectoryName(path));
            var made = folder.Exists ? null : folder.Parent.Exists ? folder : folder.Parent;
            folder.Create();
            File.WriteAllText(path, "<historicalFacts xmlns=\"urn:schemas-fenbera-com/FTM\"><facts /><categories>"
                + "<category><title>Disasters</title></category></categories></historicalFacts>");
            try
            {
                body();
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(path, saved); else File.Delete(path);
                made?.Delete(true);
            }
        }
    }
}
