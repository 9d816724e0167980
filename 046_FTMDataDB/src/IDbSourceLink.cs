/*
 * Links a source by ID to a record, with a star rating, four nullable assessments, a calculated
 * flag and a justification.
 */
namespace FTM.Data.DB
{
    public interface IDbSourceLink : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {


        int SourceID { get; set; }
        string ExternalID { get; set; }
        bool IsSource { get; set; }

        IDbFact AssociatedFact { get; }
        int AssociatedFactID { get; }

        int Stars { get; set; }

        /// <summary>
        /// Each assessment has three states: true, false or null.
        /// </summary>
        bool? Source { get; set; }
        bool? Clarity { get; set; }
        bool? Information { get; set; }
        bool? Evidence { get; set; }
        bool Calculated { get; set; }

        string Justification { get; set; }

    }
}
