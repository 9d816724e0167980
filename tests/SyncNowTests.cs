using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using FTM.Export;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.Sync.Data;
using FTM.UI.PlanModule.SpecificSyncEntities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Newtonsoft.Json.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;
using Settings = FTM.Shared.Settings;

namespace FTM.Tests
{
    /// <summary>
    /// Sync now with the linked online tree (FTMController's IncrementalSyncDown):
    /// the Lee family's tree file is uploaded and linked to an online tree served here, which keeps
    /// what the upload sends and answers each later request from it; then sync now runs.
    /// </summary>
    [Collection("SyncEngine")]
    public class SyncNowTests : TreeFileTestBase, IDisposable
    {
        private readonly OnlineJobsTests.AtAnUnreachableServer _signedIn = new OnlineJobsTests.AtAnUnreachableServer();
        private readonly OnlineTree _online;
        private readonly FTM.Sync.Composite.SyncManager _engine = new FTM.Sync.Composite.SyncManager();
        private readonly SyncValidateState _keptValidateState = Settings.Default.SyncValidateState;
        private readonly SyncValidateErrorType _keptValidateError = Settings.Default.SyncValidateError;
        private readonly FTM.Services.FTMContext _keptContext = MyContext.Current;
        private DataManager _dm;
        private IPerson _ann, _bob, _cy;

        public SyncNowTests() : base("SyncNow")
        {
            // A member signed in and the online tree's address as the online jobs set them; the
            // online tree below answers there.
            _online = new OnlineTree(global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL);
            // The program's start sets the machine's context, which the sync reads.
            MyContext.Current = new FTM.Services.FTMContext { MachineName = Environment.MachineName };
        }

