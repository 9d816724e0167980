// Stand-in for the object building of the composite UI application block (its ObjectBuilder
// strategies): constructor choice, [ServiceDependency] / [CreateNew] / [Dependency] / [State]
// injection, and the joining of [EventPublication], [EventSubscription] and [CommandHandler]
// members when an object enters a WorkItem. Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    internal static class Builder
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Creates an object of the type through its injection constructor.</summary>
        public static object Create(Type type, WorkItem workItem)
        {
            if (type.IsInterface || type.IsAbstract)
                throw new ArgumentException("Cannot build an object of type " + type.FullName);
            ConstructorInfo[] ctors = type.GetConstructors();
            ConstructorInfo ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), true))
                ?? (ctors.Length == 1 ? ctors[0] : ctors.FirstOrDefault(c => c.GetParameters().Length == 0));
            if (ctor == null)
            {
                if (type.IsValueType)
                    return Activator.CreateInstance(type);
                ctor = type.GetConstructor(Instance, null, Type.EmptyTypes, null);
                if (ctor == null)
                    throw new ArgumentException("No usable constructor on " + type.FullName);
            }
            object[] args = ctor.GetParameters().Select(p => ResolveParameter(p, workItem)).ToArray();
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        static object ResolveParameter(ParameterInfo p, WorkItem workItem)
        {
            var sd = (ServiceDependencyAttribute)p.GetCustomAttribute(typeof(ServiceDependencyAttribute), true);
            if (sd != null)
                return workItem.Services.Get(sd.Type ?? p.ParameterType, sd.Required);
            if (p.IsDefined(typeof(CreateNewAttribute), true))
                return workItem.Items.AddNew(p.ParameterType);
            var st = (StateAttribute)p.GetCustomAttribute(typeof(StateAttribute), true);
            if (st != null)
                return workItem.State[st.Key];
            // [Dependency] and unmarked parameters: the service of that type, else a new object.
            return workItem.Services.Get(p.ParameterType, false) ?? workItem.Items.AddNew(p.ParameterType);
        }

        /// <summary>
        /// Injects the marked properties of an object that enters the WorkItem, joins its events,
        /// subscriptions and command handlers, registers the workspaces and smart parts a control
        /// holds, and tells an IBuilderAware object it is built.
        /// </summary>
        public static void BuildUp(object item, WorkItem workItem, string id)
        {
            if (!workItem.Registrations.TryAdd(item))
                return;
            Type type = item.GetType();
            PropertyInfo[] props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo prop in props)
            {
                if (!prop.CanWrite || prop.GetIndexParameters().Length > 0)
                    continue;
                // A property a derived class hides (same name) is injected through the derived one only.
                if (props.Any(p => p.Name == prop.Name && p.DeclaringType != prop.DeclaringType && p.DeclaringType.IsSubclassOf(prop.DeclaringType)))
                    continue;
                object value;
                var sd = (ServiceDependencyAttribute)prop.GetCustomAttribute(typeof(ServiceDependencyAttribute), true);
                if (sd != null)
                {
                    value = workItem.Services.Get(sd.Type ?? prop.PropertyType, sd.Required);
                    if (value == null)
                        continue;
                }
                else if (prop.IsDefined(typeof(CreateNewAttribute), true))
                    value = workItem.Items.AddNew(prop.PropertyType);
                else if (prop.IsDefined(typeof(DependencyAttribute), true))
                    value = workItem.Services.Get(prop.PropertyType, false) ?? workItem.Items.AddNew(prop.PropertyType);
                else
                {
                    var st = (StateAttribute)prop.GetCustomAttribute(typeof(StateAttribute), true);
                    if (st == null)
                        continue;
                    PropertyInfo stateProp = prop;
                    workItem.Registrations.AddStateBinding(item, st.Key, stateProp);
                    SetStateProperty(item, stateProp, workItem.State[st.Key]);
                    continue;
                }
                prop.SetValue(item, value, null);
            }

            JoinEventsAndCommands(item, workItem);

            if (item is Control control)
                RegisterControls(control, workItem);

            (item as IBuilderAware)?.OnBuiltUp(id);
        }

        internal static void SetStateProperty(object item, PropertyInfo prop, object value)
        {
            if (value == null && prop.PropertyType.IsValueType && Nullable.GetUnderlyingType(prop.PropertyType) == null)
                return;
            if (value != null && !prop.PropertyType.IsInstanceOfType(value))
                return;
            prop.SetValue(item, value, null);
        }

        static void JoinEventsAndCommands(object item, WorkItem workItem)
        {
            Type type = item.GetType();
            var reg = workItem.Registrations;

            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (EventInfo ev in t.GetEvents(Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (EventPublicationAttribute pub in ev.GetCustomAttributes(typeof(EventPublicationAttribute), false))
                    {
                        EventTopic topic = workItem.EventTopics[pub.Topic];
                        Delegate handler = topic.CreatePublisherHandler(ev.EventHandlerType, item, workItem, pub.Scope);
                        MethodInfo add = ev.GetAddMethod(true);
                        MethodInfo remove = ev.GetRemoveMethod(true);
                        add.Invoke(item, new object[] { handler });
                        reg.AddUndo(item, () => remove.Invoke(item, new object[] { handler }));
                    }
                }

                foreach (MethodInfo method in t.GetMethods(Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (EventSubscriptionAttribute sub in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), false))
                    {
                        EventTopic topic = workItem.EventTopics[sub.Topic];
                        topic.AddSubscription(item, method, workItem, sub.Thread);
                        MethodInfo m = method;
                        reg.AddUndo(item, () => topic.RemoveSubscription(item, m));
                    }
                    foreach (CommandHandlerAttribute ch in method.GetCustomAttributes(typeof(CommandHandlerAttribute), false))
                    {
                        Command command = workItem.Commands[ch.CommandName];
                        EventHandler handler = ch.CreateHandler((EventHandler)Delegate.CreateDelegate(typeof(EventHandler), method.IsStatic ? null : item, method), workItem);
                        command.ExecuteAction += handler;
                        reg.AddUndo(item, () => command.ExecuteAction -= handler);
                    }
                }
            }
        }

        /// <summary>
        /// Child controls that are workspaces are registered under their names; child controls
        /// marked [SmartPart] are added to the WorkItem's items so they are built up too.
        /// </summary>
        static void RegisterControls(Control parent, WorkItem workItem)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is IWorkspace ws && !string.IsNullOrEmpty(child.Name) && !workItem.Workspaces.ContainsLocal(child.Name))
                    workItem.Workspaces.Add(ws, child.Name);
                if (child.GetType().IsDefined(typeof(SmartPartAttribute), true))
                {
                    if (!workItem.Items.ContainsObject(child))
                        workItem.Items.Add(child);
                    continue;
                }
                RegisterControls(child, workItem);
            }
        }

        /// <summary>Undoes what BuildUp joined and tells an IBuilderAware object it is torn down.</summary>
        public static void TearDown(object item, WorkItem workItem)
        {
            if (!workItem.Registrations.Remove(item))
                return;
            (item as IBuilderAware)?.OnTearingDown();
        }
    }

    /// <summary>Per-WorkItem record of built objects, the joins to undo and the [State] bindings.</summary>
    internal class Registrations
    {
        readonly Dictionary<object, List<Action>> _undo = new Dictionary<object, List<Action>>(ReferenceComparer.Instance);
        readonly List<Tuple<WeakReference, string, PropertyInfo>> _stateBindings = new List<Tuple<WeakReference, string, PropertyInfo>>();

        public bool TryAdd(object item)
        {
            lock (_undo)
            {
                if (_undo.ContainsKey(item))
                    return false;
                _undo.Add(item, new List<Action>());
                return true;
            }
        }

        public void AddUndo(object item, Action undo)
        {
            lock (_undo)
                _undo[item].Add(undo);
        }

        public void AddStateBinding(object item, string key, PropertyInfo prop)
        {
            lock (_stateBindings)
                _stateBindings.Add(Tuple.Create(new WeakReference(item), key, prop));
        }

        public bool Remove(object item)
        {
            List<Action> undo;
            lock (_undo)
            {
                if (!_undo.TryGetValue(item, out undo))
                    return false;
                _undo.Remove(item);
            }
            lock (_stateBindings)
                _stateBindings.RemoveAll(b => !b.Item1.IsAlive || ReferenceEquals(b.Item1.Target, item));
            foreach (Action a in undo)
                a();
            return true;
        }

        public object[] Items
        {
            get { lock (_undo) return _undo.Keys.ToArray(); }
        }

        /// <summary>Pushes a changed state value into the [State] properties bound to its key.</summary>
        public void OnStateChanged(string key, object value)
        {
            Tuple<WeakReference, string, PropertyInfo>[] bindings;
            lock (_stateBindings)
                bindings = _stateBindings.Where(b => b.Item2 == key).ToArray();
            foreach (var b in bindings)
            {
                object target = b.Item1.Target;
                if (target != null)
                    Builder.SetStateProperty(target, b.Item3, value);
            }
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public new bool Equals(object x, object y) => ReferenceEquals(x, y);
        public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}
