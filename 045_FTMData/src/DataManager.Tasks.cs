using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public sealed partial class DataManager
	{
		/// <summary>
		/// All research tasks of the tree. Deleting a task removes its record and gives back its
		/// data, so the delete can be undone by Create.
		/// </summary>
		private class MyTaskManager : TaskManager
		{
			private readonly IManagersProvider _managersProvider;

			public MyTaskManager(IManagersProvider managersProvider)
				: base(CacheFactory.CreateDefaultCache<ITask>())
			{
				_managersProvider = managersProvider;
			}

			private IDbTaskManager DbManager => _managersProvider.NextDB.DbTaskManager;

			public override int Count => DbManager.ObjectsCount;

			protected override ITask InnerInflate(TaskID id, object dbObj)
			{
				return new FtmTask(_managersProvider, (IDbTask)dbObj);
			}

			protected override IList<ITask> InnerGetAll()
			{
				return DbManager.GetAll().Select(t => Inflate((TaskID)t.ID, t)).ToList();
			}

			protected override ITask InnerGet(TaskID id)
			{
				IDbTask dbTask = DbManager.Get((int)id);
				return dbTask != null ? Inflate(id, dbTask) : null;
			}

			protected override ITask InnerCreate(TaskData data)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				IDbTask dbTask = DbManager.CreateTask();
				FtmTask.Initialize(dbTask, data);
				return Inflate((TaskID)dbTask.ID, dbTask);
			}

			protected override TaskData InnerDelete(ITask item)
			{
				if (_managersProvider.CheckReadOnly())
					return null;

				var data = new TaskData(item);
				DbManager.RemoveObject(((FtmTask)item).Record);
				return data;
			}
		}
	}

	/// <summary>
	/// Wraps one task record; setters save at once and do nothing on a read-only tree. Its
	/// categories are the names of the task tags linked to it.
	/// </summary>
	internal class FtmTask : BaseManaged23<IDbTask>, ITask, IOwned
	{
		private readonly IManagersProvider _managersProvider;
		private readonly object _owner;

		internal FtmTask(IManagersProvider managersProvider, IDbTask dbTask, object owner = null)
			: base(dbTask)
		{
			_managersProvider = managersProvider;
			_owner = owner;
		}

		/// <summary>
		/// The host the task was read through; a task read from the whole tree gives the person
		/// its record is linked to (null when it is linked to no person).
		/// </summary>
		public object Owner => _owner ?? ((((IDbLinkObject)Record).LinkedDataObject is IDbPerson person) ? _managersProvider.PersonManager.Get(person.ID) : null);

		internal static void Initialize(IDbTask dbTask, TaskData data)
		{
			dbTask.Text = data.Text;
			dbTask.Priority = data.Priority;
			dbTask.Complete = data.Complete;
			dbTask.HasDueDate = data.DueDate.HasValue;
			if (data.DueDate.HasValue)
				dbTask.DueDate = data.DueDate.Value;
			dbTask.Save();
		}

		TaskID IIdentifiable<TaskID>.ID => (TaskID)Record.ID;

		private void Set(Action assign)
		{
			if (_managersProvider.CheckReadOnly())
				return;
			assign();
			Record.Save();
		}

		public string Text { get { return Record.Text; } set { Set(() => Record.Text = value); } }

		public int Priority { get { return Record.Priority; } set { Set(() => Record.Priority = value); } }

		public bool IsComplete { get { return Record.Complete; } set { Set(() => Record.Complete = value); } }

		public DateTime? DueDate
		{
			get { return Record.HasDueDate ? Record.DueDate : (DateTime?)null; }
			set
			{
				Set(() =>
				{
					Record.HasDueDate = value.HasValue;
					if (value.HasValue)
						Record.DueDate = value.Value.Date;
				});
			}
		}

		public DateTime CreateDate => Record.CreateDate;

		public bool IsSystemTask => Record.SystemTask;

		/// <summary>
		/// A fresh list on each read: adding or removing a name links or unlinks the task tag of
		/// that name (when one exists); clearing it unlinks every task tag of the task.
		/// </summary>
		public IList<string> Categories
		{
			get
			{
				var categories = new ManagedCollection<string>(
					_managersProvider.NextDB.DbTagManager.GetTags(Record).Select(t => t.Name));
				categories.ItemAdded += (s, e) => Link(e.Data, true);
				categories.ItemRemoved += (s, e) => Link(e.Data, false);
				categories.ItemsCleared += (s, e) => _managersProvider.NextDB.DbTagManager.GetTags(Record).ToList().ForEach(t => Link(t.Name, false));
				return categories;
			}
		}

		private void Link(string name, bool attach)
		{
			if (_managersProvider.CheckReadOnly())
				return;

			IDbTag tag = _managersProvider.NextDB.DbTagManager.GetTag(name, Record);
			if (tag == null)
				return;

			if (attach)
				_managersProvider.NextDB.DbTagLinkManager.AttachTag(Record, tag);
			else
				_managersProvider.NextDB.DbTagLinkManager.DetachTag(Record, tag);
		}
	}
}
