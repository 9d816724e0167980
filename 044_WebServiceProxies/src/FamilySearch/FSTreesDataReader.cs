using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenbera.PersonModel;
using FTM.Services.FamilySearch;
using FTM.Shared.Interfaces;
using FTM.Sync.Data;
using FTM.Sync.Shared.API3;
using SyncPerson = FTM.Sync.Data.Person;
using SyncSource = FTM.Sync.Data.Source;

namespace FTM.Sync.Shared.FS
{
    /// <summary>
    /// Reads a FamilySearch tree export (ProvideDataCreator.Create of the export) into its sync
    /// project: each person with the preferred name and sex, and the parents, spouses and children
    /// among the exported people; the sources. The people are keyed by their FamilySearch ids.
    /// </summary>
    public class FSTreesDataReader
    {
        private readonly SchemaType _schemaType;
        private readonly ICustomDoubleProgress _progress;

        public FSTreesDataReader(SchemaType schemaType, ICustomDoubleProgress progress)
        {
            _schemaType = schemaType;
            _progress = progress;
        }

        public Task<Project> ReadProjectAsync(IProvideData provideData, CancellationToken token)
        {
            return Task.Run(() =>
            {
                Project project = provideData.Project;
                ExportPersonResponse export = (provideData as ResponseProvideData<ExportPersonResponse>)?.Source;
                var people = export?.Persons?.ToList() ?? new System.Collections.Generic.List<Fenbera.PersonModel.Person>();
                var ids = people.Select(p => p.Gid?.ToString()).Where(id => !string.IsNullOrEmpty(id)).ToList();
                if (_progress != null)
                {
                    _progress.ProgressMax = people.Count;
                }

                foreach (Fenbera.PersonModel.Person person in people)
                {
                    token.ThrowIfCancellationRequested();
                    string id = person.Gid?.ToString();
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    var syncPerson = new SyncPerson { Id = id, AmtId = id, Operation = OperationType.Add };
                    Name name = person.Names.FirstOrDefault();
                    if (name != null)
                    {
                        syncPerson.Facts.Add(new Fact { Token = FactTokenName.Name, Given = name.Given, Family = name.Surname, Suffix = name.Suffix, Preferred = true, Operation = OperationType.Add });
                    }

                    Gender gender = person.Genders.FirstOrDefault();
                    if (gender != null)
                    {
                        syncPerson.Facts.Add(new Fact { Token = FactTokenName.Sex, Value = gender.Value == GenderEnum.Female ? "F" : "M", Operation = OperationType.Add });
                    }

                    foreach (FamilyRelation relation in person.Family)
                    {
                        string target = relation.TargetGid?.ToString();
                        Role role = GetRole(relation.Type);
                        if (role != Role.None && ids.Contains(target))
                        {
                            syncPerson.Relationships.Add(new Relationship { Role = role, Source = id, Target = target, Operation = OperationType.Add });
                        }
                    }

                    project.People.Add(syncPerson);
                    if (_progress != null)
                    {
                        _progress.ProgressValue = project.People.Count;
                    }
                }

                foreach (CitationSource source in export?.Sources ?? Enumerable.Empty<CitationSource>())
                {
                    string id = source.Gid?.ToString();
                    project.Sources.Add(new SyncSource { Id = id, AmtId = id, Title = source.Title, Author = source.Author, Publisher = source.Publisher, Operation = OperationType.Add });
                }

                return project;
            }, token);
        }

        private static Role GetRole(FamilyRelationType type)
        {
            switch (type)
            {
                case FamilyRelationType.Father:
                    return Role.HusbandFather;
                case FamilyRelationType.Mother:
                    return Role.WifeMother;
                case FamilyRelationType.Child:
                    return Role.Child;
                case FamilyRelationType.Husband:
                    return Role.Husband;
                case FamilyRelationType.Wife:
                    return Role.Wife;
                default:
                    return Role.None;
            }
        }
    }
}
