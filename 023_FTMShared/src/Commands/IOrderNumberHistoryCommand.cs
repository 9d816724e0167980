/*
 * A command with a settable order number and a read-only IsHistoryCommand flag.
 */
namespace FTM.Shared.Commands
{
    public interface IOrderNumberHistoryCommand
    {
        int OrderNumber { get; set; }
        bool IsHistoryCommand { get; }
    }
}
