/*
 * Holds one timeline entry: a fact with its event type, plus optional person, relationship and
 * relation text. Because it is a struct, it is copied on assignment and on boxing.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data.FactServiceAgent
{
    public struct TimelineEventItem
    {
        public TimelineEventType EventType;
        public IFact Fact;
        /// <summary>
        /// corresponds to grantor/principal
        /// </summary>
        public IPerson Person;
        public IRelationship Relationship;
        public string Relation;

        /// <summary>
        /// Fact-only form. The other fields are set to null explicitly because a struct constructor
        /// must assign every field before it returns.
        /// </summary>
        public TimelineEventItem(TimelineEventType eventType, IFact fact)
        {
            EventType = eventType;
            Fact = fact;
            Person = null;
            Relationship = null;
            Relation = null;
        }

        public TimelineEventItem(
              TimelineEventType eventType
            , IFact fact
            , IPerson person
            , IRelationship relationship
            , string relation)
        {
            EventType = eventType;
            Fact = fact;
            Person = person;
            Relationship = relationship;
            Relation = relation;
        }
    }
}
