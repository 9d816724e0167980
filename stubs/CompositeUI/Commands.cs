// Stand-in for the commands of the composite UI application block
// (Microsoft.Practices.CompositeUI.Commands): named commands with a status, invokers (menu items,
// buttons and their events) and [CommandHandler] methods. Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.Commands
{
    public enum CommandStatus
    {
        Enabled,
        Disabled,
        /// <summary>Disabled and its invokers hidden.</summary>
        Unavailable,
    }

    /// <summary>The method handles the named command of the WorkItem tree.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; }

        /// <summary>The handler joined to the command; a derived mark may wrap it.</summary>
        public virtual EventHandler CreateHandler(EventHandler handler, WorkItem workItem)
        {
            return handler;
        }
    }

    public class Command
    {
        CommandStatus _status = CommandStatus.Enabled;
        readonly List<Tuple<object, EventInfo, Delegate>> _invokers = new List<Tuple<object, EventInfo, Delegate>>();

        public string Name { get; set; }

        /// <summary>Raised by Execute while the command is enabled; the handlers run in order.</summary>
        public event EventHandler ExecuteAction;

        /// <summary>Raised when the status changes.</summary>
        public event EventHandler Changed;

        public CommandStatus Status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;
                CommandStatus old = _status;
                _status = value;
                foreach (var inv in Invokers())
                    ApplyStatus(inv.Item1, old);
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Runs the handlers with empty arguments, when the command is enabled.</summary>
        public virtual void Execute()
        {
            Execute(this, EventArgs.Empty);
        }

        protected void Execute(object sender, EventArgs e)
        {
            if (_status != CommandStatus.Enabled)
                return;
            ExecuteAction?.Invoke(sender, e);
        }

        /// <summary>The invoker's event (for example a menu item's Click) executes the command.</summary>
        public void AddInvoker(object invoker, string eventName)
        {
            EventInfo ev = invoker.GetType().GetEvent(eventName)
                ?? throw new ArgumentException("No event " + eventName + " on " + invoker.GetType().FullName);
            ParameterExpression[] ps = ev.EventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Delegate handler = Expression.Lambda(ev.EventHandlerType,
                Expression.Call(Expression.Constant(this), typeof(Command).GetMethod(nameof(Execute), Type.EmptyTypes)), ps).Compile();
            ev.AddEventHandler(invoker, handler);
            lock (_invokers)
                _invokers.Add(Tuple.Create(invoker, ev, handler));
            ApplyStatus(invoker, CommandStatus.Enabled);
        }

        public void RemoveInvoker(object invoker, string eventName)
        {
            Tuple<object, EventInfo, Delegate>[] found;
            lock (_invokers)
            {
                found = _invokers.Where(i => ReferenceEquals(i.Item1, invoker) && i.Item2.Name == eventName).ToArray();
                _invokers.RemoveAll(i => found.Contains(i));
            }
            foreach (var i in found)
                i.Item2.RemoveEventHandler(i.Item1, i.Item3);
        }

        Tuple<object, EventInfo, Delegate>[] Invokers()
        {
            lock (_invokers)
                return _invokers.ToArray();
        }

        /// <summary>Enables the invoker while the command is enabled; hides it while unavailable.</summary>
        void ApplyStatus(object invoker, CommandStatus old)
        {
            bool enabled = _status == CommandStatus.Enabled;
            bool hide = _status == CommandStatus.Unavailable;
            bool show = old == CommandStatus.Unavailable && !hide;
            if (invoker is ToolStripItem item)
            {
                item.Enabled = enabled;
                if (hide) item.Visible = false;
                else if (show) item.Visible = true;
            }
            else if (invoker is Control control)
            {
                Action apply = () =>
                {
                    control.Enabled = enabled;
                    if (hide) control.Visible = false;
                    else if (show) control.Visible = true;
                };
                if (control.IsHandleCreated && control.InvokeRequired)
                    control.BeginInvoke(apply);
                else
                    apply();
            }
        }
    }
}
