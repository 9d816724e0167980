using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A search record asked for by the documents call: the record database it is in and the
    /// person's id in that database (a search moniker "personId:databaseId").
    /// </summary>
    [DataContract]
    public class Document
    {
        public Document(int databaseId, long personId)
        {
            this.DatabaseId = databaseId;
            this.PersonId = personId;
        }

        [DataMember(Name="databaseId", EmitDefaultValue=false)]
        public int DatabaseId { get; set; }

        [DataMember(Name="personId", EmitDefaultValue=false)]
        public long PersonId { get; set; }
    }
}
