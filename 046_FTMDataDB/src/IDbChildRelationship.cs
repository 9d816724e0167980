/*
 * Links a person as a child to a relationship record, with order, privacy and preferred flags plus
 * two integer nature values.
 */
namespace FTM.Data.DB
{
    public interface IDbChildRelationship : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        int PersonId { get; set; }
        int RelationshipId { get; set; }
        IDbRelationship Relationship { get; set; }
        int Order { get; set; }
        bool Private { get; set; }
        bool Preferred { get; set; }
        
        int Nature1 { get; set; }
        int Nature2 { get; set; }

    }
}
