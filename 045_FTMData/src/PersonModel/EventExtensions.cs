/*
 * Selects preferred events: within each set of events describing the same fact, the event with the
 * lowest non-null Priority wins, otherwise the first in list order.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Fenbera.PersonModel;

namespace FTM.Data.PersonModel
{
	public static class EventExtensions
	{
		/// <summary>
		/// Gives one result per distinct Type, Title and TargetGid in first-seen order; for
		/// example, priorities null, 2 and 1 pick the event with 1.
		/// </summary>
		public static List<Event> GetPreferred(this List<Event> events)
		{
			return (from e in events
					group e by new { e.Type, e.Title, e.TargetGid } into evts
					select
						(from e in evts
						 where e.Priority != null
						 orderby e.Priority
						 select e).FirstOrDefault()
						??
						evts.FirstOrDefault())
				.ToList();
		}

		/// <summary>
		/// A null title matches only untitled events; returns null when no event matches.
		/// </summary>
		public static Event GetPreferred(this List<Event> events, EventType type, string title = null)
		{
			var evts = from e in events where e.Type == type && e.Title == title select e;

			return
				(from e in evts
				 where e.Priority != null
				 orderby e.Priority
				 select e).FirstOrDefault()
				??
				evts.FirstOrDefault();
		}
	}
}
