/*
 * Immutable pair of a command title and description, both set once in the constructor.
 */
namespace FTM.Shared.Commands
{
    public class CommandInfo
    {
        public CommandInfo(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; }

        public string Description { get; }
    }
}
