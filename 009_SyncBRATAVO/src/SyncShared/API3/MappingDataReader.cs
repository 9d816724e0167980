using System.Linq;
using FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Reads the mappings of a project file: each record's local id with its online id, without
    /// the record's data.
    /// </summary>
    public class MappingDataReader
    {
        public void Validate(string fileName)
        {
            ProjectFile.Read(fileName);
        }

        public Project ReadMappings(string fileName)
        {
            Project read = ProjectFile.Read(fileName);
            var project = new Project { Id = read.Id, AmtId = read.AmtId, Name = read.Name };
            project.People = read.People.Select(p => new Person
            {
                Id = p.Id,
                AmtId = p.AmtId,
                Facts = p.Facts.Select(f => new Fact { Id = f.Id, AmtId = f.AmtId }).ToList(),
                Relationships = p.Relationships.Select(r => new Relationship { Id = r.Id, AmtId = r.AmtId, Source = r.Source, Target = r.Target }).ToList(),
                Citations = p.Citations.Select(c => new Citation { Id = c.Id, AmtId = c.AmtId }).ToList()
            }).ToList();
            project.Sources = read.Sources.Select(s => new Source { Id = s.Id, AmtId = s.AmtId }).ToList();
            project.Repositories = read.Repositories.Select(r => new Repository { Id = r.Id, AmtId = r.AmtId }).ToList();
            project.Artifacts = read.Artifacts.Select(a => new Artifact { Id = a.Id, AmtId = a.AmtId }).ToList();
            return project;
        }
    }
}
