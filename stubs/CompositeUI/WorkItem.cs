// Stand-in for the WorkItem of the composite UI application block (Microsoft.Practices.CompositeUI):
// the tree of WorkItems with their Services, Items, WorkItems, Workspaces, UIExtensionSites,
// Commands, State and EventTopics, activation and termination. Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI
{
    public enum WorkItemStatus
    {
        Inactive,
        Active,
        Terminated,
        /// <summary>A WorkItem that has not been activated yet is inactive.</summary>
        Created = Inactive,
        /// <summary>A started (running) WorkItem is the active one.</summary>
        Started = Active,
        Running = Active,
    }

    public class WorkItem : IDisposable
    {
        WorkItem _parent;
        ServiceCollection _services;
        ManagedObjectCollection<object> _items;
        ManagedObjectCollection<object> _smartParts;
        ManagedObjectCollection<WorkItem> _workItems;
        ManagedObjectCollection<IWorkspace> _workspaces;
        UIExtensionSiteCollection _uiExtensionSites;
        ManagedObjectCollection<Command> _commands;
        ManagedObjectCollection<EventTopic> _eventTopics;
        State _state;
        internal readonly Registrations Registrations = new Registrations();
        internal readonly HashSet<object> Owned = new HashSet<object>(ReferenceComparer.Instance);

        public WorkItem()
        {
            ID = Guid.NewGuid().ToString();
            Status = WorkItemStatus.Inactive;
        }

        public string ID { get; internal set; }

        public WorkItemStatus Status { get; private set; }

        public WorkItem Parent => _parent;

        public WorkItem RootWorkItem
        {
            get
            {
                WorkItem wi = this;
                while (wi._parent != null)
                    wi = wi._parent;
                return wi;
            }
        }

        /// <summary>Services of this WorkItem; lookups continue in the parents.</summary>
        public ServiceCollection Services => _services ?? (_services = new ServiceCollection(this));

        /// <summary>Objects of this WorkItem; adding one builds it up here.</summary>
        public ManagedObjectCollection<object> Items => _items ?? (_items = new ManagedObjectCollection<object>(this, false));

        /// <summary>The items of this WorkItem whose class is marked [SmartPart].</summary>
        public ManagedObjectCollection<object> SmartParts =>
            _smartParts ?? (_smartParts = new ManagedObjectCollection<object>(this, Items, o => o != null && o.GetType().IsDefined(typeof(SmartPartAttribute), true)));

        public ManagedObjectCollection<WorkItem> WorkItems => _workItems ?? (_workItems = new ManagedObjectCollection<WorkItem>(this, false));

        /// <summary>Workspaces by name; a name not found here is looked up in the parents.</summary>
        public ManagedObjectCollection<IWorkspace> Workspaces => _workspaces ?? (_workspaces = new ManagedObjectCollection<IWorkspace>(this, true));

        public UIExtensionSiteCollection UIExtensionSites => _uiExtensionSites ?? (_uiExtensionSites = new UIExtensionSiteCollection(this));

        /// <summary>Commands by name: a name not found here is looked up in the parents; one found nowhere is made in this WorkItem.</summary>
        public ManagedObjectCollection<Command> Commands => _commands ?? (_commands = new ManagedObjectCollection<Command>(this, true, CreateCommand));

        /// <summary>Event topics are shared by the whole tree; the publication scope decides who hears a firing.</summary>
        public ManagedObjectCollection<EventTopic> EventTopics
        {
            get
            {
                WorkItem root = RootWorkItem;
                return root._eventTopics ?? (root._eventTopics = new ManagedObjectCollection<EventTopic>(root, false, name => new EventTopic(name)));
            }
        }

        public State State => _state ?? (_state = new State(this));

        /// <summary>The class of the commands this tree creates (set on the root; Command by default).</summary>
        public Type CommandType { get; set; }

        Command CreateCommand(string name)
        {
            Type type = RootWorkItem.CommandType ?? typeof(Command);
            var command = (Command)Activator.CreateInstance(type);
            command.Name = name;
            return command;
        }

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler RunStarted;
        public event EventHandler Terminating;
        public event EventHandler Terminated;

        internal void SetParent(WorkItem parent)
        {
            _parent = parent;
        }

        /// <summary>Builds up the WorkItem itself: its marked members join in, then OnBuiltUp runs.</summary>
        internal void BuildUpSelf(string id)
        {
            ID = id ?? ID;
            Builder.BuildUp(this, this, ID);
            OnBuiltUp(ID);
        }

        protected virtual void OnBuiltUp(string id)
        {
        }

        public void Run()
        {
            OnRunStarted();
        }

        protected virtual void OnRunStarted()
        {
            RunStarted?.Invoke(this, EventArgs.Empty);
        }

        public void Activate()
        {
            if (Status == WorkItemStatus.Terminated)
                throw new InvalidOperationException("The WorkItem is terminated.");
            if (Status != WorkItemStatus.Active)
            {
                Status = WorkItemStatus.Active;
                OnActivated();
            }
            Services.Get<IWorkItemActivationService>()?.ChangeStatus(this);
        }

        protected virtual void OnActivated()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        public void Deactivate()
        {
            if (Status != WorkItemStatus.Active)
                return;
            Status = WorkItemStatus.Inactive;
            OnDeactivated();
            Services.Get<IWorkItemActivationService>()?.ChangeStatus(this);
        }

        protected virtual void OnDeactivated()
        {
            Deactivated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Terminates the child WorkItems, raises Terminated, then tears down the items and
        /// services (disposing those it created) and leaves the parent.
        /// </summary>
        public void Terminate()
        {
            if (Status == WorkItemStatus.Terminated)
                return;
            Terminating?.Invoke(this, EventArgs.Empty);
            if (_workItems != null)
                foreach (WorkItem child in _workItems.Values.ToArray())
                    child.Terminate();
            IWorkItemActivationService activation = Services.Get<IWorkItemActivationService>();
            Status = WorkItemStatus.Terminated;
            activation?.ChangeStatus(this);
            OnTerminated();

            foreach (object item in Registrations.Items.Reverse())
            {
                if (ReferenceEquals(item, this))
                    continue;
                Builder.TearDown(item, this);
                if (Owned.Contains(item) && item is IDisposable d)
                {
                    try { d.Dispose(); } catch { }
                }
            }
            Builder.TearDown(this, this);
            _items?.ClearInternal();
            _services?.ClearInternal();
            _parent?._workItems?.RemoveInternal(this);
        }

        protected virtual void OnTerminated()
        {
            Terminated?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Terminate();
        }
    }

    /// <summary>Named values of a WorkItem; [State] properties of its objects follow changes.</summary>
    public class State
    {
        readonly WorkItem _owner;
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal State(WorkItem owner)
        {
            _owner = owner;
        }

        public object this[string key]
        {
            get
            {
                lock (_values)
                    return _values.TryGetValue(key, out object v) ? v : null;
            }
            set
            {
                object old;
                lock (_values)
                {
                    _values.TryGetValue(key, out old);
                    _values[key] = value;
                }
                _owner.Registrations.OnStateChanged(key, value);
                StateChanged?.Invoke(this, new StateChangedEventArgs(key, value, old));
            }
        }

        public ICollection<string> Keys
        {
            get { lock (_values) return _values.Keys.ToList(); }
        }

        public int Count
        {
            get { lock (_values) return _values.Count; }
        }

        public bool Contains(string key)
        {
            lock (_values)
                return _values.ContainsKey(key);
        }

        public void Remove(string key)
        {
            bool removed;
            object old;
            lock (_values)
            {
                _values.TryGetValue(key, out old);
                removed = _values.Remove(key);
            }
            if (removed)
            {
                _owner.Registrations.OnStateChanged(key, null);
                StateChanged?.Invoke(this, new StateChangedEventArgs(key, null, old));
            }
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(string key, object newValue, object oldValue)
        {
            Key = key;
            NewValue = newValue;
            OldValue = oldValue;
        }

        public string Key { get; }
        public object NewValue { get; }
        public object OldValue { get; }
    }

    /// <summary>The property (or parameter) takes the WorkItem state value of the key, and follows its changes.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class StateAttribute : Attribute
    {
        public StateAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>The property or parameter takes the service of its type (or of Type) from the WorkItem.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class ServiceDependencyAttribute : Attribute
    {
        public ServiceDependencyAttribute()
        {
            Required = true;
        }

        /// <summary>When true (the default), a missing service is an error.</summary>
        public bool Required { get; set; }

        /// <summary>The registered type to look up, when it differs from the declared one.</summary>
        public Type Type { get; set; }
    }

    public class ServiceMissingException : Exception
    {
        public ServiceMissingException(Type serviceType)
            : base("No service of type " + serviceType.FullName + " is registered.")
        {
        }
    }

    /// <summary>Told when a WorkItem is activated, deactivated or terminated.</summary>
    public interface IWorkItemActivationService
    {
        void ChangeStatus(WorkItem workItem);
    }

    /// <summary>
    /// Keeps one WorkItem branch active: activating a WorkItem deactivates the one active before it
    /// and its parents, up to the first parent the two share.
    /// </summary>
    public class SimpleWorkItemActivationService : IWorkItemActivationService
    {
        WorkItem _active;
        bool _changing;

        public WorkItem ActiveWorkItem => _active;

        public virtual void ChangeStatus(WorkItem workItem)
        {
            if (_changing || workItem == null)
                return;
            _changing = true;
            try
            {
                if (workItem.Status == WorkItemStatus.Active)
                {
                    WorkItem previous = _active;
                    _active = workItem;
                    if (previous == null || ReferenceEquals(previous, workItem) || IsAncestorOrSelf(workItem, previous))
                        return;
                    var keep = new HashSet<WorkItem>(ReferenceComparer.Instance);
                    for (WorkItem w = workItem; w != null; w = w.Parent)
                        keep.Add(w);
                    for (WorkItem w = previous; w != null && !keep.Contains(w); w = w.Parent)
                        w.Deactivate();
                }
                else if (ReferenceEquals(workItem, _active) || (_active != null && IsAncestorOrSelf(workItem, _active) && workItem.Status == WorkItemStatus.Terminated))
                {
                    WorkItem w = workItem.Parent;
                    while (w != null && w.Status != WorkItemStatus.Active)
                        w = w.Parent;
                    _active = w ?? workItem.RootWorkItem;
                }
            }
            finally
            {
                _changing = false;
            }
        }

        /// <summary>True when ancestor is item or one of its parents.</summary>
        static bool IsAncestorOrSelf(WorkItem ancestor, WorkItem item)
        {
            for (WorkItem w = item; w != null; w = w.Parent)
                if (ReferenceEquals(w, ancestor))
                    return true;
            return false;
        }
    }
}

namespace Microsoft.Practices.CompositeUI.Collections
{
    /// <summary>Services of a WorkItem by registered type.</summary>
    public class ServiceCollection
    {
        readonly WorkItem _owner;
        readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        readonly Dictionary<Type, Type> _onDemand = new Dictionary<Type, Type>();

        internal ServiceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public event EventHandler<DataEventArgs<object>> Added;
        public event EventHandler<DataEventArgs<object>> Removed;

        public void Add<TService>(TService serviceInstance)
        {
            Add(typeof(TService), serviceInstance);
        }

        public void Add(Type serviceType, object serviceInstance)
        {
            if (serviceInstance == null)
                throw new ArgumentNullException(nameof(serviceInstance));
            lock (_services)
            {
                if (_services.ContainsKey(serviceType))
                    throw new ArgumentException("A service of type " + serviceType.FullName + " is already registered.");
                _services[serviceType] = serviceInstance;
            }
            Builder.BuildUp(serviceInstance, _owner, null);
            Added?.Invoke(this, new DataEventArgs<object>(serviceInstance));
        }

        public TService AddNew<TService>()
        {
            return (TService)AddNew(typeof(TService), typeof(TService));
        }

        public TService AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            return (TService)AddNew(typeof(TService), typeof(TRegisterAs));
        }

        public object AddNew(Type serviceType, Type registerAs)
        {
            object service = Builder.Create(serviceType, _owner);
            _owner.Owned.Add(service);
            Add(registerAs, service);
            return service;
        }

        /// <summary>The service is built the first time it is asked for.</summary>
        public void AddOnDemand<TService>()
        {
            AddOnDemand(typeof(TService), typeof(TService));
        }

        public void AddOnDemand<TService, TRegisterAs>()
        {
            AddOnDemand(typeof(TService), typeof(TRegisterAs));
        }

        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            lock (_services)
                _onDemand[registerAs ?? serviceType] = serviceType;
        }

        public TService Get<TService>()
        {
            return (TService)Get(typeof(TService), false);
        }

        public TService Get<TService>(bool ensureExists)
        {
            return (TService)Get(typeof(TService), ensureExists);
        }

        public object Get(Type serviceType)
        {
            return Get(serviceType, false);
        }

        public object Get(Type serviceType, bool ensureExists)
        {
            for (WorkItem wi = _owner; wi != null; wi = wi.Parent)
            {
                object found = wi.Services.GetLocal(serviceType);
                if (found != null)
                    return found;
            }
            if (ensureExists)
                throw new ServiceMissingException(serviceType);
            return null;
        }

        object GetLocal(Type serviceType)
        {
            Type onDemandType = null;
            lock (_services)
            {
                if (_services.TryGetValue(serviceType, out object s))
                    return s;
                if (_onDemand.TryGetValue(serviceType, out onDemandType))
                    _onDemand.Remove(serviceType);
            }
            if (onDemandType != null)
                return AddNew(onDemandType, serviceType);
            if (serviceType == typeof(WorkItem) || (typeof(WorkItem).IsAssignableFrom(serviceType) && serviceType.IsInstanceOfType(_owner)))
                return _owner;
            return null;
        }

        public bool Contains<TService>()
        {
            return Contains(typeof(TService));
        }

        public bool Contains(Type serviceType)
        {
            for (WorkItem wi = _owner; wi != null; wi = wi.Parent)
                if (wi.Services.ContainsLocal(serviceType))
                    return true;
            return false;
        }

        public bool ContainsLocal(Type serviceType)
        {
            lock (_services)
                return _services.ContainsKey(serviceType) || _onDemand.ContainsKey(serviceType);
        }

        public void Remove<TService>()
        {
            Remove(typeof(TService));
        }

        public void Remove(Type serviceType)
        {
            object service;
            lock (_services)
            {
                _onDemand.Remove(serviceType);
                if (!_services.TryGetValue(serviceType, out service))
                    return;
                _services.Remove(serviceType);
            }
            if (!_services.Values.Contains(service, ReferenceComparer.Instance))
                Builder.TearDown(service, _owner);
            Removed?.Invoke(this, new DataEventArgs<object>(service));
        }

        internal void ClearInternal()
        {
            object[] services;
            lock (_services)
            {
                services = _services.Values.ToArray();
                _services.Clear();
                _onDemand.Clear();
            }
            foreach (object s in services)
            {
                Builder.TearDown(s, _owner);
                if (_owner.Owned.Contains(s) && s is IDisposable d)
                {
                    try { d.Dispose(); } catch { }
                }
            }
        }
    }

    /// <summary>
    /// Objects of a WorkItem by id. Adding an object builds it up in the WorkItem (its marked
    /// members are injected and joined); removing it undoes that.
    /// </summary>
    public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
    {
        readonly WorkItem _owner;
        readonly bool _searchParents;
        readonly Func<string, TItem> _createMissing;
        readonly ManagedObjectCollection<object> _source;
        readonly Func<object, bool> _filter;
        readonly List<KeyValuePair<string, TItem>> _items = new List<KeyValuePair<string, TItem>>();

        internal ManagedObjectCollection(WorkItem owner, bool searchParents, Func<string, TItem> createMissing = null)
        {
            _owner = owner;
            _searchParents = searchParents;
            _createMissing = createMissing;
        }

        /// <summary>A filtered view over another collection of the same WorkItem.</summary>
        internal ManagedObjectCollection(WorkItem owner, ManagedObjectCollection<object> source, Func<object, bool> filter)
        {
            _owner = owner;
            _source = source;
            _filter = filter;
        }

        public event EventHandler<DataEventArgs<TItem>> Added;
        public event EventHandler<DataEventArgs<TItem>> Removed;

        List<KeyValuePair<string, TItem>> Snapshot()
        {
            if (_source != null)
                return _source.Snapshot().Where(p => _filter(p.Value)).Select(p => new KeyValuePair<string, TItem>(p.Key, (TItem)p.Value)).ToList();
            lock (_items)
                return _items.ToList();
        }

        public int Count => Snapshot().Count;

        public ICollection<TItem> Values => Snapshot().Select(p => p.Value).ToList();

        public TItem this[string id] => Get(id);

        public TItem Get(string id)
        {
            foreach (var p in Snapshot())
                if (p.Key == id)
                    return p.Value;
            if (_searchParents && _owner.Parent != null)
            {
                TItem found = ParentCollection(_owner.Parent).Find(id);
                if (found != null)
                    return found;
            }
            if (_createMissing != null && id != null)
            {
                lock (_items)
                {
                    foreach (var p in _items)
                        if (p.Key == id)
                            return p.Value;
                    TItem created = _createMissing(id);
                    _items.Add(new KeyValuePair<string, TItem>(id, created));
                    return created;
                }
            }
            return default(TItem);
        }

        public TTypeToGet Get<TTypeToGet>(string id) where TTypeToGet : TItem
        {
            TItem item = Get(id);
            return item is TTypeToGet t ? t : default(TTypeToGet);
        }

        /// <summary>The item of that name here or in the parents, making none.</summary>
        TItem Find(string id)
        {
            foreach (var p in Snapshot())
                if (p.Key == id)
                    return p.Value;
            return _searchParents && _owner.Parent != null ? ParentCollection(_owner.Parent).Find(id) : default(TItem);
        }

        ManagedObjectCollection<TItem> ParentCollection(WorkItem parent)
        {
            if (typeof(TItem) == typeof(IWorkspace))
                return (ManagedObjectCollection<TItem>)(object)parent.Workspaces;
            if (typeof(TItem) == typeof(Command))
                return (ManagedObjectCollection<TItem>)(object)parent.Commands;
            throw new NotSupportedException();
        }

        public bool Contains(string id) => Snapshot().Any(p => p.Key == id) || (_searchParents && _owner.Parent != null && ParentCollection(_owner.Parent).Contains(id));

        internal bool ContainsLocal(string id) => Snapshot().Any(p => p.Key == id);

        public bool ContainsObject(TItem item) => Snapshot().Any(p => ReferenceEquals(p.Value, item));

        public ICollection<TSearchType> FindByType<TSearchType>()
        {
            return Snapshot().Select(p => p.Value).OfType<TSearchType>().ToList();
        }

        public ICollection<TItem> FindByType(Type searchType)
        {
            return Snapshot().Select(p => p.Value).Where(v => searchType.IsInstanceOfType(v)).ToList();
        }

        public void Add(TItem item)
        {
            Add(item, null);
        }

        public void Add(TItem item, string id)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (_source != null)
            {
                _source.Add(item, id);
                return;
            }
            id = id ?? Guid.NewGuid().ToString();
            lock (_items)
            {
                if (_items.Any(p => ReferenceEquals(p.Value, item)))
                    return;
                if (_items.Any(p => p.Key == id))
                    throw new ArgumentException("An object with id " + id + " is already in the collection.");
                _items.Add(new KeyValuePair<string, TItem>(id, item));
            }
            if (item is WorkItem child)
            {
                if (child.Parent == null)
                {
                    child.SetParent(_owner);
                    child.BuildUpSelf(id);
                }
            }
            else if (ReferenceEquals(this, _owner.Items))
                Builder.BuildUp(item, _owner, id);
            Added?.Invoke(this, new DataEventArgs<TItem>(item));
        }

        public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), null);
        }

        public TTypeToBuild AddNew<TTypeToBuild>(string id) where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), id);
        }

        public TItem AddNew(Type typeToBuild)
        {
            return AddNew(typeToBuild, null);
        }

        public TItem AddNew(Type typeToBuild, string id)
        {
            TItem item = (TItem)Builder.Create(typeToBuild, _owner);
            _owner.Owned.Add(item);
            Add(item, id);
            return item;
        }

        public void Remove(TItem item)
        {
            if (_source != null)
            {
                _source.Remove(item);
                return;
            }
            bool removed;
            lock (_items)
                removed = _items.RemoveAll(p => ReferenceEquals(p.Value, item)) > 0;
            if (!removed)
                return;
            _owner.Owned.Remove(item);
            if (ReferenceEquals(this, _owner.Items))
                Builder.TearDown(item, _owner);
            Removed?.Invoke(this, new DataEventArgs<TItem>(item));
        }

        internal void RemoveInternal(TItem item)
        {
            lock (_items)
                _items.RemoveAll(p => ReferenceEquals(p.Value, item));
        }

        internal void ClearInternal()
        {
            lock (_items)
                _items.Clear();
        }

        public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator() => Snapshot().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
