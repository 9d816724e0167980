using System;
using System.IO;
using System.Reflection;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.UI.PlanModule;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// A tree the program writes opens through the program's own open.
    /// </summary>
    public class TreeOpenJobTests : TreeFileTestBase
    {
        public TreeOpenJobTests() : base("TreeOpenJob") { }

        /// <summary>
        /// Runs in a domain of FTM.exe's folder and configuration, whose tree-file factories are
        /// the ones its App.config lists.
        /// </summary>
        public class ProgramOpen : MarshalByRefObject
        {
            /// <summary>
            /// FTMController.OpenFtmDatabase's steps after the exclusive-access check: the factory
            /// that can open the file reads its format version, the storage opens and the tree is
            /// the data manager. Gives the home person's given name.
            /// </summary>
            public string Open(string ftmFilename)
            {
                var factory = DbProviderFactory.GetFactoryForFile(ftmFilename);
                factory.GetFileDescriptor(ftmFilename);
                factory = DbProviderFactory.Default;
                IFtmFileDatabase storage = factory.CreateStorageProvider(ftmFilename);
                try
                {
                    storage.Open(false);
                    var tree = new DataManager(factory.CreateDataProvider(storage));
                    return tree.People.Get(tree.HomePerson).Name.GivenName;
                }
                finally
                {
                    storage.Close();
                }
            }
        }

        // A tree made in the new-tree panel is found by the factory lookup of the
        // program's open (the tree format's page reserve in its header) and opens with its
        // first person.
        [Fact]
        public void NewTreeIsFoundByTheOpensFactoryLookupAndOpens()
        {
            // The tests have no App.config: the new-tree panel makes the tree with the factory
            // FTM.exe's App.config names by default.
            typeof(DbProviderFactory).GetField("s_default", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SQLiteProviderFactory());
            string opened = null;
            ModalDialogs.OnUiThread(() =>
            {
                var root = ShellRoot("CloseFtmDatabase", "Plan_View");
                var listener = root.Items.AddNew<PlanModuleTests.OpenFtmFileListener>();
                var create = root.Items.AddNew<PlanNewProjectPanel>()._createView;
                create.projectNameTextBox.Text = "Lee";
                create.projectLocationLabel.Text = _dir;
                create.givenNamesTextBox.Text = "Mary";
                create.surnameTextBox.Text = "Lee";
                create.sexComboBox.SelectedItem = Sex.Female;
                create.btnCreate.PerformClick();
                opened = listener.Opened;
            });

            string testsDir = AppDomain.CurrentDomain.BaseDirectory;
            string programDir = Path.GetFullPath(Path.Combine(testsDir, "..", "..", "..", "..", "004_FTM", "bin", new DirectoryInfo(testsDir).Parent.Name, "net48"));
            var domain = AppDomain.CreateDomain("FTM.exe", null, new AppDomainSetup { ApplicationBase = programDir, ConfigurationFile = Path.Combine(programDir, "FTM.exe.config") });
            try
            {
                var program = (ProgramOpen)domain.CreateInstanceFromAndUnwrap(typeof(ProgramOpen).Assembly.Location, typeof(ProgramOpen).FullName);
                Assert.Equal("Mary", program.Open(opened));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
