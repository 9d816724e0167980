/*
 * History command that groups child history commands in the order they were added, skips an item
 * already present and carries hidden and deleted flags.
 */
using System.Collections.Generic;
using System.Linq;

namespace FTM.UI.Extra.CommandViewer
{
    public class MacroHistoryCommand : HistoryCommand
    {
        public IEnumerable<HistoryCommand> Commands => _commands;

        public bool IsHidden { get; set; }

        public bool Deleted { get; set; }

        private readonly IList<HistoryCommand> _commands = new List<HistoryCommand>();

        public void Add(HistoryCommand command)
        {          
            // The duplicate check scans the whole list, so adding n commands costs O(n²)
            // comparisons.
            if (!Commands.Contains(command))
                _commands.Add(command);
        }
    }

}
