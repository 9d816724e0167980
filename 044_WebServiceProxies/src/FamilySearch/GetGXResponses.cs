using System.Collections.Generic;
using Gx.Conclusion;
using Gx.Fs.Tree;
using Gx.Source;

namespace WebServiceProxies.FamilySearch
{
    /// <summary>The tree API's answer for persons/{id} (and its notes): the persons with the source descriptions they cite.</summary>
    public class GetGXPersonResponse
    {
        public List<Person> persons { get; set; }
        public List<SourceDescription> sourceDescriptions { get; set; }
    }

    /// <summary>The tree API's answer for persons/{id}/spouses: the couple relationships.</summary>
    public class GetGXSpousesResponse
    {
        public List<Relationship> relationships { get; set; }
    }

    /// <summary>The tree API's answer for persons/{id}/parents and /children: child-and-parents relationships and the parents' couple relationships.</summary>
    public class GetGXParentsResponse
    {
        public List<ChildAndParentsRelationship> childAndParentsRelationships { get; set; }
        public List<Relationship> relationships { get; set; }
    }
}
