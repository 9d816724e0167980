using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenbera.PersonModel;

namespace Fenbera.PersonModel
{
	/// <summary>
	/// Extension methods that recognise, parse and remap GIDs. Parsing goes through a fixed table
	/// of parser prototypes keyed by their concrete type.
	/// </summary>
	public static class IdExtension
	{
		/// <summary>
		/// Filled once in the static constructor and never changed afterwards, so concurrent reads
		/// need no locking.
		/// </summary>
		private static readonly Dictionary<Type, IGidParser<DetailGidBase>> RegisteredDetailGidProviders;

		static IdExtension()
		{
			// Each entry is a prototype instance used only for its IsParsable and CreateGid
			// behaviour. Its constructor arguments are placeholders and never leak into a parsed
			// result. Adding a new GID kind means adding an entry here, or IsParsable<T> for that
			// type throws.
			RegisteredDetailGidProviders = new Dictionary<Type, IGidParser<DetailGidBase>>
			{
				{ typeof(MemberTreePersonGID), new MemberTreePersonGID(0L, 0)},
				{ typeof(BigTreePersonGID), new BigTreePersonGID(0L, 0)},
				{ typeof(MemberTreeGID), new MemberTreeGID(0)},
				{ typeof(BigTreeGID), new BigTreeGID(0)},
				{ typeof(RecordGID), new RecordGID(1L, 1000)},
				{ typeof(RecordSourceGID), new RecordSourceGID(0)},
				{ typeof(FenberaRecordRepositoryGID), new FenberaRecordRepositoryGID()},
				{ typeof(UserCitationGID), new UserCitationGID(0L, 0)},
				{ typeof(UserSourceGID), new UserSourceGID(0L, 0)},
				{ typeof(UserRepositoryGID), new UserRepositoryGID(0L, 0)},
			};
		}

