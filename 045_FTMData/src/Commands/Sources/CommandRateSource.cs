using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Sources
{
    /// <summary>
    /// Rate a citation (its evidence quality).
    /// </summary>
    public class CommandRateSource : CommandBoundary
    {
        public CommandRateSource()
            : base(GlobalStrings.Rate, CommandManager.Current)
        {
        }
    }
}
