/*
 * Builds Enterprise Library log entries for event and command handling, with fixed severity,
 * priority, event ids and categories. The event-handler helpers also record which method called
 * them, found through the call stack, but only when the entry would pass Logger.ShouldLog. One
 * obsolete helper writes the entry at once, while the others return it for the caller to write.
 */
using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace FTM.Shared
{
    public static class MyTrace
    {
        /// <summary>
        /// Event-handling entries use event id 400 in the "EventHandler" category at Information
        /// severity and priority 2.
        /// </summary>
        private class EventHandlerLogEntry : LogEntry
        {
            public EventHandlerLogEntry(string eventTopic)
            {
                Message = $"Handling Event \"{eventTopic}\" ";
                Severity = TraceEventType.Information;
                Priority = 2;
                EventId = 400;
                Categories.Add("EventHandler");
            }
        }
    
        /// <summary>
        /// Command entries use event id 300 in the "CommandHandler" category and carry the sender
        /// object as the "sender" extended property.
        /// </summary>
        private class CommandHandlerLogEntry : LogEntry
        {
            public CommandHandlerLogEntry(string command, object sender)
            {
                Message = $"Handling Command \"{command}\" ";
                Severity = TraceEventType.Information;
                Priority = 2;
                EventId = 300;
                Categories.Add("CommandHandler");
                ExtendedProperties.Add("sender", sender);
            }
        }

        #region Command & Event Handler Logging

        [Obsolete("Use MyTrace.CreateEventHandlerLogEntry in conjunction with Logger.Write(LogEntry)")]
        public static void TraceSubscriptionHandler(string eventTopic)
        {
            var entry = new EventHandlerLogEntry(eventTopic);
            if (Logger.ShouldLog(entry))
            {
                // Frame 1 is the method that called this helper, recorded as full type name plus
                // method name; this stack lookup is skipped for entries that filters would drop.
                var frame = new StackFrame(1);
                entry.ExtendedProperties.Add("method",
                    $"{frame.GetMethod().DeclaringType.FullName}.{frame.GetMethod().Name}");
            }

            // Writes the entry even when ShouldLog was false, in which case it simply has no
            // "method" property.
            Logger.Write(entry);
        }        
        
        public static LogEntry CreateEventHandlerLogEntry(string eventTopic)
        {
            var entry = new EventHandlerLogEntry(eventTopic);
            if (Logger.ShouldLog(entry))
            {
                var frame = new StackFrame(1);
                entry.ExtendedProperties.Add("method",
                    $"{frame.GetMethod().DeclaringType.FullName}.{frame.GetMethod().Name}");
            }

            return entry;
        }        
        
        public static LogEntry CreateCommandHandlerLogEntry(string command, object sender)
        {
            // Unlike the event-handler helper, this adds no calling-method information.
            return new CommandHandlerLogEntry(command, sender);
        }

        #endregion
    }
}
