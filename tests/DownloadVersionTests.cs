using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Sync.Shared;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.ServiceProvider;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Download an online tree: 044's DownloadFullTreeServiceProvider downloads the tree from
    /// a server stand-in as the bulk download dialog calls it, and the answer is imported as the
    /// dialog imports it (SyncImportController's second constructor, 011's
    /// VeldaniaSyncImportProvider with 009's AP3TreesDataReader).
    /// </summary>
    [Collection("SyncEngine")]
    public class DownloadVersionTests : TreeFileTestBase
    {
        public DownloadVersionTests() : base("DownloadVersion")
        {
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
        }

        // A person as the upload writes one: sex "m"/"f", each relation by the other person's kind.
        private static Person OnlinePerson(string id, string given, string sex, params string[] family) => new Person(new Gid(id + ":1000:4204"))
        {
            Names = new List<Name> { new Name(given, null, "Lee") { Id = id + "n" } },
            Genders = new List<Gender> { new Gender(sex) { Id = id + "s" } },
            Family = family.Select(f => new FamilyRelation(T: f.Substring(0, 1), Tgid: new Gid(f.Substring(1) + ":1000:4204"))).ToList()
        };

        // The downloaded tree carries the version of the data it holds, which the import provider
        // checks: the new tree file holds the online tree's people with their sex, their birth's date
        // and place, and one family of both parents and their child, with the couple's marriage
        // (served as the wife's event naming her husband; she, of unknown sex, is read after the child).
        [Fact]
        public void TreeDownloadedFromTheServerAndImportedThroughTheImportProviderHoldsItsPeople()
        {
            var ann = OnlinePerson("2", "Ann", "u", "H1", "C3");
            ann.Events = new List<ModelEvent> { new ModelEvent(Det: new List<Detail> { new Detail { T = "Date", V = "12 May 1901" }, new Detail { T = "Place", V = "Springfield, Ohio" } }) { T = ModelEvent.TEnum.Birth, Id = "2b" },
                new ModelEvent(Det: new List<Detail> { new Detail { T = "Date", V = "1870" }, new Detail { T = "Place", V = "York" } }, T: "Marriage", Tgid: new Gid("1:1000:4204")) { Id = "2m" } };
            var people = new List<Person> { OnlinePerson("1", "Bob", Gender.GEnum.Male, "W2", "C3"), OnlinePerson("3", "Cy", "u", "M2", "F1"), ann };
            DownloadAndImport(UploadTests.FreeLocalUrl(), people, new Dictionary<string, object>());

            var dm = Open(false);
            Assert.Equal(new[] { "Ann", "Bob", "Cy" }, dm.People.GetAll().Select(p => p.Name.GivenName).OrderBy(n => n));
            var wife = dm.People.GetAll().Single(p => p.Name.GivenName == "Ann");
            Assert.Equal(TaldaTor.Shared.Interfaces.Sex.Unknown, wife.Sex);
            Assert.Equal(TaldaTor.Shared.Interfaces.Sex.Male, dm.People.GetAll().Single(p => p.Name.GivenName == "Bob").Sex);
            Assert.Equal("12 May 1901", wife.Birth.Date?.ToString());
            Assert.Equal("Springfield, Ohio", wife.Birth.Place?.Name.Text);
            var family = Assert.Single(dm.Relationships.GetAll());
            Assert.Equal(new[] { "Bob", "Ann" }, new[] { family.Primary.Name.GivenName, family.Secondary.Name.GivenName });
            var marriage = Assert.Single(((TaldaTor.Shared.Interfaces.IFactContainer)family).Facts.GetAll());
            Assert.Equal(new[] { "Marriage", "1870", "York" }, new[] { marriage.Type.Label, marriage.Date?.ToString(), marriage.Place?.Name.Text });
            var cy = dm.People.GetAll().Single(p => p.Name.GivenName == "Cy");
            Assert.Equal(new[] { "Bob", "Ann" }, new[] { cy.Father.Name.GivenName, cy.Mother.Name.GivenName });
        }

        // A person with a note, a cited birth and a picture linked to her and to the
        // citation comes down through the download view (its tree double-clicked: the bulk download
        // dialog, then the shell's open of the new tree file) with the citation, its source and
        // repository as the upload writes them, the note, and the picture linked to both; the linked
        // tree's mapping rows hold the repository's, source's and citation's online ids, and the
        // open tree's media queue holds the picture's file, at the address the location list gives
        // a tree's media (on this machine's port 80: its addresses carry no port), for the tree's
        // media folder, where the sync engine then saves the bytes served.
        // The shell's open reads the new tree's sync state (the served tree's id and
        // name); once the picture is saved, the engine raises SyncMediaItemDownloaded for it and
        // removes its Sync_Media row.
        [Fact]
        public void TreeWithASourceAndAPictureComesDownWithTheirContentsAndMappingRows()
        {
            string url = "http://127.0.0.1";
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            var picture = new List<MediaPointer> { new MediaPointer { Id = "8c0e3d1a-5b7f-4c2e-9a61-0d2f4b6e8a17" } };
            var ann = OnlinePerson("2", "Ann", "f");
            ann.Events = new List<ModelEvent> { new ModelEvent(Det: new List<Detail> { new Detail { T = "Date", V = "1850" }, new Detail { T = "Place", V = "Leeds" } }) { T = ModelEvent.TEnum.Birth, Id = "2b" } };
            ann.Note = new Note { Txt = "Ann kept bees." };
            ann.Mp = picture;
            ann.Ep = new List<EvidencePointer> { new EvidencePointer(Cgid: new Gid("7:9000:4204"), Rtgid: new Gid("2b")) };
            string name = "Lee " + Guid.NewGuid().ToString("N");
            var trees = new ContainerResponse(new Container(Trees: new List<Tree> { new Tree(new Gid("1:1030:4269")) { Name = name, Members = new List<TreeMembership> { new TreeMembership(Root: ann.Gid) } } }));
            var replies = new Dictionary<string, object>
            {
                ["/btas/person/listtrees"] = (Func<string, object>)(asked => asked.Contains("\"Page\":\"1\"") ? trees : null),
                ["/btas/person/gettrees"] = trees,
                ["/btas/person/getcitations"] = new ContainerResponse(new Container(Citations: new List<Citation> { new Citation(new Gid("7:9000:4204"))
                    { Pgid = ann.Gid, Sgid = new Gid("5:9001:4204"), Oi = "p. 4", Trans = "Entry 12", Mp = picture } })),
                ["/btas/person/getcitationsources"] = new ContainerResponse(new Container(Sources: new List<CitationSource> { new CitationSource(new Gid("5:9001:4204"))
                    { Title = "Parish register", Auth = "St Mary", Rgid = new Gid("6:9002:4204") } })),
                ["/btas/person/getcitationrepositories"] = new ContainerResponse(new Container(Repositories: new List<CitationRepository> { new CitationRepository(new Gid("6:9002:4204")) { Name = "State Archives" } })),
                ["/btas/person/getmedia"] = new ContainerResponse(new Container(Media: new List<global::Sync.BRATAVO.Model.Media> { new global::Sync.BRATAVO.Model.Media { Mid = picture[0].Id, N = "Ann" } })),
                ["/media/4269/" + picture[0].Id + "/ann.png"] = png
            };
            // The location list puts a tree's media on this machine; the new tree file is made in the
            // default tree folder, and the shell's open names it the open tree file.
            var keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(() => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                "{\"version\":\"1\",\"domains\":{\"media\":\"127.0.0.1\"},\"urls\":{\"GetMediaURL\":{\"schema\":\"http\",\"domainref\":\"media\",\"path\":\"/media/${collection}/${media}/ann.png\"}}}")) },
                new System.Globalization.CultureInfo("en-US"));
            string file = Path.Combine(Utils.GetDefaultProjectFolder(), name + ".ftm"), keptTreeFile = FileUtils.FtmTreeDataFilePath;
            FileUtils.FtmTreeDataFilePath = file;
            Directory.CreateDirectory(Utils.GetDefaultProjectFolder());
            var root = new WorkItem();
            root.Services.Add<TaldaTor.Shared.Translators.IEntityTranslatorService>(WebServiceProxies.Translator.Service);
            root.Services.AddNew<FTM.Connectivity.Services.LocatorAPI3Service, FTM.Services.ILocatorService>();
            root.Services.AddNew<FTM.Connectivity.Services.TransferAPI3Service, FTM.Services.ITransferService>();
            var engine = root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
            // The picture's Sync_Media row as it stood when the engine told of the download (read
            // with the dates and the online id as the tree's connection writes them).
            Tuple<string, long?, string> downloaded = null;
            object[] row = null;
            engine.SyncMediaItemDownloaded += (s, e) =>
            {
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file + ";Pooling=False;DateTimeFormat=UnixEpoch;DateTimeKind=Utc"))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = "SELECT * FROM Sync_Media";
                    using (var reader = command.ExecuteReader())
                        if (reader.Read())
                        {
                            Guid amtId = reader.GetGuid(4);
                            reader.GetValues(row = new object[reader.FieldCount]);
                            row[4] = amtId;
                        }
                }
                downloaded = e.Data;
            };
            OpenUploadJobsTests.ShellOpen shell = null;
            try
            {
                Serving(url, new List<Person> { ann }, replies, asked =>
                {
                    Exception stop = null;
                    ThreadExceptionEventHandler atLoad = (s, e) => stop = e.Exception;
                    try
                    {
                        // The download view's tree double-clicked. The dialog's view is WPF: under
                        // Mono its Load stops there (its loop reports it), while its worker
                        // downloads and imports the tree.
                        ModalDialogs.OnUiThread(() =>
                        {
                            System.Windows.Forms.Application.ThreadException += atLoad;
                            try
                            {
                                shell = root.Items.AddNew<OpenUploadJobsTests.ShellOpen>();
                                var view = root.Items.AddNew<PlanNewProjectPanel>()._fenberaView;
                                view.ConnectionStateChanged(FTM.Connectivity.ConnectionState.Connected);
                                var list = (System.Windows.Forms.ListView)view.Controls.Find("listTrees", false)[0];
                                Assert.NotEqual(IntPtr.Zero, list.Handle);
                                list.Items[0].Selected = true;
                                typeof(System.Windows.Forms.ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                            }
                            finally
                            {
                                System.Windows.Forms.Application.ThreadException -= atLoad;
                            }
                        });
                        Assert.Contains("PresentationFramework", stop?.Message ?? "");
                        Assert.Null(shell.Stop);
                        var state = engine.GetCurrentState();
                        Assert.Equal(Tuple.Create(4269L, name), Tuple.Create(state?.TreeId ?? 0, state?.TreeName));
                        string saved = Path.Combine(FileUtils.GetMediaDirectory(file), "Ann.png");
                        // The download writes the file with no sharing, so reading it fails until it is written.
                        Func<bool> written = () => { try { return File.ReadAllBytes(saved).SequenceEqual(png); } catch (IOException) { return false; } };
                        Action fetched = () =>
                        {
                            for (int i = 0; i < 100 && !written(); i++)
                                Thread.Sleep(100);
                            Assert.True(File.Exists(saved), string.Join(" ", asked));
                            Assert.Equal(png, File.ReadAllBytes(saved));
                            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file + ";Pooling=False"))
                            {
                                connection.Open();
                                var command = connection.CreateCommand();
                                command.CommandText = "SELECT count(*) FROM Sync_Media";
                                for (int i = 0; i < 100 && (long)command.ExecuteScalar() > 0; i++)
                                    Thread.Sleep(100);
                                Assert.Equal(0L, command.ExecuteScalar());
                            }
                            Assert.Equal(Tuple.Create(name, saved), Tuple.Create(downloaded?.Item1, downloaded?.Item3));
                        };
                        fetched();
                        Assert.Equal(new object[] { "Ann.png", "http://127.0.0.1/media/4269/" + picture[0].Id + "/ann.png" }, new[] { row[1], row[6] });
                        // A row left NeedsDownload (as closing the tree leaves one cut short: the
                        // row as it stood, put back) is fetched by the retry pass a sign-in starts.
                        using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file + ";Pooling=False;DateTimeFormat=UnixEpoch;DateTimeKind=Utc"))
                        {
                            connection.Open();
                            var command = connection.CreateCommand();
                            command.CommandText = "INSERT INTO Sync_Media VALUES (" + string.Join(", ", row.Select(v => "?")) + ")";
                            row[2] = "NeedsDownload";
                            foreach (object value in row)
                                command.Parameters.Add(new System.Data.SQLite.SQLiteParameter { Value = value });
                            command.ExecuteNonQuery();
                        }
                        File.Delete(saved);
                        downloaded = null;
                        engine.UserLogIn(null, EventArgs.Empty);
                        fetched();
                    }
                    finally
                    {
                        engine.Dispose();
                        shell?.Storage?.Close();
                    }
                });
                File.Copy(file, _file);
            }
            finally
            {
                FTM.Data.ProjectSettingsProvider.DataProvider = null;
                FileUtils.FtmTreeDataFilePath = keptTreeFile;
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
                using (var projects = new SyncProjects())
                    projects.RemoveProject(4269);
                foreach (string made in Directory.GetFileSystemEntries(Utils.GetDefaultProjectFolder(), name + "*"))
                    if (Directory.Exists(made)) Directory.Delete(made, true); else File.Delete(made);
            }

            var dm = Open(false);
            var person = dm.People.GetAll().Single();
            Assert.Contains("Ann kept bees.", ((TaldaTor.Shared.Interfaces.INoteContainer)person).Notes.Find(TaldaTor.Shared.Interfaces.NoteType.General).Text);
            var citation = Assert.Single(((TaldaTor.Shared.Interfaces.ICitationContainer)person.Birth).Citations.GetAll());
            Assert.Equal(new[] { "p. 4", "Entry 12", "Parish register", "St Mary", "State Archives" },
                new[] { citation.Location, citation.CitationText, citation.Master.Title, citation.Master.Author, citation.Master.Repository?.Name });
            Assert.Equal("Ann", Assert.Single(_db.DbMediaFileManager.GetMediaFiles(_db.DbPersonManager.Get(person.ID))).Caption);
            Assert.Equal("Ann", Assert.Single(_db.DbMediaFileManager.GetMediaFiles(_db.DbCitationManager.Get((int)citation.ID))).Caption);
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT AmtId FROM Sync_Repository UNION ALL SELECT AmtId FROM Sync_Source UNION ALL SELECT AmtId FROM Sync_Citation"
                    + " UNION ALL SELECT DownloadUrl || ' ' || Path FROM Sync_Media";
                var rows = new List<string>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read()) rows.Add(reader.GetString(0));
                }
                Assert.Equal(new[] { "6", "5", "7" }, rows);
            }
        }

        // A linked tree whose picture tags Ann comes down with the tag, and the reopened
        // tree file still reads as linked to the online tree when the sync engine opens it.
        [Fact]
        public void LinkedTreeWhosePictureTagsAPersonStillReadsAsLinked()
        {
            var ann = OnlinePerson("2", "Ann", "f");
            ann.Mp = new List<MediaPointer> { new MediaPointer { Id = "5d7c9e2a-1b3f-4a6e-8c0d-2e4f6a8b0c13" } };
            var picture = new global::Sync.BRATAVO.Model.Media { Mid = ann.Mp[0].Id, N = "Ann", Tags = new List<MediaTag> { new MediaTag(Tgid: ann.Gid) } };
            // The location list gives the picture's address.
            var keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(() => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                "{\"version\":\"1\",\"domains\":{\"media\":\"127.0.0.1\"},\"urls\":{\"GetMediaURL\":{\"schema\":\"http\",\"domainref\":\"media\",\"path\":\"/media/${collection}/${media}\"}}}")) },
                new System.Globalization.CultureInfo("en-US"));
            try
            {
                DownloadAndImport(UploadTests.FreeLocalUrl(), new List<Person> { ann }, new Dictionary<string, object>
                    { ["/btas/person/getmedia"] = new ContainerResponse(new Container(Media: new List<global::Sync.BRATAVO.Model.Media> { picture })) }, LinkedUnlinkedAction.Linked);
            }
            finally
            {
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
            }

            var dm = Open(false);
            Assert.Single(dm.Media.GetAll());
            using (var engine = new FTM.Sync.Manager.SyncManager())
            {
                engine.OpenDatabase(_db.Storage.IDatabaseManager().SyncManager, Guid.Empty);
                Assert.Equal(4204L, engine.GetCurrentState()?.TreeId);
                Assert.Equal("2", Assert.Single(engine.GetMediaTagListByPerson("2")).PersonAmtId);
                engine.CloseDatabase();
            }
        }

        // The linked download of a tree whose Ann has a note, a birth cited by citation 7
        // of source 5 in repository 6, and a picture on her and on the citation; then sync now,
        // run twice on the open tree with nothing changed: neither run sends the citation, an
        // evidence pointer or the note again, and the online Ann holds one evidence pointer.
        [Fact]
        public void SyncNowTwiceOnADownloadedTreeSendsNoneOfItsCitationOrNoteAgain()
        {
            var picture = new List<MediaPointer> { new MediaPointer { Id = "3e9b1c7d-2a4f-4d8e-b6c0-7f1a3d5e9b24" } };
            // (In the tree's collection, as the sync writes a person's id, above those the online
            // tree gives.)
            var ann = OnlinePerson("2", "Ann", "f");
            ann.Gid = new Gid("90:1030:4204");
            ann.Events = new List<ModelEvent> { new ModelEvent(Det: new List<Detail> { new Detail { T = "Date", V = "1850" }, new Detail { T = "Place", V = "Leeds" } }) { T = ModelEvent.TEnum.Birth, Id = "2b" } };
            ann.Note = new Note { Txt = "Ann kept bees." };
            ann.Mp = picture;
            ann.Ep = new List<EvidencePointer> { new EvidencePointer(Cgid: new Gid("7:9000:4204"), Rtgid: new Gid("2b")) };
            var keptValidateState = FTM.Shared.Settings.Default.SyncValidateState;
            var keptValidateError = FTM.Shared.Settings.Default.SyncValidateError;
            var keptContext = FTM.Shared.MyContext.Current;
            using (new OnlineJobsTests.AtAnUnreachableServer())
            using (var online = new SyncNowTests.OnlineTree(ATM3Settings.Fenbera_API_URL))
            using (var engine = new FTM.Sync.Composite.SyncManager())
            {
                online.Add(ann.Gid.V, JObject.FromObject(ann));
                online.Held["/btas/person/getcitations"] = JObject.FromObject(new ContainerResponse(new Container(Citations: new List<Citation> { new Citation(new Gid("7:9000:4204"))
                    { Pgid = ann.Gid, Sgid = new Gid("5:9001:4204"), Oi = "p. 4", Trans = "Entry 12", Mp = picture } })));
                online.Held["/btas/person/getcitationsources"] = JObject.FromObject(new ContainerResponse(new Container(Sources: new List<CitationSource> { new CitationSource(new Gid("5:9001:4204"))
                    { Title = "Parish register", Rgid = new Gid("6:9002:4204") } })));
                online.Repositories.Add(JObject.FromObject(new CitationRepository(new Gid("6:9002:4204")) { Name = "State Archives" }));
                online.Held["/btas/person/getmedia"] = JObject.FromObject(new ContainerResponse(new Container(Media: new List<global::Sync.BRATAVO.Model.Media> { new global::Sync.BRATAVO.Model.Media { Mid = picture[0].Id, N = "Ann" } })));
                // The location list gives the picture's address (the signed-in stand-in puts the
                // list it replaced back).
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(() => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                    "{\"version\":\"1\",\"domains\":{\"media\":\"127.0.0.1\"},\"urls\":{\"GetMediaURL\":{\"schema\":\"http\",\"domainref\":\"media\",\"path\":\"/media/${collection}/${media}\"}}}")) },
                    new System.Globalization.CultureInfo("en-US"));
                // The program's start sets the machine's context, which the sync reads.
                FTM.Shared.MyContext.Current = new FTM.Services.FTMContext { MachineName = Environment.MachineName };
                try
                {
                    DownloadAndImport(LinkedUnlinkedAction.Linked, engine, engine.GetTreeAttributes(4204, true), () => string.Empty);
                    var dm = Open(false);
                    engine.OpenDatabase(_db.Storage.IDatabaseManager().SyncManager, Guid.Empty);

                    Assert.True(SyncNowTests.SyncNow(dm, engine, null), engine.GetLastError()?.ToString());
                    Assert.True(SyncNowTests.SyncNow(dm, engine, null), engine.GetLastError()?.ToString());
                }
                finally
                {
                    FTM.Shared.Settings.Default.SyncValidateState = keptValidateState;
                    FTM.Shared.Settings.Default.SyncValidateError = keptValidateError;
                    FTM.Shared.MyContext.Current = keptContext;
                }

                // No person goes up again: Ann's update would carry her media pointer.
                Assert.Empty(online.Citations.Select(c => c["gid"]["v"] + " " + c["us"]));
                Assert.Empty(online.Updates.Select(p => p.ToString(Newtonsoft.Json.Formatting.None)));
                Assert.Single(online.Persons[ann.Gid.V]["ep"]);
                Assert.Equal(new[] { "6:9002:4204" }, online.Repositories.Select(r => (string)r["gid"]["v"]));
                Assert.Equal(new[] { "State Archives" }, _db.DbRepositoryManager.GetAll().Select(r => r.Name));
            }
        }

        // A tree with more than 50 sources, whose full records are fetched in chunks of
        // 50, comes down with the listed note of every source, not only of those in the first chunk.
        [Fact]
        public void SourcesPastTheFirstChunkKeepTheirNotes()
        {
            var sources = Enumerable.Range(1, 51).Select(i => new CitationSource(new Gid(i + ":9001:4204")) { Title = "Source " + i, Note = "Note " + i }).ToList();
            var replies = new Dictionary<string, object>
            {
                ["/btas/io/ListTreeSources"] = (Func<string, object>)(asked => asked.Contains("\"Page\":\"1\"") ? new ContainerResponse(new Container(Sources: sources)) : null),
                ["/btas/person/getcitationsources"] = (Func<string, object>)(asked => new ContainerResponse(new Container(Sources:
                    sources.Where(s => asked.Contains("\"" + s.Gid.V + "\"")).Select(s => new CitationSource(s.Gid) { Title = s.Title }).ToList())))
            };
            Serving(UploadTests.FreeLocalUrl(), new List<Person> { OnlinePerson("1", "Bob", Gender.GEnum.Male) }, replies, asked =>
            {
                var provider = new DownloadFullTreeServiceProvider(4204);
                provider.InitializeResponseObjectsPool();
                var download = provider.SendRequest(() => false);
                provider.ReleaseResponseObjectsPool();
                Assert.False(provider.HasErrors, string.Join(" ", asked));

                Assert.Equal(51, download.SourcesCollection.Count);
                Assert.All(download.SourcesCollection, s => Assert.Equal(s.Title.Replace("Source", "Note"), s.Note));
            });
        }

        // Downloads the tree as the bulk download dialog's download step does and imports it as the
        // dialog does, unlinked unless asked.
        private void DownloadAndImport(string url, List<Person> people, Dictionary<string, object> replies, LinkedUnlinkedAction link = LinkedUnlinkedAction.Unlinked)
        {
            Serving(url, people, replies, asked => DownloadAndImport(link, new FTM.Sync.Manager.SyncManager(), null, () => string.Join(" ", asked)));
        }

        // The same from the server at the online tree's address, with the sync engine and the
        // tree's attributes the dialog reads before the download; asked tells what the server was
        // asked.
        private void DownloadAndImport(LinkedUnlinkedAction link, FTM.Sync.Manager.SyncManager engine, FTM.Services.MemberTreeAttributes tree, Func<string> asked)
        {
            // The dialog's download step.
            var provider = new DownloadFullTreeServiceProvider(4204);
            provider.InitializeResponseObjectsPool();
            var download = provider.SendRequest(() => false);
            provider.ReleaseResponseObjectsPool();
            Assert.False(provider.HasErrors, asked());

            var controller = new SyncImportController(4204, download, tree, _file, engine, null, link, null, null, false);
            string failure = null;
            controller.ImportFailed += (s, e) => failure = e.Data;
            Assert.True(controller.RunImport(), failure);
        }

        // Serves the people (as the person count, list and records) and each reply by its path (a
        // function's: its answer to the request; bytes as they are), every other request with an empty answer, with a
        // member signed in, while body runs; body gets the paths asked so far.
        private static void Serving(string url, List<Person> people, Dictionary<string, object> replies, Action<List<string>> body)
        {
            var persons = new ContainerResponse(new Container(people)) { ServerDateTime = DateTime.UtcNow };
            replies["/btas/io/GetTreeDownloadCounts"] = new { PersonasCount = people.Count, ObjectsCount = 0 };
            replies["/btas/io/ListTreePersons"] = persons;
            replies["/btas/person/getpersons"] = persons;
            var asked = new List<string>();
            var server = new HttpListener();
            server.Prefixes.Add(url + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    lock (asked) asked.Add(path);
                    replies.TryGetValue(path, out var json);
                    if (json is Func<string, object> answer)
                        json = answer(new StreamReader(context.Request.InputStream).ReadToEnd());
                    var reply = json as byte[] ?? System.Text.Encoding.UTF8.GetBytes(json != null ? JsonConvert.SerializeObject(json) : "{}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            string keptUrl = ATM3Settings.Fenbera_API_URL;
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new Microsoft.Practices.CompositeUI.WorkItem());
            try
            {
                ATM3Settings.Fenbera_API_URL = url;
                var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                    new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
                body(asked);
            }
            finally
            {
                ATM3Settings.Fenbera_API_URL = keptUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
                server.Close();
            }
        }
    }
}
