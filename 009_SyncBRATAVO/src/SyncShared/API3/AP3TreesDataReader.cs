using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTM.Sync.Data;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Model = Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Reads a tree (or its changes) downloaded from the online tree into a sync project: people
    /// with their names, sex and events as facts, their family links as relationships, their
    /// citations, and the tree's sources, repositories, media and person crops. Items created
    /// online after the last sync are read as added, the others as modified; the reader also
    /// keeps the online ids of every fact, relationship, citation reference and crop it saw.
    /// </summary>
    public class AP3TreesDataReader : ITreesDataReader
    {
        private readonly long _treeId;
        private DateTime _lastUpdate = DateTime.MinValue;
        private Func<string, Tuple<long?, long?>> _getMediaWidthHeightByAmtId;
        private readonly HashSet<Model.Gid> _failedItems = new HashSet<Model.Gid>();

        private readonly HashSet<string> _onlineFacts = new HashSet<string>();
        private readonly HashSet<string> _onlineRelations = new HashSet<string>();
        private readonly HashSet<string> _onlineCitationReferences = new HashSet<string>();
        private readonly HashSet<string> _onlineCrops = new HashSet<string>();
        private readonly Dictionary<string, Fact> _newFacts = new Dictionary<string, Fact>();
        private readonly Dictionary<string, Relationship> _newRelations = new Dictionary<string, Relationship>();

        public AP3TreesDataReader(long treeId, SchemaType schemaType)
        {
            _treeId = treeId;
        }

        /// <summary>
        /// The citations, sources and repositories whose links failed to download: they are left
        /// out of the project (neither added nor changed).
        /// </summary>
        public void SetFailedItems(Dictionary<Model.Gid, List<Model.Gid>> citations, Dictionary<Model.Gid, List<Tuple<Model.Gid, Model.Gid>>> sources, Dictionary<Model.Gid, List<Model.Gid>> repositories)
        {
            _failedItems.Clear();
            foreach (var gid in (citations?.Values.SelectMany(x => x) ?? Enumerable.Empty<Model.Gid>())
                .Concat(sources?.Values.SelectMany(x => x).SelectMany(x => new[] { x.Item1, x.Item2 }) ?? Enumerable.Empty<Model.Gid>())
                .Concat(repositories?.Values.SelectMany(x => x) ?? Enumerable.Empty<Model.Gid>()))
            {
                if (gid != null)
                {
                    _failedItems.Add(gid);
                }
            }
        }

        /// <summary>
        /// The ticks of the last sync: what was created online after it is new.
        /// </summary>
        public void SetLastUpdateDateTime(long ticks)
        {
            _lastUpdate = new DateTime(ticks);
        }

        /// <summary>
        /// Gives the width and height the local record of an online media id holds (null when
        /// there is none): the online media records carry no size.
        /// </summary>
        public void SetGetMediaWidthHeightByAmtID(Func<string, Tuple<long?, long?>> getMediaWidthHeightByAmtId)
        {
            _getMediaWidthHeightByAmtId = getMediaWidthHeightByAmtId;
        }

        public HashSet<string> GetonlineFacts()
        {
            return _onlineFacts;
        }

        public HashSet<string> GetonlineRelations()
        {
            return _onlineRelations;
        }

        public HashSet<string> GetonlineCitationReferences()
        {
            return _onlineCitationReferences;
        }

        /// <summary>
        /// The person crops online, each as "personAmtId_mediaAmtId".
        /// </summary>
        public HashSet<string> GetonlineCrops()
        {
            return _onlineCrops;
        }

        public Dictionary<string, Fact> Get_newFacts()
        {
            return _newFacts;
        }

        public Dictionary<string, Relationship> Get_newRelations()
        {
            return _newRelations;
        }

        public void Validate(IProvideData data)
        {
            if (!(data?.Response is API3DownloadTreeResponse))
            {
                throw new InvalidDataException("The data holds no downloaded tree.");
            }
        }

        public Project ReadProject(IProvideData data)
        {
            Validate(data);
            var response = (API3DownloadTreeResponse)data.Response;
            _onlineFacts.Clear();
            _onlineRelations.Clear();
            _onlineCitationReferences.Clear();
            _onlineCrops.Clear();
            _newFacts.Clear();
            _newRelations.Clear();

            var project = new Project
            {
                AmtId = _treeId.ToString(),
                RootPerson = GidHelper.GetIdentifier(response.RootPersonGid),
                FromAmt = true,
                CropRects = new List<CropRect>(),
                Version = response.Version
            };

            foreach (Model.Person onlinePerson in response.PersonsCollection ?? new List<Model.Person>())
            {
                project.People.Add(ReadPerson(onlinePerson, response));
            }

            foreach (Model.CitationSource onlineSource in response.SourcesCollection ?? new List<Model.CitationSource>())
            {
                if (onlineSource?.Gid == null || _failedItems.Contains(onlineSource.Gid))
                {
                    continue;
                }
                project.Sources.Add(new Source
                {
                    AmtId = GidHelper.GetIdentifier(onlineSource.Gid),
                    RepositoryId = GidHelper.GetIdentifier(onlineSource.Rgid),
                    Note = string.IsNullOrEmpty(onlineSource.Note) ? null : new Note { Value = onlineSource.Note },
                    Title = onlineSource.Title,
                    Author = onlineSource.Auth,
                    Publisher = onlineSource.Pub,
                    PublishLocation = onlineSource.Publ,
                    PublishDate = onlineSource.Pubd,
                    CallNumber = onlineSource.Cn,
                    Operation = GetOperation(onlineSource.Cd)
                });
            }

            foreach (Model.CitationRepository onlineRepository in response.RepositoriesCollection ?? new List<Model.CitationRepository>())
            {
                if (onlineRepository?.Gid == null || _failedItems.Contains(onlineRepository.Gid))
                {
                    continue;
                }
                project.Repositories.Add(new Repository
                {
                    AmtId = GidHelper.GetIdentifier(onlineRepository.Gid),
                    Name = onlineRepository.Name,
                    Address = onlineRepository.Adr,
                    Email = onlineRepository.Eml,
                    Phone = onlineRepository.Ph,
                    Operation = GetOperation(onlineRepository.Cd)
                });
            }

            foreach (var mediaByPerson in response.MediaCollection ?? new Dictionary<string, Dictionary<string, Model.Media>>())
            {
                foreach (var pair in mediaByPerson.Value ?? new Dictionary<string, Model.Media>())
                {
                    ReadMedia(pair.Key, pair.Value, project);
                }
            }

            return project;
        }

        /// <summary>
        /// The person's preferred name as the online tree holds it ("given surname suffix").
        /// </summary>
        public static string ReadPersonName(Model.Person person)
        {
            Model.Name name = person?.Names?.FirstOrDefault();
            if (name == null)
            {
                return string.Empty;
            }
            return string.Join(" ", new[] { name.Pf, name.G, name.S, name.Sf }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        private Person ReadPerson(Model.Person onlinePerson, API3DownloadTreeResponse response)
        {
            string personAmtId = GidHelper.GetIdentifier(onlinePerson.Gid);
            var person = new Person
            {
                AmtId = personAmtId,
                Note = string.IsNullOrEmpty(onlinePerson.Note?.Txt) ? null : new Note { Value = onlinePerson.Note.Txt },
                Operation = GetOperation(onlinePerson.Cd)
            };
            AddMediaReferences(person, onlinePerson.Mp, r => r.AddPersonReference(new PersonReference { AmtId = personAmtId, Operation = person.Operation }));

            foreach (Model.Name name in onlinePerson.Names ?? new List<Model.Name>())
            {
                AddFact(person, new Fact
                {
                    Token = FactTokenName.Name,
                    Type = name.T.HasValue ? name.T.Value.ToString() : Model.Name.TEnum.Name.ToString(),
                    Given = name.G,
                    Family = name.S,
                    Suffix = name.Sf
                }, name);
            }

            foreach (Model.Gender gender in onlinePerson.Genders ?? new List<Model.Gender>())
            {
                AddFact(person, new Fact { Token = FactTokenName.Sex, Type = "Sex", Value = gender.G?.ToUpperInvariant() }, gender);
            }

            foreach (Model.ModelEvent onlineEvent in onlinePerson.Events ?? new List<Model.ModelEvent>())
            {
                var token = onlineEvent.T == Model.ModelEvent.TEnum.Birth ? FactTokenName.Birth
                    : onlineEvent.T == Model.ModelEvent.TEnum.Death ? FactTokenName.Death
                    : FactTokenName.EventOrFact;
                string place = onlineEvent.Det?.FirstOrDefault(d => d.T == "Place")?.V;
                string spouse = GidHelper.GetIdentifier(onlineEvent.Tgid);
                AddFact(person, new Fact { Token = token, Type = onlineEvent.TInt, Value = onlineEvent.Desc, Spouse = spouse, IsUnion = spouse != string.Empty,
                    Date = Date.Parse(onlineEvent.Det?.FirstOrDefault(d => d.T == "Date")?.V), Place = place == null ? null : new Place { Value = place } }, onlineEvent);
            }

            foreach (Model.FamilyRelation relation in onlinePerson.Family ?? new List<Model.FamilyRelation>())
            {
                string targetAmtId = GidHelper.GetIdentifier(relation.Tgid ?? new Model.Gid(relation.MemberPersonGid));
                if (string.IsNullOrEmpty(targetAmtId))
                {
                    continue;
                }
                var relationship = new Relationship
                {
                    AmtId = string.IsNullOrEmpty(relation.Id) ? personAmtId + "_" + targetAmtId + "_" + (int)relation.T : relation.Id,
                    Source = personAmtId,
                    Target = targetAmtId,
                    Role = relation.T == Model.FamilyRelation.TEnum.C ? Role.Child
                        : relation.T == Model.FamilyRelation.TEnum.F ? Role.HusbandFather : relation.T == Model.FamilyRelation.TEnum.M ? Role.WifeMother
                        : relation.T == Model.FamilyRelation.TEnum.H ? Role.Wife : relation.T == Model.FamilyRelation.TEnum.W ? Role.Husband
                        : Role.Parent,
                    Nature = relation.T == Model.FamilyRelation.TEnum.H || relation.T == Model.FamilyRelation.TEnum.W ? RelationshipNature.Couple
                        : relation.T == Model.FamilyRelation.TEnum.F || relation.T == Model.FamilyRelation.TEnum.M ? RelationshipNature.Natural : RelationshipNature.Unknown,
                    Operation = GetOperation(relation.Cd)
                };
                _onlineRelations.Add(relationship.AmtId);
                if (relationship.Operation == OperationType.Add)
                {
                    _newRelations[relationship.AmtId] = relationship;
                }
                person.Relationships.Add(relationship);
            }

            foreach (Model.Citation onlineCitation in (response.CitationsCollection ?? new List<Model.Citation>()).Where(c => c?.Pgid != null && Equals(c.Pgid, onlinePerson.Gid)))
            {
                if (onlineCitation.Gid == null || _failedItems.Contains(onlineCitation.Gid))
                {
                    continue;
                }
                var citation = new Citation
                {
                    AmtId = GidHelper.GetIdentifier(onlineCitation.Gid),
                    PersonId = personAmtId,
                    SourceId = GidHelper.GetIdentifier(onlineCitation.Sgid),
                    Page = onlineCitation.Oi,
                    Text = onlineCitation.Trans,
                    Link = onlineCitation.Url,
                    RtfNote = string.IsNullOrEmpty(onlineCitation.Note) ? null : new Note { Value = onlineCitation.Note },
                    Operation = GetOperation(onlineCitation.Cd)
                };
                AddMediaReferences(person, onlineCitation.Mp, r => r.AddCitationReference(new CitationReference { AmtId = citation.AmtId, Operation = citation.Operation }));
                foreach (Model.EvidencePointer pointer in (onlinePerson.Ep ?? new List<Model.EvidencePointer>()).Where(p => Equals(p.Cgid, onlineCitation.Gid)))
                {
                    string factAmtId = pointer.Rtgid?.V ?? string.Empty;
                    var reference = new CitationReference
                    {
                        AmtId = citation.AmtId + ":" + personAmtId + ":" + factAmtId,
                        CitationId = citation.AmtId,
                        PersonId = personAmtId,
                        FactId = factAmtId,
                        Operation = citation.Operation
                    };
                    _onlineCitationReferences.Add(reference.AmtId);
                    citation.References.Add(reference);
                }
                person.Citations.Add(citation);
            }

            return person;
        }

        private void AddFact(Person person, Fact fact, Model.AttributeBase attribute)
        {
            fact.AmtId = attribute.Id;
            fact.Operation = GetOperation(attribute.Cd);
            if (!string.IsNullOrEmpty(fact.AmtId))
            {
                _onlineFacts.Add(fact.AmtId);
                if (fact.Operation == OperationType.Add)
                {
                    _newFacts[fact.AmtId] = fact;
                }
            }
            person.Facts.Add(fact);
            AddMediaReferences(person, attribute.Mp, r => r.AddFactReference(new FactReference { AmtId = fact.AmtId, Operation = fact.Operation }));
        }

        /// <summary>
        /// The person's links to the media items the pointers name (a person, fact or citation
        /// link, as add gives it), each under the media item's reference of the person.
        /// </summary>
        private static void AddMediaReferences(Person person, List<Model.MediaPointer> pointers, Action<ArtifactReference> add)
        {
            foreach (Model.MediaPointer pointer in (pointers ?? new List<Model.MediaPointer>()).Where(p => !string.IsNullOrEmpty(p.Id)))
            {
                ArtifactReference reference = person.Artifacts.FirstOrDefault(a => a.AmtId == pointer.Id);
                if (reference == null)
                {
                    reference = new ArtifactReference { AmtId = pointer.Id };
                    person.Artifacts.Add(reference);
                }
                add(reference);
            }
        }

        private void ReadMedia(string personKey, Model.Media media, Project project)
        {
            if (media?.Gid == null && string.IsNullOrEmpty(media?.Mid))
            {
                return;
            }
            // The media id the upload writes (and the media pointers name), else the gid's.
            string mediaAmtId = string.IsNullOrEmpty(media.Mid) ? GidHelper.GetIdentifier(media.Gid) : media.Mid;
            if (string.IsNullOrEmpty(mediaAmtId))
            {
                mediaAmtId = media.Gid.V;
            }
            if (!project.Artifacts.Any(a => a.AmtId == mediaAmtId))
            {
                // Where its file is served: a record image's in its collection, else the media
                // item's in the tree (the tree id is the collection id).
                bool recordImage = media.Coid != null && media.Ctid != null;
                string served = recordImage ? media.Coid : media.Mid;
                var artifact = new Artifact
                {
                    AmtId = mediaAmtId,
                    Name = media.N,
                    Description = media.Desc,
                    Date = Date.Parse(media.D),
                    Location = served == null ? null : TaldaTor.Shared.LocationConfiguration.LocationProvider.Current
                        .GetGetMediaURL(recordImage ? media.Ctid.ToString() : _treeId.ToString(), served).AbsoluteUri
                };
                // The online media records carry no dates: media with no local record is new.
                Tuple<long?, long?> size = _getMediaWidthHeightByAmtId?.Invoke(mediaAmtId);
                artifact.Operation = size == null ? OperationType.Add : OperationType.Modify;
                if (size != null)
                {
                    artifact.AmtWidth = size.Item1;
                    artifact.AmtHeight = size.Item2;
                }
                project.Artifacts.Add(artifact);
            }

            foreach (Model.MediaTag tag in media.Tags ?? new List<Model.MediaTag>())
            {
                string personAmtId = GidHelper.GetIdentifier(tag.Tgid);
                if (string.IsNullOrEmpty(personAmtId))
                {
                    continue;
                }
                string key = personAmtId + "_" + mediaAmtId;
                if (_onlineCrops.Add(key))
                {
                    project.CropRects.Add(new CropRect { AmtId = personAmtId, AmtPreferredMediaId = mediaAmtId, Operation = project.Artifacts.First(a => a.AmtId == mediaAmtId).Operation });
                }
            }
        }

        private OperationType GetOperation(DateTime? created)
        {
            if (created.HasValue && created.Value > _lastUpdate)
            {
                return OperationType.Add;
            }
            return OperationType.Modify;
        }
    }
}