		/// <summary>
		/// If the GID can be parsed as an FenberaRecordRepositoryGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as an FenberaRecordRepositoryGID, return it, otherwise return `null`.</returns>
		public static FenberaRecordRepositoryGID AsFenberaRecordRepositoryGID(this GID identifier)
		{
			FenberaRecordRepositoryGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a BigTreeGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a BigTreeGID, return it, otherwise return `null`.</returns>
		public static BigTreeGID AsBigTreeGID(this GID identifier)
		{
			BigTreeGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a BigTreePersonGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a BigTreePersonGID, return it, otherwise return `null`.</returns>
		public static BigTreePersonGID AsBigTreePersonGID(this GID identifier)
		{
			BigTreePersonGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a MemberTreeGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a MemberTreeGID, return it, otherwise return `null`.</returns>
		public static MemberTreeGID AsMemberTreeGID(this GID identifier)
		{
			MemberTreeGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a MemberTreePersonGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a MemberTreePersonGID, return it, otherwise return `null`.</returns>
		public static MemberTreePersonGID AsMemberTreePersonGID(this GID identifier)
		{
			MemberTreePersonGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a RecordGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a RecordGID, return it, otherwise return `null`.</returns>
		public static RecordGID AsRecordGID(this GID identifier)
		{
			RecordGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a RecordSourceGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a RecordSourceGID, return it, otherwise return `null`.</returns>
		public static RecordSourceGID AsRecordSourceGID(this GID identifier)
		{
			RecordSourceGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a TreePersonGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a TreePersonGID, return it, otherwise return `null`.</returns>
		public static TreePersonGID AsTreePersonGID(this GID identifier)
		{
			TreePersonGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a UserCitationGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a UserCitationGID, return it, otherwise return `null`.</returns>
		public static UserCitationGID AsUserCitationGID(this GID identifier)
		{
			UserCitationGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a UserRepositoryGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a UserRepositoryGID, return it, otherwise return `null`.</returns>
		public static UserRepositoryGID AsUserRepositoryGID(this GID identifier)
		{
			UserRepositoryGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// If the GID can be parsed as a UserSourceGID, return it, otherwise return `null`.
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>If the GID can be parsed as a UserSourceGID, return it, otherwise return `null`.</returns>
		public static UserSourceGID AsUserSourceGID(this GID identifier)
		{
			UserSourceGID instance;
			return identifier.TryParse(out instance) ? instance : null;
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a FenberaRecordRepositoryGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a FenberaRecordRepositoryGID</returns>
		public static bool IsFenberaRecordRepositoryGID(this GID identifier)
		{
			return IsParsable<FenberaRecordRepositoryGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a BigTreeGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a BigTreeGID</returns>
		public static bool IsBigTreeGID(this GID identifier)
		{
			return IsParsable<BigTreeGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a BigTreePersonGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a BigTreePersonGID</returns>
		public static bool IsBigTreePersonGID(this GID identifier)
		{
			return IsParsable<BigTreePersonGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a MemberTreeGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a MemberTreeGID</returns>
		public static bool IsMemberTreeGID(this GID identifier)
		{
			return IsParsable<MemberTreeGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a MemberTreePersonGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a MemberTreePersonGID</returns>
		public static bool IsMemberTreePersonGID(this GID identifier)
		{
			return IsParsable<MemberTreePersonGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as the specified T, without checking matching parsers in the list
		/// </summary>
		/// <typeparam name="T">The specified type of GID</typeparam>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as the specified T</returns>
		public static bool IsParsable<T>(this GID identifier) where T : IDetailGidProvider<DetailGidBase>
		{
			IGidParser<DetailGidBase> instance;
			return IsParsable<T>(identifier, out instance);
		}

		/// <summary>
		/// An exact registered type is checked first. Otherwise every registered parser assignable
		/// to T is tried, which is how an abstract base such as TreePersonGID matches either the
		/// member-tree or the big-tree person form. matchedParser is null whenever the result is
		/// false.
		/// </summary>
		public static bool IsParsable<T>(this GID identifier, out IGidParser<DetailGidBase> matchedParser)
			where T : IDetailGidProvider<DetailGidBase>
		{
			var key = typeof(T);
			IGidParser<DetailGidBase> instance;
			if (RegisteredDetailGidProviders.TryGetValue(key, out instance))
			{
				// found the provider for the object type, check the identifier
				var isParsable = instance.IsParsable(identifier);

				// The out value is nulled on failure so that callers cannot mistake a non-matching
				// prototype for a match.
				matchedParser = isParsable ? instance : null;
				return isParsable;
			}

			// can't find the provider, check for derived object types for the identifier
			return MatchInheritedParsersInList<T>(identifier, out matchedParser);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a TreePersonGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a TreePersonGID</returns>
		public static bool IsPersonGID(this GID identifier)
		{
			return IsParsable<TreePersonGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a RecordGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a RecordGID</returns>
		public static bool IsRecordGID(this GID identifier)
		{
			return IsParsable<RecordGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a RecordSourceGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a RecordSourceGID</returns>
		public static bool IsRecordSourceGID(this GID identifier)
		{
			return IsParsable<RecordSourceGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a UserCitationGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a UserCitationGID</returns>
		public static bool IsUserCitationGID(this GID identifier)
		{
			return IsParsable<UserCitationGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a UserRepositoryGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a UserRepositoryGID</returns>
		public static bool IsUserRepositoryGID(this GID identifier)
		{
			return IsParsable<UserRepositoryGID>(identifier);
		}

		/// <summary>
		/// Returns true if the GID can be parsed as a UserSourceGID
		/// </summary>
		/// <param name="identifier">The GID</param>
		/// <returns>True if the GID can be parsed as a UserSourceGID</returns>
		public static bool IsUserSourceGID(this GID identifier)
		{
			return IsParsable<UserSourceGID>(identifier);
		}

		/// <summary>
		/// Lookup for base types. It throws InvalidDataException when no registered parser derives
		/// from T, so an unregistered type is a programming error rather than a "not parsable"
		/// answer. When several parsers match, the first in the dictionary's enumeration order
		/// wins.
		/// </summary>
		private static bool MatchInheritedParsersInList<T>(GID identifier, out IGidParser<DetailGidBase> matchedParser) where T : IDetailGidProvider<DetailGidBase>
		{
			// ToList materialises the candidates once, so the emptiness check and the search see
			// the same set.
			var matchedGidProviders = RegisteredDetailGidProviders.Values.Where(x => x is T).ToList();

			if (matchedGidProviders.Count == 0)
			{
				// This exception means T has no parser at all. It does not mean the identifier is
				// malformed.
				throw new InvalidDataException($"Unknown type: {typeof(T).FullName}");
			}

			matchedParser = matchedGidProviders.FirstOrDefault(x => x.IsParsable(identifier));
			return matchedParser != null;
		}

		/// <summary>
		/// Parse the specified object from a GID, but throw InvalidDataException if parsing fails.
		/// </summary>
		/// <typeparam name="T">The type to parse</typeparam>
		/// <param name="identifier">The GID</param>
		/// <returns>An instance of the parsed type</returns>
		public static T Parse<T>(this GID identifier) where T : IDetailGidProvider<DetailGidBase>
		{
			// Unlike TryParse, this surfaces a failed parse as InvalidDataException whose message
			// names the target type and the identifier.
			T result;
			if (!identifier.TryParse(out result))
			{
				throw new InvalidDataException($"Not a valid {typeof(T).Name} identifier: {identifier}");
			}

			return result;
		}

		/// <summary>
		/// Replace the citation gid referenced in person's evidence pointers
		/// </summary>
		/// <param name="container">The container</param>
		/// <param name="oldGid">The old GID</param>
		/// <param name="newGid">The new GID</param>
		public static void ReplaceCitationGid(this Container container, GID oldGid, GID newGid)
		{
			// Only evidence pointers are touched here, both those directly on the person and those
			// on each event. A pointer's own Gid is remapped as well as its CitationGid, because a
			// pointer may reference the citation directly.
			foreach (Person person in container.Persons.ToList())
			{
				foreach (Event evt in person.Events)
				{
					foreach (EvidencePointer e in evt.Evidence.ToList())
					{
						if (e.Gid == oldGid)
						{
							e.Gid = newGid;
						}
						// Checking for null first means a pointer with no citation is never
						// compared against oldGid.
						if (e.CitationGid != null)
						{
							if (e.CitationGid == oldGid)
							{
								e.CitationGid = newGid;
							}
						}
					}
				}

				foreach (EvidencePointer e in person.Evidence.ToList())
				{
					if (e.Gid == oldGid)
					{
						e.Gid = newGid;
					}
					if (e.CitationGid != null)
					{
						if (e.CitationGid == oldGid)
						{
							e.CitationGid = newGid;
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the GID for all sources referencing this repository to the new provided value
		/// </summary>
		/// <param name="container">The tree GID container</param>
		/// <param name="oldGid">The old gid value</param>
		/// <param name="newGid">The new gid value</param>
		public static void ReplaceCitationRepositoryGid(this Container container, GID oldGid, GID newGid)
		{
			// Only the repository reference on each source changes. The repository entity's own
			// Gid is not touched here.
			foreach (CitationSource source in container.Sources.ToList())
			{
				if (source.RepositoryGid == oldGid)
				{
					source.RepositoryGid = newGid;
				}
			}
		}

		/// <summary>
		/// Updates the GID for all citations that reference this source to the new provided value
		/// </summary>
		/// <param name="container">The tree GID container</param>
		/// <param name="oldGid">The old gid for the source</param>
		/// <param name="newGid">The new gid for the source</param>
		public static void ReplaceCitationSourceGid(this Container container, GID oldGid, GID newGid)
		{
			// Only the source reference on each citation changes. The source's own Gid is not
			// touched here.
			foreach (Citation citation in container.Citations.ToList())
			{
				if (citation.SourceGid == oldGid)
				{
					citation.SourceGid = newGid;
				}
			}
		}

		/// <summary>
		/// Updates the GID for all tree gids for a given set of evidence
		/// </summary>
		/// <param name="evidence">The set of evidence </param>
		/// <param name="oldGid">The old gid for the tree</param>
		/// <param name="newGid">The new gid for the tree</param>
		public static void ReplaceEvidenceTreeGid(Set<EvidencePointer> evidence, GID oldGid, GID newGid)
		{
			// Rewrites only the GroupId (the tree part) of pointers in collection 9000 or 10,
			// keeping the Identifier and CollectionId. For example, a pointer (42, 9000, 7)
			// becomes (42, 9000, 8) when oldGid.GroupId is 7 and newGid.GroupId is 8. Pointers in
			// other collections are left alone even when their GroupId matches.
			foreach (EvidencePointer evidencePointer in evidence.ToList())
			{
				if (evidencePointer.Gid.CollectionId == 9000 || evidencePointer.Gid.CollectionId == 10)
				{
					if (evidencePointer.Gid.GroupId == oldGid.GroupId)
					{
						// A new GID is built rather than mutating the existing one, so other
						// holders of the old instance are unaffected.
						evidencePointer.Gid = new GID(evidencePointer.Gid.Identifier, evidencePointer.Gid.CollectionId, newGid.GroupId);
					}
				}

				// remap citations
				if (evidencePointer.CitationGid != null)
				{
					if (evidencePointer.CitationGid.CollectionId == 9000 || evidencePointer.CitationGid.CollectionId == 10)
					{
						if (evidencePointer.CitationGid.GroupId == oldGid.GroupId)
						{
							evidencePointer.CitationGid = new GID(evidencePointer.CitationGid.Identifier, evidencePointer.CitationGid.CollectionId, newGid.GroupId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces the person GID for each pair of old and new GIDs
		/// </summary>
		/// <param name="container">The container</param>
		/// <param name="pairs">The KeyValue pairs</param>
		public static void ReplacePersonGid(this Container container, IEnumerable<KeyValuePair<GID, GID>> pairs)
		{
			// Pairs are applied in order, one at a time. A chain such as A→B followed by B→C
			// therefore ends with the references that were originally A pointing at C.
			foreach (var pair in pairs)
			{
				container.ReplacePersonGid(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Replaces the person GID and the references to it in relations, events, evidence and tree memberships.
		/// </summary>
		/// <param name="container">The container</param>
		/// <param name="oldGid">The old GID</param>
		/// <param name="newGid">The new GID</param>
		public static void ReplacePersonGid(this Container container, GID oldGid, GID newGid)
		{
			// Renames the person entity itself when it is present. References are still rewritten
			// when the person is absent from this container.
			Person person = container.GetPerson(oldGid);
			if (person != null)
			{
				person.Gid = newGid;
			}

			foreach (Person p in container.Persons)
			{
				foreach (FamilyRelation relation in p.Family)
				{
					if (relation.TargetGid == oldGid)
					{
						relation.TargetGid = newGid;
					}
				}
				foreach (Relation relation in p.Relations)
				{
					if (relation.TargetGid == oldGid)
					{
						relation.TargetGid = newGid;
					}
				}
				foreach (Event e in p.Events)
				{
					if (e.TargetGid == oldGid)
					{
						e.TargetGid = newGid;
					}

					// Only the first evidence pointer whose id equals oldGid is updated per list.
					// Any further duplicates in the same list keep the old GID.
					var evidencePointer = e.Evidence.FindById(oldGid);
					if (evidencePointer != null)
					{
						evidencePointer.Gid = newGid;
					}
				}
				var ep = p.Evidence.FindById(oldGid);
				if (ep != null)
				{
					ep.Gid = newGid;
				}
			}

			foreach (Tree t in container.Trees)
			{
				foreach (TreeMembership tm in t.Members)
				{
					if (tm.MePersonGid == oldGid)
					{
						tm.MePersonGid = newGid;
					}

					if (tm.RootPersonGid == oldGid)
					{
						tm.RootPersonGid = newGid;
					}
				}
			}
		}

		/// <summary>
		/// Update all tree GIDs that reference the old gid with the new provided value
		/// </summary>
		/// <param name="container">The container holding GID information</param>
		/// <param name="oldGid">The old GID for the tree</param>
		/// <param name="newGid">The new GID for the tree</param>
		public static void ReplaceTreeGid(this Container container, GID oldGid, GID newGid)
		{
			// Moves every entity that belongs to the old tree to the new tree's GroupId, keeping
			// each entity's Identifier and CollectionId. Person and relation GIDs also require a
			// matching CollectionId. Citations, sources, repositories and tree-membership persons
			// are matched on GroupId alone.
			foreach (Person person in container.Persons.ToList())
			{
				if (person.Gid.CollectionId == oldGid.CollectionId && person.Gid.GroupId == oldGid.GroupId)
				{
					person.Gid = new GID(person.Gid.Identifier, person.Gid.CollectionId, newGid.GroupId);
				}
				foreach (FamilyRelation relation in person.Family.ToList())
				{
					if (relation.TargetGid != null)
					{
						if (relation.TargetGid.CollectionId == oldGid.CollectionId && relation.TargetGid.GroupId == oldGid.GroupId)
						{
							relation.TargetGid = new GID(relation.TargetGid.Identifier, relation.TargetGid.CollectionId, newGid.GroupId);
						}
					}
				}
				foreach (Relation relation in person.Relations.ToList())
				{
					if (relation.TargetGid != null)
					{
						if (relation.TargetGid.CollectionId == oldGid.CollectionId && relation.TargetGid.GroupId == oldGid.GroupId)
						{
							relation.TargetGid = new GID(relation.TargetGid.Identifier, relation.TargetGid.CollectionId, newGid.GroupId);
						}
					}
				}
				foreach (Name name in person.Names)
				{
					ReplaceEvidenceTreeGid(name.Evidence, oldGid, newGid);
				}
				foreach (Gender gender in person.Genders)
				{
					ReplaceEvidenceTreeGid(gender.Evidence, oldGid, newGid);
				}
				foreach (Identifier identifier in person.Identifiers)
				{
					ReplaceEvidenceTreeGid(identifier.Evidence, oldGid, newGid);
				}
				foreach (Event eevent in person.Events)
				{
					if (eevent.TargetGid != null)
					{
						if (eevent.TargetGid.CollectionId == oldGid.CollectionId && eevent.TargetGid.GroupId == oldGid.GroupId)
						{
							eevent.TargetGid = new GID(eevent.TargetGid.Identifier, eevent.TargetGid.CollectionId, newGid.GroupId);
						}
					}
					ReplaceEvidenceTreeGid(eevent.Evidence, oldGid, newGid);
				}
				ReplaceEvidenceTreeGid(person.Evidence, oldGid, newGid);
			}

			// Citations, sources and repositories match on GroupId only. An entity from a
			// different collection that shares the old GroupId is therefore remapped as well.
			foreach (Citation citation in container.Citations.ToList())
			{
				if (citation.Gid.GroupId == oldGid.GroupId)
				{
					citation.Gid = new GID(citation.Gid.Identifier, citation.Gid.CollectionId, newGid.GroupId);
				}
				if (citation.SourceGid != null)
				{
					if (citation.SourceGid.GroupId == oldGid.GroupId)
					{
						citation.SourceGid = new GID(citation.SourceGid.Identifier, citation.SourceGid.CollectionId, newGid.GroupId);
					}
				}
				if (citation.PersonGid != null)
				{
					if (citation.PersonGid.GroupId == oldGid.GroupId)
					{
						citation.PersonGid = new GID(citation.PersonGid.Identifier, citation.PersonGid.CollectionId, newGid.GroupId);
					}
				}
			}

			foreach (CitationSource source in container.Sources.ToList())
			{
				if (source.Gid.GroupId == oldGid.GroupId)
				{
					source.Gid = new GID(source.Gid.Identifier, source.Gid.CollectionId, newGid.GroupId);
				}
				if (source.RepositoryGid != null)
				{
					if (source.RepositoryGid.GroupId == oldGid.GroupId)
					{
						source.RepositoryGid = new GID(source.RepositoryGid.Identifier, source.RepositoryGid.CollectionId, newGid.GroupId);
					}
				}
			}

			foreach (CitationRepository repo in container.Repositories.ToList())
			{
				if (repo.Gid.GroupId == oldGid.GroupId)
				{
					repo.Gid = new GID(repo.Gid.Identifier, repo.Gid.CollectionId, newGid.GroupId);
				}
			}

			foreach (Media m in container.Media)
			{
				if (m.TreeGid.CollectionId == oldGid.CollectionId && m.TreeGid.GroupId == oldGid.GroupId)
				{
					// Media keeps no per-item identifier in its tree GID, so the whole tree GID is
					// replaced with the new collection and group.
					m.TreeGid = new GID(newGid.CollectionId, newGid.GroupId);
				}
			}

			// The tree is looked up by oldGid here, at the end. Looking it up after renaming would
			// miss it.
			Tree t2 = container.GetTree(oldGid);
			if (t2 != null)
			{
				t2.Gid = newGid;
				foreach (TreeMembership tm in t2.Members)
				{
					if (tm.RootPersonGid != null)
					{
						if (tm.RootPersonGid.GroupId == oldGid.GroupId)
						{
							tm.RootPersonGid = new GID(tm.RootPersonGid.Identifier, tm.RootPersonGid.CollectionId, newGid.GroupId);
						}
					}

					if (tm.MePersonGid != null)
					{
						if (tm.MePersonGid.GroupId == oldGid.GroupId)
						{
							tm.MePersonGid = new GID(tm.MePersonGid.Identifier, tm.MePersonGid.CollectionId, newGid.GroupId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Try to parse the specified type of object from a GID.
		/// </summary>
		/// <typeparam name="T">The type to parse</typeparam>
		/// <param name="identifier">The GID</param>
		/// <param name="result">The parsed object</param>
		/// <returns>True if it can be parsed</returns>
		public static bool TryParse<T>(this GID identifier, out T result)
			where T : IDetailGidProvider<DetailGidBase>
		{
			IGidParser<DetailGidBase> matchedProvider;
			if (identifier.IsParsable<T>(out matchedProvider))
			{
				// If `IsParsable<T>` says it's a match, we can create a GID
				result = (T)(object)matchedProvider.CreateGid(identifier);
				return true;
			}
			else
			{
				result = default(T);
				return false;
			}
		}
	}
}
