/*
 * Entity Framework object context for the mapping model, exposing fourteen entity sets over the
 * container named MappingEntities. Each set property creates its ObjectSet on first access and
 * caches it for the context's lifetime. Each AddTo method queues a new entity for insertion into
 * the set of the same name, written on SaveChanges. DataProvider builds it from an already created
 * EntityConnection; the other constructors take a connection string or a named configuration
 * entry. Every constructor turns on lazy loading, so navigation properties load related rows when
 * first read.
 */
namespace FTM.Sync.Mapping
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public class MappingEntities : ObjectContext
    {
        /// <summary>
        /// Looks up the connection string named MappingEntities in the application configuration;
        /// the second argument is the container name that entity set names resolve against.
        /// </summary>
        public MappingEntities() : base("name=MappingEntities", "MappingEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        
        /// <summary>
        /// Expects a full entity connection string with metadata and provider, not a bare SQLite
        /// one.
        /// </summary>
        public MappingEntities(string connectionString) : base(connectionString, "MappingEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        
        /// <summary>
        /// Used by DataProvider, which opens the connection right after construction.
        /// </summary>
        public MappingEntities(EntityConnection connection) : base(connection, "MappingEntities")
        {
            // Without this, navigation properties on loaded entities stay empty until related rows
            // are loaded explicitly.
            this.ContextOptions.LazyLoadingEnabled = true;		
        }

        private ObjectSet<Fact> _Facts;

        public ObjectSet<Fact> Facts
        {
            get
            {
                // Built once and reused; the string must match an entity set name in the model, or
                // CreateObjectSet throws.
                if ((_Facts == null))
                {
                    _Facts = CreateObjectSet<Fact>("Facts");
                }
                return _Facts;
            }
        }

        private ObjectSet<Person> _People;

        public ObjectSet<Person> People
        {
            get
            {
                if ((_People == null))
                {
                    _People = CreateObjectSet<Person>("People");
                }
                return _People;
            }
        }

        private ObjectSet<Relationship> _Relationships;

        public ObjectSet<Relationship> Relationships
        {
            get
            {
                if ((_Relationships == null))
                {
                    _Relationships = CreateObjectSet<Relationship>("Relationships");
                }
                return _Relationships;
            }
        }

        private ObjectSet<Setting> _Settings;

        public ObjectSet<Setting> Settings
        {
            get
            {
                if ((_Settings == null))
                {
                    _Settings = CreateObjectSet<Setting>("Settings");
                }
                return _Settings;
            }
        }

        private ObjectSet<State> _States;

        /// <summary>
        /// DataProvider queries this set to find the state row whose IsSyncing flag it resets.
        /// </summary>
        public ObjectSet<State> States
        {
            get
            {
                if ((_States == null))
                {
                    _States = CreateObjectSet<State>("States");
                }
                return _States;
            }
        }

        private ObjectSet<Note> _Notes;

        public ObjectSet<Note> Notes
        {
            get
            {
                if ((_Notes == null))
                {
                    _Notes = CreateObjectSet<Note>("Notes");
                }
                return _Notes;
            }
        }

        private ObjectSet<CitationReference> _CitationReferences;

        public ObjectSet<CitationReference> CitationReferences
        {
            get
            {
                if ((_CitationReferences == null))
                {
                    _CitationReferences = CreateObjectSet<CitationReference>("CitationReferences");
                }
                return _CitationReferences;
            }
        }

        private ObjectSet<Citation> _Citations;

        public ObjectSet<Citation> Citations
        {
            get
            {
                if ((_Citations == null))
                {
                    _Citations = CreateObjectSet<Citation>("Citations");
                }
                return _Citations;
            }
        }

        private ObjectSet<Repository> _Repositories;

        public ObjectSet<Repository> Repositories
        {
            get
            {
                if ((_Repositories == null))
                {
                    _Repositories = CreateObjectSet<Repository>("Repositories");
                }
                return _Repositories;
            }
        }

        private ObjectSet<Source> _Sources;

        public ObjectSet<Source> Sources
        {
            get
            {
                if ((_Sources == null))
                {
                    _Sources = CreateObjectSet<Source>("Sources");
                }
                return _Sources;
            }
        }

		private ObjectSet<Media> _Media;

		/// <summary>
		/// The property and its entity set are both named Media, unlike the plural names used
		/// elsewhere.
		/// </summary>
		public ObjectSet<Media> Media
		{
			get
			{
				if ((_Media == null))
				{
					_Media = CreateObjectSet<Media>("Media");
				}
				return _Media;
			}
		}

		private ObjectSet<ArtifactReference> _ArtifactReferences;

		public ObjectSet<ArtifactReference> ArtifactReferences
        {
	    	get
	    	{
		    	if ((_ArtifactReferences == null))
		    	{
			    	_ArtifactReferences = CreateObjectSet<ArtifactReference>("ArtifactReferences");
		    	}
	    		return _ArtifactReferences;
		    }
		}

		private ObjectSet<Artifact> _Artifacts;

		public ObjectSet<Artifact> Artifacts
		{
			get
			{
				if ((_Artifacts == null))
				{
					_Artifacts = CreateObjectSet<Artifact>("Artifacts");
				}
				return _Artifacts;
			}
		}

		private ObjectSet<Weblink> _Weblinks;

		public ObjectSet<Weblink> Weblinks
		{
			get
			{
				if ((_Weblinks == null))
				{
					_Weblinks = CreateObjectSet<Weblink>("Weblinks");
				}
				return _Weblinks;
			}
		}

        /// <summary>
        /// AddObject marks the entity Added in this context; nothing is written until SaveChanges,
        /// and the set name must match the one given to CreateObjectSet above.
        /// </summary>
        public void AddToFacts(Fact fact)
        {
            this.AddObject("Facts", fact);
        }

        public void AddToPeople(Person person)
        {
            this.AddObject("People", person);
        }

        public void AddToRelationships(Relationship relationship)
        {
            this.AddObject("Relationships", relationship);
        }

        public void AddToSettings(Setting setting)
        {
            this.AddObject("Settings", setting);
        }

        public void AddToStates(State state)
        {
            // New states join the States set, which DataProvider scans for the first row with a
            // positive Id.
            this.AddObject("States", state);
        }

        public void AddToNotes(Note note)
        {
            this.AddObject("Notes", note);
        }

        public void AddToCitationReferences(CitationReference citationReference)
        {
            this.AddObject("CitationReferences", citationReference);
        }

        public void AddToCitations(Citation citation)
        {
            this.AddObject("Citations", citation);
        }

        public void AddToRepositories(Repository repository)
        {
            this.AddObject("Repositories", repository);
        }

        public void AddToSources(Source source)
        {
            this.AddObject("Sources", source);
        }

		public void AddToMedia(Media media)
		{
			this.AddObject("Media", media);
		}

		public void AddToArtifactReferences(ArtifactReference artifactReference)
		{
			this.AddObject("ArtifactReferences", artifactReference);
		}

		public void AddToArtifacts(Artifact artifact)
		{
			this.AddObject("Artifacts", artifact);
		}

		public void AddToWeblinks(Weblink weblink)
		{
			this.AddObject("Weblinks", weblink);
		}
    }
}