        public new void Dispose()
        {
            Settings.Default.SyncValidateState = _keptValidateState;
            Settings.Default.SyncValidateError = _keptValidateError;
            MyContext.Current = _keptContext;
            _engine.Dispose();
            _online.Dispose();
            _signedIn.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// An online tree: it keeps the persons the upload sends and answers each request from
        /// them, as the tree service does. Its clock moves a minute with each change.
        /// </summary>
        internal sealed class OnlineTree : IDisposable
        {
            private readonly HttpListener _server = new HttpListener();
            internal readonly Dictionary<string, JObject> Persons = new Dictionary<string, JObject>();
            // The tree's repositories, listed and served whole; each one sent is kept.
            internal readonly JArray Repositories = new JArray();
            internal readonly List<string> Deleted = new List<string>();
            // The persons each updatecontainer request sent.
            internal readonly List<JToken> Updates = new List<JToken>();
            // Called with each request's path before it is answered.
            internal Action<string> Answering;
            // Called with each request's path and body; an answer it gives is sent instead.
            internal Func<string, JObject, JObject> Replying;
            // While set, the tree's clock stands still.
            internal bool Still;
            // The citations each updatecontainer request sent.
            internal readonly List<JToken> Citations = new List<JToken>();
            // What each citation sent holds (its media pointers), by its gid.
            internal readonly Dictionary<string, JObject> Cited = new Dictionary<string, JObject>();
            // The answers, by path, of what the tree holds besides its persons (its citations,
            // sources, repositories and media).
            internal readonly Dictionary<string, JObject> Held = new Dictionary<string, JObject>();
            private DateTime _now = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            private string _home;
            private int _next;

            internal OnlineTree(string url)
            {
                _server.Prefixes.Add(url + "/");
                _server.Start();
                Task.Run(() =>
                {
                    while (_server.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = _server.GetContext(); } catch (Exception) { return; }
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        JObject reply;
                        Answering?.Invoke(context.Request.Url.AbsolutePath);
                        var sent = body.StartsWith("{") ? JObject.Parse(body) : new JObject();
                        lock (Persons) reply = Replying?.Invoke(context.Request.Url.AbsolutePath, sent) ?? Answer(context.Request.Url.AbsolutePath, sent);
                        var bytes = System.Text.Encoding.UTF8.GetBytes(reply.ToString());
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
            }

            internal DateTime Tick() => Still ? _now : (_now = _now.AddMinutes(1));

            // A change made online: the person's record, its date moved on.
            internal JObject Edit(string gid)
            {
                lock (Persons)
                {
                    Persons[gid]["md"] = Tick();
                    return Persons[gid];
                }
            }

            // A new online person and its new attributes.
            internal JObject Add(string gid, JObject person)
            {
                lock (Persons)
                {
                    person["gid"] = new JObject { ["v"] = gid };
                    person["cd"] = person["md"] = Tick();
                    foreach (var attribute in person.Properties().Where(p => p.Value is JArray).SelectMany(p => p.Value))
                        attribute["cd"] = attribute["md"] = _now;
                    return Persons[gid] = person;
                }
            }

            internal void Delete(string gid)
            {
                lock (Persons)
                {
                    Persons.Remove(gid);
                    Deleted.Add(gid);
                    Tick();
                }
            }

            // The media pointers a record holds once those sent to it (sent's mp) reach what it held:
            // each one sent with a state is made or taken off by it; a list sent with none (the
            // whole-list form) is the record's whole list.
            private static void Point(JObject record, JToken held, JToken sent)
            {
                var pointers = (JArray)(sent["mp"] == null || sent["mp"].Any(p => p["us"] != null) ? held?["mp"] : sent["mp"])?.DeepClone();
                foreach (var pointer in sent["mp"]?.Where(p => p["us"] != null) ?? new JToken[0])
                {
                    pointers = pointers ?? new JArray();
                    pointers.Where(p => (string)p["id"] == (string)pointer["id"]).ToList().ForEach(p => p.Remove());
                    if ((string)pointer["us"] != "Delete")
                        pointers.Add(new JObject(((JObject)pointer).Properties().Where(p => p.Name != "us")));
                }
                record.Remove("mp");
                if (pointers != null)
                    record["mp"] = pointers;
            }

            private static IEnumerable<JToken> Page(IEnumerable<JToken> items, JObject sent) =>
                items.Skip(((int)sent["Page"] - 1) * (int)sent["Rows"]).Take((int)sent["Rows"]);

            private JObject Answer(string path, JObject sent)
            {
                var reply = new JObject();
                switch (path)
                {
                    case "/btas/person/addtrees":
                        reply["GidMap"] = new JObject { [(string)sent["Trees"][0]["gid"]["v"]] = new JObject { ["v"] = ":1030:4204" } };
                        break;
                    case "/btas/person/gettrees":
                        reply["Container"] = new JObject { ["Trees"] = new JArray(new JObject { ["gid"] = new JObject { ["v"] = ":1030:4204" }, ["name"] = "Lee family",
                            ["own"] = "member", ["md"] = _now, ["Members"] = new JArray(new JObject { ["uid"] = "member", ["root"] = new JObject { ["v"] = _home } }) }) };
                        break;
                    case "/btas/person/addpersons":
                        // Each person gets an online id, and its name (the placeholder or none) one.
                        var gids = new JObject();
                        var names = new JObject();
                        foreach (var person in sent["Persons"])
                        {
                            string gid = ++_next + ":1030:4204";
                            gids[(string)person["gid"]["v"]] = new JObject { ["v"] = gid };
                            names[(string)person["gid"]["v"]] = "n" + _next;
                            person["names"][0]["id"] = "n" + _next;
                            ((JObject)person["names"][0]).Remove("us");
                            Add(gid, new JObject { ["names"] = person["names"] });
                        }
                        reply["GidMap"] = gids;
                        reply["AttributeIdMap"] = names;
                        break;
                    case "/btas/person/updatecontainer":
                        // Each attribute sent is made, changed or deleted; a new one gets an online id.
                        var ids = new JObject();
                        foreach (var person in sent.SelectTokens("Container.Persons[*]"))
                        {
                            Updates.Add(person);
                            JObject kept = Edit((string)person["gid"]["v"]);
                            Point(kept, kept, person);
                            foreach (var list in ((JObject)person).Properties().Where(p => p.Value is JArray && p.Name != "mp"))
                            {
                                var attributes = kept[list.Name] as JArray ?? (JArray)(kept[list.Name] = new JArray());
                                foreach (JObject attribute in list.Value.Where(a => a["us"] != null).ToList())
                                {
                                    var now = (JObject)attribute.DeepClone();
                                    now.Remove("us");
                                    now["md"] = _now;
                                    var old = attributes.FirstOrDefault(a => (string)a["id"] == (string)attribute["id"]);
                                    Point(now, old, attribute);
                                    if ((string)attribute["us"] == "CreateNew")
                                    {
                                        now["id"] = "a" + ++_next;
                                        // (An evidence pointer has no id.)
                                        if (attribute["id"] != null)
                                            ids[(string)attribute["id"]] = now["id"];
                                        now["cd"] = _now;
                                        attributes.Add(now);
                                        continue;
                                    }
                                    if ((string)attribute["us"] == "Update")
                                    {
                                        now["cd"] = old?["cd"];
                                        attributes.Add(now);
                                    }
                                    old?.Remove();
                                }
                            }
                        }
                        Citations.AddRange(sent.SelectTokens("Container.Citations[*]"));
                        foreach (var citation in sent.SelectTokens("Container.Citations[*]"))
                        {
                            string gid = (string)citation["gid"]["v"];
                            Cited[gid] = Cited.TryGetValue(gid, out var record) ? record : new JObject();
                            Point(Cited[gid], Cited[gid], citation);
                        }
                        Repositories.Add(sent.SelectTokens("Container.Repositories[*]"));
                        UploadTests.AnswerNewRecords(sent, reply, () => ++_next);
                        foreach (var tree in sent.SelectTokens("Container.Trees[?(@.hpgid)]"))
                            _home = (string)tree["hpgid"]["v"];
                        if (ids.Count > 0)
                            reply["UpdatePersonsResponse"] = new JObject { ["AttributeIdMap"] = ids };
                        Tick();
                        break;
                    case "/btas/person/listcitationrepositories":
                    case "/btas/person/getcitationrepositories":
                        reply["Container"] = new JObject { ["Repositories"] = Repositories };
                        break;
                    case "/btas/person/getpersons":
                        reply["Container"] = new JObject { ["Persons"] = new JArray(sent["PersonGids"].Where(g => Persons.ContainsKey((string)g["v"])).Select(g => Persons[(string)g["v"]])) };
                        break;
                    case "/btas/person/listpersons":
                        reply["Container"] = new JObject { ["Persons"] = new JArray(Page(Persons.Values.Where(p => (string)p["names"]?[0]?["g"] == (string)sent["Options"]["GivenName"]), sent)) };
                        break;
                    case "/btas/person/deletepersons":
                        foreach (var gid in sent["PersonGids"])
                            Delete((string)gid["v"]);
                        break;
                    case "/btas/io/GetTreeDownloadCounts":
                        reply["PersonasCount"] = Persons.Count;
                        break;
                    case "/btas/io/ListTreePersons":
                        var cutoff = (DateTime)sent["Options"]["CutoffDateTime"];
                        reply["Container"] = new JObject { ["Persons"] = new JArray(Page(Persons.Values.Where(p => (DateTime)p["md"] >= cutoff)
                            .Select(p => new JObject { ["gid"] = p["gid"], ["md"] = p["md"] }), sent)) };
                        break;
                    case "/btas/io/listtreedeletedpersons":
                        reply["items"] = new JArray(Page(Deleted.Select(gid => new JObject { ["item"] = new JObject { ["gid"] = new JObject { ["v"] = gid } } }), sent));
                        break;
                    default:
                        if (Held.TryGetValue(path, out var held))
                            reply = (JObject)held.DeepClone();
                        else if (path.StartsWith("/mediaupload/"))
                            reply["ExternalMediaId"] = Guid.NewGuid().ToString();
                        else if (path.StartsWith("/btas/io/listtreedeleted"))
                            reply["items"] = new JArray();
                        else if (path.StartsWith("/btas/io/"))
                            reply["Container"] = new JObject();
                        break;
                }
                reply["ServerDateTime"] = _now;
                return reply;
            }

            public void Dispose() => _server.Close();
        }

        // The Lee family (Ann born 1850 in Leeds, Bob married to her 1870 in York, Cy their child)
        // in a new tree file, with what more adds, uploaded to the online tree and linked, as the
        // upload dialog's worker does it, with the engine on the tree file's sync tables as the
        // program opens it with the tree.
        private void UploadTheLeeFamily(Action more = null)
        {
            _dm = Open(true);
            _bob = _dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            _ann = _dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            _cy = _dm.People.Create(new PersonData { Name = new PersonName("Cy /Lee/"), Sex = Sex.Male });
            ((IFactContainer)_ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Year(1850), _dm.Places.Create(new PlaceName("Leeds"))));
            var couple = _dm.Relationships.Create(new RelationshipData { Primary = _bob, Secondary = _ann });
            ((IFactContainer)couple).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Marriage), null, Year(1870), _dm.Places.Create(new PlaceName("York"))));
            couple.AddChild(_cy);
            more?.Invoke();
            NextSecond();
            var ftmId = Guid.NewGuid();
            _engine.OpenDatabase(_db.Storage.IDatabaseManager().SyncManager, ftmId, true);
            var options = new SyncImportOptions { TreeName = "Lee family", TreeRights = 1, FtmFullFilename = _file };
            var generator = new VeldaniaSyncExportGenerator();
            Project project = generator.GenerateProject(_dm, _engine);
            var media = generator.MediaToUpload.ToDictionary(m => m.Key, m => m.Value.LocalFilePath);
            Assert.True(new BulkUploadEntity(_engine, ftmId, project, media, options, _dm).ExecuteAsync(CancellationToken.None).Result, _engine.Error?.ToString());
            NextSecond();
            _online.Updates.Clear();
            _online.Citations.Clear();
        }

