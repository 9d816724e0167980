using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// A person's research tasks and web links: the task and web-link records linked to the person
	/// record. New ones are linked to the person; each one read here has the person as its owner.
	/// </summary>
	public partial class FtmPerson : ITaskContainer, IWebLinkContainer
	{
		private TaskManager _tasks;
		private WebLinkManager _webLinks;

		public TaskManager Tasks => _tasks ?? (_tasks = new PersonTaskManager(_managersProvider, this));

		public WebLinkManager WebLinks => _webLinks ?? (_webLinks = new PersonWebLinkManager(_managersProvider, this));

		private class PersonTaskManager : TaskManager
		{
			private readonly IManagersProvider _managersProvider;
			private readonly FtmPerson _person;

			public PersonTaskManager(IManagersProvider managersProvider, FtmPerson person)
				: base(new DictionaryCache<ITask>())
			{
				_managersProvider = managersProvider;
				_person = person;
			}

			public override int Count => _person.Record.Tasks.Count;

			protected override ITask InnerInflate(TaskID id, object dbObj) => new FtmTask(_managersProvider, (IDbTask)dbObj, _person);

			protected override IList<ITask> InnerGetAll() => _person.Record.Tasks.Select(t => Inflate((TaskID)t.ID, t)).ToList();

			protected override ITask InnerGet(TaskID id)
			{
				IDbTask dbTask = _person.Record.Tasks.FirstOrDefault(t => t.ID == (int)id);
				return dbTask != null ? Inflate(id, dbTask) : null;
			}

			protected override ITask InnerCreate(TaskData data)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				IDbTask dbTask = _person.Record.CreateTask();
				FtmTask.Initialize(dbTask, data);
				return Inflate((TaskID)dbTask.ID, dbTask);
			}

			protected override TaskData InnerDelete(ITask item)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				var data = new TaskData(item);
				_person.Record.Remove(((FtmTask)item).Record);
				return data;
			}
		}

		private class PersonWebLinkManager : WebLinkManager
		{
			private readonly IManagersProvider _managersProvider;
			private readonly FtmPerson _person;

			public PersonWebLinkManager(IManagersProvider managersProvider, FtmPerson person)
				: base(new DictionaryCache<IWebLink>())
			{
				_managersProvider = managersProvider;
				_person = person;
			}

			public override int Count => _person.Record.WebLinks?.Count ?? 0;

			protected override IWebLink InnerInflate(WebLinkID id, object dbObj) => new FtmWebLink(_managersProvider, (IDbWebLink)dbObj, _person);

			protected override IList<IWebLink> InnerGetAll() => _person.Record.WebLinks.Select(w => Inflate((WebLinkID)w.ID, w)).ToList();

			protected override IWebLink InnerGet(WebLinkID id)
			{
				IDbWebLink dbWebLink = _person.Record.WebLinks.FirstOrDefault(w => w.ID == (int)id);
				return dbWebLink != null ? Inflate(id, dbWebLink) : null;
			}

			protected override IWebLink InnerCreate(WebLinkData data)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				IDbWebLink dbWebLink = _person.Record.CreateWebLink();
				_managersProvider.NextDB.DbWebLinkManager.InitializeDbWebLinkWithWebLinkData(dbWebLink, data);
				return Inflate((WebLinkID)dbWebLink.ID, dbWebLink);
			}

			protected override WebLinkData InnerDelete(IWebLink item)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				var data = DbWebLinkManager.InitializeWebLinkDataWithDbWebLink(new WebLinkData(), ((FtmWebLink)item).Record);
				_person.Record.Remove(((FtmWebLink)item).Record);
				return data;
			}
		}
	}
}
