using System;
using System.IO;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library.Commands;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// A tree file in a folder of its own, opened through the provider factory as the program opens one.
    /// </summary>
    public abstract class TreeFileTestBase : IDisposable
    {
        protected readonly string _dir;
        protected readonly string _file;
        protected IFtmDatabaseNext _db;

        protected TreeFileTestBase(string name)
        {
            _dir = Path.Combine(Path.GetTempPath(), name + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "tree.ftm");
        }

        public void Dispose()
        {
            _db?.Close();
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        protected virtual DataManager Open(bool create)
        {
            _db?.Close();
            var factory = new SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(_file);
            Assert.True(create ? storage.Create() : storage.Open());
            _db = factory.CreateDataProvider(storage, true);
            return new DataManager(_db);
        }

        /// <summary>
        /// A root work item as the shell leaves it before the modules load: the named commands made at
        /// the root (FTMApplication.AfterShellCreated wires the menus to them, FTMController.SetCommandState
        /// sets their status), so the handlers in the modules' work items bind to them.
        /// </summary>
        protected static WorkItem ShellRoot(params string[] commands)
        {
            var root = new WorkItem();
            foreach (string name in commands)
                root.Commands.AddNew<MyCommand>(name);
            return root;
        }
    }
}
