using System;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.CommandCreators
{
    /// <summary>
    /// Opens the fact commands. The command itself is the open boundary the caller holds: its
    /// Update members name it and its owner once the fact's data and container are known.
    /// </summary>
    public static class FactCommandCreator
    {
        public static T Create<T>() where T : CommandBoundary
        {
            return CommandCreatorHelper.Construct<T>();
        }

        /// <summary>
        /// description may be null when the caller names the command later.
        /// </summary>
        public static T Create<T>(string description) where T : CommandBoundary
        {
            return (T)Activator.CreateInstance(typeof(T), description);
        }
    }
}
