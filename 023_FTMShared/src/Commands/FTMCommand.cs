using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using FTM.Shared.Properties;
using System;
using System.Linq;
namespace FTM.Shared.Commands
{
    /// <summary>
    /// The base class for undoable operations. Subclasses implement DoExecute and DoUnexecute, and
    /// the public wrappers keep Executing true while those run.
    /// </summary>
    public abstract class FTMCommand
    {
        #region fields

        private bool _executing;

        protected const EventsToFire DefaultEventsToFire = EventsToFire.AllEvents;

        #endregion

        /// <summary>
        /// CommandBoundary overwrites this flag when it adds the command. CommandManager.Add
        /// records only commands where it is true.
        /// </summary>
        public bool IsUndoableCommand { get; set; } = true;

        #region constructors and factory methods

        protected abstract void DoExecute();

        protected abstract void DoUnexecute();

        protected FTMCommand() : this(null)
        {
        }

        protected FTMCommand(MacroCommand parent)
        {
            Parent = parent;
        }

        #endregion

        #region properties

        public virtual bool HasTableId { get { return false; } }

        /// <summary>
        /// This throws unless overridden, so check HasTableId first.
        /// </summary>
        public virtual int TableId { get { throw new NotImplementedException(); } }

        /// <summary>
        /// I want to be able to get the parent (to which this command belongs) from the undo or redo stacks.
        /// There is currently no way to get the parent of the child though (short of using reflection on the private member)
        /// so I made the property settable when the command constructor doesn't allow specifying the parent.
        /// </summary>
        public virtual MacroCommand Parent { get; set; }

        public virtual EventsToFire EventsToFireAfterExecute => EventsToFire.AllEvents;

        public virtual EventsToFire EventsToFireAfterUnexecute => EventsToFire.AllEvents;


        /// <summary>
        /// An id to identify a specific command
        /// </summary>
        /// <remarks>
        /// This property did not exist before FtmCommand
        /// and was used to allow reinitializing a
        /// CommandManager from an undo/redo context set
        /// that was saved with the file
        /// </remarks>
        public long? Id { get; set; }

        #endregion

        #region events

        /// <summary>
        /// GlobalRefresh_RefreshTypeMedia is 6 and includes the GlobalRefresh bit. AllEvents is 3
        /// and excludes ColorCodingRefresh and the media bit, so test bits rather than comparing
        /// whole values.
        /// </summary>
        [Flags]
        public enum EventsToFire
        {
            None = 0,
            PersonSelected = 1,
            GlobalRefresh = 2,
            GlobalRefresh_RefreshTypeMedia = 2 + 4,
            ColorCodingRefresh = 8,
            AllEvents = PersonSelected + GlobalRefresh,
            // The names other parts use for the same bits.
            NoEvent = None,
            ActiveDataObjectChanged = PersonSelected,
            DataObjectListChanged = GlobalRefresh,
            GlobalNotification = GlobalRefresh,
            ColorCodingResfresh = ColorCodingRefresh,
        }

        public event EventHandler<EventArgs<FTMCommand>> Executed;

        public event EventHandler<EventArgs<FTMCommand>> Unexecuted;

        #endregion

        #region methods

        /// <summary>
        /// An exception from DoExecute propagates to the caller. An exception from an Executed
        /// handler goes to "Warn Policy" and is not rethrown by this method.
        /// </summary>
        public void Execute()
        {
            _executing = true;
            try
            {
                DoExecute();
                try
                {
                    OnExecuted(this);
                }
                catch (Exception ex)
                {  // command should have executed, this is a recoverable error
                    ExceptionPolicy.HandleException(ex, "Warn Policy");
                }
            }
            finally
            {
                _executing = false;
            }
        }

        /// <summary>
        /// Whether the underlying FTMCommand is executing or not
        /// </summary>
        /// <remarks>
        /// Commands created within an existing Command structure
        /// should use this property to determine whether
        /// it assumes its status is being executed or not.
        /// One example is a command required to mark an ORM
        /// object as dirty - if the MacroCommand structure is
        /// undoing our redoing a command, this command is being
        /// executed as part of the whole process and thus should
        /// report that it is in the executing state.
        /// </remarks>
        public bool Executing => _executing;

        /// <summary>
        /// An Undo of a Macro command will call UnExecute for sub-commands, which
        /// will in turn raise UnExecuted...
        /// </summary>
        public void Unexecute()
        {
            _executing = true;
            try
            {
                DoUnexecute();
                try
                {
                    OnUnexecuted(this);
                }
                catch (Exception ex)
                {  // command should have executed, this is a recoverable error
                    ExceptionPolicy.HandleException(ex, "Warn Policy");
                }
            }
            finally
            {
                _executing = false;
            }
        }

        public override string ToString()
        {
            return Resources.CommandStringGeneric;
        }

        /// <summary>
        /// The original command is passed up the Parent chain, so handlers on an outer macro see
        /// which inner command ran.
        /// </summary>
        internal void OnExecuted(FTMCommand cmd)
        {
            Executed?.Invoke(this, new EventArgs<FTMCommand>(cmd));
            if (Parent != null)
            {
                Parent.OnExecuted(cmd);
            }
        }
        private void OnUnexecuted(FTMCommand cmd)
        {
            Unexecuted?.Invoke(this, new EventArgs<FTMCommand>(cmd));
            if (Parent != null)
            {
                Parent.OnUnexecuted(cmd);
            }
        }

        #endregion
    }
}
