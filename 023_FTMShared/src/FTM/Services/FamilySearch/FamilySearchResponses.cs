using System.Collections.Generic;
using System.Linq;
using Fenbera.PersonModel;

namespace FTM.Services.FamilySearch
{
    /// <summary>A link a FamilySearch answer carries: its relation and address (e.g. "self").</summary>
    public class FsLink
    {
        public string Rel { get; set; }
        public string Href { get; set; }
    }

    /// <summary>How far a long-running request (a tree export) has got.</summary>
    public enum ResponseStatusType
    {
        /// <summary>No status reported yet.</summary>
        Unknown,
        Complete,
        Cancelled,
        Aborted
    }

    public class EntityState
    {
        public ResponseStatusType Status { get; set; }
        public int ProgressPercentage { get; set; }
        public string Description { get; set; }
    }

    /// <summary>Base of the FamilySearch service's answers: their links and the request's state.</summary>
    public class FsResponse
    {
        public List<FsLink> Links { get; set; } = new List<FsLink>();
        public EntityState EntityState { get; set; }
    }

    /// <summary>A person (with the relatives the view asks for) as a person-model container.</summary>
    public class GetPersonResponse : FsResponse
    {
        public Container Data { get; set; }
    }

    public class ExportPersonRequest
    {
        public string PersonId { get; set; }
        public int Generations { get; set; }
        public bool IncludeExtendedFamily { get; set; }
    }

    /// <summary>An exported tree; Data is null until the export is complete.</summary>
    public class ExportPersonResponse : FsResponse
    {
        public Container Data { get; set; }

        /// <summary>The exported people (null until the export is complete).</summary>
        public Set<Person> Persons => Data?.Persons;

        /// <summary>The exported sources.</summary>
        public Set<CitationSource> Sources => Data?.Sources;

        /// <summary>The exported people's parents, spouses and children.</summary>
        public List<FamilyRelation> ChildRelations => Persons?.SelectMany(p => p.Family).ToList();

        /// <summary>The exported people's other relations.</summary>
        public List<Relation> Relations => Persons?.SelectMany(p => p.Relations).ToList();
    }

    /// <summary>A search for a person's matches on FamilySearch: the person's name, sex, birth and death.</summary>
    public class FindPersonRequest
    {
        public string GivenName { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        public string BirthDate { get; set; }
        public string BirthPlace { get; set; }
        public string DeathDate { get; set; }
        public string DeathPlace { get; set; }
    }

    /// <summary>The FamilySearch persons found to match, best first.</summary>
    public class FindPersonResponse : FsResponse
    {
        public Container Data { get; set; }
    }

    /// <summary>A person to add to the FamilySearch tree (sent as the callers build it).</summary>
    public class CreatePersonRequest
    {
    }

    /// <summary>The added person, and which parts of the addition went through.</summary>
    public class CreatePersonResponse : FsResponse
    {
        public Container Data { get; set; }
        public bool PersonCreated { get; set; }
        public bool RelationshipsCreated { get; set; }
        public bool SourcesCreated { get; set; }
    }

    /// <summary>The signed-in FamilySearch user.</summary>
    public class FsUser
    {
        public string PersonId { get; set; }
        public string FullName { get; set; }
        public string FamilyName { get; set; }
        public string DisplayName { get; set; }
        public bool? CanAccessOrdinances { get; set; }
    }

    public class GetCurrentUserResponse : FsResponse
    {
        public FsUser User { get; set; }
        /// <summary>The users the tree API's "users/current" answer lists (the signed-in user first).</summary>
        public List<FsUser> Users { get; set; }
    }

    public class PasswordCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class CreateTokenRequest
    {
        public PasswordCredentials Credentials { get; set; }
    }

    /// <summary>A sign-in's access token and the user it belongs to.</summary>
    public class CreateTokenResponse
    {
        public string Token { get; set; }
        public FsUser User { get; set; }
        /// <summary>The users the tree API's "users/current" answer lists (the signed-in user first).</summary>
        public List<FsUser> Users { get; set; }
    }
}
