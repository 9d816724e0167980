/*
 * Merges one person's events into another's. A static compare service, built once with string,
 * date and event match algorithms, scores event pairs; FindMatch keeps the best pair at or above a
 * threshold. Person-level Merge dedupes the source events. It then either replaces matched
 * destination events with merged copies (Set), or prepends the source events as preferred and
 * demotes matched destination events to alternates (Alternate). Event-level Merge scrubs the
 * source by the property mask and copies date, place, description and details, setting update
 * states. Shared events are retargeted to destination family members, using FamilySearch ids for
 * LDS ordinances.
 */
using Fenbera.PersonModel;
using RecordLinkage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.PersonModel
{
	/// <summary>
	/// Settings for a merge: which properties take part, whether inputs are changed in place, which
	/// side is master, and how person events are combined.
	/// </summary>
	public class MergeOptions
	{
		public MergeOptions()
		{
		}

		/// <summary>
		/// Copies all four settings; options must not be null.
		/// </summary>
		public MergeOptions(MergeOptions options)
		{
			this.Action = options.Action;
			this.Destructive = options.Destructive;
			this.Master = options.Master;
			this.PropertyMask = options.PropertyMask;
		}

		public EntityProperties PropertyMask { get; set; }

		public bool Destructive { get; set; }

		public MergeEntity Master { get; set; }

		public MergeAction Action { get; set; }
	}

	public static partial class MergeExtensions
	{
		/// <summary>
		/// Set up once in the static constructor and shared by every FindMatch call.
		/// </summary>
		static IEntityCompareService s_comparesvc;

		static readonly FamilySearchUtilities UtilsFS = new FamilySearchUtilities();
		/// <summary>
		/// Together with _parentalEventtypes, these are the types IsShared treats as pointing at
		/// another person through TargetGid.
		/// </summary>
		static List<EventType> _affinalEventTypes = new List<EventType>
		{
			EventType.Marriage, EventType.MarriageLicense, EventType.MarriageBann,
			EventType.MarriageContract, EventType.MarriageSettlement, EventType.Separation,
			EventType.Annulment, EventType.Divorce, EventType.DivorceFiled,
			EventType.SealedToParents, EventType.SealedToSpouse,
		};
		static List<EventType> _parentalEventtypes = new List<EventType>
		{
			EventType.Adoption, EventType.BiologicalFather,
		};

		/// <summary>
		/// Registers a Jaro-Winkler matcher for strings, a date-string matcher with ISO 8601
		/// normalization under the key "Date", and an event matcher.
		/// </summary>
		static MergeExtensions()
		{
			s_comparesvc = new EntityCompareService();
			s_comparesvc.Register<string>(new RecordLinkage.JaroWinklerProximityMatchAlgorithm());
			s_comparesvc.Register<string>(new DateStringMatchAlgorithm(new Iso8601DateNormalizer()), "Date");
			s_comparesvc.Register<Event>(new PMEventMatchAlgorithm());
		}

		/// <summary>
		/// Nulls or clears each event property whose flag is absent from mask, mutating and
		/// returning the same event; a mask with every EventMask bit leaves the event untouched.
		/// </summary>
		public static Event Scrub(this Event evt, EntityProperties mask)
		{
			if ((mask & EntityProperties.EventMask) != EntityProperties.EventMask)
			{
				if ((mask & EntityProperties.Confidence) == 0)
				{
					evt.Confidence = null;
				}

				if ((mask & EntityProperties.Date) == 0)
				{
					evt.Date = null;
				}

				if ((mask & EntityProperties.Description) == 0)
				{
					evt.Description = null;
				}

				if ((mask & EntityProperties.Details) == 0)
				{
					evt.Details.Clear();
				}

				if ((mask & EntityProperties.Evidence) == 0)
				{
					evt.Evidence.Clear();
				}

				if ((mask & EntityProperties.Media) == 0)
				{
					evt.Media.Clear();
				}

				if ((mask & EntityProperties.Place) == 0)
				{
					evt.Place = null;
				}

				if ((mask & EntityProperties.Priority) == 0)
				{
					evt.Priority = null;
				}

				if ((mask & EntityProperties.Quality) == 0)
				{
					evt.Quality = null;
				}
			}

			return evt;
		}

		/// <summary>
		/// Keeps the highest score that is above zero and reaches minimumScore, and ties keep the
		/// earlier event. A shared LDS ordinance match survives only if both targets share a
		/// FamilySearch id; otherwise null is returned.
		/// </summary>
		public static Event FindMatch(this Event a, IEnumerable<Event> B, Container contextA = null, Container contextB = null, float minimumScore = 0.75f)
		{
			float score = 0.0f;
			Event match = null;
			foreach (var e in B)
			{
				float s = s_comparesvc.Compare(a, e, contextA, contextB);
				if (s > score && s >= minimumScore)
				{
					score = s;
					match = e;
				}
			}
			// Arguments are swapped so each event resolves in its own container: match lives in
			// contextB and a in contextA.
			if (match != null && match.IsShared() && UtilsFS.LDSOrdinances.ContainsKey(match.Type))
			{
				return UtilsFS.CheckForMatchingFsId(match, a, contextB, contextA);
			}
			return match;
		}

		/// <summary>
		/// Returns dst, a clone unless Destructive; events change only when the mask includes
		/// Events and Master is None.
		/// </summary>
		public static Person Merge(this Person dst, Person src, MergeOptions options, Container dstContext = null, Container srcContext = null)
		{
			// Cloning both sides leaves the caller's persons unchanged, since later steps mutate
			// and reorder the event lists.
			if (!options.Destructive)
			{
				dst = dst.Clone<Person>();
				src = src.Clone<Person>();
			}

			if (((options.PropertyMask & EntityProperties.Events) > 0) && options.Master == MergeEntity.None)
			{
				// Keeps the first source event per Type and TargetGid, so later source events for
				// the same pair are dropped.
				var srcEventsUnique = (from e in src.Events
									   group e by new { e.Type, e.TargetGid } into i
									   select i.First()).ToList();

				switch (options.Action)
				{
					// Set: each unique source event is merged into its best destination match of
					// the same type, or added as new.
					case MergeAction.Set:
						foreach (var srcEvent in srcEventsUnique)
						{
							var type = srcEvent.Type;
							var dstEvent = srcEvent.FindMatch(from e in dst.Events where e.Type == type select e, srcContext, dstContext);
							// With no match, Merge returns a detached clone of the scrubbed source
							// event, marked New.
							var newEvent = dstEvent.Merge(srcEvent, options);

							if (dstEvent == null)
							{
								// A shared new event still holds the source-side TargetGid, so it
								// is retargeted into dst's family before being added.
								if (newEvent.IsShared())
								{
									if (UtilsFS.LDSOrdinances.ContainsKey(newEvent.Type))
									{
										GID target = UtilsFS.FindTargetForMatchingFsId(newEvent, dst, srcContext, dstContext);
										if (target != null)
										{
											newEvent.TargetGid = target;
										}
									}
									else
									{
										// Non-ordinance shared events take the first dst family
										// member of a matching relation kind, or null if there is
										// none.
										var rels = GetFamilyRelationsFor(srcEvent);
										newEvent.TargetGid = (from f in dst.Family where rels.Contains(f.Type) select f.TargetGid).FirstOrDefault();
									}
								}
								dst.Events.Add(newEvent);
							}
							else
							{
								// remove dst event
								dst.Events.Remove(dstEvent);

								// Removing and re-adding moves the merged event to the end of the
								// list, marked preferred with Priority 1.
								newEvent.Priority = 1;
								dst.Events.Add(newEvent);
							}
						}
						break;
					// Alternate: source events become preferred, and matching destination events
					// become alternates.
					case MergeAction.Alternate:
						foreach (var evt in srcEventsUnique)
						{
							// Ordinance events with no FamilySearch counterpart in dst keep their
							// original target, state and priority, but they are still prepended
							// below.
							if (evt.IsShared() && UtilsFS.LDSOrdinances.ContainsKey(evt.Type))
							{
								GID target = UtilsFS.FindTargetForMatchingFsId(evt, dst, srcContext, dstContext);
								if (target == null)
								{
									continue;
								}
								evt.TargetGid = target;
								evt.UpdateState = UpdateStateEnum.New;
								evt.Priority = 1;
							}
							else
							{
								evt.UpdateState = UpdateStateEnum.New;
								evt.Priority = 1;
							}
						}

						// Matching runs after retargeting, so shared source events are compared
						// using their new TargetGid.
						foreach (var evt in dst.Events)
						{
							var type = evt.Type;
							var match = evt.FindMatch(from e in srcEventsUnique where e.Type == type select e, dstContext, srcContext);
							if (match != null)
							{
								// existing events become alternates
								evt.Priority = null;
								evt.UpdateState = UpdateStateEnum.Cached;
							}
						}

						// prepend src events
						dst.Events.InsertRange(0, srcEventsUnique);
						break;
				}

				// Marks the person Cached whenever this branch ran, even if no event changed.
				dst.UpdateState = UpdateStateEnum.Cached;
			}

			return dst;
		}

		/// <summary>
		/// Returns dst as given when src is null; otherwise it clones, scrubs src, and then chooses
		/// a branch.
		/// </summary>
		public static Event Merge(this Event dst, Event src, MergeOptions options)
		{
			if (src == null)
			{
				return dst;
			}

			if (!options.Destructive)
			{
				dst = dst != null ? dst.Clone<Event>() : null;
				src = src.Clone<Event>();
			}

			// Scrubbing comes before the null-dst branch, so a new event carries only the
			// masked-in properties.
			src.Scrub(options.PropertyMask);
			if (dst == null)
			{
				var m = src.Clone<Event>();
				// detach from the source and mark as new
				m.Id = null;
				m.UpdateState = UpdateStateEnum.New;
				return m;
			}

			// With Destination as master, dst's values are laid over src and dst's Id is kept;
			// Person Merge never reaches this because it requires Master None.
			if (options.Master == MergeEntity.Destination)
			{
				src.Overlay(dst);
				src.UpdateState = UpdateStateEnum.Cached;
				// ensure the event retains it's original id
				src.Id = dst.Id;
				return src;
			}

			// The non-short-circuit | runs all four merges; with || a copied date would skip
			// place, description and details.
			if (dst.MergeDate(src, options) != null |
				dst.MergePlace(src, options) != null |
				dst.MergeDescription(src, options) != null |
				dst.MergeDetails(src, options) != null)
			{
				dst.UpdateState = UpdateStateEnum.Cached;
			}

			return dst;
		}

		/// <summary>
		/// Returns null when nothing was copied, New when dst had no date, and Cached when a date
		/// was replaced; for example, a dated src and an undated dst give New.
		/// </summary>
		public static UpdateStateEnum? MergeDate(this Event dst, Event src, MergeOptions options)
		{
			// Under Master Destination an existing dst date is kept.
			if (options.Master == MergeEntity.Destination && dst.HasDate())
			{
				return null;
			}

			if (!src.HasDate())
			{
				return null;
			}

			var updateState = dst.HasDate() ? UpdateStateEnum.Cached : UpdateStateEnum.New;
			// The date and both normalized bounds are copied as a set, so dst never mixes src's
			// date with its own normalized bounds.
			dst.Date = src.Date;
			dst.NormalizedDate = src.NormalizedDate;
			dst.NormalizedEndDate = src.NormalizedEndDate;

			return updateState;
		}

		/// <summary>
		/// Follows the same rules as MergeDate; a place is present when Place is set or
		/// NormalizedPlaces is non-empty.
		/// </summary>
		public static UpdateStateEnum? MergePlace(this Event dst, Event src, MergeOptions options)
		{
			if (options.Master == MergeEntity.Destination && dst.HasPlace())
			{
				return null;
			}

			if (!src.HasPlace())
			{
				return null;
			}

			var updateState = dst.HasPlace() ? UpdateStateEnum.Cached : UpdateStateEnum.New;
			dst.Place = src.Place;
			dst.NormalizedPlaces = src.NormalizedPlaces;

			return updateState;
		}

		/// <summary>
		/// Follows the same rules for Description; an empty string counts as present.
		/// </summary>
		public static UpdateStateEnum? MergeDescription(this Event dst, Event src, MergeOptions options)
		{
			if (options.Master == MergeEntity.Destination && dst.Description != null)
			{
				return null;
			}

			if (src.Description == null)
			{
				return null;
			}

			var updateState = dst.Description != null ? UpdateStateEnum.Cached : UpdateStateEnum.New;
			dst.Description = src.Description;

			return updateState;
		}

		/// <summary>
		/// Assigns src's Details collection to dst rather than merging entries; a null or empty
		/// collection counts as absent.
		/// </summary>
		public static UpdateStateEnum? MergeDetails(this Event dst, Event src, MergeOptions options)
		{
			if (options.Master == MergeEntity.Destination && dst.Details != null && dst.Details.Count > 0)
			{
				return null;
			}

			if (src.Details == null || src.Details.Count == 0)
			{
				return null;
			}

			var updateState = dst.Details != null && dst.Details.Count > 0 ? UpdateStateEnum.Cached : UpdateStateEnum.New;
			dst.Details = src.Details;

			return updateState;
		}

		/// <summary>
		/// True if either the display date or the normalized date is set.
		/// </summary>
		private static bool HasDate(this Event evt)
		{
			return evt.Date != null || evt.NormalizedDate != null;
		}

		private static bool HasPlace(this Event evt)
		{
			return evt.Place != null || (evt.NormalizedPlaces != null && evt.NormalizedPlaces.Count > 0);
		}

		/// <summary>
		/// True for affinal or parental types that have a target; the union of both lists is
		/// rebuilt on each call.
		/// </summary>
		public static bool IsShared(this Event evt)
		{
			return _affinalEventTypes.Union(_parentalEventtypes).Contains(evt.Type) && evt.TargetGid != null;
		}
	}
}
