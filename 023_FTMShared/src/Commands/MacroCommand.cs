using System.Collections.Generic;

namespace FTM.Shared.Commands
{
    /// <summary>
    /// A command made of child commands: executing runs them in the order added, undoing runs them
    /// backwards. Each child gets this macro as its Parent, so its events bubble up here.
    /// </summary>
    public class MacroCommand : FTMCommand
    {
        private readonly List<FTMCommand> _commands = new List<FTMCommand>();

        public MacroCommand(string name, bool historyEnabled = true)
        {
            Title = name;
            IsHistoryCommand = historyEnabled;
        }

        public IList<FTMCommand> Commands => _commands;

        public string Title { get; set; }

        public string Description { get; set; }

        public CommandOwner? Owner { get; set; }

        public int? OwnerId { get; set; }

        public CommandOperationType? Type { get; set; }

        /// <summary>
        /// False for macros of ignore scopes, whose changes are not written to the change log.
        /// </summary>
        public bool IsHistoryCommand { get; }

        public bool IsRootCommand => Parent == null;

        public bool IsEmpty => _commands.Count == 0;

        public void Add(FTMCommand cmd)
        {
            if (cmd == null)
                return;
            cmd.Parent = this;
            _commands.Add(cmd);
        }

        protected override void DoExecute()
        {
            foreach (var cmd in _commands)
                cmd.Execute();
        }

        protected override void DoUnexecute()
        {
            for (int i = _commands.Count - 1; i >= 0; i--)
                _commands[i].Unexecute();
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Title))
                return Title;
            return !string.IsNullOrEmpty(Description) ? Description : base.ToString();
        }
    }
}