        // The tree file dates its records to the second, and the sync reads the records dated after
        // its last end as changed: the upload, and the edits after it, start in the next second.
        private static void NextSecond() => Thread.Sleep(1000 - DateTime.UtcNow.Millisecond);

        private static IDate Year(int year) => TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(year, null, null));

        // The online id of the person the online tree names so.
        private string Gid(string given) => (string)_online.Persons.Values.Single(p => (string)p["names"][0]["g"] == given)["gid"]["v"];

        // Sync now as the handler's work item runs it, each dialog it opens handed to atDialog
        // (a message box fails the test); whether the run completed. Unless keepOpen, the tree
        // file is then opened again.
        private bool SyncNow(Action<Form> atDialog = null, bool keepOpen = false)
        {
            bool success = SyncNow(_dm, _engine, atDialog);
            if (!keepOpen)
                _dm = Open(false);
            return success;
        }

        // Sync now on the open tree with the engine, as the handler's work item runs it.
        internal static bool SyncNow(DataManager dm, FTM.Sync.Composite.SyncManager engine, Action<Form> atDialog)
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Services.Add<ISyncService>(engine);
            bool success = false;
            string box = null;
            OnUiThread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (form == null)
                        return;
                    try
                    {
                        if (atDialog == null || form.GetType().Name.Contains("MessageBox"))
                            box = box ?? form.Text + ": " + OnlineJobsTests.MessageText(form);
                        else
                            atDialog(form);
                    }
                    finally { if (form.Visible) form.Close(); }
                };
                timer.Start();
                var run = root.WorkItems.AddNew<ControlledWorkItem<IncrementalSyncController>>();
                run.Run();
                success = run.Controller.Success;
                timer.Dispose();
            });
            Assert.True(box == null, box + " " + engine.GetLastError());
            return success;
        }

        // The round trip: a child added online lands in the tree file, and a death added to Bob and
        // Ann's birth place changed in the tree file are sent; the server then holds no person the
        // tree file lacks (the signal person read for the tree's date is gone again).
        [Fact]
        public void SyncNowBringsTheOnlineChangesAndSendsTheTreeFileEdits()
        {
            UploadTheLeeFamily();
            ((IFactContainer)_dm.People.Get(_bob.ID)).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Year(1900), _dm.Places.GetAll().Single(p => p.Name.ToString() == "York")));
            _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place = _dm.Places.Create(new PlaceName("Bradford"));
            _online.Add("90:1030:4204", new JObject
            {
                ["names"] = new JArray(new JObject { ["g"] = "Di", ["s"] = "Lee", ["id"] = "d1" }),
                ["genders"] = new JArray(new JObject { ["g"] = "F", ["id"] = "d2" }),
                ["events"] = new JArray(new JObject { ["t"] = "Birth", ["det"] = new JArray(new JObject { ["t"] = "Date", ["v"] = "1855" }, new JObject { ["t"] = "Place", ["v"] = "York" }), ["id"] = "d3" }),
                ["family"] = new JArray(new JObject { ["t"] = "F", ["tgid"] = new JObject { ["v"] = Gid("Bob") }, ["id"] = "d4" }, new JObject { ["t"] = "M", ["tgid"] = new JObject { ["v"] = Gid("Ann") }, ["id"] = "d5" })
            });

            Assert.True(SyncNow(), _engine.GetLastError()?.ToString());

            var di = _dm.People.GetAll().Single(p => p.Name.ToString().StartsWith("Di"));
            Assert.Equal(new[] { "Ann Lee", "Bob Lee" }, di.GetParents().SelectMany(r => new[] { r.Primary, r.Secondary }).Select(p => p.Name.ToString()).OrderBy(n => n));
            var sent = _online.Updates.SelectMany(p => p["events"] ?? new JArray());
            Assert.Equal(new[] { "Death CreateNew York", "Birth Update Bradford" }, sent.Select(e => e["t"] + " " + e["us"] + " " + e["det"][1]["v"]));
            Assert.Equal(_dm.People.GetAll().Count(), _online.Persons.Count);
        }

        // An online change downloaded as sync now does it, when the tree's date can't be read as the
        // download begins and the service throttles then: once the wait notice ends, the download
        // stops as one whose online tree changed.
        [Fact]
        public void SyncNowDownloadThrottledAfterTheTreesDateWasNotReadStopsAsTreeChanged()
        {
            UploadTheLeeFamily();
            _online.Edit(Gid("Ann"))["events"][0]["det"][1]["v"] = "Hull";
            var throttle = WebServiceProxies.SyncService.API3ThrottleManager.Instance;
            _engine.Notify429Error += (s, e) => { while (throttle.IsInThrottle()) Thread.Sleep(100); e.Data.Item2.Set(); };
            var tree = _engine.GetTreeAttributes(_engine.GetCurrentState().TreeId, true);
            int reads = 0;
            _online.Replying = (path, sent) =>
            {
                if (path != "/btas/person/gettrees" || ++reads > 1)
                    return null;
                throttle.SetThrottling(new WebHeaderCollection { { "Retry-After", "1" } }, new Uri(global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL));
                return new JObject { ["Errors"] = new JObject { ["0"] = new JObject { ["Message"] = "failed" } } };
            };

            _engine.IncrementalDownload(tree);

            Assert.Contains("online tree was changed", Assert.IsType<WebServiceProxies.API3.Exception.RestServiceProviderException>(_engine.Error).Message);
        }

        // Two persons added in the tree file; the service fails the request that makes both, and
        // throttles with it (1) or after the first of the one-by-one requests that follow (2) (its
        // wait notice ends with the throttle): both still go up, under their names.
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void SyncNowSendsEveryAddedPersonWhenThrottledWhileMakingThemOneByOne(int throttledAt)
        {
            UploadTheLeeFamily();
            _dm.People.Create(new PersonData { Name = new PersonName("Di /Lee/"), Sex = Sex.Female });
            _dm.People.Create(new PersonData { Name = new PersonName("Ed /Lee/"), Sex = Sex.Male });
            var throttle = WebServiceProxies.SyncService.API3ThrottleManager.Instance;
            _engine.Notify429Error += (s, e) => { while (throttle.IsInThrottle()) Thread.Sleep(100); e.Data.Item2.Set(); };
            // The tree's clock stands still, so the throttle wait finds no online change.
            _online.Still = true;
            int requests = 0;
            _online.Replying = (path, sent) =>
            {
                if (path != "/btas/person/addpersons" || ((string)sent["Persons"][0]["gid"]["v"]).StartsWith("-1:"))
                    return null;
                if (++requests == throttledAt)
                    throttle.SetThrottling(new WebHeaderCollection { { "Retry-After", "1" } }, new Uri(global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL));
                if (sent["Persons"].Count() > 1)
                    return new JObject { ["Errors"] = new JObject { ["0"] = new JObject { ["Message"] = "failed" } } };
                return null;
            };

            Assert.True(SyncNow(), _engine.GetLastError()?.ToString());

            Assert.Equal(new[] { "Ann", "Bob", "Cy", "Di", "Ed" }, _online.Persons.Values.Select(p => (string)p["names"][0]["g"]).OrderBy(n => n));
        }

        // Ann's birth place changed to Hull online and a child Di added there; sync now run twice
        // on the open tree, the second time after a birth added to Cy in the tree file: the second
        // run sends Cy's birth and nothing that came down in the first, and the server then holds
        // the tree file's persons, with Ann born in Hull.
        [Fact]
        public void SyncNowTwiceOnTheOpenTreeSendsOnlyTheTreeFileEdit()
        {
            UploadTheLeeFamily();
            _online.Edit(Gid("Ann"))["events"][0]["det"][1]["v"] = "Hull";
            _online.Add("90:1030:4204", new JObject
            {
                ["names"] = new JArray(new JObject { ["g"] = "Di", ["s"] = "Lee", ["id"] = "d1" }),
                ["genders"] = new JArray(new JObject { ["g"] = "F", ["id"] = "d2" }),
                ["events"] = new JArray(new JObject { ["t"] = "Birth", ["det"] = new JArray(new JObject { ["t"] = "Date", ["v"] = "1855" }, new JObject { ["t"] = "Place", ["v"] = "York" }), ["id"] = "d3" }),
                ["family"] = new JArray(new JObject { ["t"] = "F", ["tgid"] = new JObject { ["v"] = Gid("Bob") }, ["id"] = "d4" }, new JObject { ["t"] = "M", ["tgid"] = new JObject { ["v"] = Gid("Ann") }, ["id"] = "d5" })
            });

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            Assert.Equal(4, _dm.People.GetAll().Count);
            Assert.Equal("Hull", _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place?.Name.ToString());
            Assert.Equal("Di", _dm.People.GetAll().Single(p => !new[] { _ann.ID, _bob.ID, _cy.ID }.Contains(p.ID)).Name.GivenName);
            Assert.Equal(new[] { "Ann", "Bob", "Cy", "Di" }, _online.Persons.Values.Select(p => (string)p["names"][0]["g"]).OrderBy(n => n));

            NextSecond();
            ((IFactContainer)_dm.People.Get(_cy.ID)).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Year(1875), _dm.Places.GetAll().Single(p => p.Name.ToString() == "York")));
            _online.Updates.Clear();

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            // (The export sends each person's preferred family links as updates in every sync.)
            Assert.Equal(new[] { "Cy Birth CreateNew" }, _online.Updates.SelectMany(p => new[] { "names", "genders", "events", "family" }
                .SelectMany(l => (p[l] as JArray ?? new JArray()).Where(a => a["us"] != null && !(l == "family" && (string)a["us"] == "Update"))
                .Select(a => _online.Persons[(string)p["gid"]["v"]]["names"][0]["g"] + " " + (l == "events" ? (string)a["t"] : l) + " " + a["us"]))));
            Assert.Equal(new[] { "Ann", "Bob", "Cy", "Di" }, _online.Persons.Values.Select(p => (string)p["names"][0]["g"]).OrderBy(n => n));
            Assert.Equal("Hull", (string)_online.Persons[Gid("Ann")]["events"].Single(e => (string)e["t"] == "Birth")["det"][1]["v"]);
            Assert.Equal("York", _dm.People.Get(_cy.ID).Facts.FindAll(FactTypeID.Birth).Single().Place.Name.ToString());
        }

        // Ann's birth place changed to Hull online: the tree file takes it, on the fact and on Ann's
        // person row, and the Leeds place, which no fact uses any more, is gone.
        [Fact]
        public void SyncNowReplacesAPlaceChangedOnlineAndDropsThePlaceNoFactUses()
        {
            UploadTheLeeFamily();
            _online.Edit(Gid("Ann"))["events"][0]["det"][1]["v"] = "Hull";

            Assert.True(SyncNow(), _engine.GetLastError()?.ToString());

            Assert.Equal("Hull", _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place.Name.ToString());
            Assert.Equal(new PlaceName("Hull").EncodePlaceName(), _db.DbPersonManager.Get(_ann.ID).BirthPlace);
            Assert.DoesNotContain("Leeds", _dm.Places.GetAll().Select(p => p.Name.ToString()));
        }

        // Ann's birth place changed in the tree file (to Bradford) and online (to Hull): the
        // conflicts dialog lists the one conflict, and the version kept lands in the tree file;
        // the tree file's version, kept, is also sent.
        [Theory]
        [InlineData(true, "Bradford")]
        [InlineData(false, "Hull")]
        public void SyncNowAsksWhichVersionOfAConflictToKeep(bool keepTreeFile, string kept)
        {
            UploadTheLeeFamily();
            _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place = _dm.Places.Create(new PlaceName("Bradford"));
            _online.Edit(Gid("Ann"))["events"][0]["det"][1]["v"] = "Hull";
            int conflicts = 0;
            string listed = null;

            Assert.True(SyncNow(form =>
            {
                var people = ((FTM.UI.PlanModule.Views.SyncUI.AutoResolveConflictsDialog)form).Conflicts.People;
                conflicts = people.Count;
                listed = string.Join(", ", people.SelectMany(p => p.Facts.Select(f => f.Amt.Token.ToString()).Concat(p.Relationships.Select(r => "Relationship " + r.Amt.Role))));
                form.Controls.Find(keepTreeFile ? "radioButtonFTM" : "radioButtonFenbera", true).OfType<RadioButton>().Single().Checked = true;
                form.Controls.Find("buttonContinue", true).OfType<Button>().Single().PerformClick();
            }), _engine.GetLastError()?.ToString());

            Assert.Equal(1, conflicts);
            Assert.Equal("Birth", listed);
            Assert.Equal(kept, _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place.Name.ToString());
            var sent = _online.Updates.Where(p => (string)p["gid"]["v"] == Gid("Ann")).SelectMany(p => p["events"] ?? new JArray()).Where(e => (string)e["t"] == "Birth");
            Assert.Equal(keepTreeFile ? new[] { "Bradford" } : new string[0], sent.Select(e => (string)e["det"][1]["v"]));
        }

        // The online tree downloaded, linked, into a new tree file as the bulk download dialog does
        // it (with the engine, and the tree's attributes read before the download), and the file
        // opened as the shell opens it.
        private void DownloadTheTreeLinked()
        {
            _engine.CloseDatabase();
            _db.Close();
            File.Delete(_file);
            // The program's start sets the provider factory the import creates the tree file with.
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
            var provider = new WebServiceProxies.API3.ServiceProvider.DownloadFullTreeServiceProvider(4204);
            provider.InitializeResponseObjectsPool();
            var download = provider.SendRequest(() => false);
            provider.ReleaseResponseObjectsPool();
            Assert.True(new FTM.UI.PlanModule.SyncImportController(4204, download, _engine.GetTreeAttributes(4204, true), _file, _engine, null,
                FTM.UI.PlanModule.LinkedUnlinkedAction.Linked, null, null, false).RunImport());
            _dm = Open(false);
            _engine.OpenDatabase(_db.Storage.IDatabaseManager().SyncManager, Guid.Empty);
        }

        // The Lee family's online tree downloaded linked: sync now, run twice with nothing
        // changed online, ends with Success and no box; it sends none of what came down, the
        // online persons stay as they were and the tree file holds each of its facts once (the
        // couple's marriage, which comes down on both spouses, too).
        [Fact]
        public void SyncNowOnATreeDownloadedLinkedChangesNothing()
        {
            UploadTheLeeFamily();
            // The online persons, less the dates a change moves on.
            Func<string> online = () => System.Text.RegularExpressions.Regex.Replace(string.Join("\n", _online.Persons.Values), "\"md\": .*", "");
            string kept = online();
            DownloadTheTreeLinked();

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            // Only the preferred family links, which the export sends in every sync, went up again.
            Assert.Empty(_online.Updates.SelectMany(p => new[] { "names", "genders", "events", "family" }.SelectMany(l => (p[l] as JArray ?? new JArray())
                .Where(a => a["us"] != null && !(l == "family" && (string)a["us"] == "Update")).Select(a => p["gid"]["v"] + " " + l + " " + a["us"]))));
            Assert.Equal(kept, online());
            Assert.Equal("Birth Marriage Name Name Name Sex Sex Sex", string.Join(" ", _dm.People.GetAll().SelectMany(p => p.Facts.GetAll())
                .Concat(_dm.Relationships.GetAll().SelectMany(r => ((IFactContainer)r).Facts.GetAll())).Select(f => f.Type.Label).OrderBy(l => l)));
        }

        // The Lee family (with Bob born 1845 in York, a second child Di and Bob's father
        // John), each parent online also linked to each child, downloaded linked and synced; Bob's
        // birth place changed online to Whitby and a death added to him in the tree file, then sync
        // now: Whitby lands on Bob and his death goes up with no conflict asked (neither side
        // changed his couple), Bob stays in his one couple with Ann, and Cy and Di each in that
        // one family.
        [Fact]
        public void SyncNowOnADownloadedTreeBringsAnOnlineChangeToAParentAndKeepsOneFamily()
        {
            UploadTheLeeFamily(() =>
            {
                ((IFactContainer)_bob).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Year(1845), _dm.Places.GetAll().Single(p => p.Name.ToString() == "York")));
                _dm.Relationships.GetAll().Single().AddChild(_dm.People.Create(new PersonData { Name = new PersonName("Di /Lee/"), Sex = Sex.Female }));
                _dm.Relationships.Create(new RelationshipData { Primary = _dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male }) }).AddChild(_bob);
            });
            // The tree service also holds each parent's link to the child.
            foreach (var child in _online.Persons.Values.ToList())
                foreach (var parent in child["family"].Where(f => (string)f["t"] == "F" || (string)f["t"] == "M").ToList())
                {
                    var held = _online.Edit((string)parent["tgid"]["v"]);
                    ((JArray)(held["family"] ?? (held["family"] = new JArray()))).Add(new JObject { ["t"] = "C", ["tgid"] = child["gid"].DeepClone(), ["id"] = "c" + parent["id"] });
                }
            DownloadTheTreeLinked();
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            _online.Edit(Gid("Bob"))["events"].Single(e => (string)e["t"] == "Birth")["det"][1]["v"] = "Whitby";
            ((IFactContainer)_dm.People.GetAll().Single(p => p.Name.GivenName == "Bob")).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Year(1900), null));
            string asked = null;

            bool done = SyncNow(form => asked = form.Text);

            Assert.Null(asked);
            Assert.True(done, _engine.GetLastError()?.ToString());
            Assert.Contains(_online.Persons[Gid("Bob")]["events"], e => (string)e["t"] == "Death");

            var bob = _dm.People.GetAll().Single(p => p.Name.GivenName == "Bob");
            Assert.Equal("Whitby", bob.Facts.FindAll(FactTypeID.Birth).Single().Place.Name.ToString());
            Assert.Equal(new[] { "Bob Lee + Ann Lee" }, _dm.Relationships.GetAll().Where(r => r.Primary?.ID == bob.ID || r.Secondary?.ID == bob.ID)
                .Select(r => r.Primary?.Name + " + " + r.Secondary?.Name));
            Assert.Equal(new[] { "Bob Lee + Ann Lee", "Bob Lee + Ann Lee" }, _dm.People.GetAll().Where(p => p.Name.GivenName == "Cy" || p.Name.GivenName == "Di")
                .Select(p => string.Join(", ", p.GetParents().Select(r => r.Primary?.Name + " + " + r.Secondary?.Name))));
        }

        // Cy deleted online and removed from the tree file by sync now; the next sync
        // now, with nothing changed, sends no delete, and Cy's mapping row is gone.
        [Fact]
        public void SyncNowAfterAnOnlineDeleteSendsNoDeleteAndDropsItsMapping()
        {
            UploadTheLeeFamily();
            string cy = Gid("Cy");
            _online.Delete(cy);

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            // (Each sync also deletes the signal person it adds online to read the tree's date.)
            Assert.Equal(1, _online.Deleted.Count(gid => gid == cy));
            Assert.Equal("", _engine.GetPersonAmtId(_cy.ID));
        }

        // Ann's birth place changed in the tree file right after a sync now, in the
        // whole second the sync ended in (its last download request is answered as a second
        // begins, so its import, its upload and the edit fall in that second): the next sync sends it.
        // That sync runs in the second after the edit; the one after it, with nothing
        // changed, sends no person.
        [Fact]
        public void SyncNowSendsAnEditMadeInTheSecondTheLastSyncEnded()
        {
            UploadTheLeeFamily();
            _online.Answering = path => { if (path == "/btas/io/listtreedeletedmedia") NextSecond(); };
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place = _dm.Places.Create(new PlaceName("Bradford"));
            _online.Answering = null;
            NextSecond();
            _online.Updates.Clear();

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            var sent = _online.Updates.Where(p => (string)p["gid"]["v"] == Gid("Ann")).SelectMany(p => p["events"] ?? new JArray());
            Assert.Equal(new[] { "Birth Update Bradford" }, sent.Select(e => e["t"] + " " + e["us"] + " " + e["det"][1]["v"]));
            _online.Updates.Clear();
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            Assert.Empty(_online.Updates.Select(p => _online.Persons[(string)p["gid"]["v"]]["names"][0]["g"] + " " + string.Join(" ", ((JObject)p).Properties().Where(l => l.Value is JArray a && a.Count > 0).Select(l => l.Name))));
        }

        // In a zone west of UTC (New York, set for the process as TZ sets it, from the
        // upload on), Ann's birth place changed in the tree file after a sync now: the next sync sends it.
        [Fact]
        public void SyncNowWestOfUtcSendsAnEditMadeAfterTheLastSync()
        {
            string keptZone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                UploadTheLeeFamily();
                Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
                _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place = _dm.Places.Create(new PlaceName("Bradford"));
                NextSecond();
                _online.Updates.Clear();

                Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

                var sent = _online.Updates.Where(p => (string)p["gid"]["v"] == Gid("Ann")).SelectMany(p => p["events"] ?? new JArray());
                Assert.Equal(new[] { "Birth Update Bradford" }, sent.Select(e => e["t"] + " " + e["us"] + " " + e["det"][1]["v"]));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", keptZone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        // The Lee family uploaded with a note on Ann, her birth cited by a citation of the
        // source "Parish register" in "State Archives", and a picture linked to her and to the
        // citation; then, with Ann's birth place changed in the tree file, sync now, run twice on
        // the open tree: neither run sends the citation, an evidence pointer or the note again
        // (the first sends Ann's birth, with her media pointers), and the online Ann holds one
        // evidence pointer.
        [Fact]
        public void SyncNowTwiceAfterAnUploadSendsNoneOfItsCitationOrNoteAgain()
        {
            UploadTheLeeFamily(() => UploadTests.CiteWithANoteAndAPicture(_dm, _db, _dir, _ann, _ann.Facts.FindAll(FactTypeID.Birth).Single()));
            _dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single().Place = _dm.Places.Create(new PlaceName("Bradford"));

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            Assert.Equal(new[] { "Birth Update Bradford" }, _online.Updates.SelectMany(p => p["events"] ?? new JArray()).Select(e => e["t"] + " " + e["us"] + " " + e["det"][1]["v"]));
            Assert.Empty(_online.Citations.Select(c => c["gid"]["v"] + " " + c["us"]));
            Assert.Empty(_online.Updates.Where(p => p["ep"]?.Any() == true || p["note"] != null).Select(p => p["gid"]["v"] + " " + p["ep"] + " " + p["note"]));
            Assert.Single(_online.Persons[Gid("Ann")]["ep"]);
        }

        // The picture on Ann and her citation unlinked from Ann as the media list does
        // it: the next sync now's update of Ann carries no pointer to it, as her citation still
        // holds it, so the online Ann keeps it; no citation is sent, so the citation
        // keeps it.
        [Fact]
        public void SyncNowAfterAPictureIsUnlinkedFromAPersonWhoseCitationHoldsItLeavesItOnHerOnline()
        {
            UploadTheLeeFamily(() => UploadTests.CiteWithANoteAndAPicture(_dm, _db, _dir, _ann, _ann.Facts.FindAll(FactTypeID.Birth).Single()));
            var ann = (IMediaContainer)_dm.People.Get(_ann.ID);
            Assert.Single(_online.Persons[Gid("Ann")]["mp"]);
            BusinessRules.Media.Unlink(ann, ann.Media.GetAll());

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            var sent = _online.Updates.Where(p => (string)p["gid"]["v"] == Gid("Ann"));
            Assert.Empty(sent.SelectMany(p => p["mp"] ?? new JArray()).Select(m => (string)m["us"]));
            Assert.Single(_online.Persons[Gid("Ann")]["mp"]);
            Assert.Empty(_online.Citations);
        }

        // The picture on Ann's citation only, linked to Ann online while a death is added
        // to her in the tree file: sync now sends her update with no pointer to it, and the
        // online Ann keeps it.
        [Fact]
        public void SyncNowKeepsAPictureLinkedOnlineToAPersonWhoHasItOnHerCitation()
        {
            UploadTheLeeFamily(() =>
            {
                UploadTests.CiteWithANoteAndAPicture(_dm, _db, _dir, _ann, _ann.Facts.FindAll(FactTypeID.Birth).Single());
                BusinessRules.Media.Unlink((IMediaContainer)_ann, ((IMediaContainer)_ann).Media.GetAll());
            });
            string id = (string)_online.Cited.Single(c => c.Value["mp"] != null).Value["mp"].Single()["id"];
            ((IFactContainer)_dm.People.Get(_ann.ID)).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Year(1900), null));
            _online.Edit(Gid("Ann"))["mp"] = new JArray(new JObject { ["id"] = id });

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            var sent = _online.Updates.Where(p => (string)p["gid"]["v"] == Gid("Ann"));
            Assert.NotEmpty(sent);
            Assert.Empty(sent.SelectMany(p => p["mp"] ?? new JArray()).Select(m => m["id"] + " " + m["us"]));
            Assert.Equal(id, (string)_online.Persons[Gid("Ann")]["mp"].Single()["id"]);
        }

        // Cy deleted online: after sync now the tree file no longer holds him.
        [Fact]
        public void SyncNowRemovesAPersonDeletedOnline()
        {
            UploadTheLeeFamily();
            _online.Delete(Gid("Cy"));

            Assert.True(SyncNow(), _engine.GetLastError()?.ToString());

            Assert.Null(_dm.People.Get(_cy.ID));
        }

        // The picture on Ann and her citation, also on her birth and on Eve, who has no
        // family, unlinked from the birth, the citation and Eve as the media list does it, while a
        // picture is linked to Bob online and a death added to him in the tree file: sync now sends
        // the removals, so the online birth, citation and Eve hold no pointer to it and Ann keeps
        // hers; Bob's picture comes down to him and stays on the online Bob.
        [Fact]
        public void SyncNowSendsPicturesUnlinkedAndKeepsOneLinkedOnline()
        {
            IPerson eve = null;
            UploadTheLeeFamily(() =>
            {
                UploadTests.CiteWithANoteAndAPicture(_dm, _db, _dir, _ann, _ann.Facts.FindAll(FactTypeID.Birth).Single());
                var picture = _db.DbMediaFileManager.GetMediaFiles(_db.DbPersonManager.Get(_ann.ID)).Single();
                _db.DbFactManager.Get((int)_ann.Facts.FindAll(FactTypeID.Birth).Single().ID).AddMediaFile(picture);
                eve = _dm.People.Create(new PersonData { Name = new PersonName("Eve /Ray/"), Sex = Sex.Female });
                _db.DbPersonManager.Get(eve.ID).AddMediaFile(picture, 0);
            });
            string id = (string)_online.Persons[Gid("Ann")]["mp"].Single()["id"], bobs = "6a1f3c9e-4b2d-4e7a-9c05-1d8b2f6e3a40";
            Func<JToken, string> ids = p => string.Join(" ", p["mp"]?.Select(m => (string)m["id"]) ?? new string[0]);
            Func<JToken> birth = () => _online.Persons[Gid("Ann")]["events"].Single(e => (string)e["t"] == "Birth");
            string cited = _online.Cited.Single(c => c.Value["mp"] != null).Key;
            Assert.Equal(new[] { id, id, id, id }, new[] { _online.Persons[Gid("Ann")], birth(), _online.Cited[cited], _online.Persons[Gid("Eve")] }.Select(ids));
            foreach (var linked in new[] { (IMediaContainer)_dm.People.Get(_ann.ID).Facts.FindAll(FactTypeID.Birth).Single(), (IMediaContainer)_dm.Citations.GetAll().Single(), (IMediaContainer)_dm.People.Get(eve.ID) })
                BusinessRules.Media.Unlink(linked, linked.Media.GetAll());
            ((IFactContainer)_dm.People.Get(_bob.ID)).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Year(1900), null));
            _online.Edit(Gid("Bob"))["mp"] = new JArray(new JObject { ["id"] = bobs });
            _online.Held["/btas/io/ListTreeMedia"] = new JObject { ["Container"] = new JObject { ["Media"] = new JArray(new JObject { ["mid"] = bobs, ["n"] = "Bob" }) } };

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            Assert.Equal(new[] { id, "", "", "" }, new[] { _online.Persons[Gid("Ann")], birth(), _online.Cited[cited], _online.Persons[Gid("Eve")] }.Select(ids));
            Assert.Equal("Bob", ((IMediaContainer)_dm.People.Get(_bob.ID)).Media.GetAll().Single().Caption);
            Assert.Equal(bobs, ids(_online.Persons[Gid("Bob")]));
        }

        // The picture on Ann and her citation unlinked from both as the media list does
        // it: the next sync now sends the two removals; the one after it, with nothing changed,
        // sends no more requests than a sync before the unlink did (no media record, no pointer).
        [Fact]
        public void SyncNowAfterAPictureIsUnlinkedFromEverythingSendsItOnce()
        {
            UploadTheLeeFamily(() => UploadTests.CiteWithANoteAndAPicture(_dm, _db, _dir, _ann, _ann.Facts.FindAll(FactTypeID.Birth).Single()));
            int requests = 0;
            _online.Answering = path => { if (path == "/btas/person/updatecontainer") requests++; };
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            int unchanged = requests;
            foreach (var linked in new[] { (IMediaContainer)_dm.People.Get(_ann.ID), (IMediaContainer)_dm.Citations.GetAll().Single() })
                BusinessRules.Media.Unlink(linked, linked.Media.GetAll());

            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());
            Assert.Equal(new[] { "Delete", "Delete" }, _online.Updates.Concat(_online.Citations).SelectMany(p => p["mp"] ?? new JArray()).Select(m => (string)m["us"]));
            requests = 0;
            _online.Updates.Clear();
            _online.Citations.Clear();
            Assert.True(SyncNow(keepOpen: true), _engine.GetLastError()?.ToString());

            Assert.Equal(unchanged, requests);
            Assert.Empty(_online.Updates.Concat(_online.Citations).SelectMany(p => p["mp"] ?? new JArray()));
        }
    }
}
