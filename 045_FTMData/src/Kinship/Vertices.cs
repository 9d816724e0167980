/*
 * Models the two kinds of node in the kinship graph, a person and a relationship, each holding
 * only its ID.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Kinship
{
    /// <summary>
    /// A vertex in the kinship calculation graph. A vertex can be a person or a relationship.
    /// </summary>
    internal abstract class KinshipVertex
    {
        /// <summary>
        /// Exposes the ID untyped so graph code can treat both kinds alike; the typed Person and
        /// Relationship properties return the same value.
        /// </summary>
        public abstract object Data { get; }
    }

    internal class PersonVertex : KinshipVertex
    {
        private PersonID _personId;

        public PersonVertex(PersonID id)
        {
            this._personId = id;
        }

        public PersonID Person
        {
            get { return this._personId; }
        }

        public override object Data
        {
            get { return this._personId; }
        }
    }

    internal class RelationshipVertex : KinshipVertex
    {
        private RelationshipID _relationshipId;

        public RelationshipVertex(RelationshipID id)
        {
            this._relationshipId = id;
        }

        public RelationshipID Relationship
        {
            get { return this._relationshipId; }
        }

        public override object Data
        {
            get { return this._relationshipId; }
        }
    }
}
